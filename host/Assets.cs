// Stand-in for the editor's assets: data containers, prefabs, clips, sprites, the language source (blank, no art).
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Assets.Source.DataControl.AudioData;
using Assets.Source.DataControl.Base;
using Assets.Source.DataControl.CarsData.Components;
using Assets.Source.DataControl.GameData;
using Assets.Source.DataControl.GamePreferences;
using Assets.Source.DataControl.Profile;
using Assets.Source.DataControl.SettingsData;
using Assets.Source.DataControl.Traffic;
using Assets.Source.DataControl.UI;
using Assets.Source.DataControl.VehiclesData;
using Assets.Source.GarageSystem.Components;
using Assets.Source.UI;
using Assets.Source.UI.Components;
using Assets.Source.Vehicles.Components;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Creates the shared data assets once at start-up: eight ScriptableObject containers kept in
/// static fields, the UI prefab templates, silent audio clips, three car prefabs with their wheel
/// and paint slots, and the localization table. Until build runs, every field is null, so build
/// must come before containers() and before any scene reads the fields. Inside build, the order
/// matters: gameData and traffic must exist before RacePrefabs.fill, and the car prefabs must exist
/// before the garage reads carPrefabs. The localization source is built from a fixed term list,
/// with translate rewriting each term into every listed language.
/// </summary>
public static class GameAssets
{
    /// <summary>
    /// Filled by build and null until it runs; containers() hands these references to each scene's
    /// DataMaster.
    /// </summary>
    public static GameDataContainer gameData;
    public static GamePrefsContainer gamePrefs;
    public static ProfileDataContainer profile;
    public static SettingsDataContainer settings;
    public static TrafficResourcesContainer traffic;
    public static UiDataContainer uiData;
    public static AudioDataContainer audioData;
    public static CarsResourcesContainer carsResources;
    // the car prefabs (CustomPaintPanel.customCars), their paint colours and the language source
    public static GameObject[] carPrefabs;
    /// <summary>
    /// customColors and customPaintPrices are read by the same index (colour i with price i), so
    /// they must keep the same length, four each here.
    /// </summary>
    public static Color[] customColors = { Color.white, Color.red, new Color(0f, 0f, 1f, 1f), Color.black };
    public static int[] customPaintPrices = { 0, 300, 600, 900 };
    /// <summary>
    /// These names are the keys of the localization source. In translate, English returns each term
    /// unchanged, Russian is singled out, and any other name gets the German text.
    /// </summary>
    public static string[] languages = { "English", "Russian", "German" };

    /// <summary>
    /// Builds a new array from the current field values on each call, so a call made before build
    /// yields eight nulls.
    /// </summary>
    public static BaseDataContainer[] containers()
    {
        return new BaseDataContainer[] { gameData, gamePrefs, profile, settings, traffic, uiData, audioData, carsResources };
    }

    /// <summary>
    /// Makes a silent mono clip of seconds × 44100 samples at 44100 Hz, not streamed. The sample
    /// count is truncated, so clip("Purchase", 0.8f) holds 35280 samples.
    /// </summary>
    public static AudioClip clip(string name, float seconds)
    {
        return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
    }

    // everything made here is an asset (Player.buildAssets): no messages, only templates
    public static void build()
    {
        gameData = ScriptableObject.CreateInstance<GameDataContainer>();
        gameData.name = "GameData";
        // Six gear ratios, falling from 3.5 to 0.8.
        gameData.gearsRatios = new float[] { 3.5f, 2.5f, 1.8f, 1.3f, 1.0f, 0.8f };
        gameData.translateSpeed = 5f;
        gamePrefs = ScriptableObject.CreateInstance<GamePrefsContainer>();
        gamePrefs.name = "GamePrefs";
        profile = ScriptableObject.CreateInstance<ProfileDataContainer>();
        profile.name = "ProfileData";
        settings = ScriptableObject.CreateInstance<SettingsDataContainer>();
        settings.name = "SettingsData";
        // Both control containers are created empty, one for accelerometer input and one for
        // button input.
        settings.accelerometerControls = ScriptableObject.CreateInstance<Assets.Source.InputControl.Base.BaseControlsContainer>();
        settings.buttonsControls = ScriptableObject.CreateInstance<Assets.Source.InputControl.Base.BaseControlsContainer>();
        traffic = ScriptableObject.CreateInstance<TrafficResourcesContainer>();
        traffic.name = "TrafficResources";
        // RacePrefabs.fill receives both gameData and traffic, so both must be created above this
        // call.
        RacePrefabs.fill(gameData, traffic);
        buildUiData();
        buildAudio();
        // buildCars sets carPrefabs, which the garage's custom paint panel reads later.
        buildCars();
        // The localization source is installed last, with English as the starting language.
        LocalizationManager.setSource(languageSource(), "English");
    }

