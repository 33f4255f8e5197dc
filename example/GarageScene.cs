// Scene 1, the garage, as Unity would read it from its file: every object that holds one of the
// game's components, named after it, with the fields and button wiring of Unity's inspector.
using System.Linq;
using Spine.Unity;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.UI;
using static Build;

static class GarageScene
{
    /// <summary>
    /// This order matches GameAssets' part order, and the names become object names such as
    /// "EnginePips" that show and click use.
    /// </summary>
    static readonly string[] PartNames = { "Engine", "Gearbox", "Wheels", "Zombiekit", "Gun", "Boost", "Fuel" };

    public static void Create()
    {
        Canvas canvas = Make<Canvas>(null, "GarageCanvas");
        var pipOn = Sprite("pip-on");
        var pipOff = Sprite("pip-off");
        var canBuy = Sprite("can-buy");
        var cantBuy = Sprite("cant-buy");

        GarageManager manager = Make<GarageManager>(canvas);
        GameObject uiObject = Go("GarageUI", canvas);
        GarageUI ui = uiObject.Add<GarageUI>();
        GarageCarPanel carPanel = uiObject.Add<GarageCarPanel>();
        uiObject.Add<SwipeController>();
        manager.Set("_ui", ui);

        Image background = Picture("Background", canvas);
        CanvasGroup backgroundCanvas = Group("BackgroundCanvas", canvas, false);
        CanvasGroup mainIcons = Group("MainIconCanvas", canvas, false);
        // Visible hides these panels when their Animator's Hide bool is set, which also hides
        // everything under them.
        Animator top = Go("TopPanel", mainIcons).Add<Animator>();
        Text gold = Label("Gold", top);
        Animator left = Go("LeftPanel", mainIcons).Add<Animator>();
        Animator right = Go("RightPanel", mainIcons).Add<Animator>();
        // GoButton carries both the CanvasGroup, whose alpha decides visibility, and the Button
        // that is clicked.
        CanvasGroup goGroup = Go("GoButton", mainIcons).Add<CanvasGroup>();
        Button play = goGroup.gameObject.Add<Button>();
        Button prev = Clickable("PrevCar", mainIcons);
        Button next = Clickable("NextCar", mainIcons);
        Firework firework = Make<Firework>(canvas);
        firework.Set("_particles", Many(3, i => Go("Spark" + i, firework).Add<ParticleSystem>()));
        RatController rat = Go("RatController", background).Add<RatController>();
        rat.gameObject.Add<Animator>();
        // At x 300 the rat stays inside Visible's 640 limit.
        rat.transform.localPosition = new Vector3(300, -200);

        // The car strip: three children before the car itself, which GarageUI reads as GetChild(3).
        Transform strip = Go("CarStrip", canvas).transform;
        // Spacing 800 is more than Visible's 640 limit, so a car laid out next to the centred one
        // is treated as off screen.
        strip.gameObject.Add<HorizontalLayoutGroup>().spacing = 800;
        GameObject carChild = Go("CarChild", strip, false);
        Label("CarName", carChild);
        Go("Shadow", carChild);
        Go("Light", carChild);

        // The upgrade panel template: each UpgradePartUI under a slot of its own.
        Transform upgrades = Go("UpgradePanels", mainIcons).transform;
        GameObject upgradePart = Go("UpgradePanel", upgrades);
        // The template starts with Hide set, so it and its parts never count as visible.
        upgradePart.Add<Animator>().SetBool("Hide", true);
        for (int i = 0; i < PartNames.Length; i++)
        {
            GameObject slot = Go(PartNames[i] + "Slot", upgradePart);
            GameObject partObject = Go(PartNames[i], slot);
            // The name ends in "Pips", so show prints this row as '#' and '-'.
            GameObject pips = Go(PartNames[i] + "Pips", partObject);
            partObject.Add<UpgradePartUI>()
                .Set("_price", Label(PartNames[i] + "Price", partObject))
                .Set("_icon", Picture(PartNames[i] + "Icon", partObject))
                .Set("_volumes", Many(10, p => Picture(PartNames[i] + "Pip" + p, pips)))
                .Set("_activeIcon", pipOn).Set("_notActiveIcon", pipOff)
                .Set("_upgrade", partObject.Add<Button>())
                .Set("_up", Go(PartNames[i] + "Up", partObject));
        }

        // Upgrade popup.
        CanvasGroup popupPanel = Group("UpgradePopupUI", canvas, false);
        UpgradePopupUI popup = popupPanel.gameObject.Add<UpgradePopupUI>();
        Text popupPrice = Label("PopupPrice", popupPanel);
        GameObject popupPips = Go("PopupPips", popupPanel);
        GameObject x2 = Go("RewardGold", popupPanel, false);
        // RewardGold starts inactive, so it cannot be clicked until it is shown.
        x2.Add<Button>().onClick.AddListener(popup.RewardGold);
        Button buy = Clickable("Buy", popupPanel, popup.OnUpgrade);
        Clickable("ClosePopup", popupPanel, ui.CloseUpgradePopup);
        RectTransform carPanelRect = (RectTransform)Go("CarPanel", canvas).transform;
        CanvasGroup shopButton = Go("ShopButton", right).Add<CanvasGroup>();
        TutorialManager tutorial = Make<TutorialManager>(canvas);
        CoinEffect coin = Make<CoinEffect>(canvas);
        coin.Set("_coin", Picture("Coin", coin).gameObject).Set("_target", gold.transform);
        // Child 0 is the Coin picture made on the line above; it starts hidden.
        coin.transform.GetChild(0).gameObject.SetActive(false);
        // One label serves as both _prices and _priceText.
        popup.Set("_panel", popupPanel).Set("_garageUi", ui).Set("_coin", coin).Set("_tutorial", tutorial)
            .Set("_animUpgrade", popupPanel.gameObject.Add<Animator>())
            .Set("_title", Label("PopupPart", popupPanel)).Set("_prices", popupPrice).Set("_priceText", popupPrice)
            .Set("_carName", Label("PopupCar", popupPanel)).Set("_desc", Label("PopupDesc", popupPanel))
            .Set("_icon", Picture("PopupIcon", popupPanel)).Set("_buy", buy)
            .Set("_buyImage", Picture("BuyImage", popupPanel)).Set("_canBuySprite", canBuy).Set("_cantBuySprite", cantBuy)
            .Set("_canBuyFont", new Font { name = "white" }).Set("_cantBuyFont", new Font { name = "red" }).Set("_fontMax", new Font { name = "max" })
            .Set("_activeIcon", pipOn).Set("_notActiveIcon", pipOff)
            .Set("_installedIcon", Go("Installed", popupPanel)).Set("_notInstalledIcon", Go("NotInstalled", popupPanel))
            .Set("_carPanel", carPanelRect).Set("_x2Text", Label("RewardGoldText", x2))
            .Set("_volumes", Many(10, p => Picture("PopupPip" + p, popupPips)))
            .Set("_childs", Many(10, c =>
            {
                GameObject child = Go("PopupPart" + c, popupPanel);
                return child.Add<UpgradePopupChildUI>().Set("_highlight", Go("PopupPart" + c + "Highlight", child)).Set("_icon", Picture("PopupPart" + c + "Icon", child));
            }))
            .Set("_buttonGo", goGroup).Set("_buttonShop", shopButton);

        // Unlock panel.
        CanvasGroup unlockPanel = Group("UnlockCarUI", canvas, false);
        UnlockCarUI unlock = unlockPanel.gameObject.Add<UnlockCarUI>();
        Image[] Stars(string name)
        {
            GameObject row = Go(name, unlockPanel);
            // Six stars per row, all starting on pip-on; the row names end in "Stars", so show
            // prints them as '#' until they change.
            return Many(6, i => Picture(name + i, row, pipOn));
        }
        unlock.Set("_panel", unlockPanel).Set("_buttonGo", goGroup).Set("_carPanel", carPanelRect).Set("_garageUI", ui)
            .Set("_buyButton", Clickable("BuyCar", unlockPanel, unlock.OnBuyCar))
            .Set("_priceText", Label("CarPrice", unlockPanel)).Set("_carName", Label("UnlockCarName", unlockPanel))
            .Set("_unlockDecs", Label("CantBuy", unlockPanel)).Set("_buyImage", Picture("BuyCarImage", unlockPanel))
            .Set("_canBuySprite", canBuy).Set("_cantBuySprite", cantBuy)
            .Set("_speedStars", Stars("SpeedStars")).Set("_strenghStars", Stars("StrengthStars")).Set("_durabilityStar", Stars("DurabilityStars"));

        CanvasGroup moreCashPanel = Group("MoreCashPanel", canvas, false);
        MoreCashUI moreCash = Make<MoreCashUI>(canvas).Set("_panel", moreCashPanel);
        Label("MoreCashTitle", moreCashPanel, "not enough gold");
        Clickable("CloseMoreCash", moreCashPanel, moreCash.Close);

        ui.Set("_manager", manager).Set("_upgradePopup", popup).Set("_unlockCar", unlock).Set("_moreCash", moreCash)
            .Set("_firework", firework).Set("_panelAnim", new[] { top, left, right }).Set("_gold", gold).Set("_rat", rat)
            .Set("_bgImage", background).Set("_bgGarage", Sprite("garage")).Set("_bgUpgrade", Sprite("upgrade")).Set("_bgUnlock", Sprite("unlock"))
            .Set("_mainObject", new[] { left.gameObject })
            .Set("_gotoPlay", play).Set("_prevCar", prev).Set("_nextCar", next)
            .Set("_carChild", carChild).Set("_upgradePart", upgradePart);
        play.onClick.AddListener(() => ui.OnClickButton("Play_Btn"));

        // Shop and store.
        CanvasGroup shopPanel = Group("ShopPanel", canvas, false);
        ShopUI shop = Make<ShopUI>(canvas).Set("_panel", shopPanel);
        // The Button is added here, and the next line adds a second listener to it; listeners run
        // in the order added, OpenShop first.
        shopButton.gameObject.Add<Button>().onClick.AddListener(shop.OpenShop);
        shopButton.GetComponent<Button>().onClick.AddListener(() => ui.OnClickButton("Shop_Btn"));
        Clickable("CloseShop", shopPanel, shop.CloseShop);
        IAPManager iap = Make<IAPManager>(canvas);
        iap.Set("_ui", ui).Set("_coin", coin).Set("_ipaButtons", new[]
        {
            Clickable("Buy500Gold", shopPanel, iap.Buy500Gold), Clickable("Buy2000Gold", shopPanel, iap.Buy2000Gold),
            Clickable("Buy7500Gold", shopPanel, iap.Buy7500Gold), Clickable("Buy1000GoldSuv", shopPanel, iap.Buy1000GoldSuv),
        });

        // Gifts.
        CanvasGroup dailyPanel = Group("DailyGiftPanel", canvas, false);
        DailyGiftManager daily = Make<DailyGiftManager>(canvas);
        // Seven buttons, one for each reward in the gift tables.
        DailyGiftButtonUI[] days = Many(7, i =>
        {
            string name = "Day" + (i + 1);
            GameObject day = Go(name, dailyPanel);
            DailyGiftButtonUI button = day.Add<DailyGiftButtonUI>();
            GameObject goldIcon = Go(name + "GoldIcon", day, false);
            return button.Set("_dayText", Label(name + "Name", day)).Set("_goldIcon", goldIcon)
                .Set("_goldText", Label(name + "Gold", day)).Set("_carIcon", Go(name + "Car", day, false))
                .Set("_tick", Go(name + "Tick", day, false)).Set("_highlight", Go(name + "Highlight", day, false))
                .Set("_bgIcon", Picture(name + "Background", day)).Set("_iconOn", Sprite("day-on")).Set("_iconOff", Sprite("day-off"))
                .Set("_reward", day.Add<Button>());
        });
        // Listeners are wired only once all seven buttons exist.
        foreach (DailyGiftButtonUI day in days) day.GetComponent<Button>().onClick.AddListener(day.OnClick);
        foreach (DailyGiftButtonUI day in days) Child(day, day.name + "Gold").SetActive(false);
        GameObject closeDaily = Clickable("CloseDailyGift", dailyPanel).gameObject;
        daily.Set("_panel", dailyPanel).Set("_ui", ui).Set("_coin", coin).Set("_data", GameAssets.DailyGifts)
            .Set("_oneCircleData", GameAssets.SecondDailyGifts).Set("_buttonClose", closeDaily)
            .Set("_dailyGiftButton", days[0]).Set("_dailyBtns", days);
        closeDaily.GetComponent<Button>().onClick.AddListener(daily.CloseDailyGift);
        // The close button starts inactive, so click cannot reach it until it is shown.
        closeDaily.SetActive(false);
        Clickable("DailyGift", left, () => daily.OpenDailyGift());

        GameObject hourlyObject = Go("HourlyGift", left);
        HourlyGiftManager hourly = Make<HourlyGiftManager>(canvas).Set("_ui", ui).Set("_coin", coin)
            .Set("_highlight", Go("HourlyHighlight", hourlyObject, false))
            .Set("_countDownTime", Label("HourlyCountDown", hourlyObject)).Set("_claimValue", Label("HourlyValue", hourlyObject));
        hourlyObject.Add<Button>().onClick.AddListener(hourly.Claim);

        tutorial.Set("_steps", Many(6, i => Label("TutorialStep" + i, tutorial, "tutorial step " + i).gameObject));
        // Only the step labels are children of the tutorial here, so every step starts hidden.
        foreach (Transform step in tutorial.transform) step.gameObject.SetActive(false);

        // Mission panel, story, settings, notifications, ads.
        CanvasGroup storyCanvas = Group("StoryCanvas", canvas, false);
        SkeletonGraphic storyAnimation = Go("Story", storyCanvas).Add<SkeletonGraphic>();
        storyAnimation.skeletonDataAsset = GameAssets.Story;
        GarageStory story = Make<GarageStory>(canvas).Set("_canvas", storyCanvas)
            .Set("_anim", storyAnimation).Set("_sound", storyCanvas.gameObject.Add<AudioSource>());
        Make<LoadGaraManager>(canvas).Set("_story", story).Set("_garageUi", ui).Set("_tutorial", tutorial)
            .Set("_dailyGift", daily).Set("_hourlyGift", hourly).Set("_backgroundCanvas", backgroundCanvas)
            .Set("_mainIconCanvas", mainIcons).Set("_iap", iap).Set("_music", canvas.gameObject.Add<AudioSource>());
        MissionUI missions = MissionPanel(canvas, false);
        Clickable("Missions", left, () => missions.SetActive(true));
        Clickable("CloseMissions", missions, () => missions.SetActive(false));
        Settings(canvas, false);
        Make<Notification>(canvas);
        SpriteRenderer nativeImage = Go("NativeAdImage", canvas).Add<SpriteRenderer>();
        NativeAds native = Make<NativeAds>(canvas).Set("_image", nativeImage);
        GameObject tv = Go("TV", mainIcons, false);
        TiviAds tivi = Make<TiviAds>(canvas).Set("_ui", ui).Set("_tiviUI", tv);
        tv.Add<Button>().onClick.AddListener(tivi.OnClickTivi);
        carPanel.Set("_nativeAds", native).Set("_nativeCar", nativeImage.transform).Set("_carChildPrefab", carChild)
            .Set("_upgradePartPrefab", upgradePart).Set("_panelAnim", new[] { top, left, right }).Set("_prevCar", prev).Set("_nextCar", next);
        Clickable("Rate", left, ui.Rate);
    }

