using UnityEngine;

//Manage the position where the player grab the gun
public class WeaponHoldPosition : MonoBehaviour
{

    public Transform rightHand;

    [Range(-1, 1)]
    public float offsetX;

    [Range(-1, 1)]
    public float offsetY;

    [Range(-1, 1)]
    public float offsetZ;

    private void FixedUpdate()
    {

        // The offsets are turned into world space using this object's own rotation, then added to
        // the hand position. This runs every physics step.
        transform.position = rightHand.position + (transform.TransformDirection(Vector3.right * offsetX + Vector3.up * offsetY + Vector3.forward * offsetZ));
    }

}