    static void buildUiData()
    {
        uiData = ScriptableObject.CreateInstance<UiDataContainer>();
        uiData.name = "UiData";

        // Each slot button is a plain Ui.button object with its component added; the images and
        // texts it needs are made as its children and assigned to its fields.
        PaintButton pb = slotButton<PaintButton>("PaintSlotButton");
        pb.lockImage = Ui.lockImage(pb.transform, "LockImage");
        pb.paintImage = Ui.image(pb.transform, "PaintImage");
        uiData.paintSlotButton = pb.gameObject;

        WheelButton wb = slotButton<WheelButton>("WheelSlotButton");
        wb.mainImage = Ui.image(wb.transform, "MainImage");
        wb.overlayImage = Ui.image(wb.transform, "OverlayImage");
        wb.lockImage = Ui.lockImage(wb.transform, "LockImage");
        uiData.wheelSlotButton = wb.gameObject;

        UpgradeButton ub = slotButton<UpgradeButton>("UpgradeButton");
        ub.mainImage = Ui.image(ub.transform, "MainImage");
        ub.overlayImage = Ui.image(ub.transform, "OverlayImage");
        // lockImage returns the Image's GameObject, so the Image component is fetched back from
        // it; its caption reads "full" instead of "locked".
        ub.upgradeFullImage = Ui.lockImage(ub.transform, "UpgradeFullImage", "full").GetComponent<Image>();
        ub.upgradePrice = Ui.text(ub.transform, "UpgradePrice");
        uiData.upgradeButton = ub.gameObject;

        uiData.speedUpgradeSprite = sprite("SpeedUpgrade");
        uiData.handlingUpgradeSprite = sprite("HandlingUpgrade");
        uiData.brakingUpgradeSprite = sprite("BrakingUpgrade");

        // the add-cash pop-up: message, Confirm (opens AddCashPanel) and Cancel; both close the pop-up
        GameObject pop = Ui.rect(null, "PopUpAddCashPanel");
        pop.AddComponent<Image>();
        PopUpAddCash popUp = pop.AddComponent<PopUpAddCash>();
        popUp.popUpMessageText = Ui.text(pop.transform, "PopUpMessageText");
        Button confirm = Ui.button(pop.transform, "ConfirmButton", null, "Confirm");
        confirm.gameObject.AddComponent<ConfirmButton>();
        popUp.confirmButton = confirm;
        Button cancel = Ui.button(pop.transform, "CancelButton", null, "Cancel");
        cancel.gameObject.AddComponent<CancelButton>();
        // DropTarget is an empty rect under the pop-up, and its RectTransform becomes the
        // dropper's target; the dropper also keeps the pop-up root and the root's own
        // RectTransform.
        GameObject target = Ui.rect(pop.transform, "DropTarget");
        PopUpDropper dropper = pop.AddComponent<PopUpDropper>();
        dropper.rootPopUpPanel = pop;
        dropper.toLocater = target.GetComponent<RectTransform>();
        dropper.thisTransform = pop.GetComponent<RectTransform>();
        // Both close listeners look up PopUpDropper from the clicked button at click time instead
        // of capturing pop. On a copy made from this template, they therefore close that copy and
        // not the template.
        Ui.onClickInParent<PopUpDropper>(confirm, d => d.destroyPopUp());
        Ui.onClickInParent<PopUpDropper>(cancel, d => d.destroyPopUp());
        uiData.popUpAddCashPanel = pop;
    }

