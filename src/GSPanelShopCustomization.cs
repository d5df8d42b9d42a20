/*
 * Lets the player browse clothing sets one at a time, showing each set's name, price, perks and
 * buy or equip button, and previewing it on a robot model. currentSet wraps through the
 * ClothingType values, and each arrow click, purchase or equip rebuilds the display through
 * SetupCurrentItem. Disabling the panel puts the equipped clothing back on the model.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GSPanelShopCustomization : MonoBehaviour
{
	public Text textSetName;
	public Text[] textSetNameShadows;
	public Text textSetPrice;
	public Image imageIconCurrency;
	public Button buttonBuy;
	public Button buttonEquip;
	public GSRobotModelController robotController;
	public Image[] imagesPerkIcons;

	/// <summary>
	/// Index of the set being viewed; the arrow handlers keep it between 0 and ClothingType.END -
	/// 1.
	/// </summary>
	int currentSet;

	void Start()
	{
		SetupCurrentItem();
	}

	void OnEnable()
	{
		SetupCurrentItem();
	}

	void OnDisable()
	{
		if(robotController != null)
		{
			robotController.SetClothing(DWEquipmentManager.equippedClothing);
		}
	}

	public void SetupCurrentItem()
	{
		ClothingType thisType = (ClothingType)currentSet;
		ClothingParams thisParams = GSClothing.GetClothingParams(thisType);
		bool thisOwned = GSClothing.IsOwned(thisType);
		bool thisEquipped = DWEquipmentManager.equippedClothing == thisType;
		int thisPriceSkull = DWShopInfo.clothingPriceSkull[thisType];

		textSetName.text = Lang.instance.clothingNames[currentSet];
		foreach(Text textToSetName in textSetNameShadows)
		{
			textToSetName.text = textSetName.text;
		}

		// A price of zero or less shows FREE and hides the currency icon.
		if(thisPriceSkull <= 0)
		{
			imageIconCurrency.gameObject.SetActive(false);
			textSetPrice.text = "FREE";
		}
		else
		{
			imageIconCurrency.gameObject.SetActive(true);
			textSetPrice.text = "" + thisPriceSkull;
		}

		// Buy shows only for unowned sets and Equip only for owned sets that aren't equipped, so
		// an equipped set shows neither.
		buttonBuy.gameObject.SetActive(!thisOwned);
		buttonEquip.gameObject.SetActive(thisOwned && (!thisEquipped));

		//setup perks
		for(int i=0; i<imagesPerkIcons.Length; i++)
		{
			imagesPerkIcons[i].gameObject.SetActive(false);
		}

		// All perk icons were hidden first, so slots past this list stay hidden; this expects no
		// more perks than there are icon images.
		List<ClothingPerks> perks = GSClothing.GetPerksList(thisType);

		for(int i=0; i<perks.Count; i++)
		{
			imagesPerkIcons[i].overrideSprite = DWIconManager.instance.GetClothingPerkIcon(perks[i]);
			imagesPerkIcons[i].gameObject.SetActive(true);
		}

		if(robotController != null)
		{
			robotController.SetClothing(thisType);
		}
	}

	public void OnClickLeft()
	{
		currentSet--;
		if(currentSet < 0)
		{
			// Wraps to the last set: with four sets, pressing left at 0 moves to 3.
			currentSet = (int)ClothingType.END - 1;
		}
		SetupCurrentItem();
	}

	public void OnClickRight()
	{
		currentSet++;
		if(currentSet >= (int)ClothingType.END)
		{
			currentSet = 0;
		}
		SetupCurrentItem();
	}

	public void OnClickBuy()
	{
		ClothingType thisType = (ClothingType)currentSet;

		// The display is rebuilt whether or not the purchase went through, so it shows ownership
		// either way.
		DWShopController.TryBuyingClothingS(thisType);

		SetupCurrentItem();
	}

	public void OnClickEquip()
	{
		DWEquipmentManager.EquipClothing((ClothingType)currentSet);
		SetupCurrentItem();
	}
}