    /// <summary>The mission panel with its three lines; the map's has OK, Garage and Replay as well.</summary>
    public static MissionUI MissionPanel(Object parent, bool active)
    {
        GameObject panel = Go("MissionUI", parent, active);
        MissionLineUI Line(int n)
        {
            string name = "Mission" + n;
            GameObject line = Go(name, panel);
            line.Add<Animator>();
            return line.Add<MissionLineUI>().Set("_icon", Picture(name + "Icon", line)).Set("_decs", Label(name + "Text", line))
                .Set("_current", Label(name + "Progress", line)).Set("_bgPrice", Picture(name + "PriceBackground", line))
                .Set("_on", Sprite("mission-done")).Set("_off", Sprite("mission-open"))
                .Set("_filter", (RectTransform)Go(name + "Bar", line).transform).Set("_price", Label(name + "Price", line));
        }
        MissionUI missions = panel.Add<MissionUI>();
        missions.Set("_data", GameAssets.Missions).Set("_missionOne", Line(1)).Set("_missionTwo", Line(2)).Set("_missionThree", Line(3))
            .Set("_replay", Clickable("PauseReplay", panel, () => MonoSingleton<UIController>.Instance.Replay()))
            .Set("_gara", Clickable("PauseGarage", panel, () => MonoSingleton<UIController>.Instance.BackToGara()))
            .Set("_ok", Clickable("OK", panel, () => missions.SetActive(false)))
            .Set("_iconKill", Sprite("kill")).Set("_iconCombo", Sprite("combo"));
        // Replay and Garage start inactive while OK stays active; their callbacks look up
        // UIController only when clicked, so building this panel without one is fine.
        Child(panel, "PauseReplay").SetActive(false);
        Child(panel, "PauseGarage").SetActive(false);
        return missions;
    }

