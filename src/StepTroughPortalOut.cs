/*
 * An out portal that registers with the radar. When it takes damage as a LivingEntity, it swaps
 * places with the in portal instead of losing health.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class StepTroughPortalOut : LivingEntity
{
    Transform inPortal;
    public Image icon;
    private bool isScene5;
    private bool isScene6;

    /// <summary>
    /// Overrides Start without calling base.Start.
    /// </summary>
    protected override void Start()
    {
        Radar.Instance.RegisterRadarObject(gameObject, icon);
        inPortal = FindObjectOfType<StepTroughPortalIn>().transform;
        string sceneName = SceneManager.GetActiveScene().name;
        isScene5 = sceneName.Equals("Level5");
        isScene6 = sceneName.Equals("Level6");
    }

    public override void TakeDamage(float damage)
    {
        // The in portal's position is saved first because the next line overwrites it.
        Vector3 inPortalPosition = inPortal.position;
        inPortal.position = transform.position;
        transform.position = inPortalPosition;
        // On the planet levels each portal is tilted to stand upright where it now is.
        if (isScene5 || isScene6)
        {
            inPortal.rotation = Quaternion.FromToRotation(Vector3.up, inPortal.position);
            transform.rotation = Quaternion.FromToRotation(Vector3.up, transform.position);
        }
    }
}
