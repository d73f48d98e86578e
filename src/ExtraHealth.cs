/*
 * A spinning pickup registered on the radar. When the player touches it while health differs from
 * startingHealth, it resets health to startingHealth, leaves the radar, notifies Hearts and
 * destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ExtraHealth : MonoBehaviour
{
    public Image imageExtraHealth;
    private Renderer headRenderer;

    private void Awake() {
        StartCoroutine(RotateExtraHealth());
        headRenderer = GetComponent<Renderer>();
        Radar.Instance.RegisterRadarObject(gameObject, imageExtraHealth);
    }

    private void OnTriggerEnter(Collider collider)
    {
        // A player already at startingHealth leaves the pickup in place.
        if (collider.CompareTag("Player") && collider.GetComponent<LivingEntity>().health != collider.GetComponent<LivingEntity>().startingHealth)
        {
            collider.GetComponent<LivingEntity>().health = collider.GetComponent<LivingEntity>().startingHealth;
            Radar.Instance.RemoveRadarObject(gameObject);
            Hearts.Instance.HealthRecovered();

            Destroy(gameObject);
        }
    }

    public void SetCharacteristics(Material skinMaterial) {
        // headRenderer is set in Awake, so this must not run before Awake.
        headRenderer.material = skinMaterial;
    }

    private IEnumerator RotateExtraHealth()
    {
        while (true)
        {
            // Turns 3 degrees every 0.02 s, about 150 degrees a second when frames allow it.
            transform.Rotate(0, 3, 0);
            yield return new WaitForSeconds(0.02f);
        }
    }
}
