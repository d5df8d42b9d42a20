/*
 * Hides the change-weapon button at Awake when no second weapon slot is filled.
 */
using UnityEngine;

public class HideChangeWeaponButton : MonoBehaviour
{
    void Awake()
    {
        if (DWEquipmentManager.secondWeaponSlot == WeaponType.None)
        {
            gameObject.SetActive(false);
        }
    }
}
