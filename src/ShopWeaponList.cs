/*
 * When disabled, hides the shadow, any weapon popup still active in the hierarchy, and every
 * listed button.
 */
using UnityEngine;

public class ShopWeaponList : MonoBehaviour
{
	public GameObject shadow;
	public GameObject[] weaponPopups;
	public GameObject[] buttons;

	void OnDisable()
	{
		shadow.SetActive(false);
		foreach(GameObject popup in weaponPopups)
			if(popup.activeInHierarchy)
				popup.SetActive(false);
		foreach(GameObject button in buttons)
			button.SetActive(false);
	}
}
