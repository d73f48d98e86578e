/*
 * Each physics step hands this Rigidbody to the FauxGravityAttractor found at Awake. Built-in
 * gravity is off and rotation is frozen, so only the attractor moves and orients the body.
 */
using UnityEngine;

[RequireComponent (typeof (Rigidbody))]
public class FauxGravityBody : MonoBehaviour
{
    private FauxGravityAttractor attractor;
    private Rigidbody myRigidbody;

    private void Awake()
    {
        attractor = FindObjectOfType<FauxGravityAttractor>();
        myRigidbody = GetComponent<Rigidbody>();

        myRigidbody.useGravity = false;
        myRigidbody.freezeRotation = true;
    }

    private void FixedUpdate()
    {
        attractor.Attract(transform, myRigidbody);
    }
}
