/*
 * Plays the menu, settings and scene-change paths the way a player would. Each test begins in the
 * garage, the menu or a fresh launch, then clicks objects by name and checks the results. It reads
 * the active-object listing from screen(), the log, PlayerPrefs, and the shared singletons
 * (GameManager, the data containers, LocalizationManager). Progress such as unlocked levels or
 * maps is seeded through PlayerPrefs. Then Player.quit() and re-entry rebuild the menus from it,
 * which is how the tests check what a restart keeps. The helpers toModePanel and toLocationPanel
 * chain the clicks that reach deeper panels, so later tests inherit any change to that route.
 */
using System.Linq;
using Assets.Source.DataControl.GameData;
using Assets.Source.DataControl.Profile;
using Assets.Source.DataControl.SettingsData;
using I2.Loc;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

// M1–M12: the menu, the settings, the scene changes and the mode/level/world steps, as a player does them.
public class JobsMenuTests : GameTest
{
    /// <summary>
    /// Searches only what Screen.active() returns, so an object under a hidden panel gives null;
    /// with several objects of the same name the first one in that list is used.
    /// </summary>
    static GameObject obj(string name) { return Screen.active().FirstOrDefault(g => g.name == name); }

    /// <summary>
    /// True only while an active object has exactly this name; tests use it both for panels and for
    /// lock icons on buttons.
    /// </summary>
    static bool shown(string name) { return obj(name) != null; }

    // garage → Play (the car) → the mode panel
    void toModePanel()
    {
        // Every later helper builds on this route, so a change to the garage's Play flow moves all
        // the tests that reach the mode panel.
        toGarage();
        click("PlayButton");
    }

    void restart()
    {
        // Quitting first makes the garage load again from what was saved, so only state the game
        // persisted carries over to the next assertions.
        Player.quit();
        toGarage();
    }

    [Fact]
    public void M1_FirstLaunchShowsLanguagePanelOnce()
    {
        toGarage();
        // screen() prints each active object's name in brackets, so these hold only while the
        // first-launch language panel is open.
        Assert.Contains("[English]", screen());
        Assert.Contains("[LanguageOkButton]", screen());
        restart();
        // The panel staying closed after a restart shows the first launch was recorded as done.
        Assert.False(shown("LanguagePanel"));
    }

    [Fact]
    public void M2_ChangeLanguageAndUnsupportedOne()
    {
        toGarage();
        Assert.Equal("English", LocalizationManager.CurrentLanguage);
        click("Russian");
        Assert.Equal("Russian", LocalizationManager.CurrentLanguage);
        // An unsupported language opens a notice and leaves the current language as it was (still
        // Russian).
        click("French");
        Assert.Contains("LanguageNotSupportedText", screen());
        Assert.Equal("Russian", LocalizationManager.CurrentLanguage);
        click("LanguageDialogOkButton");
        Assert.False(shown("LanguageNotSupportedDialog"));
        click("German");
        Assert.Equal("German", LocalizationManager.CurrentLanguage);
        click("LanguageOkButton");
        Assert.False(shown("LanguagePanel"));
        // The chosen button is saved only when OK closes the panel; the earlier language clicks
        // are not what these checks rely on.
        Assert.Equal("German", PlayerPrefs.GetString("LastLanguageButton"));
        // next run: the language is still German, and the panel opened again highlights the remembered button
        restart();
        Assert.Equal("German", LocalizationManager.CurrentLanguage);
        click("LanguageButton");
        frames(30);
        // The remembered button is scaled to 1.3 and the others stay at 1; thirty frames let the
        // scaling finish, and the comparison uses two decimal places.
        Assert.Equal(1.3f, obj("German").transform.localScale.x, 2);
        Assert.Equal(1f, obj("Russian").transform.localScale.x, 2);
    }

    [Fact]
    public void M3_CareerMode()
    {
        toModePanel();
        Assert.True(shown("ModePanel"));
        click("CareerButton");
        Assert.True(GameManager.Instance.isCareerMode);
        // All twenty level buttons must be listed on the career panel.
        for (int i = 1; i <= 20; i++) { Assert.Contains("[Level" + i + "]", screen()); }
    }

