using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;
using UIButton = UnityEngine.UI.Button;
using Step = GSTutorialController.TutorialStep;

public class MenuTests : TestBase
{
	GSMenuManager menu;
	GSPopupsManager popups;
	GSPopupCommon popupCommon;
	GSPopupChests popupChests;
	GSPanelChests panelChests;

	/// <summary>
	/// Each test is a new start of the app: the set-up done once per process runs again.
	/// </summary>
	public MenuTests()
	{
		foreach (var (type, name) in new[] { (typeof(PersistentAnchor), "created"), (typeof(Global), "initialized"), (typeof(DWEnergyManager), "initialized"), (typeof(DWEnergyManager), "_refillC") })
		{
			var field = type.GetField(name, BindingFlags.Static | BindingFlags.NonPublic);
			field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
		}
	}

	static T Add<T>(string name, Component parent = null, bool active = true) where T : Component
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent.transform);
		go.SetActive(active);
		return go.AddComponent<T>();
	}

	static UIButton ButtonOn(GameObject go, Action click)
	{
		var button = go.AddComponent<UIButton>();
		button.onClick.AddListener(() => click());
		return button;
	}

	/// <summary>The Menu scene: the manager with its panels, common controls, popups and tutorial.</summary>
	void BuildMenu()
	{
		PlayerPrefs.SetInt("comicSeen", 0);
		Engine.Build(() =>
		{
			Add<DWIconManager>("Icons");
			Add<AudioSource>("GlobalAudio").gameObject.tag = "GlobalAudioSource";
			menu = Add<GSMenuManager>("MenuManager");
			menu.robotModelController = Add<GSRobotModelController>("Robot");
			menu.robotModelController.robotBody = Add<MeshRenderer>("RobotBody").gameObject;
			menu.robotModelController.roboskinMaterials = Enumerable.Range(0, (int)ClothingType.END).Select(i => new Material((Shader)null)).ToArray();
			menu.cameraMain = Add<Camera>("CameraMain");
			menu.cameraStory = Add<Camera>("CameraStory");
			menu.menuPanels = Enumerable.Range(0, (int)GSMenuManager.MenuPanelType.END)
				.Select(i => Add<GSMenuPanel>(((GSMenuManager.MenuPanelType)i).ToString())).ToArray();
			panelChests = menu.menuPanels[(int)GSMenuManager.MenuPanelType.Chests].gameObject.AddComponent<GSPanelChests>();
			panelChests.textsChestPrices = new[] { Add<UnityEngine.UI.Text>("Unique"), Add<UnityEngine.UI.Text>("Rare"), Add<UnityEngine.UI.Text>("Common") };
			Add<Comic>("Comic", menu.menuPanels[(int)GSMenuManager.MenuPanelType.Comic]);
			popups = menu.popupsManager = Add<GSPopupsManager>("Popups");
			popupCommon = Add<GSPopupCommon>("PopupCommon", popups, false);
			popupChests = Add<GSPopupChests>("PopupChests", popups, false);
			popupChests.type = GSPopup.Type.Chests;
			popupChests.objectChestSmall = Add<Animator>("ChestSmall").gameObject;
			(menu.popupLevelCompleted = Add<GSPopupLevelCompleted>("PopupLevelCompleted", popups, false)).type = GSPopup.Type.LevelCompleted;
			(menu.popupSpecialOffers = Add<GSPopupSpecialOffers>("PopupSpecialOffers", popups, false)).type = GSPopup.Type.SpecialOffers;
			new SceneWiring().Add(menu);
			ButtonOn(menu.panelCommonControls.objectButtonBack = new GameObject("Back"), menu.panelCommonControls.GoBack);
		});
		Engine.Run(2);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void MainPanelOpensTheShopAndBackReturns()
	{
		BuildMenu();
		var shopButton = ButtonOn(new GameObject("ButtonShop"), () => menu.ShowPanel(menu.menuPanels[(int)GSMenuManager.MenuPanelType.Shop]));
		Assert.Equal(GSMenuManager.MenuPanelType.Main, menu.GetActivePanel());
		Assert.False(menu.panelCommonControls.objectButtonBack.activeSelf);

		shopButton.Press();
		Assert.Equal(GSMenuManager.MenuPanelType.Shop, menu.GetActivePanel());

		menu.panelCommonControls.objectButtonBack.GetComponent<UIButton>().Press();
		Assert.Equal(GSMenuManager.MenuPanelType.Main, menu.GetActivePanel());
	}

	static int Stock() => PlayerInfo.Coins + PlayerInfo.bulletsNormal + PlayerInfo.bulletsPiercing + PlayerInfo.grenadeAmount
		+ PlayerInfo.molotovAmount + PlayerInfo.defibrilatorAmount + PlayerInfo.GetWeaponLevel(WeaponType.Laser);

	[Fact]
	public void ChestBoughtWithEnoughCrystalsAwardsOneRewardOfItsType()
	{
		BuildMenu();
		PlayerInfo.AddDiamonds(100);
		int crystals = PlayerInfo.Diamonds, stock = Stock();

		panelChests.OnClickBuy((int)GSTreasureChestType.Common);
		popupChests.OnClickOK();

		Assert.Equal(crystals - DWShopInfo.treasureChestPriceCrystals[GSTreasureChestType.Common], PlayerInfo.Diamonds);
		// The reward shown is the one paid: its amount, or the weapon it unlocks.
		string shown = popupChests.textRewardCount.text;
		Assert.Equal(shown == Lang.instance.weaponNames[(int)WeaponType.Laser] ? "1" : shown, (Stock() - stock).ToString());
	}

	[Fact]
	public void FinishedTutorialDoesNotStartAgain()
	{
		BuildMenu();
		var tutorial = GSTutorialController.instance;
		Assert.True(tutorial.IsTutorialActive());
		Input.FeedMouse(Vector3.zero, true);
		Engine.Run(2);
		Assert.Equal(Step.S1Wait, tutorial.GetCurrentStep());
		while (tutorial.IsTutorialInProgress())
			tutorial.FinishTutorialStep(tutorial.GetCurrentStep());

		Engine.Reset();
		BuildMenu();
		Assert.True(GSTutorialController.IsTutorialFinished());
		Assert.False(GSTutorialController.instance.IsTutorialActive());
	}

	[Fact]
	public void InfoPopupShowsItsTitleAndMessageAndCloses()
	{
		BuildMenu();
		var ok = ButtonOn(popupCommon.gameObject, popupCommon.OnClickOK);

		menu.PlaySurvival();
		Assert.True(popups.IsAnyPopupVisible());
		Assert.Equal(Lang.instance.level_too_low, popupCommon.textTitle.text);
		Assert.Equal(Lang.instance.cant_play_level_too_low, popupCommon.textContents.text);

		ok.Press();
		Assert.False(popups.IsAnyPopupVisible());
	}

	[Fact]
	public void EnergySpentOnARunComesBackOverTime()
	{
		BuildMenu();
		Engine.RegisterScene("Loader", 3, () => { });
		menu.PlayGame();
		int energy = DWEnergyManager.energy;
		TimeSpan unit = DWEnergyManager.timeUntilRefill;
		Assert.True(energy < DWEnergyManager.maxEnergy);

		// Away from the app for all but the last two seconds of a unit.
		Engine.Broadcast("OnApplicationPause", true);
		SecurePrefs.SetString("dwEnergy", energy + "#" + (DateTime.UtcNow - unit + TimeSpan.FromSeconds(2)).ToString(CultureInfo.InvariantCulture));
		Engine.Broadcast("OnApplicationPause", false);
		for (int i = 0; i < 250 && DWEnergyManager.energy == energy; i++)
		{
			Engine.Step();
			Thread.Sleep(20);
		}
		Assert.Equal(energy + 1, DWEnergyManager.energy);
	}
}
