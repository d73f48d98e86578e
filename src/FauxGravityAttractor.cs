/*
 * Pulls a body toward this object's centre with force gravity and turns the body so its up axis
 * points away from that centre.
 */
using UnityEngine;

public class FauxGravityAttractor : MonoBehaviour
{
    [Range(0, 100)]
    public float gravity = 10;

    public void Attract(Transform body, Rigidbody rigidbody){

        Vector3 gravityUp = (body.position - transform.position);
        Vector3 localUp = gravityUp.normalized * gravity;

        body.rotation = Quaternion.FromToRotation(body.up, localUp) * body.rotation;

        rigidbody.AddForce(-localUp);
    }
}
