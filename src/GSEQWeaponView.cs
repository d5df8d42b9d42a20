using System;
using UnityEngine.UI;
using UnityEngine;
/// <summary>
/// Shows one weapon slot of the equipment screen, with the same lock rules as the support view but
/// without an amount.
/// </summary>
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
        GSMenuManager.instance.popupsManager.ShowPopupEquip(this.isPrimary ? 0 : 1);
    }
    
    public override void Init()
    {
        Boolean a, b;
        WeaponType c;
        if (this.isPrimary)
        {
            b = true;
            a = (c = DWEquipmentManager.firstWeaponSlot) != WeaponType.None;
        }
        else
        {
            // The second weapon slot counts as usable if it is unlocked permanently or for a
            // limited time.
            b = DWEquipmentManager.isSecondWeaponSlotEnabled() || DWEquipmentManager.isSecondWeaponSlotTimeEnabled();
            a = (c = DWEquipmentManager.secondWeaponSlot) != WeaponType.None;
        }

        if (this.unlockPremium != null)
            this.unlockPremium.SetActive(!b);
        if (this.unlockDaily != null)
            this.unlockDaily.SetActive(!b && AdManager.isVideoReady());
        if (this.lockIcon != null)
            this.lockIcon.SetActive(!b);

        this.change.SetActive(b);

        if (this.itemGO != null)
            this.itemGO.SetActive(a && b);
        if (a)
            this.item.overrideSprite = DWIconManager.instance.GetWeaponGraphic(c);

        if (this.textEmptySlot != null)
            this.textEmptySlot.gameObject.SetActive(!a);

        this.item.gameObject.SetActive(a);
        // The weapon type's integer value indexes the localized weapon name table.
        this.itemName.text = (c == WeaponType.None) ? String.Empty : Lang.instance.weaponNames[(int)c];
    }
}
