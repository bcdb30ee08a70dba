using System.IO;
using Assets.Source.DataControl.GameData;
using Assets.Source.DataControl.Profile;
using Assets.Source.DataControl.VehiclesData;
using Assets.Source.Game.Race;
using Assets.Source.TileControl.Base;
using Assets.Source.TileControl.Master;
using Assets.Source.UI.Master;
using Assets.Source.Vehicles.Base;
using Assets.Source.Vehicles.Components;
using Assets.Source.Vehicles.TrafficCars;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

// One test per race job (shared/JOBS.md R1–R10), played in the host's race scene.
public class JobsRaceTests : GameTest
{
    static RaceMaster race { get { return RaceMaster.instance; } }
    static BasePlayerCar car { get { return RaceMaster.instance.playerCarReference; } }

    // the endless prefix as the player plays it (endless unlocked after 9 levels): garage → Play → Endless → traffic → City → Start
    void toEndlessRace(string trafficButton)
    {
        File.WriteAllText(Path.Combine(dataDir, "PlayerPrefs.txt"), "i\tUnlockedLevels\t9\n");
        toGarage();
        foreach (string b in new[] { "PlayButton", "EndlessButton", trafficButton, "GameTypeNextButton", "CityButton", "StartRaceButton" }) { click(b); }
        waitScene("race");
        wait(0.5f);
    }

    // the race scene as the menus leave it: career level 1 (CustomScripts.SetLevelData(0)) or endless, one-way traffic
    void startRace(bool career = false)
    {
        start("race");
        GameManager.Instance.isCareerMode = career;
        GameAssets.gameData.gameType = GameDataContainer.GAME_TYPE.ONE_WAY;
        if (career)
        {
            GameManager g = GameManager.Instance;
            g.modeType = "ReachFlagDestination";
            g.MissionReward = 1000; g.flagDistance = 2000; g.missionMinutes = 1; g.missionSeconds = 45;
            g.objective = "Reach At Destination Point in 1:45"; g.currentMissionNumber = 0;
        }
        frames(1);
    }

    // full gas until the race is over (at most `seconds`)
    void driveUntilGameOver(float seconds)
    {
        Player.setAxis("Vertical", 1f);
        for (int i = 0; i < seconds * 60 && !find<Assets.Source.UI.GameOverPanel>().gameObject.activeSelf; i++) { frames(1); }
        Assert.True(find<Assets.Source.UI.GameOverPanel>().gameObject.activeSelf, "no game over\n" + screen());
        Player.setAxis("Vertical", 0f);
        frames(1);
    }

    static string text(string name)
    {
        return GameObject.Find(name).GetComponent<UnityEngine.UI.Text>().text;
    }

    [Fact]
    public void R1_theChosenCarIsBuiltWithItsWheelsAndAnnouncedToTheRace()
    {
        start("race");
        // the choice GarageMaster writes: the third car on the second wheels
        CarsResourcesContainer.instance.vehicleCreator.bodyResourceName = "Car2";
        CarsResourcesContainer.instance.vehicleCreator.wheelResourceName = "Wheel1";
        GameManager.Instance.isCareerMode = true;
        wait(1f);

        BasePlayerCar c = car;
        Assert.NotNull(c);
        Assert.Equal("PlayerVehicle", c.name);
        Assert.Equal("Car2Paint", c.carBody.vehicleMesh.sharedMaterial.name);
        Assert.Equal(CarsResourcesContainer.instance.carsDataSlots[2].carSpecs.speed, c.carSpecs.speed);
        Assert.Equal(60 + 30, c.MaximalRawCarSpeed);
        foreach (string w in new[] { "FL", "FR", "RL", "RR" })
        {
            Transform wheel = c.transform.Find("Anchor" + w).Find("Wheel" + w);
            Assert.NotNull(wheel.GetComponent<WheelObject>());
            Assert.NotNull(wheel.Find("WheelMesh"));
        }
        Assert.Null(c.GetComponent<Assets.Source.GarageSystem.Components.GarageCar>());
        Assert.Equal("Engine", c.carAudio.engineSource.clip.name);
        Assert.True(c.carAudio.engineSource.isPlaying);
        // every listener of the race got the car
        Assert.Same(c, TrafficMaster.instance.playerCarReference);
        Assert.Same(c, find<UiRaceMaster>().playerCar);
        Assert.Same(c, find<CareerMode>().playerCar);
    }

