/*
 * Lets the player step through owned items of one kind for an equipment slot. Setup picks a slot
 * number (weapons 0 or 1, ammo 2, supports 3 or 4) and builds the item list from the static
 * queries below. It then points shopItem at the chosen slot and shows the first item, and the
 * arrows step through the list with wraparound.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GSPopupEquip : GSPopup
{
    public GameObject[] buttonsNavigationArrows;
    public GSShopItem shopItem;
    public GSPanelEquipment panelEquipment;

    ItemType itemsType;
    List<int> availableItems = new List<int>();
    int currentItem;
    int slotId;

    // Use this for initialization
    void Start() {
       
    }

    /// <summary>
    /// Reads availableItems[0] at the end, so the chosen kind needs at least one item; PowerUp adds
    /// none.
    /// </summary>
    public void Setup(ItemType type, bool primarySlot) {
        itemsType = type;
        availableItems = new List<int>();
        switch (type) {
            case ItemType.Weapon:
                slotId = primarySlot ? 0 : 1;
                availableItems.AddRange(GetAvailableWeapons());
                break;
            case ItemType.Ammo:
                slotId = 2;
                availableItems.AddRange(GetAvailableAmmo());
                break;
            case ItemType.Support:
                slotId = primarySlot ? 3 : 4;
                availableItems.AddRange(GetAvailableSupports());
                break;
            default:
                break;
        }

        // Arrows are shown only when there is more than one item to step through.
        for (int i = 0; i < buttonsNavigationArrows.Length; i++) {
            buttonsNavigationArrows[i].SetActive(availableItems.Count > 1);
        }
        shopItem.shopScreenSetup = false;
        shopItem.isPrimary = primarySlot;
        shopItem.panelEquipment = panelEquipment;
        currentItem = 0;
        SetupItem(availableItems[currentItem]);
    }

    public void SetupItem(int id) {
        switch (itemsType) {
            case ItemType.Weapon:
                shopItem.SetupWeapon((WeaponType)id);
                break;
            case ItemType.Ammo:
                shopItem.SetupAmmo((BulletType)id);
                break;
            case ItemType.Support:
                shopItem.SetupSupport((SupportType)id);
                break;
        }
    }

    public void onClickLeft() {
        currentItem--;
        // Wraps around: with three items, left from index 0 goes to 2, and right from 2 goes back
        // to 0.
        if (currentItem < 0) {
            currentItem = availableItems.Count - 1;
        }
        SetupItem(availableItems[currentItem]);
    }

    public void onClickRight() {
        currentItem++;
        if (currentItem >= availableItems.Count) {
            currentItem = 0;
        }
        SetupItem(availableItems[currentItem]);
    }

    public enum ItemType {
        Weapon, Ammo, Support, PowerUp
    }

    public static List<int> GetAvailableWeapons() {
        List<int> availableWeapons = new List<int>();
        // Walks every enum value below END and keeps each weapon whose level is above 0.
        for (int i = 0; i < (int)WeaponType.END; i++) {
            if (PlayerInfo.GetWeaponLevel((WeaponType)i) > 0) {
                availableWeapons.Add(i);
                continue;
            }
        }
        return availableWeapons;
    }

    public static List<int> GetAvailableAmmo() {
        List<int> availableAmmo = new List<int>();
        for (int i = 0; i < (int)BulletType.END; i++) {
            // Ammo counts if some is owned or it is currently equipped, so equipped ammo with none
            // left still appears.
            if (PlayerInfo.GetAmmoAmount((BulletType)i, true) > 0 || DWEquipmentManager.IsAmmoEquipped((BulletType)i, true)) {
                availableAmmo.Add(i);
            } else if(DWSupportManager.InfiniteAmmo() && i == (int)BulletType.Unlimited) {
                
            }
        }

        // Falls back to ammo id 0 so the list is never empty.
        if(availableAmmo.Count == 0) {
            availableAmmo.Add(0);
        }

        return availableAmmo;
    }

    public static List<int> GetAvailableSupports() {
        List<int> availableSupports = new List<int>();
        for (int i = 0; i < (int)SupportType.END; i++) {
            // Supports count if owned or sitting in either support slot.
            if (PlayerInfo.GetSupportAmount((SupportType)i) > 0 || (int)DWEquipmentManager.firstSupportSlot == i || (int)DWEquipmentManager.secondSupportSlot == i) {
                availableSupports.Add(i);
            }
        }
        return availableSupports;
    }

    /// <summary>
    /// Same level test that GetAvailableWeapons uses.
    /// </summary>
    public static bool IsWeaponBought(WeaponType type) {
        return PlayerInfo.GetWeaponLevel(type) > 0;
    }
}
