/*
 * Exercises the Menu scene's shop, equipment, chest, free-gold and daily-reward screens through
 * their buttons and checks the player's counts, slots and saved data. OpenPanel starts the scene,
 * presses a button on the Main panel, runs two frames and asserts which panel is active before
 * returning its component. Items returns a shop section's item views for the tests to index by
 * enum value. Many tests add exactly what an action costs and then expect the balance back at
 * StartCrystals, which turns the price into a checked number. Dispose fails a test that logged any
 * engine exception.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using PanelType = GSMenuManager.MenuPanelType;
using Section = GSPanelShop.ShopMenuSection;

public class ShopTests : TestBase
{
	static GSMenuManager Menu => GSMenuManager.instance;

	/// <summary>
	/// The exceptions are copied before base.Dispose, so teardown always runs first and the assert
	/// afterwards checks what was raised up to that point.
	/// </summary>
	public override void Dispose() { var e = Engine.Exceptions.ToList(); base.Dispose(); Assert.Empty(e); }

	/// <summary>The Menu scene of the start, on its main panel, with the given panel opened by its button there.</summary>
	static T OpenPanel<T>(string button, PanelType panel) where T : Component
	{
		Open("Menu");
		Press(Menu.GetPanel(PanelType.Main), button);
		Engine.Run(2);
		// A wrong button name or panel fails here instead of later as a null component.
		Assert.Equal(panel, Menu.GetActivePanel());
		return Menu.GetPanel(panel).GetComponent<T>();
	}

	/// <summary>
	/// Transform.Find returns null for a missing child, so a misspelt name surfaces as a null
	/// reference on GetComponent.
	/// </summary>
	static void Press(Component parent, string button) => parent.transform.Find(button).GetComponent<Button>().Press();

	/// <summary>
	/// Callers index the result by a weapon, support, bullet or powerup value, which relies on the
	/// item views sitting in the hierarchy in that enum's order.
	/// </summary>
	static GSShopItem[] Items(GSPanelShop shop, Section section) => shop.shopSectionsContent[(int)section].GetComponentsInChildren<GSShopItem>();

	[Fact]
	public void AWeaponUpgradeBoughtInTheShopRunsOnATimerThatSkullsSkip()
	{
		var shop = OpenPanel<GSPanelShop>("ButtonShop", PanelType.Shop);
		var item = Items(shop, Section.Weapons)[(int)WeaponType.RadiatorBlaster];
		Assert.Equal(Lang.instance.weaponNames[(int)WeaponType.RadiatorBlaster], item.textItemName.text);
		// The item shows the second entry of the weapon's normal price list as its upgrade price.
		Assert.Equal(DWShopInfo.weaponPriceNormal[WeaponType.RadiatorBlaster][1].ToString(), item.textItemUpgradePrice.text);
		PlayerInfo.AddCoins(1400);
		PlayerInfo.AddDiamonds(15);

		item.OnClickBuy();
		Engine.Run(2);
		// Coins land on exactly 0, so the 1400 added together with the starting coins matched the
		// upgrade price.
		Assert.Equal((0, 1), (PlayerInfo.Coins, PlayerInfo.GetWeaponLevel(WeaponType.RadiatorBlaster)));
		Assert.True(item.containerUpgradeDialog.activeSelf);
		Assert.Equal("10", item.textItemUpgradeSkipWaitText.text);

		item.OnClickSkipUpgrade();
		// 15 skulls were added and the balance ends 5 above the start, so the skip cost the 10
		// shown on the dialog.
		Assert.Equal((2, StartCrystals + 5), (PlayerInfo.GetWeaponLevel(WeaponType.RadiatorBlaster), PlayerInfo.Diamonds));
		Assert.False(item.containerUpgradeDialog.activeSelf);
	}

	[Fact]
	public void TheLevelLockStopsCoinPurchasesButNotSkullPurchases()
	{
		var shop = OpenPanel<GSPanelShop>("ButtonShop", PanelType.Shop);
		Press(shop, "ButtonSupport");
		var molotov = Items(shop, Section.Support)[(int)SupportType.Molotov];
		PlayerInfo.AddCoins(500);
		PlayerInfo.AddDiamonds(10);

		molotov.OnClickBuy();
		// With 500 coins the coin buy leaves both coins and the owned count unchanged.
		Assert.Equal((500, 0), (PlayerInfo.Coins, PlayerInfo.molotovAmount));
		molotov.OnClickBuyPremium();
		// Adding 10 and ending at StartCrystals means the premium buy took exactly 10 skulls.
		Assert.Equal((StartCrystals, 1), (PlayerInfo.Diamonds, PlayerInfo.molotovAmount));
		Assert.Equal("OWNED: 1", molotov.textItemAmount.text);
	}

	[Fact]
	public void AmmoWithoutEnoughCoinsOpensTheNoMoneyPopupInstead()
	{
		var shop = OpenPanel<GSPanelShop>("ButtonShop", PanelType.Shop);
		Press(shop, "ButtonAmmo");
		var basic = Items(shop, Section.Ammo)[(int)BulletType.Basic];
		PlayerInfo.AddCoins(50);

		basic.OnClickBuy();
		// The first buy leaves the count at 200 with no popup; the second below leaves it at 200
		// and opens NoMoney instead.
		Assert.Equal(200, PlayerInfo.bulletsNormal);
		Assert.False(Menu.popupsManager.IsAnyPopupVisible());
		basic.OnClickBuy();
		Assert.Equal(200, PlayerInfo.bulletsNormal);
		var noMoney = Menu.popupsManager.GetPopupByType(GSPopup.Type.NoMoney);
		Assert.True(noMoney.activeSelf);
		// The player's bar hides its + buttons while the popup shows; its close button brings them back.
		var plus = GameObject.Find("PlayerInfo").transform.Find("Coins/ButtonAdd").gameObject;
		// A frame is stepped before the check, giving the bar an update in which to react to the
		// popup.
		Engine.Step();
		Assert.False(plus.activeSelf);
		Press(noMoney.transform, "ButtonClose");
		Engine.Run(2);
		Assert.True(plus.activeSelf);
	}

	[Fact]
	public void UnlimitedAmmoBoughtAfterAnExpiredOneIsOnAgain()
	{
		var shop = OpenPanel<GSPanelShop>("ButtonShop", PanelType.Shop);
		Press(shop, "ButtonAmmo");
		// The stored end for unlimited ammo is set to a value under which InfiniteAmmo reads
		// false, so the purchase below has to switch it back on.
		SecurePrefs.SetString("InfAmmBooActTo", "2020#1#1#0#0#0");
		Assert.False(DWSupportManager.InfiniteAmmo());
		// Exactly the skull price is added, so the balance returning to StartCrystals shows that
		// one price was taken.
		PlayerInfo.AddDiamonds(DWShopInfo.bulletPriceSkull[BulletType.Unlimited]);

		Items(shop, Section.Ammo)[(int)BulletType.Unlimited].OnClickBuyPremium();
		Assert.True(DWSupportManager.InfiniteAmmo());
		Assert.Equal(StartCrystals, PlayerInfo.Diamonds);
	}

	[Fact]
	public void APowerupUpgradeEndsInTheShopWhenItsTimeIsUpAndIsSaved()
	{
		var shop = OpenPanel<GSPanelShop>("ButtonShop", PanelType.Shop);
		// Nine levels and a large coin sum clear the level lock and the price for the powerup.
		PlayerInfo.AddLevels(9);
		PlayerInfo.AddCoins(200000);
		Press(shop, "ButtonPowerups");
		var wealth = Items(shop, Section.Powerups)[(int)PowerupType.Wealth];

		wealth.OnClickBuy();
		wealth.OnClickBuy();
		Engine.Run(2);
		// After two buy clicks the level reads 1 and an upgrade is still pending behind the open
		// dialog.
		Assert.Equal(1, PlayerInfo.GetPowerupLevel(PowerupType.Wealth));
		Assert.True(wealth.containerUpgradeDialog.activeSelf);

		// Setting Wealth's pending end to the current UTC time makes the running upgrade due.
		PlayerInfo.GetPendingPowerupUpgrades()[(int)PowerupType.Wealth] = DateTime.UtcNow;
		Engine.Run(130);
		Assert.False(wealth.containerUpgradeDialog.activeSelf);
		// Reloading from saved data and finding level 2 shows the finished upgrade was written
		// out, not only held in memory.
		PlayerInfo.Load();
		Assert.Equal(2, PlayerInfo.GetPowerupLevel(PowerupType.Wealth));
	}

	static GSPanelShopCustomization OpenOutfits()
	{
		var shop = OpenPanel<GSPanelShop>("ButtonShop", PanelType.Shop);
		Press(shop, "ButtonCustomization");
		// The customization controller comes from shopSections, while Items reads
		// shopSectionsContent.
		return shop.shopSections[(int)Section.Customization].GetComponent<GSPanelShopCustomization>();
	}

	/// <summary>
	/// Worn and Skin are compared with Assert.Same, so the checks need the very material object,
	/// not an equal one.
	/// </summary>
	static Material Worn => Menu.robotModelController.robotBody.GetComponent<Renderer>().material;
	static Material Skin(int i) => Menu.robotModelController.roboskinMaterials[i];

	[Fact]
	public void AnOutfitBoughtWithSkullsIsKeptAndWornOnceEquipped()
	{
		var outfits = OpenOutfits();
		PlayerInfo.AddDiamonds(500);
		Press(outfits, "ButtonRight");
		// Adding 500 and ending at StartCrystals after the buy below means the whole 500 shown was
		// charged.
		Assert.Equal(("Savage Scouter", "500"), (outfits.textSetName.text, outfits.textSetPrice.text));

		Press(outfits, "ButtonBuy");
		Assert.Equal(StartCrystals, PlayerInfo.Diamonds);
		Assert.False(outfits.buttonBuy.gameObject.activeSelf);
		Press(outfits, "ButtonEquip");
		Assert.False(outfits.buttonEquip.gameObject.activeSelf);

		// Both stores are reloaded, so ownership and the equipped outfit are checked as saved.
		PlayerInfo.Load();
		DWEquipmentManager.Load();
		Assert.True(GSClothing.IsOwned(ClothingType.SavageScouter));
		Assert.Equal(ClothingType.SavageScouter, DWEquipmentManager.equippedClothing);
	}

	[Fact]
	public void OutfitsBrowseRoundAndOneTriedOnWithoutSkullsComesOffWhenTheShopCloses()
	{
		var outfits = OpenOutfits();
		Press(outfits, "ButtonLeft");
		Assert.Equal("Sampo General", outfits.textSetName.text);
		// Stepping left from the opening outfit shows Sampo General and puts skin 6 on the model,
		// with one visible perk icon per perk in its list.
		Assert.Same(Skin(6), Worn);
		Assert.Equal(GSClothing.GetPerksList(ClothingType.SampoGeneral).Count, outfits.imagesPerkIcons.Count(i => i.gameObject.activeSelf));

		Press(outfits, "ButtonBuy");
		// With no skulls added the buy changes nothing and the buy button stays visible.
		Assert.False(GSClothing.IsOwned(ClothingType.SampoGeneral));
		Assert.True(outfits.buttonBuy.gameObject.activeSelf);
		Press(Menu.panelCommonControls, "ButtonBack");
		// Leaving the shop puts skin 12 back on the model, taking off the outfit that was only
		// tried on.
		Assert.Same(Skin(12), Worn);
	}

	[Fact]
	public void WithBothWeaponSlotsOpenTheShopAsksForTheSlotAndYesTakesTheFirst()
	{
		DWEquipmentManager.EnableSecondWeaponSlot();
		PlayerInfo.UpgradeWeapon(WeaponType.Laser, 1, false);
		var shop = OpenPanel<GSPanelShop>("ButtonShop", PanelType.Shop);
		// With the second weapon slot enabled, equipping the Laser asks through a YesNo popup
		// whose yes label is the primary slot's text.
		Press(Items(shop, Section.Weapons)[(int)WeaponType.Laser], "ButtonEquip");
		var prompt = Menu.popupsManager.GetPopupByType(GSPopup.Type.YesNo);
		Assert.Equal(Lang.instance.primary_text, prompt.GetComponent<DWYesNoPopupView>().yes.text);

		// This button is driven through ButtonWithEvent.OnTouchDown rather than the Button press
		// used elsewhere.
		prompt.transform.Find("ButtonYes").GetComponent<ButtonWithEvent>().OnTouchDown();
		Assert.Equal((WeaponType.Laser, WeaponType.None), (DWEquipmentManager.firstWeaponSlot, DWEquipmentManager.secondWeaponSlot));
		Assert.False(prompt.activeSelf);
	}

	static GSPopupEquip EquipPopup => Menu.popupsManager.GetPopupByType(GSPopup.Type.Equip).GetComponent<GSPopupEquip>();

	[Fact]
	public void SkullsUnlockTheSecondSupportSlotAndTheEquipPopupFillsIt()
	{
		var equipment = OpenPanel<GSPanelEquipment>("ButtonEquipment", PanelType.Equipment);
		// The fifth equipment view is the support slot that starts locked.
		var slot = (GSEQSupportView)equipment.equipmentItemViews[4];
		Assert.True(slot.lockIcon.activeSelf);
		PlayerInfo.AddDiamonds(500);
		PlayerInfo.grenadeAmount = 2;

		Press(slot, "ButtonUnlock");
		Assert.False(slot.lockIcon.activeSelf);
		Press(slot, "ButtonEquip");
		Assert.True(EquipPopup.gameObject.activeSelf);
		Assert.Equal("Grenade", EquipPopup.shopItem.textItemName.text);
		Press(EquipPopup.shopItem, "ButtonEquip");

		// Unlocking and equipping together take the 500 added skulls, back to StartCrystals, and
		// the slot shows the grenade with the 2 set before.
		Assert.Equal(StartCrystals, PlayerInfo.Diamonds);
		Assert.Equal(SupportType.Grenade, DWEquipmentManager.secondSupportSlot);
		Assert.Equal(("Grenade", "2"), (slot.itemName.text, slot.amount.text));
	}

	[Fact]
	public void ARewardedVideoOpensTheSecondSupportSlotForADay()
	{
		var equipment = OpenPanel<GSPanelEquipment>("ButtonEquipment", PanelType.Equipment);
		var slot = (GSEQSupportView)equipment.equipmentItemViews[4];
		Assert.True(slot.unlockDaily.activeSelf);

		slot.transform.Find("ButtonUnlockDaily").GetComponent<ButtonWithEvent>().OnTouchDown();
		Engine.Run(60);
		// The video unlock lasts just under a day: the time left reads between 23.9 and 24 hours
		// after the frames run.
		Assert.InRange(DWEquipmentManager.secondSupportSlotTimeLeft().TotalHours, 23.9, 24);
		Assert.False(slot.lockIcon.activeSelf);
		// The lock icon is gone, yet the permanent unlock flag stays false, so the daily unlock is
		// kept apart from the paid one.
		Assert.False(DWEquipmentManager.isSecondSupportSlotEnabled());
	}

	[Fact]
	public void WithoutSkullsTheSlotStaysLocked()
	{
		var equipment = OpenPanel<GSPanelEquipment>("ButtonEquipment", PanelType.Equipment);
		Press(equipment.equipmentItemViews[4], "ButtonUnlock");
		// No skulls were added, so the unlock leaves the lock shown and opens NoMoney.
		Assert.True(((GSEQSupportView)equipment.equipmentItemViews[4]).lockIcon.activeSelf);
		Assert.True(Menu.popupsManager.GetPopupByType(GSPopup.Type.NoMoney).activeSelf);
	}

	[Fact]
	public void ThePrimaryWeaponCannotBeTakenOffButTheSecondCan()
	{
		var slots = OpenPanel<GSPanelEquipment>("ButtonEquipment", PanelType.Equipment).equipmentItemViews;
		Press(slots[0], "ButtonEquip");
		Press(EquipPopup.shopItem, "ButtonUnequip");
		// Unequipping the first weapon slot is refused with a Common popup and RadiatorBlaster
		// stays in it.
		Assert.Equal(Lang.instance.primaryWepCantBeNone, Menu.popupsManager.GetPopupByType(GSPopup.Type.Common).GetComponent<GSPopupCommon>().textTitle.text);
		Assert.Equal(WeaponType.RadiatorBlaster, DWEquipmentManager.firstWeaponSlot);

		PlayerInfo.AddDiamonds(500);
		Press(slots[1], "ButtonUnlock");
		Press(slots[1], "ButtonEquip");
		Press(EquipPopup, "ButtonRight");
		// One step right in the equip popup brings up the Laser for the second slot, which is then
		// cleared to None.
		Assert.Equal("Laser", EquipPopup.shopItem.textItemName.text);
		Press(EquipPopup.shopItem, "ButtonUnequip");
		Assert.Equal(WeaponType.None, DWEquipmentManager.secondWeaponSlot);
	}

	[Fact]
	public void AmmoChosenInTheEquipPopupIsEquipped()
	{
		var ammo = (GSEQAmmoView)OpenPanel<GSPanelEquipment>("ButtonEquipment", PanelType.Equipment).equipmentItemViews[2];
		// 100 piercing bullets are given first; one step right in the popup then picks Piercing,
		// whose name is the second entry of ammoNames.
		PlayerInfo.bulletsPiercing = 100;
		Press(ammo, "ButtonEquip");
		Press(EquipPopup, "ButtonRight");
		Press(EquipPopup.shopItem, "ButtonEquip");
		Assert.Equal(BulletType.Piercing, DWEquipmentManager.bulletSlot);
		Assert.Equal(Lang.instance.ammoNames[1], ammo.itemName.text);
	}

	static GSPopupChests ChestPopup => Menu.popupsManager.GetPopupByType(GSPopup.Type.Chests).GetComponent<GSPopupChests>();

	[Fact]
	public void AChestWithoutEnoughCrystalsIsNotBought()
	{
		var chests = OpenPanel<GSPanelChests>("ButtonChests", PanelType.Chests);
		// The balance becomes exactly 999 whatever StartCrystals is: with 100 to start, 899 is
		// added.
		PlayerInfo.AddDiamonds(999 - StartCrystals);
		chests.OnClickBuy((int)GSTreasureChestType.Rare);
		Assert.Equal("RARE", ChestPopup.textPackName.text);

		ChestPopup.OnClickOK();
		Assert.Equal(999, PlayerInfo.Diamonds);
		// The OK leaves 999 untouched, keeps the chest description shown and opens NoMoney.
		Assert.True(ChestPopup.containerChestDescription.activeSelf);
		Assert.True(Menu.popupsManager.GetPopupByType(GSPopup.Type.NoMoney).activeSelf);
	}

	[Fact]
	public void AnOutfitDrawnFromAUniqueChestIsNamedAndOwned()
	{
		var chests = OpenPanel<GSPanelChests>("ButtonChests", PanelType.Chests);
		int outfit = -1;
		// Up to 100 chests are bought until one draws an outfit; outfit stays -1 while none has.
		for (int i = 0; i < 100 && outfit < 0; i++)
		{
			PlayerInfo.AddDiamonds(DWShopInfo.treasureChestPriceCrystals[GSTreasureChestType.Unique]);
			chests.OnClickBuy((int)GSTreasureChestType.Unique);
			ChestPopup.OnClickOK();
			// Each round adds the chest's price, so after the buy the balance is back at
			// StartCrystals; the check is taken modulo 5000, so a draw adding a multiple of 5000
			// crystals still passes.
			Assert.Equal(StartCrystals, PlayerInfo.Diamonds % 5000);
			// Array.IndexOf gives -1 when the reward text is not an outfit name; otherwise the
			// index is cast to ClothingType, which needs clothingNames in that enum's order.
			outfit = Array.IndexOf(Lang.instance.clothingNames, ChestPopup.textRewardCount.text);
		}
		Assert.True(GSClothing.IsOwned((ClothingType)outfit));
		Assert.Same(ChestPopup.spriteIconClothing, ChestPopup.imageRewardIcon.overrideSprite);
	}

	[Fact]
	public void AWatchedVideoMakesTenCrystalsClaimable()
	{
		var free = OpenPanel<GSPanelFreeGold>("ButtonFreeGold", PanelType.FreeGold);
		Assert.False(free.buttonClaimWatchVideo.activeSelf);
		Press(free, "ButtonWatchVideo");
		Engine.Run(5);
		// The claim button appears only after the video has run its frames.
		Assert.True(free.buttonClaimWatchVideo.activeSelf);

		Press(free, "ButtonClaimWatchVideo");
		Engine.Run(120);
		// Claiming pays 10 crystals and hides the claim button again.
		Assert.Equal(StartCrystals + 10, PlayerInfo.Diamonds);
		Assert.False(free.buttonClaimWatchVideo.activeSelf);
	}

	[Fact]
	public void FacebookConnectPaysOnceLoggedInButAnInviteNobodyTakesPaysNothing()
	{
		var free = OpenPanel<GSPanelFreeGold>("ButtonFreeGold", PanelType.FreeGold);
		Press(free, "ButtonFbConnect");
		Press(free, "ButtonFbInvite");
		Engine.Run(2);
		Assert.True(free.buttonClaimFbConnect.activeSelf);
		// After both presses only the connect reward is claimable; the invite claim stays hidden.
		Assert.False(free.buttonClaimFbInvite.activeSelf);

		Press(free, "ButtonClaimFbConnect");
		Press(free, "ButtonClaimFbInvite");
		// The balance rises by 50 alone, so pressing the hidden invite claim pays nothing, and the
		// connect reward text turns to Claimed.
		Assert.Equal((StartCrystals + 50, "Claimed"), (PlayerInfo.Diamonds, free.textFbConnectReward.text));
	}

	/// <summary>
	/// Single throws unless exactly one item has the id, and GetComponentsInChildren skips inactive
	/// objects by default, so the premium section must be open first.
	/// </summary>
	static GSInAppItem InApp(string id) => Menu.GetPanel(PanelType.Shop).GetComponentsInChildren<GSInAppItem>().Single(i => i.id == id);

	[Fact]
	public void RealMoneyItemsShowTheirPriceButBuyingOrRestoringUnpaidGivesNothing()
	{
		var shop = OpenPanel<GSPanelShop>("ButtonShop", PanelType.Shop);
		Press(shop, "ButtonPremium");
		Engine.Run(1);
		var crystals = InApp("purchase.crystals1");
		Assert.Equal(("Handful of Skulls", "10000", "$0.99"), (crystals.itemName.text, crystals.amount.text, crystals.price.text));

		Press(crystals, "ButtonBuy");
		DWPurchaseManager.RestorePurchases();
		Engine.Run(2);
		// Neither the buy press nor a restore without payment changes crystals or coins.
		Assert.Equal((StartCrystals, 0), (PlayerInfo.Diamonds, PlayerInfo.Coins));
	}

	[Fact]
	public void ALastingItemTheStoreAccountOwnsIsGivenAgainWithoutPayment()
	{
		var shop = OpenPanel<GSPanelShop>("ButtonShop", PanelType.Shop);
		Press(shop, "ButtonPremium");
		Engine.Run(1);
		// The store account is marked as owning the no-ads item before the buy button is pressed.
		Unibiller.TestMarkPurchased("purchase.noads");
		Press(InApp("purchase.noads"), "ButtonBuy");
		Assert.False(AdManager.AdsEnabled);
		// The buy turns ads off at once and records the purchase in PlayerPrefs.
		Assert.Equal(1, PlayerPrefs.GetInt("purchase.noads.purchased"));
	}

	[Fact]
	public void OfflineTheRealMoneyItemsOfferNoBuyButton()
	{
		var shop = OpenPanel<GSPanelShop>("ButtonShop", PanelType.Shop);
		Application.internetReachability = NetworkReachability.NotReachable;
		// The finally restores network reachability even if the presses throw, so later tests do
		// not run offline.
		try
		{
			Press(shop, "ButtonPremium");
			Engine.Run(1);
		}
		finally { Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork; }
		// The items are read after reachability is restored and still show what they rendered
		// while offline.
		Assert.False(InApp("purchase.coins1").buttonBuy.activeSelf);
		Assert.Equal(Lang.instance.noConnection, InApp("purchase.coins1").noConnection.text);
	}

	[Fact]
	public void EveryThirdVisitToTheGameModesOffersABundleThatStaysUnpaid()
	{
		OpenPanel<GSPanelMain>("ButtonPlay", PanelType.GameMode);
		var popup = Menu.popupSpecialOffers;
		// OpenPanel is visit 1; each pass checks the popup is still hidden after the previous
		// visit and then makes visit 2 and then visit 3 by going back and pressing Play.
		for (int visit = 2; visit <= 3; visit++)
		{
			Assert.False(popup.gameObject.activeSelf);
			Press(Menu.panelCommonControls, "ButtonBack");
			Press(Menu.GetPanel(PanelType.Main), "ButtonPlay");
		}
		Assert.True(popup.gameObject.activeSelf);
		Assert.Equal("$0.99", popup.textPrice.text);
		Assert.Contains(popup.rewardIcons[0].textName.text, Lang.instance.rewardNames);

		Press(popup, "ButtonBuy");
		// The unpaid bundle buy leaves crystals, coins, ads and the special count unchanged.
		Assert.Equal((StartCrystals, 0), (PlayerInfo.Diamonds, PlayerInfo.Coins));
		Assert.True(AdManager.AdsEnabled);
		Assert.Equal(0, PlayerInfo.GetSpecialCount());
		Press(popup, "ButtonClose");
		Assert.False(popup.gameObject.activeSelf);
		// After closing, the common controls' special offers button opens the popup again.
		Press(Menu.panelCommonControls, "ButtonSpecialOffers");
		Assert.True(popup.gameObject.activeSelf);
	}

	[Fact]
	public void TheDailyRewardDueTodayIsShownAndClaimedOnce()
	{
		Global.Init();
		DWDailyItemView view = null;
		// The view is created inside Engine.Build and kept through the closure for the checks
		// below.
		Engine.Build(() => view = new GameObject("DailyReward").AddComponent<DWDailyItemView>());
		DailyRewardManager.Load();
		// Right after loading, no reward is due, so the tier reads 0.
		Assert.Equal(0, DailyRewardManager.GetRewardTier());
		// A day later, the second day of the series.
		DailyRewardManager.nextRewardTime = DateTime.UtcNow;
		DailyRewardManager.lastRewardTier = 1;
		DailyRewardManager.Save();

		DailyRewardManager.Load();
		view.Init();
		DailyRewardManager.ClaimReward();
		// Claiming shows day 2 and its reward of 2000 piercing bullets, which are added to the
		// player.
		Assert.Equal(("2", "2000 BulletsPiercing"), (view.day.text, view.reward.text));
		Assert.Equal(2000, PlayerInfo.bulletsPiercing);
		DailyRewardManager.Load();
		// After reloading, the tier reads 0 again, so the claim was saved and cannot be taken
		// twice.
		Assert.Equal(0, DailyRewardManager.GetRewardTier());
	}

	[Theory]
	[InlineData(-1, 3, 1)]
	[InlineData(0, 5, 5)]
	public void AMissedDayRestartsTheDailySeriesAndItsLastDayRepeats(int dueDay, int lastTier, int tier)
	{
		// A reward due a day ago with last tier 3 drops back to tier 1; one due now with last tier
		// 5 stays at 5 instead of advancing.
		DailyRewardManager.nextRewardTime = DateTime.UtcNow.AddDays(dueDay);
		DailyRewardManager.lastRewardTier = lastTier;
		Assert.Equal(tier, DailyRewardManager.GetRewardTier());
	}
}
