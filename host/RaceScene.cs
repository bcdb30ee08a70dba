// Stand-in for the editor-made scene "race": its objects, their fields and button clicks, built in code (blank, no art).
using Assets.Source.Containers;
using Assets.Source.Game.Components;
using Assets.Source.Game.Race;
using Assets.Source.Game.Scenes;
using Assets.Source.TileControl.Master;
using Assets.Source.UI;
using Assets.Source.UI.Components;
using Assets.Source.UI.Master;
using Assets.Source.Vehicles.Components;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public static class RaceScene
{
    // traffic appears this far ahead of the car and is sent back behind it or far ahead of it
    public const float spawnZ = 150f, disableBackZ = -20f, disableFrontZ = 270f;

    /// <summary>
    /// the race scene's objects are created and their fields wired here, and the pause and
    /// game-over buttons load other scenes through the returned ScenesMaster.
    /// </summary>
    public static void build()
    {
        ScenesMaster scenes = Common.addSceneMasters(true);

        GameObject cam = new GameObject("MainCamera");
        // with this tag the camera can be found through Camera.main.
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.transform.position = new Vector3(0f, 4f, 2f);
        // four up and two ahead of the car, pitched 15 degrees down.
        cam.transform.rotation = Quaternion.Euler(15f, 0f, 0f);

        new GameObject("InputMaster").AddComponent<InputMaster>();

        ContainerMaster containers = new GameObject("ContainerMaster").AddComponent<ContainerMaster>();
        // four empty children group the triggers, spawn points, traffic and tiles; the tiles group
        // becomes the parent for TilesMaster's tiles.
        containers.triggersContainer = Ui.obj(containers.transform, "Triggers").transform;
        containers.spawnPointsContainer = Ui.obj(containers.transform, "SpawnPoints").transform;
        containers.trafficContainer = Ui.obj(containers.transform, "Traffic").transform;
        containers.tilesContainer = Ui.obj(containers.transform, "Tiles").transform;
        // traffic is disabled at z -20 behind the car and z 270 ahead of it, so cars spawned at z
        // 150 have room either way.
        disableTrigger(containers.triggersContainer, "DisableTriggerBack", disableBackZ);
        disableTrigger(containers.triggersContainer, "DisableTriggerFront", disableFrontZ);

        new GameObject("RaceMaster").AddComponent<RaceMaster>();

        TrafficMaster traffic = new GameObject("TrafficMaster").AddComponent<TrafficMaster>();
        // one spawn point per lane at spawnZ, added in lane order, e.g. index 1 at x -2.5 gets a
        // BackSpawnPoint, and index 2 at x 0 gets a ForwardSpawnPoint.
        for (int i = 0; i < RacePrefabs.lanes.Length; i++)
        {
            // the left lanes are the oncoming ones in two-way traffic
            GameObject point = Ui.obj(containers.spawnPointsContainer, "SpawnPoint" + i);
            point.transform.position = new Vector3(RacePrefabs.lanes[i], 0f, spawnZ);
            if (RacePrefabs.lanes[i] < 0f) { point.AddComponent<BackSpawnPoint>(); }
            else { point.AddComponent<ForwardSpawnPoint>(); }
            traffic.spawnPoints.Add(point.transform);
        }
        traffic.spawnZone = Ui.obj(containers.spawnPointsContainer, "SpawnZone").AddComponent<SpawnZone>();
        // the spawn zone sits on the same line as the spawn points.
        traffic.spawnZone.transform.position = new Vector3(0f, 0f, spawnZ);

        new GameObject("PlayerCreator").AddComponent<PlayerCreator>();

        TilesMaster tiles = new GameObject("TilesMaster").AddComponent<TilesMaster>();
        tiles.tilesParent = containers.tilesContainer;

        SpeedTrailObejct trail = new GameObject("SpeedTrail").AddComponent<SpeedTrailObejct>();
        // trail lines start eight ahead of the origin, fading from white to clear.
        trail.transform.position = new Vector3(0f, 0.5f, 8f);
        trail.extensionLength = 2f;
        trail.startColor = Color.white;
        trail.endColor = Color.clear;
        // one LineRenderer on each side of the car, at x -1.2 and 1.2.
        foreach (float x in new[] { -1.2f, 1.2f })
        {
            GameObject line = Ui.obj(trail.transform, "Trail");
            line.transform.localPosition = new Vector3(x, 0f, 0f);
            trail.trails.Add(line.AddComponent<LineRenderer>());
        }

        Transform canvas = Ui.canvas();
        UiRaceMaster ui = Ui.add<UiRaceMaster>(canvas, "UiRaceMaster");
        ui.speedEffect = Ui.add<ParticleSystem>(canvas, "SpeedEffect");
        GameObject dash = Ui.rect(canvas, "DashboardPanel");
        ui.dashboardPanel = dash;
        // dashboard counters start at "0", the score text empty.
        ui.totalScoreText = Ui.text(dash.transform, "TotalScore", "0");
        ui.speedText = Ui.text(dash.transform, "Speed", "0");
        ui.gear = Ui.text(dash.transform, "Gear", "0");
        ui.distanceText = Ui.text(dash.transform, "Distance", "0");
        ui.distanceScoreText = Ui.text(dash.transform, "DistanceScore", "0");
        ui.highSpeedScoreText = Ui.text(dash.transform, "HighSpeedScore", "0");
        ui.closeOvertakes = Ui.text(dash.transform, "CloseOvertakes", "0");
        ui.overtakesScore = Ui.text(dash.transform, "OvertakesScore", "0");
        ui.oppositeDirScore = Ui.text(dash.transform, "OppositeDirScore", "0");
        ui.oppositeDirTime = Ui.text(dash.transform, "OppositeDirTime", "0");
        ui.scoreText = Ui.text(dash.transform, "Score", "");
        ui.controlsPanel = Ui.rect(canvas, "ControlsPanel");
        // the pause button and the pause panel's Resume both call setPause.
        ui.pauseMenuButton = Ui.button(canvas, "PauseButton", () => ui.setPause(), "Pause").gameObject;
        // created inactive, so the pause panel is hidden at start.
        GameObject pause = Ui.rect(canvas, "PausePanel", false);
        ui.pauseMenuPanel = pause;
        Ui.button(pause.transform, "ResumeButton", () => ui.setPause(), "Resume");
        Ui.button(pause.transform, "PauseRestartButton", () => scenes.loadRaceScene(), "Restart");
        Ui.button(pause.transform, "PauseGarageButton", () => scenes.loadGarageScene(), "Garage");
        Ui.button(pause.transform, "PauseMenuButton", () => scenes.loadMenuScene(), "Menu");

        // the button is made without an action and gets its listener only after ChangeCameraButton
        // has its camera and default position.
        Button camButton = Ui.button(canvas, "ChangeCameraButton", null, "Camera");
        ChangeCameraButton changeCam = camButton.gameObject.AddComponent<ChangeCameraButton>();
        changeCam.Cam = cam.transform;
        // the default camera position is a new object at the scene root, at the origin.
        changeCam.defaultCamerPosition = new GameObject("DefaultCameraPosition").transform;
        camButton.onClick.AddListener(() => changeCam.ChangeCamera());

        ScorePopUp popUp = Ui.add<ScorePopUp>(canvas, "ScorePopUp");
        popUp.scoreTextElement = Ui.text(popUp.transform, "ScorePopUpText");
        popUp.carPassSoundEffect = popUp.gameObject.AddComponent<AudioSource>();
        // off on awake, so the pass sound only plays when started by code.
        popUp.carPassSoundEffect.playOnAwake = false;
        popUp.carPassSoundEffect.clip = GameAssets.clip("CarPass", 0.6f);

        // one game-over panel, hidden at start, serves both the race UI and career mode.
        GameOverPanel over = gameOverPanel(canvas, scenes);
        ui.gameOverPanel = over.gameObject;

        // ScenesMaster gets the dashboard, a hidden career stats panel and the career mode built
        // on it.
        scenes.dashBoardPanel = dash;
        scenes.carrerStats = Ui.rect(canvas, "CareerStats", false);
        scenes.carrerMode = careerMode(scenes.carrerStats.transform, over.gameObject);
    }

    static void disableTrigger(Transform parent, string name, float z)
    {
        GameObject go = Ui.obj(parent, name);
        go.transform.position = new Vector3(0f, 0f, z);
        go.AddComponent<DisableTrigger>();
        // the box is centred one up and is 30 wide, so it spans y 0.5 to 1.5 and all five lanes (x
        // -5 to 5) with room to spare; it is 2 deep.
        go.GetComponent<BoxCollider>().center = new Vector3(0f, 1f, 0f);
        go.GetComponent<BoxCollider>().size = new Vector3(30f, 1f, 2f);
    }

    static GameOverPanel gameOverPanel(Transform canvas, ScenesMaster scenes)
    {
        GameObject go = Ui.rect(canvas, "GameOverPanel", false);
        Transform t = go.transform;
        GameOverPanel p = go.AddComponent<GameOverPanel>();
        // the end label text can be localized through its Localize component.
        p.endLable = Ui.text(t, "EndLabel", "Game Over");
        p.endLable.gameObject.AddComponent<Localize>();
        p.totalScoreText = Ui.text(t, "TotalScoreText");
        p.totalDistanceText = Ui.text(t, "TotalDistanceText");
        p.closeOvertakesCount = Ui.text(t, "CloseOvertakesCount");
        p.keepAboveText = Ui.text(t, "KeepAboveText");
        p.oppositeDirection = Ui.text(t, "OppositeDirectionText");
        p.totalDistanceRewardText = Ui.text(t, "DistanceRewardText");
        p.closeOvertakesCountRewardText = Ui.text(t, "OvertakesRewardText");
        p.keepAboveRewardText = Ui.text(t, "KeepAboveRewardText");
        p.oppositeDirectionRewardText = Ui.text(t, "OppositeDirectionRewardText");
        // the mission reward label and text are hidden at start.
        p.missionRewardLableObj = Ui.text(t, "MissionRewardLabel", "Mission reward").gameObject;
        p.missionRewardLableObj.SetActive(false);
        p.missionRewardText = Ui.text(t, "MissionRewardText");
        p.missionRewadTextObj = p.missionRewardText.gameObject;
        p.missionRewadTextObj.SetActive(false);
        p.totalCashRewardText = Ui.text(t, "TotalCashRewardText");

        Ui.button(t, "RestartButton", () => scenes.loadRaceScene(), "Restart");
        Ui.button(t, "GarageButton", () => scenes.loadGarageScene(), "Garage");
        Ui.button(t, "MenuButton", () => scenes.loadMenuScene(), "Menu");
        Ui.button(t, "RateUsButton", () => p.RateUs(), "Rate us");
        // career only (GameOverPanel shows them): level selection with the skip-mission button, next level
        p.levelButton = Ui.button(t, "LevelButton", () => p.LoadLevelScene(), "Levels").gameObject;
        // as a child of the level button, the skip-mission button is hidden whenever the level
        // button is.
        p.skipMissionButton = Ui.button(p.levelButton.transform, "SkipMissionButton", () => p.SkipMission(), "Skip mission").gameObject;
        p.levelButton.SetActive(false);
        p.nextLevelButton = Ui.button(t, "NextLevelButton", () => scenes.LoadNewLevel(), "Next level").gameObject;
        p.nextLevelButton.SetActive(false);
        // next mission and next level are the same button.
        p.nextMissionButton = p.nextLevelButton;

        // the video-ad dialog starts hidden, and its OK button hides it again.
        GameObject dialog = Ui.rect(t, "VideoAdNotAvailableDialog", false);
        Ui.text(dialog.transform, "VideoAdNotAvailableText", "Video ad not available");
        Ui.button(dialog.transform, "VideoAdNotAvailableOkButton", () => dialog.SetActive(false), "OK");
        p.videoAdNotAvailabelDialog = dialog;
        return p;
    }

    static CareerMode careerMode(Transform stats, GameObject gameOver)
    {
        CareerMode c = new GameObject("CareerMode").AddComponent<CareerMode>();
        // disabled, so its per-frame updates don't run until something enables it.
        c.enabled = false;
        c.gameOverPanel = gameOver;
        c.missionTime = Ui.text(stats, "MissionTime", "00:00");
        c.speedText = Ui.text(stats, "CareerSpeed", "0");
        GameObject objective = Ui.rect(stats, "ObjectiveDialog");
        // the objective dialog sits 150 up, 3.5 right of the stats panel's centre.
        objective.transform.localPosition = new Vector3(3.5f, 150f, 0f);
        c.objectiveDialog = objective.GetComponent<RectTransform>();
        c.objectiveText = Ui.text(objective.transform, "ObjectiveText");
        c.objectiveText.gameObject.AddComponent<Localize>();

        c.progressDialog = dialog(stats, "DestinationProgressDialog");
        c.progressBar = Ui.image(c.progressDialog, "ProgressBar");
        c.racingCar = Ui.rect(c.progressDialog, "RacingCar").GetComponent<RectTransform>();
        // the car marker starts 200 left of the progress dialog's centre.
        c.racingCar.localPosition = new Vector3(-200f, 0f, 0f);
        c.distanceMissionProgressionDialog = dialog(stats, "DistanceMissionDialog");
        c.leftDistanceText = Ui.text(c.distanceMissionProgressionDialog, "LeftDistance");
        c.overtakeMissionDialog = dialog(stats, "OvertakeMissionDialog");
        c.leftOvertakeText = Ui.text(c.overtakeMissionDialog, "LeftOvertakes");
        return c;
    }

    // a mission progress dialog, waiting off screen until CareerMode moves it in
    static RectTransform dialog(Transform parent, string name)
    {
        RectTransform r = Ui.rect(parent, name).GetComponent<RectTransform>();
        r.localPosition = new Vector3(0f, 400f, 0f);
        return r;
    }
}
