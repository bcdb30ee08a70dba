/// <summary>
/// Lazily created singleton shared by the menu and race scripts; because the instance lives in a
/// static field, values set in a menu scene are still there when the race scene reads them.
/// </summary>
public class GameManager
{
    private static GameManager instance;
    public int currentMissionNumber;
    public bool isMissionComplete;
    /// <summary>
    /// career season select
    /// </summary>
    public bool isCareerMode = false;
    /// <summary>
    /// level selection
    /// </summary>
    public bool isForLevel = false;
    public bool isRacing;

    /// <summary>
    /// Defaults used until CustomScripts.SetLevelData overwrites them with a chosen mission.
    /// </summary>
    public int MissionReward = 1000;
    public bool CameraChanged;
    public int missionMinutes = 1;
    public int missionSeconds = 30;
    public int flagDistance = 1000;
    public int totalOvertakes = 5;
    public string objective = "Reach At Destination Point in 3:30";
    public string modeType = "ReachFlagDestination";
    public string selectedCarName = string.Empty;

    public float spawnRadius = 5;
    public bool isFromGamePlay;

    /// <summary>
    /// Private, so Instance is the only way to get an object.
    /// </summary>
    private GameManager() { }

    public static GameManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameManager();
            }
            return instance;
        }
    }
}
