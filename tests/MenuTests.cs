using System;
using System.Globalization;
using System.Threading;
using UnityEngine;
using Xunit;
using PanelType = GSMenuManager.MenuPanelType;
using Step = GSTutorialController.TutorialStep;

public class MenuTests : TestBase
{
	static GSMenuManager menu => GSMenuManager.instance;

	static void Press(Component parent, string button) => parent.transform.Find(button).GetComponent<UnityEngine.UI.Button>().Press();

	[Fact]
	public void MainPanelOpensTheShopAndBackReturns()
	{
		Open("Menu");
		Assert.Equal(PanelType.Main, menu.GetActivePanel());

		Press(menu.GetPanel(PanelType.Main), "ButtonShop");
		Assert.Equal(PanelType.Shop, menu.GetActivePanel());

		Press(menu.panelCommonControls, "ButtonBack");
		Assert.Equal(PanelType.Main, menu.GetActivePanel());
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ThePlayersBarShowsTheCoinsAndCrystalsGivenAndItsButtonsOpenTheirShopSection()
	{
		Open("Menu");
		PlayerInfo.AddCoins(250);
		PlayerInfo.AddDiamonds(7);
		Engine.Step();
		var bar = GameObject.Find("PlayerInfo").transform;
		string Shown(string amount) => bar.Find(amount + "/Amount").GetComponent<UnityEngine.UI.Text>().text;
		Assert.Equal(("250", (StartCrystals + 7).ToString()), (Shown("Coins"), Shown("Crystals")));

		var shop = menu.GetPanel(PanelType.Shop).GetComponent<GSPanelShop>();
		Press(bar, "AmmoRegular/ButtonAdd");
		Assert.Equal(PanelType.Shop, menu.GetActivePanel());
		Assert.True(shop.shopSections[(int)GSPanelShop.ShopMenuSection.Ammo].activeSelf);
		Press(bar, "Crystals/ButtonAdd");
		Assert.True(shop.shopSections[(int)GSPanelShop.ShopMenuSection.Premium].activeSelf);
		Assert.Empty(Engine.Exceptions);
	}

	static int Stock() => PlayerInfo.Coins + PlayerInfo.bulletsNormal + PlayerInfo.bulletsPiercing + PlayerInfo.grenadeAmount
		+ PlayerInfo.molotovAmount + PlayerInfo.defibrilatorAmount + PlayerInfo.GetWeaponLevel(WeaponType.DualLaser);

	[Fact]
	public void ChestBoughtWithEnoughCrystalsTakesItsPriceAndAwardsOneRewardOfItsType()
	{
		Open("Menu");
		PlayerInfo.AddDiamonds(DWShopInfo.treasureChestPriceCrystals[GSTreasureChestType.Common]);
		int crystals = PlayerInfo.Diamonds, stock = Stock();

		menu.GetPanel(PanelType.Chests).GetComponent<GSPanelChests>().OnClickBuy((int)GSTreasureChestType.Common);
		var popup = menu.popupsManager.GetPopupByType(GSPopup.Type.Chests).GetComponent<GSPopupChests>();
		popup.OnClickOK();

		Assert.Equal(crystals - DWShopInfo.treasureChestPriceCrystals[GSTreasureChestType.Common], PlayerInfo.Diamonds);
		Assert.Equal(DWShopInfo.treasureChestPriceCrystals[GSTreasureChestType.Common], Stats.SkullsSpent);
		// The reward shown is the one paid: its amount, or the weapon it unlocks.
		string shown = popup.textRewardCount.text;
		Assert.Equal(shown == Lang.instance.weaponNames[(int)WeaponType.DualLaser] ? "1" : shown, (Stock() - stock).ToString());
	}

	[Fact]
	public void AFreeRewardIsPaidOnceWhenClaimed()
	{
		Open("Menu");
		Press(menu.GetPanel(PanelType.Main), "ButtonFreeGold");
		var panel = menu.GetPanel(PanelType.FreeGold).GetComponent<GSPanelFreeGold>();
		int crystals = PlayerInfo.Diamonds;

		foreach (var like in new[] { "FbLike", "GplusLike", "FbLike", "GplusLike" })
		{
			Press(panel, "Button" + like);
			Press(panel, "ButtonClaim" + like);
		}

		Assert.Equal(crystals + FreeItemsManager.likeOnFacebookReward.amountOrId + FreeItemsManager.likeGPlusReward.amountOrId, PlayerInfo.Diamonds);
		Assert.False(panel.buttonClaimFbLike.activeSelf);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void FinishedTutorialDoesNotStartAgain()
	{
		Open("Menu");
		var tutorial = GSTutorialController.instance;
		Assert.True(tutorial.IsTutorialActive());
		Input.FeedMouse(Vector3.zero, true);
		Engine.Run(2);
		Assert.Equal(Step.S1Wait, tutorial.GetCurrentStep());
		while (tutorial.IsTutorialInProgress())
			tutorial.FinishTutorialStep(tutorial.GetCurrentStep());

		Open("Menu");
		Assert.True(GSTutorialController.IsTutorialFinished());
		Assert.False(GSTutorialController.instance.IsTutorialActive());
	}

	[Fact]
	public void InfoPopupShowsItsTitleAndMessageAndCloses()
	{
		Open("Menu");
		Press(menu.GetPanel(PanelType.Main), "ButtonPlay");
		Press(menu.GetPanel(PanelType.GameMode), "ButtonSurvival");

		var popup = menu.popupsManager.GetPopupByType(GSPopup.Type.Common).GetComponent<GSPopupCommon>();
		Assert.True(popup.gameObject.activeSelf);
		Assert.Equal(Lang.instance.level_too_low, popup.textTitle.text);
		Assert.Equal(Lang.instance.cant_play_level_too_low, popup.textContents.text);

		Press(popup, "ButtonOK");
		Assert.False(menu.popupsManager.IsAnyPopupVisible());
	}

	[Fact]
	public void TheMenuRobotHoldsTheEquippedPrimaryWeaponInItsSkin()
	{
		Open("Menu");
		var models = new GameObject[(int)WeaponType.END];
		var skins = new Texture[models.Length];
		Engine.Build(() =>
		{
			var selector = new GameObject("Robot").AddComponent<MenuWeaponSelector>();
			selector.gameObject.AddComponent<Animator>();
			for (int i = 0; i < models.Length; i++)
				(models[i], skins[i]) = (new GameObject("Weapon" + i).AddComponent<MeshRenderer>().gameObject, new Texture2D());
			(selector.weaponModels, selector.weaponSkins) = (models, skins);
		});
		Engine.Run(10);
		var first = (int)DWEquipmentManager.firstWeaponSlot;
		Assert.True(models[first].activeSelf);
		Assert.Same(skins[first], models[first].GetComponent<Renderer>().material.mainTexture);

		DWEquipmentManager.EquipFirstWeapon(WeaponType.Laser);
		Engine.Step();
		Assert.Equal((false, true), (models[first].activeSelf, models[(int)WeaponType.Laser].activeSelf));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void EnergySpentOnARunComesBackOverTime()
	{
		Open("Menu");
		menu.PlayGame();
		int energy = DWEnergyManager.energy;
		TimeSpan unit = DWEnergyManager.timeUntilRefill;
		Assert.Equal(DWEnergyManager.maxEnergy - 1, energy);

		// Away from the app for all but the last two seconds of a unit.
		Engine.Broadcast("OnApplicationPause", true);
		SecurePrefs.SetString("dwEnergy", energy + "#" + (DateTime.UtcNow - unit + TimeSpan.FromSeconds(2)).ToString(CultureInfo.InvariantCulture));
		Engine.Broadcast("OnApplicationPause", false);
		Assert.Equal(energy, DWEnergyManager.energy);
		for (int i = 0; i < 250 && DWEnergyManager.energy == energy; i++)
		{
			Engine.Step();
			Thread.Sleep(20);
		}
		Assert.Equal(energy + 1, DWEnergyManager.energy);
	}
}
