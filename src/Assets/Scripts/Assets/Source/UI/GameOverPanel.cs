/*
 * End-of-race results screen that shows the race stats from RaceMaster and turns each stat into
 * cash using ratios from GamePrefsContainer. It credits the total to the profile and records the
 * high score for the current game type. Awake runs initializePanel, which fills the stat texts and
 * caches the ratios; Start then runs updateGameOverResults, which needs those ratios. In career
 * mode it also shows the mission result and reward. A finished rewarded video can unlock the next
 * level and load the garage loading scene.
 */
using UnityEngine;
using UnityEngine.UI;

using Assets.Source.UI.Base;
using Assets.Source.Game.Race;
using Assets.Source.DataControl.GamePreferences;
using Assets.Source.DataControl.Profile; 
using Assets.Source.DataControl.GameData;


using UnityEngine.SceneManagement; 
using I2.Loc;

namespace Assets.Source.UI {
    public class GameOverPanel : BasePanel {
        [Space(15f)]
        public Text totalScoreText;
        public Text totalDistanceText;
        public Text closeOvertakesCount;
        public Text keepAboveText;
        public Text oppositeDirection;

        [Space(15f)]
        public Text totalDistanceRewardText;
        public Text closeOvertakesCountRewardText;
        public Text keepAboveRewardText;
        public Text oppositeDirectionRewardText;
        public Text totalCashRewardText;
        public Text missionRewardText;
        public Text endLable;

        /// <summary>
        /// Guards updateGameOverResults so cash is awarded only once per race.
        /// </summary>
        private bool _isRaceFinished;

        private int _totalDistanceCash;
        private int _closeOvertakesCash;
        private int _keepAboveCash;
        private int _oppositeDirCash;
        private int _totalCashReward;

        private float _distanceRatio;
        private float _overtakesRatio;
        private float _keepAboveRatio;
        private float _oppositeDirRatio;

        public GameObject missionRewardLableObj;
        public GameObject missionRewadTextObj;
        public GameObject nextMissionButton;
        public GameObject skipMissionButton;
        public GameObject videoAdNotAvailabelDialog;

        public GameObject levelButton;
        public GameObject nextLevelButton;

        /// <summary>
        /// Cleared after the first award, so the earnings are written to PlayerPrefs at most once
        /// per panel instance.
        /// </summary>
        bool isEntered = true;
        // Use this for initialization
        public void Awake() {
            initializePanel();
        }

        public void Start() {
            updateGameOverResults();
        }

        public void setPanelData(object args)
        {
            
        }

        public override void initializePanel()
        {
            // Resetting the guard here means that calling initializePanel again lets
            // updateGameOverResults award cash a second time.
            _isRaceFinished = false;

            totalScoreText.text = RaceMaster.instance.TotalScore.ToString();
            totalDistanceText.text = RaceMaster.instance.DistanceTraveled.ToString();
            closeOvertakesCount.text = RaceMaster.instance.CloseOvertakes.ToString();
            keepAboveText.text = RaceMaster.instance.HighSpeedTime.ToString();
            oppositeDirection.text = RaceMaster.instance.OppositeDirTime.ToString();

            // The ratios are cached here, so updateGameOverResults must run after initializePanel.
            _distanceRatio = GamePrefsContainer.instance.distanceCashRatio;
            _overtakesRatio = GamePrefsContainer.instance.overtakeCashRatio;
            _keepAboveRatio = GamePrefsContainer.instance.keepAboveCashRatio;
            _oppositeDirRatio = GamePrefsContainer.instance.oppositeDirectionRatio;


        }

        public void SkipMission() {
            ShowAd("rewardedVideo");
        }

        public void ShowAd(string zone = "rewardedVideo") {

            AdManager.instance.ShowRewardedAd("GameOverPanel");
        }

        public void RateUs() {
            Application.OpenURL("market://details?id=com.nornevel.cycle.traffic.rider.racing.bmx");
        }

        public void LoadLevelScene() {
            // Time.timeScale persists across scene loads, so it is restored to normal before
            // leaving.
            Time.timeScale = 1;
            GameManager.Instance.isForLevel = true;
            AdManager.instance.ShowUnityAds(false);
            SceneManager.LoadScene("loadingGarage");
        }

