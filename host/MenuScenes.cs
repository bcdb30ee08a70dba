// Stand-in for the editor's scenes loadingMenu, menu, loadingGarage and loadingRace (blank UI, no art).
using Assets.Source.Game.Scenes;
using Assets.Source.Loading;
using Assets.Source.UI;
using Assets.Source.UI.Components;
using Assets.Source.UI.Loading.Base;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the three loading scenes and the title menu in code. Each scene adds the common scene
/// masters and a canvas. A loading scene adds a radial-fill Indicator, a fade-in and a Loading
/// object told which scene to open, with a delay of loadingDelay seconds. The title menu wires
/// Play, Settings, Rate us and Quit through the click sound to ScenesMaster and to a settings panel
/// that settingsPanel builds hidden.
/// </summary>
public static class MenuScenes
{
    /// <summary>
    /// The delay, in seconds, that every Loading object is given.
    /// </summary>
    public const float loadingDelay = 3f;

    public static void loadingMenu() { loading(BaseLoadingScreen.LOADING_TARGET.MENU_SCENE); }

    public static void loadingRace() { loading(BaseLoadingScreen.LOADING_TARGET.RACE_SCENE); }

    // LoadGarageScene sits beside the loading screen and loads the garage as soon as the scene starts
    public static void loadingGarage()
    {
        loading(BaseLoadingScreen.LOADING_TARGET.GARAGE_SCENE);
        new GameObject("LoadGarageScene").AddComponent<LoadGarageScene>();
    }

    // a loading scene: Loading with its target and delay, the turning/filling Indicator, the fade-in
    static void loading(BaseLoadingScreen.LOADING_TARGET target)
    {
        Common.addSceneMasters();
        Transform canvas = Ui.canvas();
        Ui.text(canvas, "LoadingText", "Loading...");
        GameObject panel = Ui.rect(canvas, "LoadingPanel");
        GameObject anchor = Ui.rect(panel.transform, "AnchorIndicator");
        Indicator indicator = panel.AddComponent<Indicator>();
        indicator.loadingPanel = panel.transform;
        indicator.anchorIndicator = anchor;
        indicator.loadingIndicator = Ui.image(anchor.transform, "LoadingIndicator", true, 0f);
        // The indicator image fills radially and starts empty.
        indicator.loadingIndicator.fillMethod = Image.FillMethod.Radial360;
        fadeIn(canvas);
        Loading loading = new GameObject("Loading").AddComponent<Loading>();
        loading.loadingTarget = target;
        loading.delay = loadingDelay;
    }

    public static void fadeIn(Transform canvas)
    {
        Image black = Ui.image(canvas, "FadeInScreen");
        black.color = Color.black;
        // A full black Image, which its FadeInScreen receives as the image to fade.
        black.gameObject.AddComponent<FadeInScreen>().imageToFade = black;
    }

    // the title: play (to the garage), settings, rate us, quit
    public static void menu()
    {
        ScenesMaster sm = Common.addSceneMasters();
        new GameObject("MainMenuScene").AddComponent<MainMenuScene>();
        Transform canvas = Ui.canvas();
        Ui.text(canvas, "TitleText", "Traffic Racer");
        Ui.button(canvas, "PlayButton", Ui.sound(sm.loadGarageScene), "Play");
        // The settings panel is built first, hidden, so that the Settings button's action can show
        // it.
        GameObject settings = settingsPanel(canvas);
        Ui.button(canvas, "SettingsButton", Ui.sound(() => settings.SetActive(true)), "Settings");
        Ui.button(canvas, "RateUsButton", Ui.sound(sm.RateUs), "Rate us");
        Ui.button(canvas, "QuitButton", Ui.sound(sm.quitGame), "Quit");
        fadeIn(canvas);
    }

    public static GameObject settingsPanel(Transform canvas)
    {
        GameObject go = Ui.rect(canvas, "SettingsPanel", false);
        SettingsPanel sp = go.AddComponent<SettingsPanel>();
        sp.panelType = Assets.Source.UI.Base.BasePanel.PANEL_TYPE.MISC;
        Transform t = go.transform;
        // The empty label still makes Ui.button create a text child, which GetChild(0) then picks
        // up; a null label would leave no child to find.
        sp.qualityButtonText = Ui.button(t, "QualityButton", Ui.sound(sp.switchQuality), "").transform.GetChild(0).GetComponent<Text>();
        sp.controlsButtonText = Ui.button(t, "ControlsButton", Ui.sound(sp.switchControl), "").transform.GetChild(0).GetComponent<Text>();
        Ui.text(t, "MusicLabel", "Music");
        // The music and sound levels are horizontal fills that start empty.
        sp.musicLevelFillImage = Ui.image(t, "MusicLevel", true, 0f);
        sp.musicLevelFillImage.fillMethod = Image.FillMethod.Horizontal;
        Ui.button(t, "MusicDownButton", Ui.sound(sp.MusicLower), "-");
        Ui.button(t, "MusicUpButton", Ui.sound(sp.MusicRise), "+");
        Ui.text(t, "SoundLabel", "Sound");
        sp.soundLevelFillImage = Ui.image(t, "SoundLevel", true, 0f);
        sp.soundLevelFillImage.fillMethod = Image.FillMethod.Horizontal;
        Ui.button(t, "SoundDownButton", Ui.sound(sp.SoundFxLower), "-");
        Ui.button(t, "SoundUpButton", Ui.sound(sp.SoundFxRise), "+");
        Ui.button(t, "CloseSettingsButton", Ui.sound(() => go.SetActive(false)), "Close");
        return go;
    }
}
