/*
 * Shows one weapon equipment slot in the menu. Init reads the first or second weapon slot from
 * DWEquipmentManager and sets the lock, unlock, change, icon and name elements, and EquipClick
 * opens the equip popup for that slot.
 */
using System;
using UnityEngine.UI;
using UnityEngine;
public sealed class GSEQWeaponView : DWItemView
{
    public Boolean isPrimary = false;
    public GameObject unlockPremium;
    public GameObject unlockDaily;
    public GameObject change;
    public Image item;
    public GameObject itemGO;
    public GameObject lockIcon;
    public Text itemName;
    public Text textEmptySlot;

    #region Unity callbacks
    
    private void Start()
    {
        this.Init();
    }

    private void OnEnabled()
    {
        this.Init();
    }

    #endregion
    
    public void EquipClick()
    {
        // Slot 0 is the primary weapon slot and 1 the secondary. The popup opens without any
        // ownership check, unlike in the support view.
        GSMenuManager.instance.popupsManager.ShowPopupEquip(this.isPrimary ? 0 : 1);
    }
    
    public override void Init()
    {
        Boolean equipped, usable;
        WeaponType weapon;
        if (this.isPrimary)
        {
            usable = true;
            equipped = (weapon = DWEquipmentManager.firstWeaponSlot) != WeaponType.None;
        }
        else
        {
            usable = DWEquipmentManager.isSecondWeaponSlotEnabled() || DWEquipmentManager.isSecondWeaponSlotTimeEnabled();
            equipped = (weapon = DWEquipmentManager.secondWeaponSlot) != WeaponType.None;
        }

        if (this.unlockPremium != null)
            this.unlockPremium.SetActive(!usable);
        if (this.unlockDaily != null)
            this.unlockDaily.SetActive(!usable && AdManager.isVideoReady());
        if (this.lockIcon != null)
            this.lockIcon.SetActive(!usable);

        this.change.SetActive(usable);

        if (this.itemGO != null)
            this.itemGO.SetActive(equipped && usable);
        if (equipped)
            this.item.overrideSprite = DWIconManager.instance.GetWeaponGraphic(weapon);

        if (this.textEmptySlot != null)
            this.textEmptySlot.gameObject.SetActive(!equipped);

        this.item.gameObject.SetActive(equipped);
        this.itemName.text = (weapon == WeaponType.None) ? String.Empty : Lang.instance.weaponNames[(int)weapon];
    }
}
