/*
 * Equips gun index 0 on the attached GunController at start.
 */
using CnControls;
using UnityEngine;

public class PlayerTutorial1 : MonoBehaviour
{
    GunController gunController;

    void Start()
    {
        gunController = GetComponent<GunController>();
        gunController.EquipGun(0);       
    }
}