    /// <summary>
    /// Creates a button with no click action and no label, then adds T to the button's own
    /// GameObject, which already carries the Image that Ui.button adds.
    /// </summary>
    static T slotButton<T>(string name) where T : Component
    {
        GameObject go = Ui.button(null, name).gameObject;
        return go.AddComponent<T>();
    }

    /// <summary>
    /// A 1×1 sprite with no texture and its pivot at the corner; only the name tells the three
    /// upgrade sprites apart.
    /// </summary>
    public static Sprite sprite(string name)
    {
        Sprite s = Sprite.Create(null, new Rect(0, 0, 1, 1), Vector2.zero);
        s.name = name;
        return s;
    }

    static void buildAudio()
    {
        audioData = ScriptableObject.CreateInstance<AudioDataContainer>();
        audioData.name = "AudioData";
        // Menu and race music each get two clips; their lengths matter only as sample counts.
        audioData.menuMusicClips = new AudioClip[] { clip("MenuTheme1", 95f), clip("MenuTheme2", 120f) };
        audioData.raceMusicClips = new AudioClip[] { clip("RaceTheme1", 110f), clip("RaceTheme2", 140f) };
        audioData.purchaseSound = clip("Purchase", 0.8f);
        audioData.buttonClickSound = clip("Click", 0.2f);
        audioData.upgradeClickSound = clip("Upgrade", 0.6f);
        audioData.engineSound = clip("Engine", 2f);
        audioData.crashSounds = new AudioClip[] { clip("Crash1", 1.5f), clip("Crash2", 1.7f) };
        audioData.hitSound = clip("Hit", 0.5f);
        audioData.gearShiftSound = clip("GearShift", 0.4f);
        audioData.skidSound = clip("Skid", 1f);
    }

    // three cars of different specs and prices (car 0 free and unlocked), three wheel packs, three paints
    static void buildCars()
    {
        carsResources = ScriptableObject.CreateInstance<CarsResourcesContainer>();
        carsResources.name = "CarsResources";
        string[] slots = { "Hatchback", "Sedan", "Supercar" };
        // Prices are ushort, so each must stay within 0..65535; car 0 costs 0.
        ushort[] prices = { 0, 5000, 15000 };
        ushort[] specs = { 30, 45, 60 };
        carPrefabs = new GameObject[3];
        carsResources.carsDataSlots = new CarDataSlot[3];
        for (int i = 0; i < 3; i++)
        {
            carPrefabs[i] = car("Car" + i);
            ushort s = specs[i];
            // CarSpecifications gets s for most arguments and s + 30 for the second, fifth and
            // eighth. For the Sedan, s = 45, so those three are 75 and the rest are 45. The
            // boolean is true only for i == 0, and the last argument is the price.
            carsResources.carsDataSlots[i] = new CarDataSlot
            {
                slotName = slots[i],
                carObject = new CarObject { garageCarPrefab = carPrefabs[i].GetComponent<GarageCar>() },
                carSpecs = new CarSpecifications(s, (ushort)(s + 30), s, s, (ushort)(s + 30), s, s, (ushort)(s + 30), s, i == 0, prices[i])
            };
        }
        carsResources.wheelsDataSlots = new WheelDataSlot[3];
        for (int i = 0; i < 3; i++)
        {
            GameObject w = new GameObject("Wheel" + i);
            // Wheel i costs 500 × i (0, 500, 1000), and the same value is written to the
            // GarageWheel and to the slot's WheelSpecifications.
            w.AddComponent<GarageWheel>().price = (ushort)(500 * i);
            // Each wheel carries an empty WheelMesh child.
            new GameObject("WheelMesh").transform.SetParent(w.transform, false);
            carsResources.wheelsDataSlots[i] = new WheelDataSlot
            {
                slotName = "Wheels" + i,
                wheelObject = new WheelObjects { garageWheelPrefab = w.GetComponent<GarageWheel>() },
                wheelSpecs = new WheelSpecifications(i == 0, (ushort)(500 * i))
            };
        }
        // These three slot paints are separate from the four customColors; slot i uses colors[i]
        // for both the GaragePaint and the PaintObject.
        Color[] colors = { Color.white, Color.red, new Color(0f, 0f, 1f, 1f) };
        carsResources.paintDataSlots = new PaintDataSlot[3];
        for (int i = 0; i < 3; i++)
        {
            GameObject p = new GameObject("Paint" + i);
            GaragePaint gp = p.AddComponent<GaragePaint>();
            gp.paintColor = colors[i];
            gp.price = (ushort)(500 * i);
            carsResources.paintDataSlots[i] = new PaintDataSlot
            {
                slotName = "Paint" + i,
                paintObject = new PaintObject { garagePaintPrefab = p, garagePaintColor = colors[i] },
                paintSpecs = new PaintSpecifications(i == 0, (ushort)(500 * i))
            };
        }
        // The creator is given the object names Car0, Wheel0 and Paint0 made by the loops above,
        // and the Hatchback's spec 30 three times. Renaming those objects means changing these
        // strings.
        carsResources.vehicleCreator = new VehicleCreatorModule("Car0", "Wheel0", "Paint0", specs[0], specs[0], specs[0]);
    }