    [Fact]
    public void M4_PickLevelNextAndUnlockedLocks()
    {
        // the ordinary route (garage → Play) with 8 levels done: levels 2–9 open, 10–20 locked
        PlayerPrefs.SetInt("UnlockedLevels", 8);
        toModePanel();
        click("CareerButton");
        // Worked: Range(2, 19) yields levels 2 to 20; with 8 levels done the lock is expected
        // exactly where n >= 10, so levels 2–9 are open and 10–20 locked.
        Assert.Equal(Enumerable.Range(2, 19).Select(n => n >= 10), Enumerable.Range(2, 19).Select(n => shown("Level" + n + "Lock")));
        click("Level3");
        frames(30);
        GameManager gm = GameManager.Instance;
        // Level3 loads mission index 2, because currentMissionNumber counts from zero: an overtake
        // mission of 5 cars in 1:30 paying 2100.
        Assert.Equal(("OvertakeMission", 2100, 5, 1, 30, 2), (gm.modeType, gm.MissionReward, gm.totalOvertakes, gm.missionMinutes, gm.missionSeconds, gm.currentMissionNumber));
        Assert.Equal("Overtake 5 Cars in 1:30", gm.objective);
        // The selected level button is scaled up to 1.3; selecting Level2 below returns Level3 to
        // 1.
        Assert.Equal(1.3f, obj("Level3").transform.localScale.x, 2);
        click("Level2");
        frames(30);
        Assert.Equal(("CoverDistance", 2500), (gm.modeType, gm.flagDistance));
        Assert.Equal(1f, obj("Level3").transform.localScale.x, 2);
        click("LevelNextButton");
        Assert.True(shown("GameTypePanel"));
        Assert.False(shown("CareerPanel"));

        // back from a race for the next level (GameOverPanel → ScenesMaster.LoadLevelScene) with 3 levels done
        PlayerPrefs.SetInt("UnlockedLevels", 3);
        // Calling the loader directly stands in for the game-over panel's next-level path; the
        // garage must then open on level selection, not the garage panel.
        Assets.Source.Game.Scenes.ScenesMaster.instance.LoadLevelScene();
        waitScene("loadingGarage", 1);
        waitScene("garage", 1);
        Assert.True(shown("LevelSelectionPanel"));
        Assert.False(shown("GaragePanel"));
        click("CareerButton");
        // Worked: with 3 levels done, levels 2, 3 and 4 are open while 5 and 6 are locked.
        Assert.Equal(new[] { false, false, false, true, true }, new[] { 2, 3, 4, 5, 6 }.Select(n => shown("Level" + n + "Lock")));
        click("CareerBackButton");
        // Leaving the career panel clears isForLevel, so a later garage visit opens normally.
        Assert.False(GameManager.Instance.isForLevel);
    }

    [Fact]
    public void M5_EndlessLockedUntilNineLevels()
    {
        toModePanel();
        // The disabled Endless button still takes the click here; the next checks prove that the
        // click neither leaves career mode nor opens the game-type panel.
        Assert.Contains("[EndlessButton] (disabled)", screen());
        Assert.True(shown("EndlessLock"));
        click("CareerButton");
        click("CareerBackButton");
        click("EndlessButton");
        Assert.True(GameManager.Instance.isCareerMode);
        Assert.False(shown("GameTypePanel"));

        // Nine finished levels unlock Endless; the quit makes the mode panel read the new value.
        PlayerPrefs.SetInt("UnlockedLevels", 9);
        Player.quit();
        toModePanel();
        // A newline straight after the name means no "(disabled)" suffix follows.
        Assert.Contains("[EndlessButton]\n", screen());
        Assert.False(shown("EndlessLock"));
        // Forcing career mode on first lets the next assertion prove that Endless switches it off.
        GameManager.Instance.isCareerMode = true;
        click("EndlessButton");
        Assert.False(GameManager.Instance.isCareerMode);
        Assert.True(shown("GameTypePanel"));
    }