    [Fact]
    public void R2_gasSteerAndBrakeDriveTheCarToTheRoadEdgeAndShowOnTheDashboard()
    {
        startRace();
        Player.setAxis("Vertical", 1f);
        Player.setTilt(-1f);
        wait(3f);
        int speed = car.carDashboard.actualRealSpeed;
        Assert.True(speed > 60, "speed " + speed);
        Assert.True(car.CurrentRealGear >= 4, "gear " + car.CurrentRealGear);
        Assert.Equal(-RacePrefabs.roadEdge, car.transform.position.x, 2);
        Assert.Equal(car.carDashboard.actualRealSpeed.ToString(), text("Speed"));
        Assert.Equal(car.CurrentRealGear.ToString(), text("Gear"));
        Assert.False(car.carLights.carStopLights.activeSelf);
        Assert.Contains("sound PlayerVehicle: Engine vol 1.00 playing", screen());

        Player.setAxis("Vertical", -1f);
        Player.setTilt(1f);
        wait(0.5f);
        Assert.True(car.carDashboard.actualRealSpeed < speed);
        Assert.True(car.carLights.carStopLights.activeSelf);
        Assert.True(car.transform.position.x > -RacePrefabs.roadEdge);

        click("ChangeCameraButton");
        Assert.Equal("FpsCameraPoint", Camera.main.transform.parent.name);
        click("ChangeCameraButton");
        Assert.Null(Camera.main.transform.parent);
    }

    [Fact]
    public void R3_theRoadOfTheChosenWorldMovesWithTheCarAndAPassedTileComesBackInFront()
    {
        start("race");
        GameDataContainer.instance.worldType = GameDataContainer.WORLD_TYPE.WORLD_C;
        frames(2);
        TilesMaster tiles = find<TilesMaster>();
        Assert.Equal(3, tiles.tiles.Count);
        foreach (BaseTile t in tiles.tiles) { Assert.IsType<Assets.Source.TileControl.Tiles.SpecificTile>(t); }
        BaseTile first = tiles.tiles[0];
        float z = first.transform.position.z;

        Player.setAxis("Vertical", 1f);
        wait(1f);
        float step = car.RawDrivingSpeed / 60f;
        float before = first.transform.position.z;
        frames(1);
        Assert.Equal(before - car.RawDrivingSpeed / 60f, first.transform.position.z, 1);
        Assert.True(step > 0.2f);
        for (int i = 0; i < 600 && first.transform.position.z <= z; i++) { frames(1); }
        Assert.True(first.transform.position.z > z, "the first tile was never sent ahead");
        foreach (BaseTile t in tiles.tiles) { Assert.True(t == first || t.transform.position.z < first.transform.position.z); }
    }

    [Fact]
    public void R4_trafficIsLetOutAtSpeedDrivesItsLanesAndIsSentBackToASpawnPoint()
    {
        startRace();
        TrafficMaster traffic = TrafficMaster.instance;
        wait(2f);
        Assert.Equal(GameDataContainer.instance.trafficPoolSize, traffic.trafficCarsPool.Count);
        Assert.DoesNotContain(traffic.trafficCarsPool, t => t.activeSelf);

        Player.setTilt(1f);
        Player.setAxis("Vertical", 1f);
        GameObject first = null;
        bool backAtSpawn = false, laneChange = false;
        for (int i = 0; i < 60 * 20 && !(backAtSpawn && laneChange) && race.IsGameOn; i++)
        {
            frames(1);
            foreach (GameObject t in traffic.trafficCarsPool)
            {
                if (first == null && t.activeSelf) { first = t; }
                float x = t.transform.position.x;
                if (t.activeSelf && System.Array.IndexOf(RacePrefabs.lanes, x) < 0) { laneChange = true; }
            }
            if (first != null && !first.activeSelf)
            {
                backAtSpawn = first.transform.position.z == RaceScene.spawnZ;
            }
        }
        Assert.NotNull(first);
        Assert.True(car.carDashboard.actualRealSpeed >= GameDataContainer.instance.startSpawnSpeed);
        Assert.True(backAtSpawn, "the first traffic car was not sent back to a spawn point");
        Assert.True(laneChange, "no traffic car changed lane");
    }

