/*
 * Shows one equipment slot's choices as a one-at-a-time carousel and writes the picked item into
 * DWEquipmentManager. Setup maps the item type and primarySlot flag to a slot number, hides the
 * other categories, gathers the items the player owns or has equipped into activeItems and shows
 * only the first. Next and Prev step through that list with wrap-around. EquipClick stores the
 * choice and keeps the two weapon or two support slots from holding the same item. Close empties
 * the list, hides the popup, refreshes the calling pane and saves, so Setup must run before any
 * other call.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class DWEquipPopupView : MonoBehaviour, IHardwareBackable
{
	public enum ItemType
	{
		Weapon,
		Ammo,
		Support
	}	
	
	public DWItemView[] weaponItems;
	public DWItemView[] ammoItems;
	public DWItemView[] supportItems;
	public GameObject prevArrow;
	public GameObject nextArrow;
	public TextMesh slotName;

	/// <summary>
	/// Decides how EquipClick reads its itemId: 0 and 1 are the weapon slots, 2 is ammo, 3 and 4
	/// are the support slots. Setup assigns only 2, 3 or 4.
	/// </summary>
	int slotId;
	/// <summary>
	/// Set in Setup by an as cast, so it is null unless the pane given there is a DWEquipmentPane,
	/// and Close dereferences it.
	/// </summary>
	DWEquipmentPane callingPane;
	/// <summary>
	/// Only Close empties this list and Setup only appends to it, so a second Setup without a Close
	/// in between would list the items twice.
	/// </summary>
	private List<DWItemView> activeItems = new List<DWItemView>();
	private int activeItemIdx;

	/// <summary>
	/// Every active item is moved to this point, so the items overlap and the carousel works only
	/// by toggling which one is active.
	/// </summary>
	private static readonly Vector3 mid = new Vector3 (0, -0.28f, 0);

    public bool primarySlot;
    public Roller roller;

    void OnEnable()
    {
        // The popup is registered only while it is shown, and the back button closes it without
        // equipping anything.
        HardwareBackHandler.Register(this);
    }

    void OnDisable()
    {
        HardwareBackHandler.Deregister(this);
    }

    public void HardwareBackAction()
    {
        Close();
    }

	public void Close()
	{
		activeItems.Clear();
		gameObject.SetActive(false);

		// The pane is refreshed so its item views show the new equipment, and the save that
		// follows persists it.
		callingPane.Setup();

		DWEquipmentManager.Save();
	}
	
	/// <summary>
	/// Hides the current item and shows the next one. With three items, index 2 steps to 3, which
	/// wraps back to 0. The list must not be empty.
	/// </summary>
	public void Next()
	{
		activeItems[activeItemIdx].gameObject.SetActive(false);
		activeItemIdx++;
		if(activeItemIdx >= activeItems.Count)
			activeItemIdx = 0;

		activeItems[activeItemIdx].gameObject.SetActive(true);
	}

	/// <summary>
	/// Mirrors Next: index 0 steps to -1, which wraps to Count - 1.
	/// </summary>
	public void Prev()
	{
		activeItems[activeItemIdx].gameObject.SetActive(false);
		activeItemIdx--;
		if(activeItemIdx < 0)
			activeItemIdx = activeItems.Count - 1;
		
		activeItems[activeItemIdx].gameObject.SetActive(true);
	}

	/// <summary>
	/// itemId is the enum value of the clicked item, cast to the type that matches slotId.
	/// </summary>
	public void EquipClick(int itemId)
	{
		switch (slotId)
		{
		case 0: //wep primary
			var primaryWep = (WeaponType)itemId;
				// Reselecting the current primary weapon never clears it; Close is passed as the
				// info popup's callback and the gear-up sound is skipped. The getter applies the
				// try-mode and tutorial overrides, so the value compared here can differ from the
				// stored one.
				if(DWEquipmentManager.firstWeaponSlot == primaryWep)
				{
					DWMenuController.instance.ShowInfoPopup(Lang.instance.primaryWepCantBeNone, Lang.instance.primaryWepCantBeNone_msg, Lang.instance.ok, () => Close());
					return;
				}

				// Picking the weapon held in the second slot swaps the two: with primary A and
				// secondary B, picking B leaves secondary A and primary B. The getter returns None
				// while the slot is locked, so no swap happens then.
				if(DWEquipmentManager.secondWeaponSlot == primaryWep)
				{
					var first = DWEquipmentManager.firstWeaponSlot;
					DWEquipmentManager.EquipFirstWeapon(WeaponType.None);
					DWEquipmentManager.EquipSecondWeapon(first);
				}

			DWEquipmentManager.EquipFirstWeapon(primaryWep);
			break;
		case 1: //wep sec
			var secWep = (WeaponType)itemId;
			// Picking the current secondary weapon again clears that slot to None.
			if(DWEquipmentManager.secondWeaponSlot == secWep)
			{
				secWep = WeaponType.None;
			}

			// Picking the primary weapon for the second slot moves the old secondary up to
			// primary. If the second slot is empty, that move would leave primary empty, so the
			// info popup is shown and nothing changes.
			if(DWEquipmentManager.firstWeaponSlot == secWep && secWep != WeaponType.None)
			{
				var second = DWEquipmentManager.secondWeaponSlot;
				if(second == WeaponType.None) {
					DWMenuController.instance.ShowInfoPopup(Lang.instance.primaryWepCantBeNone, Lang.instance.primaryWepCantBeNone_msg, Lang.instance.ok, () => Close());
					return;
				}

				DWEquipmentManager.EquipSecondWeapon(WeaponType.None);
				DWEquipmentManager.EquipFirstWeapon(second);
			}

			DWEquipmentManager.EquipSecondWeapon(secWep);
			break;
		case 2: //ammo
			// EquipAmmo turns pack types into their base bullet type.
			DWEquipmentManager.EquipAmmo((BulletType)itemId);
            break;
		case 3: //primary support 
			var primarySupport = (SupportType)itemId;
            // Unlike the primary weapon, reselecting the primary support clears it to None.
            if (DWEquipmentManager.firstSupportSlot == primarySupport)
            {
                primarySupport = SupportType.None;
            }

                // Picking the support held in the second slot swaps the two: with primary Grenade
                // and secondary Molotov, picking Molotov leaves secondary Grenade and primary
                // Molotov.
                if(DWEquipmentManager.secondSupportSlot == primarySupport && primarySupport != SupportType.None)
                {
                    var first = DWEquipmentManager.firstSupportSlot;
                    DWEquipmentManager.EquipFirstSupport(SupportType.None);
                    DWEquipmentManager.EquipSecondSupport(first);
                }

                DWEquipmentManager.EquipFirstSupport(primarySupport);
                break;
		case 4: //secondary support
			var secondarySupportType = (SupportType)itemId;
                // Same toggle and swap as the primary support case, with the slots reversed.
                if (DWEquipmentManager.secondSupportSlot == secondarySupportType)
                {
                    secondarySupportType = SupportType.None;
                }

                if(DWEquipmentManager.firstSupportSlot == secondarySupportType && secondarySupportType != SupportType.None)
                {
                    var second = DWEquipmentManager.secondSupportSlot;
                    DWEquipmentManager.EquipSecondSupport(SupportType.None);
                    DWEquipmentManager.EquipFirstSupport(second);
                }

                DWEquipmentManager.EquipSecondSupport(secondarySupportType);
                break;
		}

        // This is reached only after something was equipped, because the early returns above close
        // through the info popup instead.
        AudioControl.instance.GearUp();

		Close();
	}

	public void Setup(ItemType type, bool primarySlot, DWMenuPane pane)
	{
        this.primarySlot = primarySlot;
        callingPane = pane as DWEquipmentPane;
		// The carousel always opens on the first gathered item.
		activeItemIdx = 0;

		switch (type) 
		{
		case ItemType.Ammo:
			slotId = 2;

			slotName.text = Lang.instance.ammo;

			//turn off weapons
			for(int i = 0; i < weaponItems.Length; i++)
				weaponItems[i].gameObject.SetActive(false);

			//turn off support items
			for(int i = 0; i < supportItems.Length; i++)
				supportItems[i].gameObject.SetActive(false);

			//turn on ammo items	      
			if(PlayerInfo.GetAmmoAmount(BulletType.Basic) > 0 ||  DWEquipmentManager.bulletSlot == default(BulletType)) //dodatkowy if pokazuje podstawowa amunicje nawet jak gracz jej nie ma w inwentarzu
			{
				// ammoItems is read by position (0 Basic, 1 Explo, 2 Piercing), and the order in
				// which items are added sets the carousel order.
				ammoItems[0].gameObject.SetActive(true);
				activeItems.Add(ammoItems[0]);
			}
			else
				ammoItems[0].gameObject.SetActive(false);

			// An item is listed when the player owns some or when it is equipped, so the current
			// choice can always be picked again.
			if(PlayerInfo.GetAmmoAmount(BulletType.Explo) > 0 || DWEquipmentManager.bulletSlot == BulletType.Explo)
			{
				ammoItems[1].gameObject.SetActive(true);
				activeItems.Add(ammoItems[1]);
			}
			else
				ammoItems[1].gameObject.SetActive(false);

			if(PlayerInfo.GetAmmoAmount(BulletType.Piercing) > 0 || DWEquipmentManager.bulletSlot == BulletType.Piercing)
			{
				ammoItems[2].gameObject.SetActive(true);
				activeItems.Add(ammoItems[2]);
			}
			else
				ammoItems[2].gameObject.SetActive(false);

			break;
		case ItemType.Support:
			// slotId 3 or 4 tells EquipClick which support slot to fill.
			if(primarySlot)
			{
				slotId = 3;
				slotName.text = Lang.instance.primarySupport;
			}
			else
			{
				slotId = 4;
				slotName.text = Lang.instance.secondarySupport;
			}

			//turn off weapons
			for(int i = 0; i < weaponItems.Length; i++)
				weaponItems[i].gameObject.SetActive(false);
			
			//turn off ammo items
			for(int i = 0; i < ammoItems.Length; i++)
				ammoItems[i].gameObject.SetActive(false);


			//switch on support items
            if (PlayerInfo.GetSupportAmount(SupportType.Grenade) > 0 || DWEquipmentManager.firstSupportSlot == default(SupportType) || DWEquipmentManager.secondSupportSlot == default(SupportType))
            {
                // supportItems is read by position: 0 Grenade, 1 FastReload, 2 Multicoins, 3
                // Defibrilator, 4 Molotov.
                supportItems[0].gameObject.SetActive(true);
                activeItems.Add(supportItems[0]);
            }
            else
                supportItems[0].gameObject.SetActive(false);

            // Each of the other supports is listed when the player owns some or when it sits in
            // either slot.
            if (PlayerInfo.GetSupportAmount(SupportType.FastReload) > 0 || DWEquipmentManager.firstSupportSlot == SupportType.FastReload || DWEquipmentManager.secondSupportSlot == SupportType.FastReload)
            {
                supportItems[1].gameObject.SetActive(true);
                activeItems.Add(supportItems[1]);
            }
            else
                supportItems[1].gameObject.SetActive(false);

            if (PlayerInfo.GetSupportAmount(SupportType.Multicoins) > 0 || DWEquipmentManager.firstSupportSlot == SupportType.Multicoins || DWEquipmentManager.secondSupportSlot == SupportType.Multicoins)
            {
                supportItems[2].gameObject.SetActive(true);
                activeItems.Add(supportItems[2]);
            }
            else
                supportItems[2].gameObject.SetActive(false);

			if(PlayerInfo.GetSupportAmount(SupportType.Defibrilator) > 0 || DWEquipmentManager.firstSupportSlot == SupportType.Defibrilator || DWEquipmentManager.secondSupportSlot == SupportType.Defibrilator)
			{
				supportItems[3].gameObject.SetActive(true);
				activeItems.Add(supportItems[3]);
			}
			else
				supportItems[3].gameObject.SetActive(false);

			if(PlayerInfo.GetSupportAmount(SupportType.Molotov) > 0 || DWEquipmentManager.firstSupportSlot == SupportType.Molotov || DWEquipmentManager.secondSupportSlot == SupportType.Molotov)
			{
				supportItems[4].gameObject.SetActive(true);
				activeItems.Add(supportItems[4]);
			}
			else
				supportItems[4].gameObject.SetActive(false);
			
			break;
		case ItemType.Weapon:
			break;
		}

		// Each listed item is initialised and stacked at mid, and only the item at activeItemIdx
		// is left visible. With no items, nothing shows.
		for (int i = 0; i < activeItems.Count; i++) 
		{
			activeItems [i].Init ();
			activeItems [i].transform.localPosition = mid;
			if ( i == activeItemIdx)	
				activeItems [i].gameObject.SetActive (true);
			else	
				activeItems [i].gameObject.SetActive (false);
		}

		// The arrows appear only when there is another item to switch to, so a single item hides
		// both.
		if (activeItems.Count > 1) 
		{
			nextArrow.SetActive(true);
			prevArrow.SetActive(true);
		} 
		else 
		{
			nextArrow.SetActive(false);
			prevArrow.SetActive(false);
		}
	}

}