    // a car: child 0 the first-person camera point, child 1 the body with "BodyMesh", four wheel anchors, stop lights
    static GameObject car(string name)
    {
        GameObject root = new GameObject(name);
        new GameObject("FpsCameraPoint").transform.SetParent(root.transform, false);
        // GetChild(0) finds the camera point only because it is the first child added to root.
        root.transform.GetChild(0).localPosition = new Vector3(0f, 1.1f, 0.2f);
        GameObject body = new GameObject("Body");
        body.transform.SetParent(root.transform, false);
        GameObject mesh = new GameObject("BodyMesh");
        mesh.transform.SetParent(body.transform, false);
        MeshRenderer renderer = mesh.AddComponent<MeshRenderer>();
        // Each car gets its own material, named after the car (for example Car0Paint), starting
        // white.
        renderer.sharedMaterial = new Material((Shader)null);
        renderer.sharedMaterial.name = name + "Paint";
        renderer.sharedMaterial.color = Color.white;
        Transform[] anchors = new Transform[4];
        string[] anchorNames = { "AnchorFL", "AnchorFR", "AnchorRL", "AnchorRR" };
        for (int i = 0; i < 4; i++)
        {
            anchors[i] = new GameObject(anchorNames[i]).transform;
            anchors[i].SetParent(root.transform, false);
            // Even i goes left (x = -0.8) and odd i goes right; i < 2 goes to the front (z = 1.3).
            // So AnchorRL, i = 2, sits at (-0.8, 0.35, -1.3).
            anchors[i].localPosition = new Vector3(i % 2 == 0 ? -0.8f : 0.8f, 0.35f, i < 2 ? 1.3f : -1.3f);
        }
        GameObject stopLights = new GameObject("StopLights");
        stopLights.transform.SetParent(root.transform, false);
        // Stop lights start hidden, and CarLights gets this object to switch.
        stopLights.SetActive(false);
        // skid marks ride on the car at the rear wheels (R2)
        for (int i = 0; i < 2; i++)
        {
            GameObject skid = new GameObject(i == 0 ? "SkidMarkLeft" : "SkidMarkRight");
            skid.transform.SetParent(root.transform, false);
            // The left and right skid marks take the rear anchors' x and z (±0.8, -1.3), just
            // above the ground at y = 0.05.
            skid.transform.localPosition = new Vector3(i == 0 ? -0.8f : 0.8f, 0.05f, -1.3f);
            skid.AddComponent<LineRenderer>();
            skid.AddComponent<SkidMarksObject>().skidMarkSide = i == 0 ? SkidMarksObject.SKID_SIDE.LEFT : SkidMarksObject.SKID_SIDE.RIGHT;
        }
        CarLights lights = root.AddComponent<CarLights>();
        lights.carStopLights = stopLights;
        BoxCollider box = root.AddComponent<BoxCollider>();
        box.size = new Vector3(1.8f, 1.4f, 4.2f);
        // A centre of y = 0.7 with a height of 1.4 puts the box's bottom at y = 0 and its top at
        // 1.4; the length of 4.2 covers the anchors at z ±1.3.
        box.center = new Vector3(0f, 0.7f, 0f);
        GarageCar gc = root.AddComponent<GarageCar>();
        gc.bodyMeshObject = renderer;
        gc.partsParentTransform = body.transform;
        // The anchors are passed in the order FL, FR, RL, RR, matching the array built above.
        gc.wheelsAnchors = new WheelsAnchors(anchors[0], anchors[1], anchors[2], anchors[3]);
        return root;
    }

