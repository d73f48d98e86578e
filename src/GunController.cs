using UnityEngine;

/// <summary>
/// Holds the equipped gun at the weapon hold and passes the trigger and reload on to it.
/// </summary>
public class GunController : MonoBehaviour
{
    public Transform weaponHold;
    public Gun[] allGuns;

    Gun equippedGun;

    // The new gun takes the place of the one held.
    public void EquipGun(int weaponIndex)
    {
        if (equippedGun != null)
        {
            Destroy(equippedGun.gameObject);
        }
        equippedGun = Instantiate(allGuns[weaponIndex], weaponHold.position, weaponHold.rotation);
        equippedGun.transform.parent = weaponHold;
    }

    public void OnTriggerHold()
    {
        if (equippedGun != null)
        {
            equippedGun.OnTriggerHold();
        }
    }

    public void Reload()
    {
        if (equippedGun != null)
        {
            equippedGun.Reload();
        }
    }
}
