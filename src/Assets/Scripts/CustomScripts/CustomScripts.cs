/*
 * Career level selection: each level button calls SetLevelData with its number. SetLevelData
 * stores that mission's mode, reward, target, time limit and objective term in GameManager, where
 * CareerMode reads them in the race scene. It also enlarges the pressed button and shrinks the
 * previous one. Start hides the first UnlockedLevels entries of levels, and the other buttons set
 * the career or endless flag and switch panels.
 */
using UnityEngine;
using UnityEngine.EventSystems;
public class CustomScripts : MonoBehaviour
{
    private int reward;
    private int distance;
    private int minutes;
    private int seconds;
    private int type;
    public GameObject gameTypePanel;
    public GameObject careerPanel;
    public GameObject careerButton;
    public GameObject endlessButton;

    GameObject selectedLevelButton;
    /// <summary>
    /// Indexed in mission order; UnlockLevel deactivates the entries below UnlockedLevels, so once
    /// mission 19 is cleared the array needs 20 entries.
    /// </summary>
    public GameObject[] levels = new GameObject[0];
    public float scaleSpeed = 0.3f;

    /// <summary>
    /// Sets the career flag, enlarges the career button and returns the endless button to normal
    /// size; SetCareerModeFalse does the reverse.
    /// </summary>
    public void SetCareerModeTrue()
    {
        GameManager.Instance.isCareerMode = true;
        LeanTween.scale(careerButton, new Vector2(1.1f, 1.2f), scaleSpeed);
        LeanTween.scale(endlessButton, new Vector2(1, 1), scaleSpeed);
    }

    public void SetCareerModeFalse()
    {
        GameManager.Instance.isCareerMode = false;
        LeanTween.scale(endlessButton, new Vector2(1.1f, 1.2f), scaleSpeed);
        LeanTween.scale(careerButton, new Vector2(1, 1), scaleSpeed);
    }

    public void NextButton()
    {
    }


    public void LevelNextButton()
    {
        gameTypePanel.SetActive(true);
        careerPanel.SetActive(false);
    }

    void UnlockLevel()
    {
        // Example: UnlockedLevels 3 deactivates levels[0], levels[1] and levels[2]; the default 0
        // deactivates nothing.
        int level = PlayerPrefs.GetInt("UnlockedLevels");
        for (int i = 0; i < level; i++)
        {
            levels[i].SetActive(false);
        }

    }
    public void BackToGameMode()
    {
        // Custom2 reads isForLevel in its Start to open level selection instead of the garage.
        GameManager.Instance.isForLevel = false;

    }

    void Start()
    {
        UnlockLevel();
    }

    /// <summary>
    /// CareerMode reads the fields written here. flagDistance is the distance target, and
    /// missionMinutes and missionSeconds set the clock. objective is a localization term, and
    /// currentMissionNumber chooses the rule. totalOvertakes is left as it was.
    /// </summary>
    void ManageLevelData(int reward, int distance, int min, int seconds, string objective, int missionNumber)
    {

        GameManager.Instance.MissionReward = reward;
        GameManager.Instance.flagDistance = distance;
        GameManager.Instance.missionMinutes = min;
        GameManager.Instance.missionSeconds = seconds;
        GameManager.Instance.objective = objective;
        GameManager.Instance.currentMissionNumber = missionNumber;

        // The first pick only enlarges its button; later picks shrink the previous button, then
        // enlarge the one EventSystem reports as selected. Must be called from a UI button, so
        // that currentSelectedGameObject is that button.
        if (selectedLevelButton == null)
        {
            selectedLevelButton = EventSystem.current.currentSelectedGameObject;
            LeanTween.scale(selectedLevelButton, new Vector2(1.3f, 1.3f), 0.3f);

        }
        else
        {
            LeanTween.scale(selectedLevelButton, new Vector2(1f, 1f), 0.3f);
            selectedLevelButton = EventSystem.current.currentSelectedGameObject;
            LeanTween.scale(selectedLevelButton, new Vector2(1.3f, 1.3f), 0.3f);
        }
    }

