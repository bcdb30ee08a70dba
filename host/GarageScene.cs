// Stand-in for the editor's garage scene: cars, garage panels and the mode/level/world steps (blank UI, no art).
using System;
using System.Collections.Generic;
using Assets.Source.GarageSystem;
using Assets.Source.Game.Scenes;
using Assets.Source.UI;
using Assets.Source.UI.Base;
using Assets.Source.UI.Components;
using Assets.Source.UI.Master;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Assembles the garage scene in code: the common scene masters, a GarageMaster and a camera, then
/// one canvas holding the garage panel, the level-selection steps and the language panel. Each
/// button is wired to methods on UiMaster, Custom2, CustomScripts or a panel component. Steps are
/// switched by swap, which hides a set of objects and shows one. The flow runs from the garage to
/// mode, then to career levels or game type, then to location and the race start, with Back buttons
/// reversing each step. Most buttons go through btn, so they play the click sound first.
/// </summary>
public static class GarageScene
{
    /// <summary>
    /// Every button made through btn plays the click sound before its action, by way of Ui.sound.
    /// </summary>
    static Button btn(Transform parent, string name, Action onClick, string label = null)
    {
        return Ui.button(parent, name, Ui.sound(onClick), label);
    }

    /// <summary>
    /// All of off is hidden before on is shown, so on may also appear in off. For example,
    /// swap(paint, all) still leaves the paint panel visible and the other two hidden.
    /// </summary>
    static void swap(GameObject on, params GameObject[] off)
    {
        foreach (GameObject o in off) { o.SetActive(false); }
        on.SetActive(true);
    }

