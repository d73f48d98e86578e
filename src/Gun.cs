using System.Collections;
using UnityEngine;

/// <summary>
/// Fires pooled projectiles from each muzzle at its rate while the trigger is held, throws out a
/// pooled shell per shot, and reloads an empty magazine by itself.
/// </summary>
public class Gun : MonoBehaviour
{
    public Transform[] projectileSpawn;
    // The prefabs the pools were made with.
    public GameObject projectile;
    public GameObject shell;
    public Transform shellEjection;

    public float msBetweenShots = 100;
    public float muzzleVelocity = 35;
    public int projectilesPerMag = 10;
    public float reloadTime = .3f;

    float nextShotTime;
    int projectilesRemainingInMag;
    bool isReloading;

    void Start()
    {
        projectilesRemainingInMag = projectilesPerMag;
    }

    void Update()
    {
        if (!isReloading && projectilesRemainingInMag == 0)
        {
            Reload();
        }
    }

    void Shoot()
    {
        if (!isReloading && Time.time > nextShotTime && projectilesRemainingInMag > 0)
        {
            for (int i = 0; i < projectileSpawn.Length; i++)
            {
                if (projectilesRemainingInMag == 0)
                {
                    break;
                }
                projectilesRemainingInMag--;
                nextShotTime = Time.time + msBetweenShots / 1000;
                GameObject newProjectile = PoolManager.Instance.ReuseObject(projectile, projectileSpawn[i].position, projectileSpawn[i].rotation);
                Projectile projectileScript = newProjectile.GetComponent<Projectile>();
                projectileScript.SetSpeed(muzzleVelocity);
                projectileScript.StartObject();
            }

            GameObject newShell = ShellPoolManager.Instance.ReuseObject(shell, shellEjection.position, shellEjection.rotation);
            newShell.GetComponent<Shell>().OnUseShell();
        }
    }

    public void OnTriggerHold()
    {
        Shoot();
    }

    // Refills a part-used magazine after the reload time; no shot while reloading.
    public void Reload()
    {
        if (!isReloading && projectilesRemainingInMag != projectilesPerMag)
        {
            StartCoroutine(AnimateReload());
        }
    }

    IEnumerator AnimateReload()
    {
        isReloading = true;
        yield return new WaitForSeconds(reloadTime);
        isReloading = false;
        projectilesRemainingInMag = projectilesPerMag;
    }
}
