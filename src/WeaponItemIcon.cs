/*
 * A click shows the weapon view and its shadow, then has the shop tab activate its exit button.
 */
using UnityEngine;

public class WeaponItemIcon : MonoBehaviour
{
	public Transform weaponView;
	public Transform shadow;
	public DWShopTab controller;

	void OnItemClick()
	{
		weaponView.gameObject.SetActive(true);
		shadow.gameObject.SetActive(true);
		controller.ActivateExitButton();
	}
}