        public void onRewardedVideoLoaded()
        {
        }

        public void onRewardedVideoFailedToLoad()
        {
            videoAdNotAvailabelDialog.SetActive(true);
        }

        public void onRewardedVideoShown()
        {
        }

        public void onRewardedVideoFinished(int amount, string name)
        {
            // Only when the current mission equals the highest unlocked level does the video
            // unlock one more. For example, mission 3 with UnlockedLevels 3 sets it to 4 and loads
            // the garage, while replaying mission 2 does nothing.
            if (GameManager.Instance.currentMissionNumber == PlayerPrefs.GetInt("UnlockedLevels"))
            {
                PlayerPrefs.SetInt("UnlockedLevels", (PlayerPrefs.GetInt("UnlockedLevels"))+1);

                LoadLevelScene();
            }
        }

        public void onRewardedVideoClosed()
        {
        }

        public void updateGameOverResults() {
            // Runs its body once; later calls do nothing until the guard is reset.
            if (!_isRaceFinished) {
                AdManager.instance.ShowUnityAds(false);
                int missionReward = 0;

                _isRaceFinished = true;

                if (GameManager.Instance.isCareerMode)
                {
                    missionRewadTextObj.SetActive(true);
                    missionRewardLableObj.SetActive(true);
                    levelButton.SetActive(true);
                    // A completed mission shows the next-level button and pays MissionReward; a
                    // failed one pays 0.
                    if (GameManager.Instance.isMissionComplete)
                    {
                        nextLevelButton.SetActive(true);
                        // The label text comes from localization terms, not from literal strings.
                        endLable.gameObject.GetComponent<Localize>().SetTerm("Mission Complete");
                        missionReward = GameManager.Instance.MissionReward;
                    }
                    else
                    {
                        missionReward = 0;
                        endLable.gameObject.GetComponent<Localize>().SetTerm("Mission Failed");
                    }
                }

                // Each stat is multiplied by its ratio and rounded to the nearest integer. For
                // example, a distance of 1234 with ratio 0.1 gives 123.4, which rounds to 123.
                _totalDistanceCash = Mathf.RoundToInt(RaceMaster.instance.DistanceTraveled * _distanceRatio);
                totalDistanceRewardText.text = _totalDistanceCash.ToString();

                _closeOvertakesCash = Mathf.RoundToInt(RaceMaster.instance.CloseOvertakes * _overtakesRatio);
                closeOvertakesCountRewardText.text = _closeOvertakesCash.ToString();

                _keepAboveCash = Mathf.RoundToInt(RaceMaster.instance.HighSpeedTime * _keepAboveRatio);
                keepAboveRewardText.text = _keepAboveCash.ToString();

                _oppositeDirCash = Mathf.RoundToInt(RaceMaster.instance.OppositeDirTime * _oppositeDirRatio);
                oppositeDirectionRewardText.text = _oppositeDirCash.ToString();

                missionRewardText.text = string.Empty + missionReward;

                // The total includes the mission reward and is then doubled. For example, 123 + 40
                // + 30 + 20 + 100 = 313, so 626 is credited.
                _totalCashReward = _totalDistanceCash + _closeOvertakesCash + _keepAboveCash + _oppositeDirCash + missionReward;
                _totalCashReward = _totalCashReward * 2;
                totalCashRewardText.text = _totalCashReward.ToString();

                ProfileDataContainer.instance.addUserCash(_totalCashReward);
                if (isEntered) {
                    GameManager.Instance.isFromGamePlay = true;
                
                    isEntered = false;
                    // Stores the profile's cash balance after this credit.
                    PlayerPrefs.SetInt("UserEarningPreff", ProfileDataContainer.instance.getUserCash());
                }

                
                // Any game type other than ONE_WAY updates the two-ways high score.
                if (GameDataContainer.instance.gameType == GameDataContainer.GAME_TYPE.ONE_WAY) {
                    ProfileDataContainer.instance.setHighestScoreOneWay(RaceMaster.instance.TotalScore);
                }
                else {
                    ProfileDataContainer.instance.setHighestScoreTwoWays(RaceMaster.instance.TotalScore);
                }
            }
        }
    }
}