    // the localization source: the terms the code sets (mission results and objectives)
    static Dictionary<string, Dictionary<string, string>> languageSource()
    {
        // Maps each language name to a term-to-text dictionary; the term list is built once and
        // then translated for each language.
        var src = new Dictionary<string, Dictionary<string, string>>();
        List<string> terms = new List<string> { "Mission Complete", "Mission Failed" };
        // Each list is split on '|' and prefixed. That gives 2 + 8 + 6 + 11 = 27 terms, so every
        // language gets 27 entries.
        foreach (string t in ("1:45|2:30|3:30|4:15|4:30|4:40|4:50|5:15").Split('|')) { terms.Add("Reach At Destination Point in " + t); }
        foreach (string t in ("2.5KM 2:10|2.5KM 3:10|3.5KM 4:10|4KM 4:10|5KM 4:30|5KM 4:15").Split('|')) { terms.Add("Ride " + t); }
        foreach (string t in ("5 Cars in 1:30|5 Cars in 3:10|7 Cars in 2:15|7 Cars in 4:15|10 Cars in 3:45|10 Cars in 4:50|12 Cars in 3:50|"
                              + "15 Cars in 6:15|15 Cars in 4:45|20 Cars in 5:45|25 Cars in 6:55").Split('|')) { terms.Add("Overtake " + t); }
        foreach (string lang in languages)
        {
            var d = new Dictionary<string, string>();
            // The indexer overwrites, so a repeated term would keep one entry rather than throw.
            foreach (string t in terms) { d[t] = translate(lang, t); }
            src[lang] = d;
        }
        return src;
    }

    static string translate(string lang, string term)
    {
        if (lang == "English") { return term; }
        // Any language other than English or Russian falls through to the German strings.
        bool ru = lang == "Russian";
        if (term == "Mission Complete") { return ru ? "Миссия выполнена" : "Mission erfüllt"; }
        if (term == "Mission Failed") { return ru ? "Миссия провалена" : "Mission gescheitert"; }
        Match m = Regex.Match(term, @"^Reach At Destination Point in (.+)$");
        if (m.Success) { return (ru ? "Доберитесь до финиша за " : "Erreiche das Ziel in ") + m.Groups[1].Value; }
        // Each pattern keeps the time, and the distance or count, from the English term and
        // rewrites the words around it. "Ride 2.5KM 2:10" gives the groups 2.5 and 2:10, so the
        // German text reads "Fahre 2.5 km in 2:10".
        m = Regex.Match(term, @"^Ride (\S+)KM (.+)$");
        if (m.Success) { return (ru ? "Проедьте " + m.Groups[1].Value + " км за " : "Fahre " + m.Groups[1].Value + " km in ") + m.Groups[2].Value; }
        m = Regex.Match(term, @"^Overtake (\d+) Cars in (.+)$");
        if (m.Success) { return (ru ? "Обгоните " + m.Groups[1].Value + " машин за " : "Überhole " + m.Groups[1].Value + " Autos in ") + m.Groups[2].Value; }
        // A term that no pattern matches is returned unchanged, in English.
        return term;
    }
}
