/*
 * Drives one support item card in the shop or in an equip popup. Init fills in the name, picture,
 * owned count, prices, level requirement and equip/unequip label, and the click handlers buy,
 * equip or unequip before calling Init again. Without a popup, equipping toggles the item out of
 * whichever slot holds it, or asks which slot to use when a second slot is available. Equip keeps
 * the two slots distinct by swapping, persists the result and reinitialises every card in the shop
 * so their labels agree.
 */
using UnityEngine;

public sealed class DWSupportItemView : DWItemView {
    public DWShopController shopController;

    public SupportType sType;

    public GameObject equipButton;
    public TextMesh equipText;
    public GameObject reqLvGO;
    public TextMesh reqLvText;
    public TextMesh valueNormalText;
    public TextMesh valueSkullText;
    public TextMesh ownedAmountText;
    public TextMesh itemName;
    public TextMesh description;
    public SpriteRenderer image;
    public DWEquipPopupView equipmentPopup;

    void EquipClick() {
        if (equipmentPopup != null)
        {
            // In a popup, the popup itself decides the slot; the item passes its type as an int.
            equipmentPopup.EquipClick((int)sType);
        }
        else {
        if (DWEquipmentManager.firstSupportSlot == sType) {
            DWEquipmentManager.EquipFirstSupport(SupportType.None);
        } else if(DWEquipmentManager.secondSupportSlot == sType) {
            DWEquipmentManager.EquipSecondSupport(SupportType.None);
        }else if (DWEquipmentManager.isSecondSupportSlotEnabled() || DWEquipmentManager.isSecondSupportSlotTimeEnabled())
            {
                // Equip receives the answer, true for the primary button; it runs later, after the
                // Init below has already refreshed this card.
                DWMenuController.instance.ShowYesNoPopup(Equip, Lang.instance.which_slot_popup_title, Lang.instance.which_slot_popup_question, Lang.instance.primary_text, Lang.instance.secondary_text);
            }
            else {
                Equip(true);
            }
        }

        Init();
    }

    void Equip(bool primary) {
        if (primary) {
            // Swap example: with first = Grenade and second = Molotov, equipping Molotov as
            // primary clears first, moves Grenade to second, then puts Molotov first, so no item
            // sits in both slots.
            if (DWEquipmentManager.secondSupportSlot == sType) {
                SupportType temp = DWEquipmentManager.firstSupportSlot;
                DWEquipmentManager.EquipFirstSupport(SupportType.None);
                DWEquipmentManager.EquipSecondSupport(temp);
            }
            DWEquipmentManager.EquipFirstSupport(sType);
        } else {
            if (DWEquipmentManager.firstSupportSlot == sType) {
                SupportType temp = DWEquipmentManager.secondSupportSlot;
                DWEquipmentManager.EquipSecondSupport(SupportType.None);
                DWEquipmentManager.EquipFirstSupport(temp);
            }
            DWEquipmentManager.EquipSecondSupport(sType);
        }

        DWEquipmentManager.Save();
        PlayerPrefs.Save();

        // Every card is refreshed, since moving an item can change the labels of other cards.
        for(int i = 0; i < shopController.allItems.Length; i++)
        {
            shopController.allItems[i].Init();
        }

        AudioControl.instance.GearUp();
    }
    
    void BuyNormalClick() {
        // The requirement overlay doubles as the gate: it is visible only when the player level is
        // too low, so only coin purchases are blocked here; the skull purchase below has no such
        // check.
        if(!reqLvGO.activeSelf)
        {
            DWShopController.TryBuyingSupportC(sType, 1);
        }

        Init();
    }

    void BuySpecialClick() {
        DWShopController.TryBuyingSupportS(sType, 1);
        Init();
    }

    
    public override void Init() {
        // None leaves the card untouched.
        if (sType == SupportType.None)
        {
            return;
        }
        itemName.text = Lang.instance.supportNames[(int)sType];
        description.text = Lang.instance.supportDescriptions[(int)sType];
        image.sprite = DWIconManager.instance.GetSupportGraphic(sType);

        int amount;
        // The equip button shows only when at least one is owned; support types not listed here
        // keep their previous button state and count text.
        switch (sType) {
            case SupportType.Grenade:
                if ((amount = PlayerInfo.grenadeAmount) > 0) {
                    equipButton.SetActive(true);
                }
                else {
                    equipButton.SetActive(false);
                }
                ownedAmountText.text = string.Format(Lang.instance.ownedAmount, amount);
                break;
            case SupportType.FastReload:
                if ((amount = PlayerInfo.fastReloadAmount) > 0) {
                    equipButton.SetActive(true);
                }
                else {
                    equipButton.SetActive(false);
                }
                ownedAmountText.text = string.Format(Lang.instance.ownedAmount, amount);
                break;
            case SupportType.Multicoins:
                if ((amount = PlayerInfo.multicoinsAmount) > 0) {
                    equipButton.SetActive(true);
                }
                else {
                    equipButton.SetActive(false);
                }
                ownedAmountText.text = string.Format(Lang.instance.ownedAmount, amount);
                break;
            case SupportType.Defibrilator:
                if ((amount = PlayerInfo.defibrilatorAmount) > 0) {
                    equipButton.SetActive(true);
                }
                else {
                    equipButton.SetActive(false);
                }
                ownedAmountText.text = string.Format(Lang.instance.ownedAmount, amount);
                break;
            case SupportType.Molotov:
                if ((amount = PlayerInfo.molotovAmount) > 0) {
                    equipButton.SetActive(true);
                }
                else {
                    equipButton.SetActive(false);
                }
                ownedAmountText.text = string.Format(Lang.instance.ownedAmount, amount);
                break;
        }

        valueNormalText.text = DWShopInfo.supportPriceNormal[sType].ToString();
        valueSkullText.text = DWShopInfo.supportPriceSkull[sType].ToString();
        int currentLevel = PlayerInfo.Level;
        int requiredLv = DWShopInfo.supportRequiredLevel[sType];

        if (currentLevel >= requiredLv) {
            reqLvGO.SetActive (false);
        }
        else {
            reqLvGO.SetActive(true);
            reqLvText.text = string.Format(Lang.instance.required_level, requiredLv);
        }

        // Without a popup, the label says unequip when the item is in either slot; inside a popup,
        // only when it sits in the slot the popup is editing.
        if (equipmentPopup == null && (DWEquipmentManager.firstSupportSlot == sType || DWEquipmentManager.secondSupportSlot == sType) || equipmentPopup != null && (equipmentPopup.primarySlot && DWEquipmentManager.firstSupportSlot == sType || !equipmentPopup.primarySlot && DWEquipmentManager.secondSupportSlot == sType))
        {
            equipText.text = Lang.instance.unequip_button;
        }
        else
        {
            equipText.text = Lang.instance.equip_text;
        }

    }

}
