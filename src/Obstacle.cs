/*
 * A destructible obstacle. On death it pulses in size a set number of times with a red tint, then
 * spawns timed explosion and effect objects, plays a sound and hides. It subscribes to every
 * spawner found, so a wave restart revives it with full health and reactivates it, which also cuts
 * short a running pulse.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Obstacle : LivingEntity
{
    public GameObject explosioGameObject;
    public GameObject explosionEffect;

    [Range(0, 10)]
    public float resizeSpeed = 1;

    [Range(0, 10)]
    public int cycleTimes = 5;

    [Range(0, 10)]
    public float explosionLifeTime = 1f;

    [Range(0, 10)]
    public float explosionEffectLifeTime = 1f;

    private void Awake()
    {
        
        // Both spawner kinds are checked. If both exist, the obstacle subscribes to each.
        if(FindObjectOfType<Spawner>() != null)
        {
            Spawner spawner = FindObjectOfType<Spawner>();
            spawner.OnWaveRestarted += OnWaveRestarted;
        }

        if (FindObjectOfType<SpawnerLittlePlanet>() != null)
        {
            SpawnerLittlePlanet spawner = FindObjectOfType<SpawnerLittlePlanet>();
            spawner.OnWaveRestarted += OnWaveRestarted;
        }
    }

    void OnWaveRestarted()
    {
        // Clearing isDead is what makes a running ResizeEffect stop and skip the explosion.
        isDead = false;
        health = startingHealth;
        gameObject.SetActive(true);
    }

    public override void TakeHit(float damage, Vector3 hitPoint, Vector3 hitDirection)
    {
        base.TakeHit(damage, hitPoint, hitDirection);        
    }

    public override void Die()
    {
        base.Die();        

        StartCoroutine(ResizeEffect());
    }

    private IEnumerator ResizeEffect()
    {
        int resizeCount = 0;
        // Resets the speed that earlier pulses raised, so each death starts from the same pace.
        resizeSpeed = 1;
        Vector3 initialLocalScale = transform.localScale;

        Material material = GetComponent<Renderer>().material;
        Color initialColor = material.color;
        // The original colour is kept so it can be restored after pulsing or on revival.
        material.color = new Color(1f, 0.25f, 0.25f);


        // A wave restart revives the obstacle; the pulsing then stops.
        while (resizeCount < cycleTimes && isDead)
        {
            float percent = 0f;

            while (percent <= 1 && isDead)
            {
                percent += Time.deltaTime * resizeSpeed;
                // 4(p − p²) goes 0 → 1 at p = 0.5 → 0 at p = 1, so the object shrinks to nothing
                // and grows back. For example, p = 0.25 gives 0.75 of the way to zero.
                float interpolation = (-Mathf.Pow(percent, 2) + percent) * 4;
                transform.localScale = Vector3.Lerp(initialLocalScale, Vector3.zero, interpolation);

                yield return null;
            }

            // Snaps back to full size because the last step can overshoot p = 1.
            transform.localScale = initialLocalScale;
            // Each pulse runs faster. With cycleTimes 5, speeds run 1, 1.5, 2, 2.5, 3.
            resizeSpeed += 0.5f;
            resizeCount += 1;
            yield return null;
        }

        transform.localScale = initialLocalScale;
        material.color = initialColor;

        // A revived obstacle neither explodes nor hides.
        if (!isDead)
        {
            yield break;
        }

        // Both spawned objects remove themselves after their own lifetimes.
        Destroy(Instantiate(explosioGameObject, transform.position, Quaternion.identity), explosionLifeTime);
        Destroy(Instantiate(explosionEffect, transform.position, Quaternion.identity), explosionEffectLifeTime);
        AudioManager.Instance.PlaySound("Explosion", transform.position, 1f);
        gameObject.SetActive(false);
    }
}