    /// <summary>Music and sound switches, the volume panel and the map number field.</summary>
    public static SettingPanelOnOff Settings(Object parent, bool active)
    {
        GameObject panel = Go("SettingPanelOnOff", parent, active);
        SettingPanelOnOff onOff = panel.Add<SettingPanelOnOff>()
            .Set("_musicButton", Clickable("MusicSwitch", panel)).Set("_soundButton", Clickable("SoundSwitch", panel))
            .Set("_musicText", Label("MusicText", panel)).Set("_soundText", Label("SoundText", panel));
        // The Settings button goes under the parent, not the panel, so it stays reachable while
        // the panel is inactive.
        Clickable("Settings", parent, () => panel.SetActive(true));
        Clickable("CloseSettings", panel, () => panel.SetActive(false));
        GameObject volumePanel = Go("SettingPanelVolume", panel);
        SettingPanelVolume volume = volumePanel.Add<SettingPanelVolume>();
        Clickable("Volume", panel, () => volume.SetActive(true));
        volume.Set("_panelObject", volumePanel)
            .Set("_musicVolumeSlider", Go("MusicVolume", volumePanel).Add<Slider>())
            .Set("_sfxVolumeSlider", Go("SfxVolume", volumePanel).Add<Slider>())
            .Set("_decMusicButton", Clickable("MusicDown", volumePanel)).Set("_incMusicButton", Clickable("MusicUp", volumePanel))
            .Set("_decSFXButton", Clickable("SfxDown", volumePanel)).Set("_incSFXButton", Clickable("SfxUp", volumePanel))
            .Set("_okButton", Clickable("VolumeOK", volumePanel));
        // MapInput is an InputField, so the type command can fill it.
        Go("MapInput", panel).Add<InputField>();
        Go("SelectMap", panel).Add<SelectMap>();
        return onOff;
    }
}