    public static void build()
    {
        ScenesMaster sm = Common.addSceneMasters();
        // the cars are spawned under GarageMaster at its Start; the swipe and GarageRotator turn this object
        new GameObject("GarageMaster").AddComponent<GarageMaster>();
        // Tagged MainCamera so that Camera.main finds it; placed 2 units up and 7 units back from
        // the origin.
        GameObject cam = new GameObject("Main Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.transform.position = new Vector3(0f, 2f, -7f);

        Transform canvas = Ui.canvas();
        UiMaster ui = new GameObject("UiMaster").AddComponent<UiMaster>();
        Custom2 c2 = new GameObject("Custom2").AddComponent<Custom2>();
        CustomScripts cs = new GameObject("CustomScripts").AddComponent<CustomScripts>();
        // The ad dialog and the language panel start hidden, and the UiMaster, ControlPanel and
        // Custom2 fields set below all refer to them.
        GameObject dialog = Ui.rect(canvas, "VideoAdNotAvailableDialog", false);
        GameObject lang = Ui.rect(canvas, "LanguagePanel", false);

        // ---- garage panel: cash, specs, car switching, play/buy, panels ----
        GameObject garage = Ui.rect(canvas, "GaragePanel");
        Transform g = garage.transform;
        CashPanel cash = Ui.add<CashPanel>(g, "CashPanel");
        cash.panelType = BasePanel.PANEL_TYPE.MISC;
        cash.cashText = Ui.text(cash.transform, "CashText");
        specsBars(g);

        ControlPanel cp = Ui.add<ControlPanel>(g, "ControlPanel");
        Transform c = cp.transform;
        // Prev and Next pass -1 and +1 to UiMaster.switchCar.
        cp.prevCarButton = btn(c, "PrevCarButton", () => ui.switchCar(-1), "<");
        cp.nextCarButton = btn(c, "NextCarButton", () => ui.switchCar(1), ">");
        cp.prevCarButtonImage = cp.prevCarButton.GetComponent<Image>();
        cp.nextCarButtonImage = cp.nextCarButton.GetComponent<Image>();
        // The level-selection panel is made here, hidden, because the Play action needs it; its
        // contents are filled in further down.
        GameObject levelSelection = Ui.rect(canvas, "LevelSelectionPanel", false);
        // Play saves the selected car before hiding the garage and showing level selection.
        cp.playButton = btn(c, "PlayButton", () => { ui.SaveSelectedCar(); swap(levelSelection, garage); }, "Play");
        cp.playButtonImage = cp.playButton.GetComponent<Image>();
        // The Buy button starts hidden and has no click action of its own here, only its BuyButton
        // component.
        cp.buyButton = Ui.button(c, "BuyButton", null, "Buy");
        cp.buyButton.gameObject.AddComponent<BuyButton>();
        cp.buyButton.gameObject.SetActive(false);
        cp.navigationPanel = Ui.rect(c, "NavigationPanel");
        // The unlock panel starts hidden and holds the buy-car, unlock-with-video and watch-video
        // controls.
        cp.unlockPanel = Ui.rect(c, "UnlockPanel", false);
        BuyCarButton buyCar = Ui.button(cp.unlockPanel.transform, "BuyCarButton", null, "Buy car").gameObject.AddComponent<BuyCarButton>();
        buyCar.priceText = Ui.text(cp.unlockPanel.transform, "CarPriceText");
        ui.unlockCarButton = btn(cp.unlockPanel.transform, "UnlockCarButton", ui.UnlockCarByWatchingVideoAd, "Unlock with a video").gameObject;
        btn(cp.unlockPanel.transform, "WatchVideoButton", () => cp.ShowAd(), "Watch a video");
        cp.videoAdNotAvailableDialog = dialog;

        PaintPanel paint = Ui.add<PaintPanel>(g, "PaintPanel");
        paint.panelType = BasePanel.PANEL_TYPE.PAINT;
        WheelsPanel wheels = Ui.add<WheelsPanel>(g, "WheelsPanel");
        wheels.panelType = BasePanel.PANEL_TYPE.WHEELS;
        UpgradesPanel upgrades = Ui.add<UpgradesPanel>(g, "UpgradesPanel");
        upgrades.panelType = BasePanel.PANEL_TYPE.UPGRADES;
        AddCashPanel addCash = Ui.add<AddCashPanel>(canvas, "AddCashPanel");
        addCash.panelType = BasePanel.PANEL_TYPE.MISC;
        // all lists the three part panels, so each navigation button can show one panel and hide
        // the others.
        GameObject[] all = { paint.gameObject, wheels.gameObject, upgrades.gameObject };
        Transform nav = cp.navigationPanel.transform;
        btn(nav, "PaintsButton", () => swap(paint.gameObject, all), "Paints");
        btn(nav, "WheelsButton", () => swap(wheels.gameObject, all), "Wheels");
        btn(nav, "UpgradesButton", () => swap(upgrades.gameObject, all), "Upgrades");
        // Each Close button hides only the panel it sits in.
        foreach (GameObject p in all) { btn(p.transform, "Close" + p.name + "Button", () => p.SetActive(false), "Close"); }
        btn(addCash.transform, "SmallCashButton", addCash.requestSmallCash, "+10000");
        btn(addCash.transform, "MediumCashButton", addCash.requestMediumCash, "+50000");
        btn(addCash.transform, "BigCashButton", addCash.requestBigCash, "+120000");
        btn(addCash.transform, "CloseAddCashButton", () => addCash.gameObject.SetActive(false), "Close");

        // custom paints (CustomPaintPanel): buttons in the paint panel, each with a lock (child 0) and its price (child 1)
        CustomPaintPanel custom = Ui.add<CustomPaintPanel>(canvas, "CustomPaintPanel");
        custom.customCars = GameAssets.carPrefabs;
        custom.customColors = GameAssets.customColors;
        custom.paintPrice = GameAssets.customPaintPrices;
        // Makes one button per custom colour. The loop reads paintPrice with the same i, so
        // paintPrice needs at least as many entries as customColors.
        custom.paintButton = new Transform[custom.customColors.Length];
        for (int i = 0; i < custom.paintButton.Length; i++)
        {
            // k copies i because the for-loop variable is shared across iterations, and every
            // lambda would otherwise see its final value, 4.
            int k = i;
            // No label is given, so the lock image becomes child 0 and the price text child 1.
            Button b = btn(paint.transform, "CustomPaint" + i, () => custom.SetPaint(k));
            b.GetComponent<Image>().color = custom.customColors[i];
            // Paint 0 (white, price 0) shows neither a lock nor a price; the other paints show
            // both.
            Ui.lockImage(b.transform, "CustomPaint" + i + "Lock").SetActive(i > 0);
            Ui.text(b.transform, "CustomPaint" + i + "Price", custom.paintPrice[i].ToString()).gameObject.SetActive(i > 0);
            custom.paintButton[i] = b.transform;
        }

        btn(g, "LanguageButton", () => lang.SetActive(true), "Language");
        btn(g, "MenuButton", sm.loadMenuScene, "Menu");
        btn(g, "RateUsButton", c2.RateUs, "Rate us");
        btn(g, "MoreGamesButton", c2.MoreGames, "More games");
        btn(g, "AnotherGameButton", c2.OpenAnotherGame, "Another game");

        ui.rootPanel = canvas.gameObject;
        ui.garagePanel = garage;
        ui.panels = new List<BasePanel> { paint, wheels, upgrades, addCash };
        ui.unlockCarPanel = cp.unlockPanel;
        ui.vidoeAdNotAvailableDialog = dialog;

        // ---- after the car: mode, career level, game type, world ----
        Transform ls = levelSelection.transform;
        GameObject mode = Ui.rect(ls, "ModePanel");
        GameObject career = Ui.rect(ls, "CareerPanel", false);
        GameTypePanel type = Ui.add<GameTypePanel>(ls, "GameTypePanel", false);
        GameObject world = Ui.rect(ls, "LocationPanel", false);
        cs.gameTypePanel = type.gameObject;
        cs.careerPanel = career;
        cs.careerButton = btn(mode.transform, "CareerButton", () => { cs.SetCareerModeTrue(); swap(career, mode); }, "Career").gameObject;
        Button endless = btn(mode.transform, "EndlessButton", () => { cs.SetCareerModeFalse(); swap(type.gameObject, mode); }, "Endless");
        // Endless starts with its Button component disabled, so clicks do nothing, and it carries
        // a lock image; Custom2 holds both the button and the lock.
        endless.enabled = false;
        cs.endlessButton = endless.gameObject;
        c2.endlessModeButton = endless;
        c2.lockEndlessMode = Ui.lockImage(endless.transform, "EndlessLock");
        btn(mode.transform, "BackToGarageButton", () => swap(garage, levelSelection), "Back");

        List<GameObject> locks = new List<GameObject>();
        // Twenty level buttons pass their 0-based index to SetLevelData, so Level1 passes 0;
        // levels 2 to 20 each get a lock.
        for (int i = 0; i < 20; i++)
        {
            int k = i;
            Button b = btn(career.transform, "Level" + (i + 1), () => cs.SetLevelData(k), (i + 1).ToString());
            if (i > 0) { locks.Add(Ui.lockImage(b.transform, "Level" + (i + 1) + "Lock")); }
        }
        // The coming-soon lock is appended after the 19 level locks, so cs.levels has 20 entries:
        // index 0 is Level2's lock and index 19 is the coming-soon lock.
        locks.Add(Ui.lockImage(career.transform, "ComingSoonLock"));
        cs.levels = locks.ToArray();
        btn(career.transform, "LevelNextButton", cs.LevelNextButton, "Next");
        btn(career.transform, "CareerBackButton", () => { cs.BackToGameMode(); swap(mode, career); }, "Back");

        type.panelType = BasePanel.PANEL_TYPE.MISC;
        type.oneWayButton = btn(type.transform, "OneWayButton", type.selectGameTypeOneWay, "One way").gameObject;
        type.twoWayButton = btn(type.transform, "TwoWayButton", type.selectGameTypeTwoWays, "Two ways").gameObject;
        // Each best-score text is a child of its own game-type button.
        type.highestScoreOneWayText = Ui.text(type.oneWayButton.transform, "HighestScoreOneWayText");
        type.highestScoreTwoWaysText = Ui.text(type.twoWayButton.transform, "HighestScoreTwoWaysText");
        // Next and Back only change which step is visible; the game type itself is chosen by the
        // two buttons above.
        btn(type.transform, "GameTypeNextButton", () => swap(world, type.gameObject), "Next");
        btn(type.transform, "GameTypeBackButton", () => swap(mode, type.gameObject), "Back");

        // The location step carries both LocationPanel and CustomLocation, and each world button
        // calls one method on each.
        LocationPanel lp = world.AddComponent<LocationPanel>();
        lp.panelType = BasePanel.PANEL_TYPE.MISC;
        CustomLocation cl = world.AddComponent<CustomLocation>();
        Transform w = world.transform;
        cl.cityButton = btn(w, "CityButton", () => { lp.chooseLocationWorldA(); cl.CityHighWay(); }, "City").gameObject;
        c2.desertMapButton = btn(w, "DesertButton", () => { lp.chooseLocationWorldB(); cl.DesertHighWay(); }, "Desert");
        // Desert and Island start disabled, each with a separate unlock button wired to Custom2;
        // City has no lock.
        c2.desertMapButton.enabled = false;
        cl.desertButton = c2.desertMapButton.gameObject;
        c2.desertLockButton = btn(w, "DesertLockButton", c2.UnLockDesertHighway, "Unlock desert (video)").gameObject;
        c2.isLandMapButton = btn(w, "IslandButton", () => { lp.chooseLocationWorldC(); cl.IceLandHighWay(); }, "Island");
        c2.isLandMapButton.enabled = false;
        cl.iceLandButton = c2.isLandMapButton.gameObject;
        c2.islandLockButton = btn(w, "IslandLockButton", c2.UnLockIsLandHighway, "Unlock island (video)").gameObject;
        // Start is the last step and calls UiMaster.startGame.
        btn(w, "StartRaceButton", ui.startGame, "Start");
        btn(w, "LocationBackButton", () => swap(type.gameObject, world), "Back");

        // ---- language panel (first launch, or the Language button) ----
        ChangeLanguage cl2 = lang.AddComponent<ChangeLanguage>();
        cl2.languageName = Ui.text(lang.transform, "LanguageNameText", "Language");
        // Each of the four buttons passes its own language name to ChangeLanguage.Buttons; OK
        // confirms through OKButton.
        foreach (string l in new[] { "English", "Russian", "German", "French" })
        {
            string n = l;
            btn(lang.transform, l, () => cl2.Buttons(n), l);
        }
        btn(lang.transform, "LanguageOkButton", cl2.OKButton, "OK");
        // The not-supported dialog starts hidden inside the language panel and closes itself with
        // its own OK button.
        GameObject notSupported = Ui.rect(lang.transform, "LanguageNotSupportedDialog", false);
        Ui.text(notSupported.transform, "LanguageNotSupportedText", "This language is not supported yet");
        btn(notSupported.transform, "LanguageDialogOkButton", () => notSupported.SetActive(false), "OK");
        cl2.languageNotSupportDialog = notSupported;
        c2.languageSelection = lang;
        c2.garagePanel = garage;
        c2.levelSelectionPanel = levelSelection;
        c2.videoAdNotAvialableDialog = dialog;

        Ui.text(dialog.transform, "VideoAdNotAvailableText", "Video ad is not available");
        btn(dialog.transform, "VideoAdDialogOkButton", () => dialog.SetActive(false), "OK");
        // The fade-in image is added last, so as the canvas's final child it draws over all the
        // other UI.
        MenuScenes.fadeIn(canvas);
    }

    // SpecsBarPanel: speed, handling and braking bars (parent, fill, marker, value)
    static void specsBars(Transform parent)
    {
        SpecsBarPanel sp = Ui.add<SpecsBarPanel>(parent, "SpecsBarPanel");
        sp.panelType = BasePanel.PANEL_TYPE.MISC;
        RectTransform[] bars = new RectTransform[3];
        Image[] fills = new Image[3], markers = new Image[3];
        Text[] values = new Text[3];
        string[] names = { "Speed", "Handling", "Braking" };
        for (int i = 0; i < 3; i++)
        {
            // Each bar is 200 by 20, with a fill, a marker and a value text as children; the fill
            // starts empty.
            bars[i] = Ui.rect(sp.transform, names[i] + "Bar").GetComponent<RectTransform>();
            bars[i].sizeDelta = new Vector2(200f, 20f);
            fills[i] = Ui.image(bars[i], names[i] + "BarFill", true, 0f);
            markers[i] = Ui.image(bars[i], names[i] + "BarMarker");
            values[i] = Ui.text(bars[i], names[i] + "BarValue");
        }
        // Indexes 0, 1 and 2 map to speed, handling and braking, following the order of names.
        sp.speedBarParent = bars[0]; sp.speedBarFillImage = fills[0]; sp.speedBarMarkerImage = markers[0]; sp.speedBarValueText = values[0];
        sp.handlingBarParent = bars[1]; sp.handlingBarFillImage = fills[1]; sp.handlingBarMarkerImage = markers[1]; sp.handlingBarValueText = values[1];
        sp.brakingBarParent = bars[2]; sp.brakingBarFillImage = fills[2]; sp.brakingBarMarkerImage = markers[2]; sp.brakingBarValueText = values[2];
    }
}