    [Fact]
    public void R5_distanceOvertakesHighSpeedAndOppositeLanesScoreOnTheDashboard()
    {
        toEndlessRace("TwoWayButton");
        Assert.Equal(GameDataContainer.GAME_TYPE.TWO_WAYS, GameDataContainer.instance.gameType);
        Player.setAxis("Vertical", 1f);
        Player.setTilt(-1f);
        wait(3f);
        Player.setTilt(0f);
        string popUp = null;
        for (int i = 0; i < 600; i++)
        {
            frames(1);
            GameObject p = GameObject.Find("ScorePopUpText");
            if (popUp == null && p != null) { popUp = p.GetComponent<UnityEngine.UI.Text>().text; }
        }
        Assert.True(race.IsGameOn);
        Assert.True(race.DistanceTraveled > 0 && race.HighSpeedScore > 0 && race.OppositeDirTime > 0 && race.CloseOvertakes > 0,
                    screen());
        Assert.Equal("+200", popUp);
        Assert.Equal(race.DistanceScore + race.OvertakesScore + race.HighSpeedScore + race.OppositeDirScore, race.TotalScore);
        frames(10);
        Assert.Equal(race.TotalScore.ToString(), text("TotalScore"));
        Assert.Equal(race.CloseOvertakes.ToString(), text("CloseOvertakes"));
        Assert.Equal(race.OppositeDirTime.ToString(), text("OppositeDirTime"));
        // the spawn radius tightens as the score grows
        Assert.True(race.TotalScore > 3000);
        Assert.True(GameManager.Instance.spawnRadius < 5f);
    }

    [Fact]
    public void R6_aCrashEndsTheRaceAndTheGameOverPanelPaysDoubleRewards()
    {
        toEndlessRace("OneWayButton");
        int cash = ProfileDataContainer.instance.getUserCash();
        driveUntilGameOver(30f);
        Assert.False(car.IsControllable);
        Assert.Contains(car.carAudio.crashSoundSource.clip.name, new[] { "Crash1", "Crash2" });
        Assert.False(race.IsGameOn);

        Assert.Equal("Game Over", text("EndLabel"));
        Assert.Equal(race.TotalScore.ToString(), text("TotalScoreText"));
        Assert.Equal(race.DistanceTraveled.ToString(), text("TotalDistanceText"));
        int sum = 0;
        foreach (string r in new[] { "DistanceRewardText", "OvertakesRewardText", "KeepAboveRewardText", "OppositeDirectionRewardText" })
        {
            sum += int.Parse(text(r));
        }
        Assert.True(sum > 0);
        Assert.Equal((2 * sum).ToString(), text("TotalCashRewardText"));
        Assert.Equal(cash + 2 * sum, ProfileDataContainer.instance.getUserCash());
        Assert.Equal(cash + 2 * sum, PlayerPrefs.GetInt("UserEarningPreff"));
        Assert.Equal(race.TotalScore, ProfileDataContainer.instance.highestScoreOneWay);
        Assert.Null(GameObject.Find("NextLevelButton"));
    }

    [Fact]
    public void R7_pauseFreezesTheRaceAndResumeGoesOn()
    {
        startRace();
        Player.setAxis("Vertical", 1f);
        wait(2f);
        click("PauseButton");
        Assert.Equal(0f, Time.timeScale);
        int distance = race.DistanceTraveled;
        float z = find<TilesMaster>().tiles[0].transform.position.z;
        wait(2f);
        Assert.Equal(distance, race.DistanceTraveled);
        Assert.Equal(z, find<TilesMaster>().tiles[0].transform.position.z);
        Assert.Null(GameObject.Find("PauseButton"));

        click("ResumeButton");
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(GameObject.Find("PausePanel"));
        wait(1f);
        Assert.True(race.DistanceTraveled > distance);
    }