    /// <summary>
    /// Same as ManageLevelData but for overtake missions: it sets totalOvertakes instead of
    /// flagDistance, so flagDistance keeps its value from any earlier selection.
    /// </summary>
    void ManagerOverTakeLevelData(int reward, int totalOvertakes, int min, int seconds, string objective, int missionNumber)
    {
        GameManager.Instance.MissionReward = reward;
        GameManager.Instance.missionMinutes = min;
        GameManager.Instance.missionSeconds = seconds;
        GameManager.Instance.objective = objective;
        GameManager.Instance.totalOvertakes = totalOvertakes;
        GameManager.Instance.currentMissionNumber = missionNumber;

        if (selectedLevelButton == null)
        {
            selectedLevelButton = EventSystem.current.currentSelectedGameObject;
            LeanTween.scale(selectedLevelButton, new Vector2(1.3f, 1.3f), 0.3f);

        }
        else
        {
            LeanTween.scale(selectedLevelButton, new Vector2(1f, 1f), 0.3f);
            selectedLevelButton = EventSystem.current.currentSelectedGameObject;
            LeanTween.scale(selectedLevelButton, new Vector2(1.3f, 1.3f), 0.3f);
        }
    }
    /// <summary>
    /// modeType chooses the progress panel CareerMode shows, while the mission number chooses the
    /// rule in its CheckMissionState; each case here keeps the two consistent. A number outside 0
    /// to 19 changes nothing and leaves the previous selection in GameManager.
    /// </summary>
    public void SetLevelData(int number)
    {
        switch (number)
        {
            case 0:
                GameManager.Instance.modeType = "ReachFlagDestination";
                // Example: mission 0 gives a 2000 metre target and a 1:45 clock, which CareerMode
                // counts down from 01:45.
                ManageLevelData(1000, 2000, 1, 45, "Reach At Destination Point in 1:45", number);
                break;
            case 1:
                GameManager.Instance.modeType = "CoverDistance";
                // CareerMode shows 2.5 km left at the start of this mission, from 2500 / 1000.
                ManageLevelData(1300, 2500, 2, 10, "Ride 2.5KM 2:10", number);
                break;
            case 2:
                GameManager.Instance.modeType = "OvertakeMission";
                // CareerMode completes this mission when RaceMaster's CloseOvertakes equals 5.
                ManagerOverTakeLevelData(2100, 5, 1, 30, "Overtake 5 Cars in 1:30", number);
                break;
            case 3:
                GameManager.Instance.modeType = "OvertakeMission";
                ManagerOverTakeLevelData(2300, 7, 2, 15, "Overtake 7 Cars in 2:15", number);
                break;
            case 4:
                GameManager.Instance.modeType = "OvertakeMission";
                ManagerOverTakeLevelData(2400, 10, 3, 45, "Overtake 10 Cars in 3:45", number);
                break;
            case 5:
                GameManager.Instance.modeType = "CoverDistance";
                ManageLevelData(2500, 3500, 4, 10, "Ride 3.5KM 4:10", number);
                break;
            case 6:
                GameManager.Instance.modeType = "ReachFlagDestination";
                ManageLevelData(2700, 4500, 4, 40, "Reach At Destination Point in 4:40", number);
                break;
            case 7:
                GameManager.Instance.modeType = "ReachFlagDestination";
                ManageLevelData(3000, 5000, 4, 30, "Reach At Destination Point in 4:30", number);
                break;
            case 8:
                GameManager.Instance.modeType = "OvertakeMission";
                ManagerOverTakeLevelData(3500, 12, 4, 30, "Overtake 12 Cars in 3:50", number);
                break;
            case 9:
                GameManager.Instance.modeType = "CoverDistance";
                ManageLevelData(3750, 4000, 4, 10, "Ride 4KM 4:10", number);
                break;


            case 10:
                GameManager.Instance.modeType = "CoverDistance";
                ManageLevelData(3800, 5000, 4, 30, "Ride 5KM 4:30", number);
                break;
            case 11:
                GameManager.Instance.modeType = "ReachFlagDestination";
                ManageLevelData(4000, 4000, 3, 30, "Reach At Destination Point in 3:30", number);
                break;
            case 12:
                GameManager.Instance.modeType = "ReachFlagDestination";
                ManageLevelData(4300, 5000, 4, 15, "Reach At Destination Point in 4:15", number);
                break;
            case 13:
                GameManager.Instance.modeType = "OvertakeMission";
                ManagerOverTakeLevelData(4500, 15, 6, 15, "Overtake 15 Cars in 6:15", number);
                break;
            case 14:
                GameManager.Instance.modeType = "OvertakeMission";
                ManagerOverTakeLevelData(4750, 15, 4, 45, "Overtake 15 Cars in 4:45", number);
                break;
            case 15:
                GameManager.Instance.modeType = "CoverDistance";
                ManageLevelData(5000, 5000, 4, 15, "Ride 5KM 4:15", number);
                break;
            case 16:
                GameManager.Instance.modeType = "ReachFlagDestination";
                ManageLevelData(5200, 6400, 4, 50, "Reach At Destination Point in 4:50", number);
                break;
            case 17:
                GameManager.Instance.modeType = "ReachFlagDestination";
                ManageLevelData(5500, 8000, 5, 15, "Reach At Destination Point in 5:15", number);
                break;
            case 18:
                GameManager.Instance.modeType = "OvertakeMission";
                ManagerOverTakeLevelData(5850, 20, 5, 45, "Overtake 20 Cars in 5:45", number);
                break;
            case 19:
                GameManager.Instance.modeType = "OvertakeMission";
                ManagerOverTakeLevelData(6000, 25, 6, 15, "Overtake 25 Cars in 6:55", number);
                break;
        }

    }
}
