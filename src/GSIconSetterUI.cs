/*
 * Fills the in-game weapon and support icons and the support counters. Start reads the weapon
 * types from the GSWeapon controller and the support slots from DWEquipmentManager. Update
 * rewrites both support counts every frame. The GSWeapon.onWeaponChange event, subscribed in
 * OnEnable and removed in OnDisable, swaps a weapon icon when the weapon in that slot changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class GSIconSetterUI: MonoBehaviour
{
	public GSWeapon weaponController;
	public DWIconManager iconManager;

	public Image primaryWeapon, secondaryWeapon;
	public Image primarySupport, secondarySupport;

	public GameObject secondarySupportButton;

	public Text primarySupportAmount, secondarySupportAmount;

	private WeaponType primaryWeaponType, secondaryWeaponType;

	void OnEnable()
	{
		GSWeapon.onWeaponChange += ChangeWeaponEvent;
	}

	void Start()
	{
		primaryWeaponType = weaponController.GetPrimaryType();
		secondaryWeaponType = weaponController.GetSecondaryType();
		
		ChangeWeaponIcon (primaryWeapon, primaryWeaponType);
		// With no secondary weapon, the icon's parent object is hidden instead of being given a
		// sprite.
		if(secondaryWeaponType != WeaponType.None) ChangeWeaponIcon (secondaryWeapon, secondaryWeaponType);
		else secondaryWeapon.transform.parent.gameObject.SetActive(false);
		SetSupportIcon (primarySupport, DWEquipmentManager.firstSupportSlot);
		SetSupportIcon (secondarySupport, DWEquipmentManager.secondSupportSlot);
		DisableSecondSupportIfBlocked ();
	}

	void Update()
	{
		primarySupportAmount.text = 		PlayerInfo.GetSupportAmount(DWEquipmentManager.firstSupportSlot).ToString ();
		secondarySupportAmount.text = 	PlayerInfo.GetSupportAmount(DWEquipmentManager.secondSupportSlot).ToString ();
	}

	void OnDisable()
	{
		GSWeapon.onWeaponChange -= ChangeWeaponEvent;
	}

	/// <summary>
	/// slot 0 is the primary slot and 1 the secondary; other values are ignored.
	/// </summary>
	void ChangeWeaponEvent (int slot, WeaponType weaponType)
	{
		switch (slot) {
		case 0:
			ChangeWeaponIcon (primaryWeapon, weaponType);
			break;
		case 1:
			ChangeWeaponIcon (secondaryWeapon, weaponType);
			break;
		}
	}

	void SetSupportIcon (Image image, SupportType sType)
	{
		// Only Grenade, Defibrilator and Molotov get an icon; any other type, None included, hides
		// the image.
		switch (sType) {
		case SupportType.Grenade:
		case SupportType.Defibrilator:
		case SupportType.Molotov:
			image.sprite = iconManager.GetSupportIcon (sType);
			break;
		default:
			image.transform.gameObject.SetActive(false);
			break;
		}
	}

	void DisableSecondSupportIfBlocked()
	{
		// The button stays visible when either the permanent or the timed unlock is in force.
		if (!DWEquipmentManager.isSecondSupportSlotEnabled() && !DWEquipmentManager.isSecondSupportSlotTimeEnabled())
		{
			secondarySupportButton.SetActive(false);
		}
		else
		{
			secondarySupportButton.SetActive(true);
		}
	}
	
	void ChangeWeaponIcon (Image img, WeaponType type)
	{
		 img.sprite = iconManager.GetWeaponGraphic (type);
	}

	void ChangeSupportIcon (Image img, SupportType type)
	{
		img.sprite = iconManager.GetSupportIcon (type);
	}
}
