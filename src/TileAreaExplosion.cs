using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Manage toxic area of the explosive tile area is called
public class TileAreaExplosion : MonoBehaviour
{


    [Range(0, 10)]
    public float explosionDamage = 1;

    [Range(0, 10)]
    public float explosionEffectLifeTime = 1;

    public GameObject explosionEffect;


    /// <summary>
    /// This runs as a coroutine. The tile damages whatever enters first, then removes itself, so
    /// each tile goes off only once.
    /// </summary>
    IEnumerator OnTriggerEnter(Collider collider)
    {

        //Hit and Damange the Enemy
        IDamageable damagableObject = collider.GetComponent<IDamageable>();
        if (damagableObject != null)
        {
            // The hit point is 2 units above the target, and the direction points from the tile to
            // the target.
            damagableObject.TakeHit(explosionDamage,
            collider.transform.position + Vector3.up * 2f,
            ((collider.transform.position) - (this.transform.position)).normalized);
        }

        //Enfect of the explosion
        Destroy(Instantiate(explosionEffect, this.transform.position, Quaternion.identity), explosionEffectLifeTime);
        Destroy(this.gameObject);

        yield return null;
    }
}
