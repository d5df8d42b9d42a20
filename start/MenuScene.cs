// The "Menu" scene: the menu manager with its panels (in MenuPanelType order), common controls,
// popups (one per GSPopup.Type), tutorial and the buttons a player presses.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using PanelType = GSMenuManager.MenuPanelType;
using Step = GSTutorialController.TutorialStep;

public static partial class Scenes
{
    /// <summary>
    /// Creates a new GameObject named name and adds a T to it. The object is parented with
    /// worldPositionStays false, so its local position, rotation and scale stay at their defaults
    /// under the parent. Activity is set before the component is added, so when active is false,
    /// Unity waits to run the component's Awake until the object is first activated.
    /// </summary>
    static T Add<T>(string name, Component parent = null, bool active = true) where T : Component
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        go.SetActive(active);
        return go.AddComponent<T>();
    }

    /// <summary>
    /// Adds count active children named name plus their index. For example, Many&lt;Image&gt;(3,
    /// "Star", tile) gives Star0, Star1 and Star2 under tile, in that order. A count of zero gives
    /// an empty array.
    /// </summary>
    static T[] Many<T>(int count, string name, Component parent = null) where T : Component =>
        Enumerable.Range(0, count).Select(i => Add<T>(name + i, parent)).ToArray();

    /// <summary>A UI button under parent whose onClick runs click, as the scene's button would.</summary>
    public static Button ButtonOn(Component parent, string name, UnityAction click)
    {
        var button = Add<Button>(name, parent);
        button.onClick.AddListener(click);
        return button;
    }

    /// <summary>A touch button under parent that sends message to target, as the scene's ButtonWithEvent for a private handler would.</summary>
    static ButtonWithEvent ButtonWithEventOn(Component parent, string name, Component target, string message)
    {
        // The target is stored as a GameObject plus a message string, so the handler is reached by
        // name rather than through a delegate. The BoxCollider gives the button a physical shape
        // at its own position.
        var button = Add<ButtonWithEvent>(name, parent);
        (button.target, button.message) = (target.gameObject, message);
        button.gameObject.AddComponent<BoxCollider>();
        return button;
    }

    /// <summary>Blank placeholder art, one per name of the enum.</summary>
    static Sprite[] Sprites(Type e) => Enum.GetNames(e).Select(n => new Sprite { name = n }).ToArray();

    /// <summary>An amount on the player's bar, with its + button when add is given.</summary>
    static (GameObject, Text, GameObject) BarAmount(Component bar, string name, UnityAction add = null)
    {
        var g = Add<Image>(name, bar);
        return (g.gameObject, Add<Text>("Amount", g), add == null ? null : ButtonOn(g, "ButtonAdd", add).gameObject);
    }

    /// <summary>
    /// Indexed by MenuPanelType value: the loop in BuildMenu reads entry i for panel i, so this
    /// order must follow the enum, with at least as many entries as PanelType.END. A null entry
    /// leaves that panel with only its GSMenuPanel.
    /// </summary>
    static readonly Type[] panelScripts =
    {
        typeof(GSPanelMain), typeof(DWSettingsPane), typeof(GSPanelAchievements), typeof(GSPanelFreeGold), typeof(GSPanelEquipment),
        typeof(GSPanelShop), typeof(GSPanelTasks), null, typeof(GSPanelMap), typeof(GSPanelChests), typeof(Comic),
    };

    /// <summary>
    /// Types that have no entry here, such as NoMoney and LowEnergy, become plain GSPopups. Common
    /// and RunFinished both use GSPopupCommon.
    /// </summary>
    static readonly (GSPopup.Type type, Type script)[] popupScripts =
    {
        (GSPopup.Type.Common, typeof(GSPopupCommon)), (GSPopup.Type.RateUs, typeof(DWRaterView)), (GSPopup.Type.YesNo, typeof(DWYesNoPopupView)),
        (GSPopup.Type.RunFinished, typeof(GSPopupCommon)), (GSPopup.Type.Equip, typeof(GSPopupEquip)),
        (GSPopup.Type.Chests, typeof(GSPopupChests)), (GSPopup.Type.LevelCompleted, typeof(GSPopupLevelCompleted)),
        (GSPopup.Type.LevelUp, typeof(GSPopupLevelUp)), (GSPopup.Type.SpecialOffers, typeof(GSPopupSpecialOffers)),
    };

    /// <summary>Popups under the given manager, one per type; those with no script of their own are plain GSPopups.</summary>
    public static void AddPopups(GSPopupsManager popups)
    {
        // Steps through every enum value from Common up to END, excluding END. This assumes the
        // values between them are contiguous.
        for (var type = GSPopup.Type.Common; type < GSPopup.Type.END; type++)
        {
            // FirstOrDefault on a tuple array yields the default tuple when nothing matches, so
            // script is null for unlisted types. If a type is listed twice, the first entry wins.
            var script = popupScripts.FirstOrDefault(p => p.type == type).script;
            var go = new GameObject("Popup" + type);
            go.transform.SetParent(popups.transform, false);
            // Popups are deactivated before their components are added, so their Awake runs only
            // when a popup is first shown.
            go.SetActive(false);
            // A script that derives from GSPopup becomes the popup itself; otherwise a plain
            // GSPopup is added to carry the type.
            var popup = go.GetComponent<GSPopup>() ?? (GSPopup)go.AddComponent(script != null && typeof(GSPopup).IsAssignableFrom(script) ? script : typeof(GSPopup));
            // A listed script that is not a GSPopup, such as a view, is added next to the plain
            // GSPopup from the previous line.
            if (script != null && !typeof(GSPopup).IsAssignableFrom(script)) go.AddComponent(script);
            // Later lookups, such as the Popup local function in BuildMenu, find each popup by
            // this field.
            popup.type = type;
        }
    }

    static void BuildMenu()
    {
        // Each array holds one blank sprite per name of its enum, in declaration order.
        var icons = Add<DWIconManager>("Icons");
        (icons.weaponsGraphics, icons.clothingsGraphics, icons.clothingPerksIcons) = (Sprites(typeof(WeaponType)), Sprites(typeof(ClothingType)), Sprites(typeof(ClothingPerks)));
        // The tag lets other code find this audio source by tag instead of by reference.
        Add<AudioSource>("GlobalAudio").gameObject.tag = "GlobalAudioSource";
        // The root of the panels, the player's bar and the popups.
        var canvas = Add<Canvas>("Canvas");
        var menu = Add<GSMenuManager>("MenuManager");
        menu.robotModelController = Add<GSRobotModelController>("Robot");
        menu.robotModelController.robotBody = Add<MeshRenderer>("RobotBody", menu.robotModelController).gameObject;
        // One material per ClothingType value below END.
        menu.robotModelController.roboskinMaterials = Enumerable.Range(0, (int)ClothingType.END).Select(i => new Material()).ToArray();
        menu.cameraMain = Add<Camera>("CameraMain");
        // The MainCamera tag makes this camera the one returned by Camera.main.
        menu.cameraMain.tag = "MainCamera";
        menu.cameraStory = Add<Camera>("CameraStory");

        // The menu and its components are added to this wiring only at the end, once every field
        // below has been set.
        var wiring = new SceneWiring();
        // Sized by PanelType.END, so each panel's index is its enum value.
        menu.menuPanels = new GSMenuPanel[(int)PanelType.END];
        // Panels start hidden but the comic's, so that its Comic wakes on every launch (seen flag, menu sounds).
        for (int i = 0; i < menu.menuPanels.Length; i++)
        {
            // Each panel is named after its enum value and placed under the canvas.
            var panel = menu.menuPanels[i] = Add<GSMenuPanel>(((PanelType)i).ToString(), canvas, i == (int)PanelType.Comic);
            // Later GetComponent calls, such as for GSPanelMain, depend on the script being added
            // here.
            if (panelScripts[i] != null) panel.gameObject.AddComponent(panelScripts[i]);
        }
        var main = menu.GetPanel(PanelType.Main);
        // Creates one dot per unit of maxEnergy, left at the scene root.
        main.GetComponent<GSPanelMain>().energyMeterDots = Enumerable.Range(0, DWEnergyManager.maxEnergy).Select(i => new GameObject("Dot" + i)).ToArray();
        ButtonOn(main, "ButtonPlay", main.GetComponent<GSPanelMain>().OnClickPlay);
        // The foreach variables are fresh on each iteration, so each button's lambda opens its own
        // panel.
        foreach (var (name, type) in new[] { ("ButtonShop", PanelType.Shop), ("ButtonEquipment", PanelType.Equipment), ("ButtonChests", PanelType.Chests), ("ButtonAchievements", PanelType.Achievements), ("ButtonSettings", PanelType.Settings), ("ButtonFreeGold", PanelType.FreeGold) })
            ButtonOn(main, name, () => menu.ShowPanel(type));
        var mode = menu.GetPanel(PanelType.GameMode);
        ButtonOn(mode, "ButtonStory", () => menu.ShowPanel(PanelType.Map));
        ButtonOn(mode, "ButtonSurvival", menu.PlaySurvival);
        // The leaderboard component is created under the game-mode panel and its click handler is
        // wired in the same expression.
        ButtonOn(mode, "ButtonLeaderboard", Add<GSLeaderboardUI>("Leaderboard", mode).OnLeaderboardClick);
        ButtonOn(menu.GetPanel(PanelType.Tasks), "ButtonPlay", menu.PlayGame);

        // Settings: the pane's labels on its buttons; each volume slider in front of the camera, its slide area (the
        // pane's fill for it, with the on/off icons) where it shows on the screen.
        var settings = menu.GetPanel(PanelType.Settings).GetComponent<DWSettingsPane>();
        // Each label is a child of its button, and the pane's field holds the label rather than
        // the button.
        settings.textGraphics = Add<Text>("Text", ButtonOn(settings, "ButtonQuality", settings.QualityClick));
        settings.textAutoBuyAmmo = Add<Text>("Text", ButtonOn(settings, "ButtonAutoBuyAmmo", settings.AutoBuyAmmoClick));
        settings.textFacebook = Add<Text>("Text", ButtonOn(settings, "ButtonFacebook", settings.FacebookLogInOutClick));
        settings.buttonRestorePurchases = ButtonOn(settings, "ButtonRestorePurchases", settings.OnClickButtonRestorePurchases).gameObject;
        foreach (var music in new[] { true, false })
        {
            // The music slider is placed at x -2 and the SFX slider at x 2, both at z 10.
            var slider = Put<DWVolumeSlider>(music ? "MusicSlider" : "SfxSlider", settings.transform, new Vector3(music ? -2 : 2, 0, 10));
            (slider.isMusic, slider.optionsPane) = (music, settings);
            // WorldToScreenPoint turns the slider's world position into screen pixels for the
            // area. It must come after the slider is placed, or the area lands at the slider's old
            // position.
            var area = Put<Image>("SlideArea", settings.transform, menu.cameraMain.WorldToScreenPoint(slider.transform.position));
            // The size is in pixels: 40 wide and 60 tall.
            area.rectTransform.sizeDelta = new Vector2(40, 60);
            Set(slider, "slideArea", area);
            // The slide area also serves as the background image, with the On and Off icons as its
            // children.
            if (music) (settings.imageMusicOn, settings.imageMusicOff, settings.imageMusicBackground) = (Add<Image>("On", area), Add<Image>("Off", area), area);
            else (settings.imageSfxOn, settings.imageSfxOff, settings.imageSfxBackground) = (Add<Image>("On", area), Add<Image>("Off", area), area);
        }

        // The player's bar: each amount with its button to the shop.
        var bar = Add<GSPanelPlayerInfoController>("PlayerInfo", canvas);
        (bar.ammoRegular, bar.ammoRegularAmount, bar.ammoRegularButton) = BarAmount(bar, "AmmoRegular", bar.OnClickAddAmmo);
        (bar.ammoPiercing, bar.ammoPiercingAmount, bar.ammoPiercingButton) = BarAmount(bar, "AmmoPiercing", bar.OnClickAddAmmo);
        (bar.ammoExplo, bar.ammoExploAmount, bar.ammoExploButton) = BarAmount(bar, "AmmoExplo", bar.OnClickAddAmmo);
        (bar.coins, bar.coinsAmount, bar.coinsButton) = BarAmount(bar, "Coins", bar.OnClickAddCurrency);
        (bar.premiumCurrency, bar.premiumCurrencyAmount, bar.premiumCurrencyButton) = BarAmount(bar, "Crystals", bar.OnClickAddDiamonds);

        // The comic: blank pages (its art is missing) and its buttons.
        var comic = menu.GetPanel(PanelType.Comic).GetComponent<Comic>();
        // Range(1, 2) yields 1 and 2, so the pages are Page1 and Page2.
        comic.pageTextures = Enumerable.Range(1, 2).Select(i => new Sprite { name = "Page" + i }).ToArray();
        ButtonOn(comic, "ButtonNextPage", comic.NextPage);
        ButtonOn(comic, "ButtonPrevPage", comic.PrevPage);
        ButtonOn(comic, "ButtonSkip", comic.Skip);

        var shop = menu.GetPanel(PanelType.Shop).GetComponent<GSPanelShop>();
        int sections = (int)GSPanelShop.ShopMenuSection.END;
        // Creates one section object per section value, under the shop panel.
        shop.shopSections = Enumerable.Range(0, sections).Select(i => { var s = new GameObject("Section" + i); s.transform.SetParent(shop.transform, false); return s; }).ToArray();
        // Each section gets a Content child at the same index, which later code fills, such as the
        // in-app items under Premium.
        shop.shopSectionsContent = shop.shopSections.Select(s => { var c = new GameObject("Content"); c.transform.SetParent(s.transform, false); return c; }).ToArray();
        // Each lambda captures its own i from Select, so the button at index i selects section i.
        // Each button is named after its section, for example "Button" plus "Ammo".
        shop.buttonsSections = Enumerable.Range(0, sections).Select(i => ButtonOn(shop, "Button" + (GSPanelShop.ShopMenuSection)i, () => shop.SetActiveSection((GSPanelShop.ShopMenuSection)i))).ToArray();
        // Take(sections) drops END and any names after it, leaving one name per section.
        shop.sectionNames = Enum.GetNames(typeof(GSPanelShop.ShopMenuSection)).Take(sections).ToArray();
        // One alert per section, unparented.
        shop.sectionAlerts = shop.shopSections.Select(s => new GameObject("Alert")).ToArray();
        shop.prefabShopItem = Engine.Asset("ShopItem", g =>
        {
            // The item is added to its own new SceneWiring, not to the scene's.
            var item = new SceneWiring().Add(g.AddComponent<GSShopItem>());
            (item.buttonBuyRegular, item.buttonUpgradeRegular) = (ButtonOn(item, "ButtonBuy", item.OnClickBuy).gameObject, ButtonOn(item, "ButtonUpgrade", item.OnClickBuy).gameObject);
            (item.buttonBuyPremium, item.buttonUpgradePremium) = (ButtonOn(item, "ButtonBuyPremium", item.OnClickBuyPremium).gameObject, ButtonOn(item, "ButtonUpgradePremium", item.OnClickBuyPremium).gameObject);
            item.containerUpgradeDialog = Add<Image>("UpgradeDialog", item).gameObject;
            // ButtonOn accepts the dialog's transform as its parent. The finish-now button carries
            // its price as a child Text.
            Add<Text>("TextPrice", ButtonOn(item.containerUpgradeDialog.transform, "ButtonFinishNow", item.OnClickSkipUpgrade));
            (item.buttonTry, item.buttonEquip, item.buttonUnequip) = (ButtonOn(item, "ButtonTry", item.OnClickTry), ButtonOn(item, "ButtonEquip", item.OnClickEquip), ButtonOn(item, "ButtonUnequip", item.OnClickEquip));
        });
        // The customization script sits on that section's own GameObject.
        var outfits = shop.shopSections[(int)GSPanelShop.ShopMenuSection.Customization].AddComponent<GSPanelShopCustomization>();
        outfits.robotController = menu.robotModelController;
        // One perk image per ClothingPerks value.
        outfits.imagesPerkIcons = Many<Image>(Enum.GetValues(typeof(ClothingPerks)).Length, "Perk", outfits);
        (outfits.buttonBuy, outfits.buttonEquip) = (ButtonOn(outfits, "ButtonBuy", outfits.OnClickBuy), ButtonOn(outfits, "ButtonEquip", outfits.OnClickEquip));
        ButtonOn(outfits, "ButtonLeft", outfits.OnClickLeft);
        ButtonOn(outfits, "ButtonRight", outfits.OnClickRight);
        // Builds 14 ids: purchase.crystals1 to purchase.crystals6, then purchase.coins1 to
        // purchase.coins6, then purchase.noads and purchase.energy. The loop's index becomes
        // infoIndex, so crystals1 is 0, coins1 is 6, noads is 12 and energy is 13.
        var inApps = new[] { "crystals", "coins" }.SelectMany(k => Enumerable.Range(1, 6).Select(i => "purchase." + k + i)).Concat(new[] { "purchase.noads", "purchase.energy" }).ToArray();
        for (int i = 0; i < inApps.Length; i++)
        {
            // Every in-app item goes under the Premium section's Content.
            var item = Add<GSInAppItem>(inApps[i], shop.shopSectionsContent[(int)GSPanelShop.ShopMenuSection.Premium].transform);
            (item.id, item.infoIndex) = (inApps[i], i);
            item.buttonBuy = ButtonOn(item, "ButtonBuy", item.OnClickBuy).gameObject;
        }

        var equipment = menu.GetPanel(PanelType.Equipment).GetComponent<GSPanelEquipment>();
        var weapons = Many<GSEQWeaponView>(2, "WeaponSlot", equipment);
        var supports = Many<GSEQSupportView>(2, "SupportSlot", equipment);
        // The first slot of each kind is the primary one.
        weapons[0].isPrimary = supports[0].isPrimary = true;
        // The order is weapon, weapon, ammo, support, support. The cast on the next line relies on
        // ammo being at index 2.
        equipment.equipmentItemViews = new DWItemView[] { weapons[0], weapons[1], Add<GSEQAmmoView>("AmmoSlot", equipment), supports[0], supports[1] };
        var ammo = (GSEQAmmoView)equipment.equipmentItemViews[2];
        ButtonOn(ammo, "ButtonEquip", ammo.EquipClick);
        // Each slot's change field holds its own equip button.
        foreach (var w in weapons) w.change = ButtonOn(w, "ButtonEquip", w.EquipClick).gameObject;
        foreach (var s in supports) s.change = ButtonOn(s, "ButtonEquip", s.EquipClick).gameObject;
        (weapons[1].unlockPremium, supports[1].unlockPremium) = (ButtonOn(weapons[1], "ButtonUnlock", equipment.UnlockSecondWepClick).gameObject, ButtonOn(supports[1], "ButtonUnlock", equipment.UnlockSecondSupportSlot).gameObject);
        // The free-by-video unlocks are private: the game's ButtonWithEvent sends them to the panel.
        (weapons[1].unlockDaily, supports[1].unlockDaily) = (ButtonWithEventOn(weapons[1], "ButtonUnlockDaily", equipment, "DailyUnlock2ndWeaponClick").gameObject,
            ButtonWithEventOn(supports[1], "ButtonUnlockDaily", equipment, "DailyUnlock2ndSupportClick").gameObject);

        var freeGold = menu.GetPanel(PanelType.FreeGold).GetComponent<GSPanelFreeGold>();
        freeGold.videoClaimed = Add<Image>("VideoClaimed", freeGold).gameObject;
        foreach (var (name, click) in new (string, UnityAction)[] { ("WatchVideo", freeGold.OnClick_watchVideo), ("FbConnect", freeGold.OnClick_fbConnect), ("FbLike", freeGold.OnClick_fbLike), ("GplusLike", freeGold.OnClick_gplusLike), ("FbInvite", freeGold.OnClick_fbInvite) })
            ButtonOn(freeGold, "Button" + name, click);
        // A local helper that names each claim button "ButtonClaim" plus its name and returns the
        // button's GameObject.
        GameObject Claim(string name, UnityAction click) => ButtonOn(freeGold, "ButtonClaim" + name, click).gameObject;
        (freeGold.buttonClaimWatchVideo, freeGold.buttonClaimFbConnect, freeGold.buttonClaimFbLike, freeGold.buttonClaimGplusLike, freeGold.buttonClaimFbInvite) = (Claim("WatchVideo", freeGold.OnClick_claimWatchedVideo),
            Claim("FbConnect", freeGold.OnClick_claimFbConnect), Claim("FbLike", freeGold.OnClick_claimFbLike), Claim("GplusLike", freeGold.OnClick_claimGPlusLike), Claim("FbInvite", freeGold.OnClick_claimFbInvited));

        var achievements = menu.GetPanel(PanelType.Achievements).GetComponent<GSPanelAchievements>();
        achievements.prefabAchievementTile = Engine.Asset("AchievementTile", g =>
        {
            var tile = new SceneWiring().Add(g.AddComponent<GSAchievementTile>());
            (tile.buttonClaim, tile.buttonShare) = (ButtonOn(tile, "ButtonClaim", tile.OnClickClaim), ButtonOn(tile, "ButtonShare", tile.OnClickShare));
        });
        // The scroll content is left unparented.
        achievements.scrollboxContent = new GameObject("Content").transform;

        var map = menu.GetPanel(PanelType.Map).GetComponent<GSPanelMap>();
        // Adding a RectTransform turns the new object's Transform into a RectTransform.
        map.contentTransform = Add<RectTransform>("Content", map);
        map.currentStageMarker = Add<Image>("CurrentStage", map).transform;
        // Creates one map segment and one fog image. Every chapter tile goes under that single
        // segment.
        map.imagesMapSegments = Many<Image>(1, "MapSegment", map.contentTransform);
        map.imagesMapFog = Many<Image>(1, "MapFog", map);
        // Only chapters with an ID below 11000 get a tile. A tile is named "Stage" plus its ID;
        // for example, chapter 1001 gives Stage1001.
        map.chapterTiles = DWChapters.GetAllChapters().Where(c => c.ID < 11000).Select(c =>
        {
            var tile = Add<GSMapChapterTile>("Stage" + c.ID, map.imagesMapSegments[0]);
            tile.chapterId = c.ID;
            tile.imageLocked = Add<Image>("Locked", tile);
            ButtonOn(tile, "Button", tile.OnClick);
            // Each tile gets three stars and three faded stars.
            tile.imageStar = Many<Image>(3, "Star", tile);
            tile.imageStarFaded = Many<Image>(3, "StarFaded", tile);
            return tile;
        }).ToArray();

        var tasks = menu.GetPanel(PanelType.Tasks).GetComponent<GSPanelTasks>();
        tasks.tasks = Many<GSTask>(3, "Task", tasks);
        foreach (var task in tasks.tasks) task.buttonSkip = ButtonOn(task, "ButtonSkip", task.OnClickSkip).gameObject;
        tasks.imagesRewardIcons = Many<Image>(2, "RewardIcon", tasks);
        tasks.textsRewardAmounts = Many<Text>(2, "RewardAmount", tasks);
        var chestPanel = menu.GetPanel(PanelType.Chests).GetComponent<GSPanelChests>();
        // Creates three price texts with no parent, so they sit at the scene root.
        chestPanel.textsChestPrices = Many<Text>(3, "ChestPrice");
        // One buy button per chest type, passing its int value. The loop variable is captured
        // fresh on each iteration.
        foreach (GSTreasureChestType type in Enum.GetValues(typeof(GSTreasureChestType)))
            ButtonOn(chestPanel, "ButtonBuy" + type, () => chestPanel.OnClickBuy((int)type));

        menu.popupsManager = Add<GSPopupsManager>("Popups", canvas);
        AddPopups(menu.popupsManager);
        // Passing true includes inactive children, which is needed because every popup was created
        // inactive.
        menu.popupLevelCompleted = menu.popupsManager.GetComponentInChildren<GSPopupLevelCompleted>(true);
        menu.popupSpecialOffers = menu.popupsManager.GetComponentInChildren<GSPopupSpecialOffers>(true);
        var equip = menu.popupsManager.GetComponentInChildren<GSPopupEquip>(true);
        equip.buttonsNavigationArrows = new[] { ButtonOn(equip, "ButtonLeft", equip.onClickLeft).gameObject, ButtonOn(equip, "ButtonRight", equip.onClickRight).gameObject };
        // This must run after the shop-item prefab is assigned, since it instantiates a copy under
        // the popup.
        equip.shopItem = UnityEngine.Object.Instantiate(shop.prefabShopItem, equip.transform).GetComponent<GSShopItem>();
        var chests = menu.popupsManager.GetComponentInChildren<GSPopupChests>(true);
        chests.objectChestSmall = Add<Animator>("ChestSmall", chests).gameObject;
        chests.objectChestMedium = Add<Animator>("ChestMedium", chests).gameObject;
        chests.objectChestBig = Add<Animator>("ChestBig", chests).gameObject;
        chests.buttonOK = ButtonOn(chests, "ButtonOK", chests.OnClickOK).gameObject;
        // The rate prompt's answers are private: a touch button each, below the middle of the screen.
        var rater = menu.popupsManager.GetComponentInChildren<DWRaterView>(true);
        // Select with an index gives Rate at x -1, Later at x 0 and Never at x 1. Their messages
        // are RateClick, LaterClick and NeverClick.
        foreach (var (answer, i) in new[] { "Rate", "Later", "Never" }.Select((a, i) => (a, i)))
            ButtonWithEventOn(rater, "Button" + answer, rater, answer + "Click").transform.localPosition = new Vector3(i - 1, -2, 10);
        menu.popupSpecialOffers.rewardIcons = Many<GSSpecialOfferRewardIcon>(3, "RewardIcon", menu.popupSpecialOffers);
        menu.popupSpecialOffers.textPrice = Add<Text>("Text", ButtonOn(menu.popupSpecialOffers, "ButtonBuy", menu.popupSpecialOffers.OnClickBuy));
        // Finds a popup by the type set in AddPopups. First throws if no popup has that type, but
        // AddPopups creates one for every type below END.
        Transform Popup(GSPopup.Type type) => menu.popupsManager.GetComponentsInChildren<GSPopup>(true).First(p => p.type == type).transform;
        // The lookup goes by type because Common and RunFinished both carry a GSPopupCommon.
        var info = Popup(GSPopup.Type.Common).GetComponent<GSPopupCommon>();
        info.textButtonOK = Add<Text>("Text", ButtonOn(info, "ButtonOK", info.OnClickOK));
        // The yes/no answers are private, as the rate prompt's: a touch button each, with its label.
        var yesNo = menu.popupsManager.GetComponentInChildren<DWYesNoPopupView>(true);
        // Places an answer button 2 units down and 10 deep, then returns the TextMesh label under
        // it. Yes is placed at x -0.5 and No at x 0.5.
        TextMesh Answer(string name, string message, float x)
        {
            var button = ButtonWithEventOn(yesNo, name, yesNo, message);
            button.transform.localPosition = new Vector3(x, -2, 10);
            return Add<TextMesh>("Text", button);
        }
        (yesNo.yes, yesNo.no) = (Answer("ButtonYes", "OkClick", -0.5f), Answer("ButtonNo", "CancelClick", 0.5f));
        // The close button of each of these five popups hides every popup, not only its own.
        foreach (var type in new[] { GSPopup.Type.NoMoney, GSPopup.Type.LowEnergy, GSPopup.Type.LevelUp, GSPopup.Type.Equip, GSPopup.Type.SpecialOffers })
            ButtonOn(Popup(type), "ButtonClose", menu.popupsManager.HideAllPopups);

        wiring.Add(menu);
        // Adds the last MonoBehaviour of each panel (the panel script where one was added), every
        // MonoBehaviour under the popups including inactive ones, the chapter tiles, the tasks and
        // the special-offer reward icons.
        foreach (var c in menu.menuPanels.Select(p => p.GetComponents<MonoBehaviour>().Last())
            .Concat(menu.popupsManager.GetComponentsInChildren<MonoBehaviour>(true)).Concat(map.chapterTiles).Concat(tasks.tasks).Concat(menu.popupSpecialOffers.rewardIcons))
            wiring.Add(c);
        // The hardware back handler sits on the same object as the on-screen back button.
        ButtonOn(menu.panelCommonControls, "ButtonBack", menu.panelCommonControls.GoBack).gameObject.AddComponent<HardwareBackButtonHandler>();
        // Find looks for a direct child by name, so it depends on the name "ButtonBack" given on
        // the previous line.
        menu.panelCommonControls.objectButtonBack = menu.panelCommonControls.transform.Find("ButtonBack").gameObject;
        menu.panelCommonControls.objectButtonSpecialOffers = ButtonOn(menu.panelCommonControls, "ButtonSpecialOffers", () => menu.popupsManager.ShowPopup(menu.popupSpecialOffers.gameObject)).gameObject;
        // The quit prompt on Main, after the back button: with a stage chosen, Escape goes back to the map first.
        main.gameObject.AddComponent<HardwareQuitHandler>();
        // The level-completed OK button is used for both the first and second hide steps of the
        // tutorial.
        var hide = ButtonOn(menu.popupLevelCompleted, "ButtonOK", menu.popupsManager.HideAllPopups).gameObject;
        // Pairs each tutorial step with the object the player is expected to press.
        Tutorial(canvas, (Step.ClickHideFirstCompleted, hide), (Step.ClickHideSecondCompleted, hide), (Step.ClickAmmoPanel, shop.buttonsSections[(int)GSPanelShop.ShopMenuSection.Ammo].gameObject));
    }
}
