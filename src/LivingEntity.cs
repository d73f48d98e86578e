/*
 * Base health holder. Health starts at startingHealth and each hit subtracts its damage. The first
 * time health reaches zero or below, Die marks the entity dead and raises OnDeath.
 */
using UnityEngine;


public class LivingEntity : MonoBehaviour, IDamageable
{
    public float startingHealth;
    public float health;
    protected bool isDead;

    public event System.Action OnDeath;


    protected virtual void Start()
    {
        health = startingHealth;
    }

    public virtual void TakeHit(float damage, Vector3 hitPoint, Vector3 hitDirection)
    {
        health -= damage;

        TakeDamage(damage);
    }

    public virtual void TakeDamage(float damage)
    {
        // isDead stops later hits from raising OnDeath again. A call with zero damage only runs
        // this check.
        if (health <= 0 && !isDead)
        {
            Die();
        }
    }

    public virtual void Explosion(float damage, Vector3 hitPoint, Vector3 hitDirection)
    {

    } 

    [ContextMenu("Self Destruct")]
    public virtual void Die()
    {
        isDead = true;
        if (OnDeath != null)
        {
            OnDeath();
        }
    }
}
