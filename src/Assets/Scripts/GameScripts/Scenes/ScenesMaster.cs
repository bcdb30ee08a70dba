/*
 * Loads scenes and writes mission settings into GameManager as a single scene-level instance.
 * Awake registers the first instance and destroys any later duplicate. OnEnable hooks
 * loadRaceScene to UiMaster.onStartGame, and OnDisable unhooks it. SetLevelData turns a mission
 * number into a mode name, reward, target and time limit. LoadNewLevel moves to the next mission
 * and loads the race through its loading scene. Each scene loader first restores Time.timeScale to
 * 1.
 */
using Assets.Source.UI.Master;
using Assets.Source.Utilities;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Assets.Source.Game.Scenes
{
    public class ScenesMaster : MonoBehaviour, IMessaging, ISingleton
    {
        /// <summary>
        /// Set by singleton() to the first ScenesMaster that wakes.
        /// </summary>
        public static ScenesMaster instance;


        public CareerMode carrerMode;
        public GameObject carrerStats, dashBoardPanel;
        #region MonoBehaviour
		public void Awake ()
        {
            singleton();
		}

        /// <summary>
        /// Only in career mode and only when the active scene is named "race": hides the dashboard,
        /// shows the career stats and enables the CareerMode component.
        /// </summary>
        void Start()
        {
            if (GameManager.Instance.isCareerMode)
            {
                if (SceneManager.GetActiveScene().name == "race")
                {
                    dashBoardPanel.SetActive(false);
                    carrerStats.SetActive(true);
                    carrerMode.enabled = true;
                }
            }
        }

        public void OnEnable()
        {
            subscribe();
		}

		public void OnDisable()
        {
            unsubscribe();
        }

#endregion

#region Public_Methods
        public void RateUs()
        {
            Application.OpenURL("market://details?id=com.example.bmxtrafficrider");
        }
        #endregion
        #region Private_Methods

        /// <summary>
        /// Used for distance-based missions: flagDistance holds the target for both
        /// ReachFlagDestination and CoverDistance.
        /// </summary>
        void ManageLevelData(int reward, int distance, int min, int seconds, string objective, int missionNumber)
        {

			GameManager.Instance.MissionReward = reward;
			GameManager.Instance.flagDistance = distance;
            GameManager.Instance.missionMinutes = min;
            GameManager.Instance.missionSeconds = seconds;
            GameManager.Instance.objective = objective;
            GameManager.Instance.currentMissionNumber = missionNumber;

        }
        /// <summary>
        /// Overtake missions set totalOvertakes instead of flagDistance, so flagDistance keeps
        /// whatever value it already held.
        /// </summary>
        void ManagerOverTakeLevelData(int reward, int totalOvertakes, int min, int seconds, string objective, int missionNumber)
        {
            GameManager.Instance.MissionReward = reward;
			GameManager.Instance.missionMinutes = min;
            GameManager.Instance.missionSeconds = seconds;
            GameManager.Instance.objective = objective;
            GameManager.Instance.totalOvertakes = totalOvertakes;
            GameManager.Instance.currentMissionNumber = missionNumber;

        }
        /// <summary>
        /// Covers mission numbers 0 to 19. Any other number matches no case and leaves every
        /// GameManager value, modeType included, as it was. For example, 2 gives OvertakeMission,
        /// reward 2100, 5 overtakes and a limit of 3 minutes 10 seconds. The objective text is
        /// stored as written and is not built from the minute and second values.
        /// </summary>
        public void SetLevelData(int number)
        {
            switch (number)
            {
                case 0:

                    // Only three mode strings are set here: ReachFlagDestination, CoverDistance
                    // and OvertakeMission.
                    GameManager.Instance.modeType = "ReachFlagDestination";
                    ManageLevelData(1000, 2000, 2, 45, "Reach At Destination Point in 2:30", number);
                    break;
                case 1:
                    GameManager.Instance.modeType = "CoverDistance";
                    ManageLevelData(1300, 2500, 3, 10, "Ride 2.5KM 3:10", number);
                    break;
                case 2:
                    GameManager.Instance.modeType = "OvertakeMission";
                    ManagerOverTakeLevelData(2100, 5, 3, 10, "Overtake 5 Cars in 3:10", number);
                    break;
                case 3:
                    GameManager.Instance.modeType = "OvertakeMission";
                    ManagerOverTakeLevelData(2300, 7, 4, 15, "Overtake 7 Cars in 4:15", number);
                    break;
                case 4:
                    GameManager.Instance.modeType = "OvertakeMission";
                    ManagerOverTakeLevelData(2400, 10,4, 50, "Overtake 10 Cars in 4:50", number);
                    break;
                case 5:
                    GameManager.Instance.modeType = "CoverDistance";
                    ManageLevelData(2500, 3500, 4, 10, "Ride 3.5KM 4:10", number);
                    break;
                case 6:
                    GameManager.Instance.modeType = "ReachFlagDestination";
                    ManageLevelData(2700, 4500,4,40, "Reach At Destination Point in 4:40", number);
                    break;
                case 7:
                    GameManager.Instance.modeType = "ReachFlagDestination";
                    ManageLevelData(3000, 5000,4,30, "Reach At Destination Point in 4:30", number);
                    break;
                case 8:
                    GameManager.Instance.modeType = "OvertakeMission";
                    ManagerOverTakeLevelData(3500, 12, 4, 30, "Overtake 12 Cars in 3:50", number);
                    break;
                case 9:
                    GameManager.Instance.modeType = "CoverDistance";
                    ManageLevelData(3750, 4000,4,10, "Ride 4KM 4:10", number);
                    break;
                case 10:
                    GameManager.Instance.modeType = "CoverDistance";
                    ManageLevelData(3800, 5000,4,30, "Ride 5KM 4:30", number);
                    break;
                case 11:
                    GameManager.Instance.modeType = "ReachFlagDestination";
                    ManageLevelData(4000, 4000,3,30, "Reach At Destination Point in 3:30", number);
                    break;
                case 12:
                    GameManager.Instance.modeType = "ReachFlagDestination";
                    ManageLevelData(4300, 5000,4,15, "Reach At Destination Point in 4:15", number);
                    break;
                case 13:
                    GameManager.Instance.modeType = "OvertakeMission";
                    ManagerOverTakeLevelData(4500, 15, 6,15, "Overtake 15 Cars in 6:15", number);
                    break;
                case 14:
                    GameManager.Instance.modeType = "OvertakeMission";
                    ManagerOverTakeLevelData(4750, 15, 4, 45, "Overtake 15 Cars in 4:45", number);
                    break;
                case 15:
                    GameManager.Instance.modeType = "CoverDistance";
                    ManageLevelData(5000, 5000,4,15, "Ride 5KM 4:15", number);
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
        /// <summary>
        /// The number is incremented before SetLevelData runs, so the next mission's data is
        /// loaded. After mission 19 the number becomes 20, no case matches, and the previous
        /// mission's settings stay in GameManager.
        /// </summary>
        public void LoadNewLevel()
        {
            GameManager.Instance.currentMissionNumber++;
            SetLevelData(GameManager.Instance.currentMissionNumber);
            loadRaceScene();

        }
        #endregion

        #region Buttons_Click

        /// <summary>
        /// Loads Level Scene.
        /// </summary>
		public void LoadLevelScene(){
			// Time.timeScale carries over between scenes, so it is reset here. Otherwise a paused
			// value would also freeze the next scene.
			Time.timeScale = 1;
            // LoadLevelScene and loadGarageScene both open the garage loading scene. This flag is
            // what sets them apart, along with the ad call on the garage path.
            GameManager.Instance.isForLevel = true;
			SceneManager.LoadScene ("loadingGarage");
		}
        /// <summary>
        /// Loads Race Scene.
        /// </summary>
		public void loadRaceScene(){
            Time.timeScale = 1;
            GameManager.Instance.isForLevel = false;
            SceneManager.LoadScene("loadingRace");
		}

        /// <summary>
        /// Loads Garage Scene.
        /// </summary>
		public void loadGarageScene(){
            Time.timeScale = 1;
            GameManager.Instance.isForLevel = false;
            // Called with false, and only on the garage path.
            AdManager.instance.ShowUnityAds(false);
            SceneManager.LoadScene("loadingGarage");
		}

        /// <summary>
        /// Loads Menu Scene.
        /// </summary>
        public void loadMenuScene()
        {
            // Unlike the other loaders, this one leaves isForLevel unchanged.
            Time.timeScale = 1;
            SceneManager.LoadScene("loadingMenu");
        }

        /// <summary>
        /// Quits Game.
        /// </summary>
		public void quitGame(){
			Application.Quit();
		}

#endregion

        #region Socket_S/U
        /// <summary>
        /// A duplicate is destroyed at once and returns before assignment, so instance keeps
        /// pointing at the first object.
        /// </summary>
        public void singleton()
        {
            if (instance != null)
            {
                DestroyImmediate(gameObject);
                return;
            }
            instance = this;
        }
        /// <summary>
        /// The static event holds a reference to this instance. Removing it in OnDisable stops
        /// calls into a disabled object and stops a handler being added twice when the object is
        /// re-enabled.
        /// </summary>
        public void subscribe()
        {
            UiMaster.onStartGame += loadRaceScene;
        }
        public void unsubscribe()
        {
            UiMaster.onStartGame -= loadRaceScene;
        }

        #endregion
    }
}
