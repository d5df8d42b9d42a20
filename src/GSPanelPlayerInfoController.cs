/*
 * Shows the player's ammo for the equipped bullet type, coins, premium currency and kill count,
 * and rereads PlayerInfo, DWEquipmentManager and GameController every frame in Update. Start runs
 * Setup once, which chooses the widgets for the Menu or InGame layout and takes a snapshot of the
 * current counts. Update compares live counts with those snapshots and runs FlashText on an amount
 * text whenever its count rises. While any GSMenuManager popup is visible, a coroutine hides every
 * plus button and restores their earlier states once the popups close. The plus buttons open the
 * shop panel on its Ammo or Premium section.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class GSPanelPlayerInfoController : MonoBehaviour
{
	public enum Layout { Menu, InGame }
	public Layout currentLayout;

	public BulletType currentBullets;

	public Color colorHighlight;
	/// <summary>
	/// Fade target for every flashing text, captured from the regular ammo text's color in Setup,
	/// so all amount texts fade back to that one color.
	/// </summary>
	Color colorRegular;

	/// <summary>
	/// True while HideAllPlusButtonsWhileAnyPopupIsDisplayed is running; it stops Update from
	/// starting another copy on each frame a popup stays open.
	/// </summary>
	bool hideAllPlusButtons;

	public GameObject ammoRegular;
	public Text ammoRegularAmount;
	public GameObject ammoRegularButton;
	/// <summary>
	/// Last Basic ammo count seen; Update flashes the text only when the live count is above it.
	/// </summary>
	int rememberedAmmoRegular;
	/// <summary>
	/// Handle of the running flash, so a new rise can stop it before starting another; the four
	/// groups below use the same pattern.
	/// </summary>
	Coroutine coroutineAmmoRegularFlash;

	public GameObject ammoPiercing;
	public Text ammoPiercingAmount;
	public GameObject ammoPiercingButton;
	int rememberedAmmoPiercing;
	Coroutine coroutineAmmoPiercingFlash;

	public GameObject ammoExplo;
	public Text ammoExploAmount;
	public GameObject ammoExploButton;
	int rememberedAmmoExplo;
	Coroutine coroutineAmmoExploFlash;

	public GameObject coins;
	public Text coinsAmount;
	public GameObject coinsButton;
	int rememberedCoins;
	Coroutine coroutineCoinsFlash;

	public GameObject premiumCurrency;
	public Text premiumCurrencyAmount;
	public GameObject premiumCurrencyButton;
	int rememberedPremiumCurrency;
	Coroutine coroutineDiamondsFlash;

	public GameObject keys;
	public Text keysAmount;
	public GameObject keysButton;

	public GameObject enemysKilled;
	public Text enemysKilledAmount;
	
	void Start ()
	{
		Setup();
	}

	void Setup()
	{
		// Read before any flash can run, so FlashText always has an end color.
		colorRegular = ammoRegularAmount.color;

		SetupAmmo();

		switch(currentLayout)
		{
		case Layout.Menu:
			coins.SetActive(true);
			coinsButton.SetActive(true);

			premiumCurrency.SetActive(true);
			premiumCurrencyButton.SetActive(true);

			keys.SetActive(false);
			keysButton.SetActive(false);

			enemysKilled.SetActive(false);

			break;

		case Layout.InGame:
			coins.SetActive(true);
			coinsButton.SetActive(false);

			premiumCurrency.SetActive(false);
			premiumCurrencyButton.SetActive(false);
			keys.SetActive(false);
			keysButton.SetActive(false);

			enemysKilled.SetActive(true);
			break;
		}
		// Taking a snapshot here means counts held at startup don't flash on the first frame; only
		// later increases do.
		rememberedCoins = PlayerInfo.Coins;
		rememberedPremiumCurrency = PlayerInfo.Diamonds;
		rememberedAmmoRegular = PlayerInfo.GetAmmoAmount(BulletType.Basic);
		rememberedAmmoPiercing = PlayerInfo.GetAmmoAmount(BulletType.Piercing);
		rememberedAmmoExplo = PlayerInfo.GetAmmoAmount(BulletType.Explo);

		hideAllPlusButtons = false;
	}

	public void SetupAmmoIngame(BulletType type)
	{
		currentBullets = type;
		SetupAmmo();
	}

	/// <summary>
	/// Hides all three ammo rows, then shows only the row and plus button that match
	/// DWEquipmentManager.bulletSlot, so at most one ammo type is visible. currentBullets is
	/// overwritten from the slot, which is what lets Update notice a change.
	/// </summary>
	void SetupAmmo()
	{
		{
			ammoRegular.SetActive(false);
			ammoRegularButton.SetActive(false);
			ammoPiercing.SetActive(false);
			ammoPiercingButton.SetActive(false);
			ammoExplo.SetActive(false);
			ammoExploButton.SetActive(false);
		}

		currentBullets = DWEquipmentManager.bulletSlot;

		switch(currentBullets)
		{
		case BulletType.Basic:
			ammoRegular.SetActive(true);
			ammoRegularButton.SetActive(true);
			break;

		case BulletType.Piercing:
			ammoPiercing.SetActive(true);
			ammoPiercingButton.SetActive(true);
			break;

		case BulletType.Explo:
			ammoExplo.SetActive(true);
			ammoExploButton.SetActive(true);
			break;
		}
	}

	void Update ()
	{
		// Rebuilds the ammo rows when the equipped bullet type has changed elsewhere.
		if(currentBullets != DWEquipmentManager.bulletSlot)
		{
			SetupAmmo();
		}

		if(ammoRegular.activeSelf)
		{
			ammoRegularAmount.text = PlayerInfo.GetAmmoAmount(BulletType.Basic).ToString();

			// With infinite ammo, localized text replaces the number, the plus button is hidden
			// and the flash check is skipped.
			if(DWSupportManager.InfiniteAmmo())
			{
				ammoRegularAmount.text = Lang.instance.infinite_ammo_amount;
				ammoRegularButton.SetActive(false);
			}
			else
			if(rememberedAmmoRegular < PlayerInfo.GetAmmoAmount(BulletType.Basic))
			{
				if(coroutineAmmoRegularFlash != null)
				{
					StopCoroutine(coroutineAmmoRegularFlash);
				}
				// Stopping the old coroutine first restarts the fade from full highlight, so two
				// coroutines never write the same color. The remembered value only moves up, so
				// spending ammo never flashes, and a later purchase flashes only once the count
				// passes the highest value seen: remembered 10, spent down to 4, bought up to 9
				// gives no flash.
				coroutineAmmoRegularFlash = StartCoroutine(FlashText(ammoRegularAmount));
				rememberedAmmoRegular = PlayerInfo.GetAmmoAmount(BulletType.Basic);
			}
		}

		if(ammoPiercing.activeSelf)
		{
			ammoPiercingAmount.text = PlayerInfo.GetAmmoAmount(BulletType.Piercing).ToString();

			
			if(rememberedAmmoPiercing < PlayerInfo.GetAmmoAmount(BulletType.Piercing))
			{
				if(coroutineAmmoPiercingFlash != null)
				{
					StopCoroutine(coroutineAmmoPiercingFlash);
				}
				coroutineAmmoPiercingFlash = StartCoroutine(FlashText(ammoPiercingAmount));
				rememberedAmmoPiercing = PlayerInfo.GetAmmoAmount(BulletType.Piercing);
			}
		}

		if(ammoExplo.activeSelf)
		{
			ammoExploAmount.text = PlayerInfo.GetAmmoAmount(BulletType.Explo).ToString();

			
			if(rememberedAmmoExplo < PlayerInfo.GetAmmoAmount(BulletType.Explo))
			{
				if(coroutineAmmoExploFlash != null)
				{
					StopCoroutine(coroutineAmmoExploFlash);
				}
				coroutineAmmoExploFlash = StartCoroutine(FlashText(ammoExploAmount));
				rememberedAmmoExplo = PlayerInfo.GetAmmoAmount(BulletType.Explo);
			}
		}

		if(coins.activeSelf)
        {
			// The Menu layout shows the saved coin total and flashes it on increases; in game it
			// shows GameController's multiplied coins for the current run, with no flash.
			if(currentLayout == Layout.Menu)
			{
        		coinsAmount.text = PlayerInfo.Coins.ToString();

 	           	if(rememberedCoins < PlayerInfo.Coins)
				{
					if(coroutineCoinsFlash != null)
					{
						StopCoroutine(coroutineCoinsFlash);
					}
					coroutineCoinsFlash = StartCoroutine(FlashText(coinsAmount));
					rememberedCoins = PlayerInfo.Coins;
				}
			}
			else
			{
				coinsAmount.text = GameController.instance.GetMultipliedCoinsThisRun().ToString();
			}
		}

		if(premiumCurrency.activeSelf)
		{
        	premiumCurrencyAmount.text = PlayerInfo.Diamonds.ToString();
			if(rememberedPremiumCurrency < PlayerInfo.Diamonds)
			{
				if(coroutineDiamondsFlash != null)
				{
					StopCoroutine(coroutineDiamondsFlash);
				}
				coroutineDiamondsFlash = StartCoroutine(FlashText(premiumCurrencyAmount));
				rememberedPremiumCurrency = PlayerInfo.Diamonds;
			}
        }

		if(enemysKilled.activeSelf)
		{
			enemysKilledAmount.text = GameController.instance.GetZombiesKilled().ToString();
		}

		// Starts the hiding coroutine once when a popup appears; the flag blocks repeats until the
		// coroutine finishes.
		if((!hideAllPlusButtons) && (IsAnyPopupDisplayed()))
		{
			StartCoroutine(HideAllPlusButtonsWhileAnyPopupIsDisplayed());
		}
	}

	/// <summary>
	/// Saves each plus button's active state, hides them all, then yields one frame at a time until
	/// no popup is visible. It then restores the saved states and clears the flag. Restoring the
	/// saved states keeps hidden any buttons that were already hidden, such as those in the InGame
	/// layout.
	/// </summary>
	IEnumerator HideAllPlusButtonsWhileAnyPopupIsDisplayed()
	{
		hideAllPlusButtons = true;
		bool ammoRegularRememberedButtonState = ammoRegularButton.activeSelf;
		bool ammoPiercingRememberedButtonState = ammoPiercingButton.activeSelf;
		bool ammoExploRememberedButtonState = ammoExploButton.activeSelf;
		bool coinsRememberedButtonState = coinsButton.activeSelf;
		bool premiumCurrencyRememberedButtonState = premiumCurrencyButton.activeSelf;

		ammoRegularButton.SetActive(false);
		ammoPiercingButton.SetActive(false);
		ammoExploButton.SetActive(false);
		coinsButton.SetActive(false);
		premiumCurrencyButton.SetActive(false);

		while(IsAnyPopupDisplayed())
		{
			yield return null;
		}
		ammoRegularButton.SetActive(ammoRegularRememberedButtonState);
		ammoPiercingButton.SetActive(ammoPiercingRememberedButtonState);
		ammoExploButton.SetActive(ammoExploRememberedButtonState);
		coinsButton.SetActive(coinsRememberedButtonState);
		premiumCurrencyButton.SetActive(premiumCurrencyRememberedButtonState);
		hideAllPlusButtons = false;
	}

	/// <summary>
	/// Sets the highlight color, holds it for 0.7 s, then fades back over 0.5 s. percent runs from
	/// 1 down to 0, so Lerp moves from highlight to regular; at fadeTime 0.25 the color is halfway.
	/// The last frame can push percent below zero, which Color.Lerp clamps, and the final
	/// assignment lands exactly on colorRegular.
	/// </summary>
	IEnumerator FlashText(Text text)
	{
		text.color = colorHighlight;
		yield return new WaitForSeconds(0.7f);
		Color currentColor = colorHighlight;
		float fadeTime = 0.5f;
		do
		{
			fadeTime -= Time.deltaTime;
			float percent = fadeTime / 0.5f;
			currentColor = Color.Lerp(colorRegular, colorHighlight, percent);
			text.color = currentColor;
			yield return null;
		}
		while(fadeTime > 0);
		text.color = colorRegular;
		yield return null;
	}

	/// <summary>
	/// Ignored while a popup is open. The shop gets its section before ShowPanel, so GSPanelShop
	/// opens on Ammo whether or not it is already active.
	/// </summary>
	public void OnClickAddAmmo()
	{
		if(IsAnyPopupDisplayed()) { return; }
		GSPanelShop panelShop = GSMenuManager.instance.GetPanel(GSMenuManager.MenuPanelType.Shop).GetComponent<GSPanelShop>();
		panelShop.SetLaunchSection(GSPanelShop.ShopMenuSection.Ammo);
		GSMenuManager.instance.ShowPanel(GSMenuManager.MenuPanelType.Shop);
	}

	public void OnClickAddCurrency()
	{
		if(IsAnyPopupDisplayed()) { return; }
		GSPanelShop panelShop = GSMenuManager.instance.GetPanel(GSMenuManager.MenuPanelType.Shop).GetComponent<GSPanelShop>();
		panelShop.SetLaunchSection(GSPanelShop.ShopMenuSection.Premium);
		GSMenuManager.instance.ShowPanel(GSMenuManager.MenuPanelType.Shop);
	}

	public void OnClickAddDiamonds()
	{
		if(IsAnyPopupDisplayed()) { return; }
		OnClickAddCurrency();
	}

	/// <summary>
	/// False when the menu manager or its popups manager is missing, so the panel still updates in
	/// scenes without them.
	/// </summary>
	bool IsAnyPopupDisplayed()
	{
		return ((GSMenuManager.instance != null) && (GSMenuManager.instance.popupsManager != null) && (GSMenuManager.instance.popupsManager.IsAnyPopupVisible()));
	}
}
