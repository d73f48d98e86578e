/*
 * On a trigger contact, passes explosionDamage to the collider's IDamageable with a point two
 * units above the collider and the unit direction from this object toward it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Explosion : MonoBehaviour
{
    [Range(0, 10)]
    public float explosionDamage = 1;

    private IEnumerator OnTriggerEnter(Collider collider)
    {
        IDamageable damagableObject = collider.GetComponent<IDamageable>();

        if (damagableObject != null)
        {
            damagableObject.Explosion(explosionDamage, collider.transform.position + Vector3.up * 2f, (collider.transform.position - transform.position).normalized);
        }

        yield return null;
    }
}
