/*
 * Plays each race job in the race scene. A test either starts that scene directly with startRace,
 * which sets GameManager and GameDataContainer the way the menus leave them, or reaches it through
 * the menus (toEndlessRace, toRace). It then steers with Player axis and tilt input and advances
 * time with frames or wait. Results are read back from RaceMaster, TrafficMaster, the tiles, the
 * UI texts, PlayerPrefs and the profile. The static race and car shortcuts look up the instance on
 * every read, so tests that reload the scene reach the new race.
 */
using System.IO;
using Assets.Source.DataControl.GameData;
using Assets.Source.DataControl.Profile;
using Assets.Source.DataControl.VehiclesData;
using Assets.Source.Game.Race;
using Assets.Source.TileControl.Base;
using Assets.Source.TileControl.Master;
using Assets.Source.UI;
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
    /// <summary>
    /// Read on every access, so after a restart or next-level load these point at the current race
    /// rather than the previous one.
    /// </summary>
    static RaceMaster race { get { return RaceMaster.instance; } }
    static BasePlayerCar car { get { return RaceMaster.instance.playerCarReference; } }

    // the endless prefix as the player plays it (endless unlocked after 9 levels): garage → Play → Endless → traffic → City → Start
    void toEndlessRace(string trafficButton)
    {
        // Writes the prefs file before the garage loads, holding one integer entry, so Endless is
        // already unlocked when the menus are built.
        File.WriteAllText(Path.Combine(dataDir, "PlayerPrefs.txt"), "i\tUnlockedLevels\t9\n");
        toGarage();
        // The clicks run in this order; trafficButton chooses one-way or two-way traffic.
        foreach (string b in new[] { "PlayButton", "EndlessButton", trafficButton, "GameTypeNextButton", "CityButton", "StartRaceButton" }) { click(b); }
        waitScene("race");
        // Half a second lets the race scene finish starting before the test reads it.
        wait(0.5f);
    }

    // the race scene as the menus leave it: career level 1 (CustomScripts.SetLevelData(0)) or endless, one-way traffic
    void startRace(bool career = false)
    {
        start("race");
        // These are set before any frame runs in the new scene, as the menus would have set them.
        GameManager.Instance.isCareerMode = career;
        GameDataContainer.instance.gameType = GameDataContainer.GAME_TYPE.ONE_WAY;
        if (career)
        {
            GameManager g = GameManager.Instance;
            g.modeType = "ReachFlagDestination";
            // Level 1's mission: reach distance 2000 within 1:45 for a reward of 1000, mission
            // index 0.
            g.MissionReward = 1000; g.flagDistance = 2000; g.missionMinutes = 1; g.missionSeconds = 45;
            g.objective = "Reach At Destination Point in 1:45"; g.currentMissionNumber = 0;
        }
        frames(1);
    }

    // full gas until the race is over (at most `seconds`)
    void driveUntilGameOver(float seconds)
    {
        Player.setAxis("Vertical", 1f);
        // The bound is seconds × 60 frames; the loop ends on the first frame the game-over panel
        // is active.
        for (int i = 0; i < seconds * 60 && !find<GameOverPanel>().gameObject.activeSelf; i++) { frames(1); }
        Assert.True(find<GameOverPanel>().gameObject.activeSelf, "no game over\n" + screen());
        // Releases the gas so the next steps don't keep driving.
        Player.setAxis("Vertical", 0f);
        frames(1);
    }

    static string text(string name)
    {
        // GameObject.Find sees only active objects, so reading a hidden label throws instead of
        // returning its text.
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
        // Body "Car2" matches carsDataSlots[2], so the built car must carry that slot's specs.
        Assert.Equal(CarsResourcesContainer.instance.carsDataSlots[2].carSpecs, c.carSpecs);
        foreach (string w in new[] { "FL", "FR", "RL", "RR" })
        {
            // Each wheel hangs under an anchor named for its corner: front or rear, left or right.
            Transform wheel = c.transform.Find("Anchor" + w).Find("Wheel" + w);
            Assert.NotNull(wheel.GetComponent<WheelObject>());
            Assert.NotNull(wheel.Find("WheelMesh"));
        }
        // The garage-only component must not come along onto the race car.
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
        // Holding full left tilt for three seconds pins the car at the left edge, so x equals
        // -roadEdge to two places.
        Player.setTilt(-1f);
        wait(3f);
        int speed = car.carDashboard.actualRealSpeed;
        Assert.True(speed > 60, "speed " + speed);
        Assert.True(car.CurrentRealGear >= 4, "gear " + car.CurrentRealGear);
        Assert.Equal(-RacePrefabs.roadEdge, car.transform.position.x, 2);
        // The dashboard text may lag the live speed by up to 5 but never shows more.
        Assert.InRange(int.Parse(text("Speed")), speed - 5, speed);
        Assert.Equal(car.CurrentRealGear.ToString(), text("Gear"));
        // Stop lights stay off while accelerating.
        Assert.False(car.carLights.carStopLights.activeSelf);
        Assert.Matches(@"sound PlayerVehicle: Engine vol [0-9.]+ playing", screen());

        // Braking with right tilt lowers the speed, lights the stop lamps, moves the car off the
        // edge and plays the skid sound.
        Player.setAxis("Vertical", -1f);
        Player.setTilt(1f);
        wait(0.5f);
        Assert.True(car.carDashboard.actualRealSpeed < speed);
        Assert.True(car.carLights.carStopLights.activeSelf);
        Assert.True(car.transform.position.x > -RacePrefabs.roadEdge);
        Assert.Matches(@"sound PlayerVehicle: Skid vol [0-9.]+ playing", screen());

        // The camera button toggles between a first-person parent and no parent.
        click("ChangeCameraButton");
        Assert.Equal("FpsCameraPoint", Camera.main.transform.parent.name);
        click("ChangeCameraButton");
        Assert.Null(Camera.main.transform.parent);
    }

    [Fact]
    public void R3_theRoadOfTheChosenWorldMovesWithTheCarAndAPassedTileComesBackInFront()
    {
        start("race");
        // The world is chosen before the first frames, so the tiles are built as three
        // SpecificTile instances.
        GameDataContainer.instance.worldType = GameDataContainer.WORLD_TYPE.WORLD_C;
        frames(2);
        TilesMaster tiles = find<TilesMaster>();
        Assert.Equal(3, tiles.tiles.Count);
        foreach (BaseTile t in tiles.tiles) { Assert.IsType<Assets.Source.TileControl.Tiles.SpecificTile>(t); }
        BaseTile first = tiles.tiles[0];
        float z = first.transform.position.z;

        Player.setAxis("Vertical", 1f);
        wait(1f);
        float before = first.transform.position.z;
        frames(1);
        // Worked: tiles move back by RawDrivingSpeed / 60 per frame, so at 30 a tile moves 0.5
        // units closer, compared to three places.
        Assert.Equal(before - car.RawDrivingSpeed / 60f, first.transform.position.z, 3);
        // Waits up to ten seconds for the first tile to be recycled ahead of where it started.
        for (int i = 0; i < 600 && first.transform.position.z <= z; i++) { frames(1); }
        Assert.True(first.transform.position.z > z, "the first tile was never sent ahead");
        // The recycled tile must end up in front of every other tile.
        foreach (BaseTile t in tiles.tiles) { Assert.True(t == first || t.transform.position.z < first.transform.position.z); }
    }

    [Fact]
    public void R4_trafficComesOutAtSpeedDrivesItsLaneChangesLaneBehindASlowerCarAndIsSentBack()
    {
        startRace();
        // whatever lane the random traffic takes, touching it is a hit, not a crash that would stop it
        GameDataContainer.instance.allowedMaximumOfSpeedDifference = 1000f;
        TrafficMaster traffic = TrafficMaster.instance;
        wait(2f);
        // With no gas for two seconds, the pool is filled to trafficPoolSize and no car is out
        // yet.
        Assert.Equal(GameDataContainer.instance.trafficPoolSize, traffic.trafficCarsPool.Count);
        Assert.DoesNotContain(traffic.trafficCarsPool, t => t.activeSelf);

        Player.setAxis("Vertical", 1f);
        GameObject first = null;
        for (int i = 0; i < 600 && first == null; i++) { frames(1); first = traffic.trafficCarsPool.Find(t => t.activeSelf); }
        // Traffic appears only once the car has reached startSpawnSpeed.
        Assert.True(car.carDashboard.actualRealSpeed >= GameDataContainer.instance.startSpawnSpeed);
        Assert.Contains(first.transform.position.x, RacePrefabs.lanes);
        // A spawned car sits on a lane centre, no more than 2 units behind spawnZ.
        Assert.InRange(first.transform.position.z, RaceScene.spawnZ - 2f, RaceScene.spawnZ);
        // it drives its lane at its own speed, the road moving under it at the car's
        Vector3 p = first.transform.position;
        frames(1);
        float own = first.GetComponent<TrafficCar>().speed;
        // Worked: per frame z changes by (own − tilesMoveSpeed) / 60; with own 10 and tiles at 30
        // that is −0.33, checked to one place, while x stays fixed.
        Assert.Equal(p.z + (own - GameDataContainer.instance.tilesMoveSpeed) / 60f, first.transform.position.z, 1);
        Assert.Equal(p.x, first.transform.position.x);
        // behind the player it is sent back to a spawn point
        for (int i = 0; i < 900 && first.activeSelf; i++) { frames(1); }
        Assert.False(first.activeSelf);
        // Once behind the player the car is switched off and parked at one of the spawn points.
        Assert.Contains(traffic.spawnPoints, s => s.position == first.transform.position);

        // a faster car coming up behind a slower one in its lane moves over to a near lane
        TrafficCar slow = traffic.trafficCarsPool.Find(t => !t.activeSelf).GetComponent<TrafficCar>();
        slow.gameObject.SetActive(true);
        TrafficCar fast = traffic.trafficCarsPool.Find(t => !t.activeSelf).GetComponent<TrafficCar>();
        fast.gameObject.SetActive(true);
        Transform lane = traffic.spawnPoints[3];
        float z = car.transform.position.z + 60f;
        foreach (TrafficCar t in new[] { slow, fast })
        {
            t.setSpawnReference(lane);
            t.speed = t == slow ? 5f : 15f;
            t.transform.position = new Vector3(lane.position.x, 0f, t == slow ? z + 12f : z);
        }
        wait(1.5f);
        Assert.Equal(lane.position.x, slow.transform.position.x);
        // The slow car keeps its lane, while the fast one must move to one of the two neighbouring
        // lanes.
        Assert.Contains(fast.transform.position.x, new[] { RacePrefabs.lanes[2], RacePrefabs.lanes[4] });
        // The race is still on, so the lane change caused no crash.
        Assert.True(race.IsGameOn);
    }

    [Fact]
    public void R5_distanceOvertakesHighSpeedAndOppositeLanesScoreOnTheDashboard()
    {
        toEndlessRace("TwoWayButton");
        Assert.Equal(GameDataContainer.GAME_TYPE.TWO_WAYS, GameDataContainer.instance.gameType);
        // traffic touched on the way is a hit, not a crash, whatever lanes the random traffic takes
        GameDataContainer.instance.allowedMaximumOfSpeedDifference = 1000f;
        // a run on the oncoming lanes, then back right, until the score tightens the spawn radius
        Player.setAxis("Vertical", 1f);
        Player.setTilt(-1f);
        wait(3f);
        // Three seconds on the oncoming side must add both opposite-lane time and score.
        Assert.True(race.OppositeDirTime > 0f && race.OppositeDirScore > 0);
        Player.setTilt(1f);
        string popUp = null;
        // Drives for up to forty seconds until the score lowers spawnRadius from 5, keeping the
        // first score pop-up text seen.
        for (int i = 0; i < 60 * 40 && GameManager.Instance.spawnRadius == 5f && race.IsGameOn; i++)
        {
            frames(1);
            GameObject p = GameObject.Find("ScorePopUpText");
            if (popUp == null && p != null) { popUp = p.GetComponent<UnityEngine.UI.Text>().text; }
        }
        Assert.True(race.IsGameOn, screen());
        // The radius tightens from 5 to 4 once the score is high enough, with the total above 3000
        // by then.
        Assert.Equal(4f, GameManager.Instance.spawnRadius);
        Assert.True(race.TotalScore > 3000);
        Assert.True(race.DistanceScore > 0 && race.HighSpeedScore > 0 && race.CloseOvertakes > 0, screen());
        Assert.Equal("+200", popUp);
        // The total score is exactly the sum of its four parts.
        Assert.Equal(race.DistanceScore + race.OvertakesScore + race.HighSpeedScore + race.OppositeDirScore, race.TotalScore);
        Player.setAxis("Vertical", -1f);
        frames(20);
        foreach (string t in new[] { "TotalScore", "Distance", "CloseOvertakes", "OvertakesScore", "HighSpeedScore", "OppositeDirTime" })
        {
            // Each label is matched to the RaceMaster property of the same name, read by
            // reflection, with "Distance" mapped to DistanceTraveled; renaming a property breaks
            // this line.
            Assert.Contains(t + ": " + typeof(RaceMaster).GetProperty(t == "Distance" ? "DistanceTraveled" : t).GetValue(race) + "\n", screen());
        }
    }

    [Fact]
    public void R6_aCrashEndsTheRaceAndTheGameOverPanelPaysDoubleRewards()
    {
        toEndlessRace("OneWayButton");
        int cash = ProfileDataContainer.instance.getUserCash();
        // the crash itself is no close overtake, even a few tenths off the lane's centre: none comes in the crash's frame or after it
        int crashFrame = int.MaxValue, lastOvertakeFrame = -1;
        float crashX = 0f;
        // Records the crash frame and car x, and the last frame an overtake fired.
        onTrafficCar atCrash = () => { crashFrame = Time.frameCount; crashX = car.transform.position.x; };
        onOvertake atOvertake = score => lastOvertakeFrame = Time.frameCount;
        TrafficCar.onAccident += atCrash;
        OvertakeTrigger.onOvertakeTrigger += atOvertake;
        // Three frames of left tilt move the car a little off its lane centre before it drives
        // straight into traffic.
        Player.setTilt(-1f);
        frames(3);
        Player.setTilt(0f);
        driveUntilGameOver(40f);
        // Unsubscribing keeps these handlers from outliving the test.
        TrafficCar.onAccident -= atCrash;
        OvertakeTrigger.onOvertakeTrigger -= atOvertake;
        // The car is between 0.1 and 1 unit left of centre when it crashes.
        Assert.InRange(crashX, -1f, -0.1f);
        Assert.True(lastOvertakeFrame < crashFrame, "overtake in frame " + lastOvertakeFrame + ", crash in frame " + crashFrame);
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
        // Worked: the four rewards are doubled, so a sum of 150 pays 300.
        Assert.Equal((2 * sum).ToString(), text("TotalCashRewardText"));
        Assert.Equal(cash + 2 * sum, ProfileDataContainer.instance.getUserCash());
        // The new cash is also saved under this key.
        Assert.Equal(cash + 2 * sum, PlayerPrefs.GetInt("UserEarningPreff"));
        // An endless one-way run stores its score as the one-way best.
        Assert.Equal(race.TotalScore, ProfileDataContainer.instance.highestScoreOneWay);
        // Endless races have no next level, so that button is absent.
        Assert.Null(GameObject.Find("NextLevelButton"));
    }

    [Fact]
    public void R7_pauseFreezesTheRaceAndResumeGoesOn()
    {
        startRace();
        Player.setAxis("Vertical", 1f);
        wait(2f);
        click("PauseButton");
        // Pausing sets timeScale to 0, so two seconds later the distance and the tile positions
        // are unchanged.
        Assert.Equal(0f, Time.timeScale);
        int distance = race.DistanceTraveled;
        float z = find<TilesMaster>().tiles[0].transform.position.z;
        wait(2f);
        Assert.Equal(distance, race.DistanceTraveled);
        Assert.Equal(z, find<TilesMaster>().tiles[0].transform.position.z);
        // The pause button is hidden while the race is paused.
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
        // A career race shows career stats instead of the dashboard.
        Assert.True(GameObject.Find("CareerStats") != null && GameObject.Find("DashboardPanel") == null);
        Assert.Equal("Reach At Destination Point in 1:45", text("ObjectiveText"));
        int cash = ProfileDataContainer.instance.getUserCash();
        // kept just under the speed that lets traffic out
        for (int i = 0; i < 60 * 110 && race.IsGameOn; i++)
        {
            // The loop runs for up to 110 seconds, pressing gas only below 47 and coasting
            // otherwise.
            Player.setAxis("Vertical", car.carDashboard.actualRealSpeed < 47 ? 1f : 0f);
            frames(1);
        }
        frames(2);

        Assert.True(race.DistanceTraveled >= 2000);
        Assert.True(GameManager.Instance.isMissionComplete, screen());
        Assert.Equal("Mission Complete", text("EndLabel"));
        Assert.Equal("1000", text("MissionRewardText"));
        // Finishing mission 0 records one unlocked level.
        Assert.Equal(1, PlayerPrefs.GetInt("UnlockedLevels"));
        // At least twice the 1000 reward is paid, so the cash grows by 2000 or more.
        Assert.True(ProfileDataContainer.instance.getUserCash() >= cash + 2000);

        click("NextLevelButton");
        waitScene("race");
        frames(1);
        Assert.Equal(1, GameManager.Instance.currentMissionNumber);
        // The next race loads mission index 1 with its own objective.
        Assert.Equal("Ride 2.5KM 3:10", text("ObjectiveText"));
    }

    [Fact]
    public void R8_aMissionFailsWhenItsTimeRunsOut()
    {
        startRace(true);
        int f = 0;
        for (; f < 60 * 115 && race.IsGameOn; f++) { frames(1); }
        frames(2);
        // the objective shows for 2 + 3.5 + 1 s, then 1:45 counts down (to whole seconds of Time.time)
        Assert.InRange(f / 60f, 6.5f + 105f - 2f, 6.5f + 105f + 1f);
        Assert.False(race.IsGameOn);
        // Unlike a crash, a timeout leaves the car controllable.
        Assert.True(car.IsControllable);
        // The clock stops showing 00:01 rather than 00:00.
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
        // This run ends as a failed mission within thirty seconds of driving.
        driveUntilGameOver(30f);
        Assert.Equal("Mission Failed", text("EndLabel"));
        click("SkipMissionButton");
        frames(5);
        // With no ad available, skipping unlocks nothing and stays in the race.
        Assert.Equal(0, PlayerPrefs.GetInt("UnlockedLevels"));
        Assert.Equal("race", scene);
        Assert.NotNull(GameObject.Find("VideoAdNotAvailableDialog"));
        click("VideoAdNotAvailableOkButton");

        Advertisement.setTestAd(ShowResult.Finished);
        click("SkipMissionButton");
        // A finished video unlocks the next level and opens the garage on level selection.
        Assert.Equal(1, PlayerPrefs.GetInt("UnlockedLevels"));
        waitScene("garage");
        wait(0.5f);
        Assert.NotNull(GameObject.Find("LevelSelectionPanel"));
        click("CareerButton");
        // Only level 2 opens; level 3 stays locked.
        Assert.Null(GameObject.Find("Level2Lock"));
        Assert.NotNull(GameObject.Find("Level3Lock"));
    }

    [Fact]
    public void R10_afterTheRaceEachButtonLeadsToItsScene()
    {
        foreach (string button in new[] { "RestartButton", "GarageButton", "MenuButton", "LevelButton" })
        {
            // Each button is tested from a fresh race that has just ended.
            startRace(true);
            driveUntilGameOver(30f);
            click(button);
            // Restart leads to race, Menu to menu, and both Garage and Level lead to garage.
            string target = button == "RestartButton" ? "race" : button == "MenuButton" ? "menu" : "garage";
            waitScene(target, 15f);
            wait(0.5f);
            if (target == "race")
            {
                // The new race runs from near standstill, under 20, with the car controllable.
                Assert.True(race.IsGameOn && car.IsControllable && car.RawDrivingSpeed < 20f);
                // the last race's overtakes tracker has left the overtake event: only the new one counts
                var e = typeof(OvertakeTrigger).GetField("onOvertakeTrigger", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
                // Reads the private static event by reflection; exactly one subscriber means the
                // previous race's tracker unsubscribed.
                Assert.Single(((System.Delegate)e.GetValue(null)).GetInvocationList());
            }
            if (target == "garage")
            {
                bool levels = button == "LevelButton";
                // Only LevelButton opens level selection; GarageButton opens the garage panel.
                Assert.Equal(levels, GameObject.Find("LevelSelectionPanel") != null);
                Assert.Equal(!levels, GameObject.Find("GaragePanel") != null);
            }
        }
    }
}