    [Fact]
    public void R8_aCareerMissionDoneInTimeUnlocksTheNextLevelWhichStartsWithItsObjective()
    {
        toRace();
        Assert.True(GameObject.Find("CareerStats") != null && GameObject.Find("DashboardPanel") == null);
        Assert.Equal("Reach At Destination Point in 1:45", text("ObjectiveText"));
        int cash = ProfileDataContainer.instance.getUserCash();
        // just under the speed that lets traffic out
        Player.setAxis("Vertical", 1f);
        frames(65);
        Player.setAxis("Vertical", 0.0005f);
        for (int i = 0; i < 60 * 110 && race.IsGameOn; i++) { frames(1); }
        frames(2);

        Assert.True(race.DistanceTraveled >= 2000);
        Assert.True(GameManager.Instance.isMissionComplete);
        Assert.Equal("Mission Complete", text("EndLabel"));
        Assert.Equal("1000", text("MissionRewardText"));
        Assert.Equal(1, PlayerPrefs.GetInt("UnlockedLevels"));
        Assert.True(ProfileDataContainer.instance.getUserCash() >= cash + 2000);

        click("NextLevelButton");
        waitScene("race");
        frames(1);
        Assert.Equal(1, GameManager.Instance.currentMissionNumber);
        Assert.Equal("Ride 2.5KM 3:10", text("ObjectiveText"));
    }

    [Fact]
    public void R8_aMissionFailsWhenItsTimeRunsOut()
    {
        startRace(true);
        for (int i = 0; i < 60 * 115 && race.IsGameOn; i++) { frames(1); }
        frames(2);
        Assert.False(race.IsGameOn);
        Assert.True(car.IsControllable);
        Assert.Equal("00:01", text("MissionTime"));
        Assert.Equal("Mission Failed", text("EndLabel"));
        Assert.Equal("0", text("MissionRewardText"));
        Assert.Null(GameObject.Find("NextLevelButton"));
        Assert.NotNull(GameObject.Find("SkipMissionButton"));
        Assert.Equal(0, PlayerPrefs.GetInt("UnlockedLevels"));
    }

    [Fact]
    public void R9_aFailedMissionIsSkippedOnlyWithAWatchedVideo()
    {
        startRace(true);
        driveUntilGameOver(30f);
        Assert.Equal("Mission Failed", text("EndLabel"));
        click("SkipMissionButton");
        frames(5);
        Assert.Equal(0, PlayerPrefs.GetInt("UnlockedLevels"));
        Assert.Equal("race", scene);

        Advertisement.setTestAd(ShowResult.Finished);
        click("SkipMissionButton");
        Assert.Equal(1, PlayerPrefs.GetInt("UnlockedLevels"));
        waitScene("garage");
        wait(0.5f);
        Assert.NotNull(GameObject.Find("LevelSelectionPanel"));
        Assert.Null(GameObject.Find("Level2Lock"));
        Assert.NotNull(GameObject.Find("Level3Lock"));
    }

    [Fact]
    public void R10_afterTheRaceEachButtonLeadsToItsScene()
    {
        foreach (string button in new[] { "RestartButton", "GarageButton", "MenuButton", "LevelButton" })
        {
            startRace(true);
            driveUntilGameOver(30f);
            click(button);
            string target = button == "RestartButton" ? "race" : button == "MenuButton" ? "menu" : "garage";
            waitScene(target, 15f);
            wait(0.5f);
            if (target == "race") { Assert.True(race.IsGameOn && car.IsControllable && car.RawDrivingSpeed < 20f); }
            if (target == "garage")
            {
                bool levels = button == "LevelButton";
                Assert.Equal(levels, GameObject.Find("LevelSelectionPanel") != null);
                Assert.Equal(!levels, GameObject.Find("GaragePanel") != null);
            }
        }
    }
}
