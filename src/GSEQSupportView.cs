/*
 * Shows one support-item equipment slot in the menu and opens the equip popup when it is clicked.
 * Init reads the slot's state from DWEquipmentManager and turns the lock, unlock, change, icon and
 * empty-slot objects on or off to match it, and Start calls Init. EquipClick first checks whether
 * the player owns any support item, so the popup opens only when there is something to equip.
 */
using System;
using UnityEngine.UI;
using UnityEngine;
public sealed class GSEQSupportView : DWItemView
{
    public Boolean isPrimary = false;
    public GameObject unlockPremium;
    public GameObject unlockDaily;
    public GameObject change;
    public Image item;
    public GameObject itemGO;
    public GameObject lockIcon;
    public Text amount;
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
        // True when at least one of these five support types has a stock above zero; other support
        // types are not counted.
        var hasSupports = PlayerInfo.GetSupportAmount(SupportType.Defibrilator) > 0 ||
                          PlayerInfo.GetSupportAmount(SupportType.FastReload) > 0 ||
                          PlayerInfo.GetSupportAmount(SupportType.Grenade) > 0 ||
                          PlayerInfo.GetSupportAmount(SupportType.Multicoins) > 0 ||
                          PlayerInfo.GetSupportAmount(SupportType.Molotov) > 0;

        if (hasSupports)
        {
            // Passes 3 for the primary support slot and 4 for the secondary; GSEQWeaponView passes
            // 0 and 1 for its weapon slots.
            GSMenuManager.instance.popupsManager.ShowPopupEquip(this.isPrimary ? 3 : 4);
        }
        else
        {
            GSMenuManager.instance.popupsManager.ShowInfoPopup(Lang.instance.nosupports, Lang.instance.nosupports_msg, null, null);
        }
    }
    
    /// <summary>
    /// usable means the slot is usable and equipped means something is equipped in it. The first
    /// slot is always usable; the second is usable if it is unlocked permanently or for a limited
    /// time.
    /// </summary>
    public override void Init()
    {
        Boolean equipped, usable;
        SupportType support;
        if (this.isPrimary)
        {
            usable = true;
            equipped = (support = DWEquipmentManager.firstSupportSlot) != SupportType.None;
        }
        else
        {
            // The second slot is usable if either the permanent or the timed unlock holds. When
            // both are false, the lock UI shows and the change button hides.
            usable = DWEquipmentManager.isSecondSupportSlotEnabled() || DWEquipmentManager.isSecondSupportSlotTimeEnabled();
            equipped = (support = DWEquipmentManager.secondSupportSlot) != SupportType.None;
        }

        if (this.unlockPremium != null)
            this.unlockPremium.SetActive(!usable);
        // The ad-based unlock button appears only for a locked slot, and only when an ad video is
        // ready.
        if (this.unlockDaily != null)
            this.unlockDaily.SetActive(!usable && AdManager.isVideoReady());
        if (this.lockIcon != null)
            this.lockIcon.SetActive(!usable);

        this.change.SetActive(usable);
        
        // Unlike GSEQWeaponView, the holder shows whenever something is equipped, even in a slot
        // that is not usable.
        if (this.itemGO != null)
            this.itemGO.SetActive(equipped);
        // The sprite is replaced only when something is equipped. An empty slot keeps its old
        // sprite, but the image is hidden below.
        if (equipped)
            this.item.sprite = DWIconManager.instance.GetSupportGraphic(support);

        if (this.textEmptySlot != null)
            this.textEmptySlot.gameObject.SetActive(!equipped);

        this.item.gameObject.SetActive(equipped);
        this.amount.text = (support == SupportType.None) ? String.Empty : PlayerInfo.GetSupportAmount(support).ToString();
        // supportNames is indexed by the enum's integer value, so its entries must follow
        // SupportType order.
        this.itemName.text = (support == SupportType.None) ? String.Empty : Lang.instance.supportNames[(int)support];
    }
}