    [Fact]
    public void M6_GameTypeAndBestScores()
    {
        toModePanel();
        click("CareerButton");
        click("Level1");
        click("LevelNextButton");
        // The scores are written after the panel opened; the single frame gives the panel a
        // refresh so the texts show 1234 and 5678.
        ProfileDataContainer.instance.highestScoreOneWay = 1234;
        ProfileDataContainer.instance.highestScoreTwoWays = 5678;
        frames(1);
        Assert.Contains("HighestScoreOneWayText: 1234", screen());
        Assert.Contains("HighestScoreTwoWaysText: 5678", screen());
        click("TwoWayButton");
        Assert.Equal(GameDataContainer.GAME_TYPE.TWO_WAYS, GameDataContainer.instance.gameType);
        click("OneWayButton");
        Assert.Equal(GameDataContainer.GAME_TYPE.ONE_WAY, GameDataContainer.instance.gameType);
    }

    /// <summary>
    /// Reaches the location panel through career level 1 and the default game type.
    /// </summary>
    void toLocationPanel()
    {
        toModePanel();
        click("CareerButton");
        click("Level1");
        click("LevelNextButton");
        click("GameTypeNextButton");
    }

    [Fact]
    public void M7_ChooseWorld()
    {
        toLocationPanel();
        click("CityButton");
        Assert.Equal(GameDataContainer.WORLD_TYPE.WORLD_A, GameDataContainer.instance.worldType);
        // With no map unlocked, the desert click leaves WORLD_A selected.
        click("DesertButton");
        Assert.Equal(GameDataContainer.WORLD_TYPE.WORLD_A, GameDataContainer.instance.worldType);
        Assert.Contains("[IslandButton] (disabled)", screen());

        // maps unlocked in an earlier run
        PlayerPrefs.SetInt("DesertMap", 6676);
        PlayerPrefs.SetInt("Bridge", 6676);
        Player.quit();
        toLocationPanel();
        Assert.False(shown("DesertLockButton") || shown("IslandLockButton"));
        click("DesertButton");
        Assert.Equal(GameDataContainer.WORLD_TYPE.WORLD_B, GameDataContainer.instance.worldType);
        click("IslandButton");
        Assert.Equal(GameDataContainer.WORLD_TYPE.WORLD_C, GameDataContainer.instance.worldType);
    }

    [Fact]
    public void M8_UnlockMapWithRewardedVideo()
    {
        toLocationPanel();
        click("DesertLockButton");
        // No test ad result is set here, so the reward request fails: the failure is logged, a
        // notice shows and the desert stays disabled.
        Assert.Contains("[Log] Reward unavailable", log);
        Assert.True(shown("VideoAdNotAvailableText"));
        Assert.Contains("[DesertButton] (disabled)", screen());
        click("VideoAdDialogOkButton");

        // Makes the next rewarded ad finish, so the unlock path runs.
        Advertisement.setTestAd(ShowResult.Finished);
        click("IslandLockButton");
        Assert.Contains("[IslandButton]\n", screen());
        Assert.False(shown("IslandLockButton"));
        // Only the clicked map is unlocked: the island's key is stored while the desert stays
        // disabled.
        Assert.Equal(6676, PlayerPrefs.GetInt("Bridge"));
        Assert.Contains("[DesertButton] (disabled)", screen());
    }

