/*
 * Shows the equipped ammo slot with its icon, localized name, owned count and a low-ammo marker.
 * Init maps each bullet type and its pack variant to the same base graphic and the same player
 * ammo count. Start runs Init, and EquipClick opens the equip popup.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public sealed class GSEQAmmoView : DWItemView
{

	public Image item;
	public GameObject lowAmmo;
	public Text itemName;
	public Text amount;

	void Start()
	{
		Init();
	}
	
	void OnEnabled()
	{
		Init();
	}
	
	public void EquipClick()
	{
		GSMenuManager.instance.popupsManager.ShowPopupEquip(2);
	}
	
	public override void Init()
	{
		switch(DWEquipmentManager.bulletSlot)
		{
		case BulletType.Basic:
		case BulletType.BasicPack:
			int ammo_normal       = PlayerInfo.bulletsNormal;
			// The marker shows only when the count is strictly below the warning amount.
			if(ammo_normal < DWEquipmentManager.LOW_AMMO_WARNING_AMOUNT) {
				lowAmmo.SetActive(true);
			} else {
				lowAmmo.SetActive(false);
			}
			item.overrideSprite = DWIconManager.instance.GetAmmoGraphic(BulletType.Basic);
			itemName.text = Lang.instance.ammoNames[0];
			// The count fills the localized ownedBullets format string.
			amount.text = string.Format(Lang.instance.ownedBullets, ammo_normal);
			break;
			
		case BulletType.Explo:
		case BulletType.ExploPack:
			int ammo_explosive       = PlayerInfo.bulletsExplo;
			if(ammo_explosive < DWEquipmentManager.LOW_AMMO_WARNING_AMOUNT) {
				lowAmmo.SetActive(true);
			} else {
				lowAmmo.SetActive(false);
			}
			item.overrideSprite = DWIconManager.instance.GetAmmoGraphic(BulletType.Explo);
			// Name indices differ from case order: explosive uses 2 and piercing uses 1.
			itemName.text = Lang.instance.ammoNames[2];
			amount.text = string.Format(Lang.instance.ownedBullets, ammo_explosive);
			break;
			
		case BulletType.Piercing:
		case BulletType.PiercingPack:
			int ammo_piercing       = PlayerInfo.bulletsPiercing;
			if(ammo_piercing < DWEquipmentManager.LOW_AMMO_WARNING_AMOUNT) {
				lowAmmo.SetActive(true);
			} else {
				lowAmmo.SetActive(false);
			}
			item.overrideSprite = DWIconManager.instance.GetAmmoGraphic(BulletType.Piercing);
			itemName.text = Lang.instance.ammoNames[1];
			amount.text = string.Format(Lang.instance.ownedBullets, ammo_piercing);
			break;
			
		default:
			// Any other slot value throws, so each new bullet type needs a case here.
			throw new Exception("Unknown bullet type equipped! ("+DWEquipmentManager.bulletSlot+")");
		}
	}
}
