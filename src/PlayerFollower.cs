/*
 * Keeps this object on the player's position and turns its up toward the player's position vector
 * from the world origin. It refreshes every 0.02 seconds until the player is destroyed.
 */
using System.Collections;
using UnityEngine;

public class PlayerFollower: MonoBehaviour
{
    Transform playerTransform;

    void Awake()
    {
        playerTransform = FindObjectOfType<Player>().gameObject.transform;
        transform.position = playerTransform.position;
        StartCoroutine(UpdateTransform());
    }

    IEnumerator UpdateTransform()
    {
        while(playerTransform != null)
        {            
            transform.position = playerTransform.position;            
            transform.rotation = Quaternion.FromToRotation(transform.up, playerTransform.position) * transform.rotation;
            yield return new WaitForSeconds(.02f);
        }
    }
}