    [Fact]
    public void M9_Settings()
    {
        start("menu");
        // One frame lets the menu's scripts start before the first click.
        frames(1);
        click("SettingsButton");
        frames(1);
        string s = screen();
        Assert.Contains("QualityButtonText: LOW", s);
        Assert.Contains("ControlsButtonText: TILT", s);
        Assert.Contains("MusicLevel: fill 0.50", s);
        Assert.Contains("SoundLevel: fill 0.50", s);
        click("QualityButton");
        frames(1);
        Assert.Contains("QualityButtonText: MID", screen());
        // Worked: one press moves LOW to MID, which sets Unity's quality level to 2.
        Assert.Equal(2, QualitySettings.GetQualityLevel());
        click("MusicUpButton");
        click("SoundDownButton");
        click("ControlsButton");
        frames(1);
        s = screen();
        // Worked: each press moves a level by 0.10, so music goes from 0.50 to 0.60 and sound from
        // 0.50 to 0.40.
        Assert.Contains("MusicLevel: fill 0.60", s);
        Assert.Contains("SoundLevel: fill 0.40", s);
        Assert.Contains("ControlsButtonText: BUTTONS", s);
        Assert.Equal(SettingsDataContainer.INPUT_TYPE.BUTTONS, SettingsDataContainer.instance.inputType);
        // The new levels must reach the AudioSource volumes themselves, not just the bars.
        Assert.Equal(0.6f, obj("AudioPlayer").GetComponent<AudioSource>().volume, 2);
        Assert.Equal(0.4f, obj("AudioObject").GetComponent<AudioSource>().volume, 2);
    }

    [Fact]
    public void M10_LinksAndQuit()
    {
        toGarage();
        click("MoreGamesButton");
        click("AnotherGameButton");
        click("RateUsButton");
        // Opened URLs are written to the log instead of leaving the game; each of the garage's
        // three link buttons opens its own store page.
        Assert.Contains("[OpenURL] https://play.google.com/store/apps/developer?id=Sample+Games", log);
        Assert.Contains("[OpenURL] market://details?id=com.daldelio.oiltankertrucktransporter", log);
        Assert.Contains("[OpenURL] market://details?id=com.nornevel.cycle.traffic.rider.racing.bmx", log);
        Player.quit();
        start("menu");
        frames(1);
        click("RateUsButton");
        // The menu's rate button opens a different store listing from the garage's.
        Assert.Contains("[OpenURL] market://details?id=com.example.bmxtrafficrider", log);
        // No earlier click requests a quit; only QuitButton does.
        Assert.False(Player.quitRequested);
        click("QuitButton");
        Assert.True(Player.quitRequested);
    }

    [Fact]
    public void M11_ScenesThroughLoadingScreens()
    {
        // With no scene given, the launch begins in loadingMenu.
        start();
        Assert.Equal("loadingMenu", scene);
        frames(10);
        UnityEngine.UI.Image indicator = obj("LoadingIndicator").GetComponent<UnityEngine.UI.Image>();
        float fill = indicator.fillAmount;
        frames(30);
        // The indicator's fill must change between frame 10 and frame 40 while the scene stays
        // loadingMenu, so the bar animates.
        Assert.NotEqual(fill, indicator.fillAmount);
        Assert.Equal("loadingMenu", scene);
        // Set true so that reaching the menu proves the flag is cleared on the way.
        GameManager.Instance.isRacing = true;
        waitScene("menu", 4);
        Assert.False(GameManager.Instance.isRacing);
        click("PlayButton");
        waitScene("loadingGarage", 1);
        // a click in the garage's first frame comes after its Starts, as in Unity
        for (int i = 0; i < 60 && scene != "garage"; i++) { frames(1); }
        click("PaintsButton");
        Assert.True(shown("ClosePaintPanelButton"));
        // Neither the garage's start-up nor the paint panel may log an exception.
        Assert.DoesNotContain("Exception", log);
        click("MenuButton");
        waitScene("loadingMenu", 1);
        waitScene("menu", 4);
    }

    [Fact]
    public void M12_MusicAndClickSound()
    {
        start("menu");
        frames(2);
        // Either menu theme variant may play; the pattern accepts MenuTheme1 and MenuTheme2.
        Assert.Matches(@"sound AudioPlayer: MenuTheme[12] vol 0\.50 playing", screen());
        click("SettingsButton");
        // The settings click must play the click sound at the default 0.50 volume.
        Assert.Contains("sound AudioObject: Click vol 0.50", screen());
    }
}
