/*
 * Keeps the race HUD in step with the race. Outside career mode, every tenth frame it copies
 * RaceMaster's score counters and the player car's speed and gear into dashboard texts, toggles a
 * speed particle effect, and lowers GameManager's spawn radius as the total score passes
 * thresholds. Each frame it also checks RaceMaster.IsGameOn and shows the game-over panel once the
 * race has ended. The player car reference arrives through BasePlayerCar's static onPlayerRef
 * event while this component is enabled, and setPause toggles the time scale and the visibility of
 * the pause menu.
 */
using Assets.Source.Game.Race;
using Assets.Source.Vehicles.Base;
using UnityEngine;
using UnityEngine.UI;
using Assets.Source.Utilities;

namespace Assets.Source.UI.Master
{
	public class UiRaceMaster : UnityEngine.MonoBehaviour, IMessaging
	{
        #region [===Fields===]

        #region [---Dashboard components---]

        [Header("Dashboard UI components")]
        public Text totalScoreText;
        public Text speedText;
        public Text highSpeedScoreText;
        public Text distanceText;
        public Text distanceScoreText;
        public Text closeOvertakes;
        public Text overtakesScore;
        public Text oppositeDirScore;
        public Text oppositeDirTime;
        public Text scoreText;
        public Text gear;
        #endregion

        #region [---Pause menu---]
        [Header("Pause menu elements")]
		public GameObject pauseMenuPanel;
		public GameObject pauseMenuButton;
		#endregion

		#region [---Game over panel components---]

		[Header("Game over UI components")]
		public GameObject gameOverPanel;
		#endregion

		#region [---Other panels---]

		[Header("Other race UI panels")]
		public GameObject controlsPanel;		
		public GameObject dashboardPanel;
		#endregion

		#region [---Other private fields of references---]

		[Header("Other references")]
		public BasePlayerCar playerCar;

		/// <summary>
		/// Overwritten every frame from RaceMaster.instance.IsGameOn, so it reflects the race state
		/// rather than remembering the panel. The check on activeSelf in showGameOverScreen is what
		/// keeps the panel from being activated again.
		/// </summary>
		private bool _isGameOverScreenSpawned;
		private bool _isPaused;
        public ParticleSystem speedEffect;
        #endregion
		#endregion

		/// <summary>
		/// Frame countdown that limits dashboard updates to one in every 10 frames, whatever the
		/// frame time.
		/// </summary>
		private int _counter = 10;
        /// <summary>
        /// Records whether the speed effect is stopped (true) or playing (false), so Play and Stop
        /// are each called only on a change.
        /// </summary>
        private bool isToPlay = true;
        /// <summary>
        /// One-shot flags for the spawn radius steps in updateDashboardUi; once cleared, nothing in
        /// this class sets them again.
        /// </summary>
        private bool radiusChangeto4 = true;
        private bool radiusChangeto3 = true;
        private bool radiusChangeto2 = true;

        //////
        //=========================================================[===UNITY CALLS===]=========================================================\\
        #region

        public void OnEnable()
		{
			subscribe();
		}

		public void OnDisable()
		{
			unsubscribe();
		}

		#region [---Unity Update method---]
		public void Update()
		{
			_counter --;
			 
			if(_counter <= 0)
			{
                 // In career mode the dashboard, the speed effect and the spawn radius steps are
                 // all skipped, but the counter still resets.
                 if (GameManager.Instance.isCareerMode == false)
                 {
                     updateDashboardUi();
                 }
				_counter = 10;
			}
			// Called every frame, outside the throttle, so the game-over panel appears on the
			// first frame that IsGameOn is false.
			updateGameOverScreen();
		}
		#endregion
		#endregion
		//=========================================================[===UNITY CALLS===]=========================================================//
		//////

		//***********************************************************************//
        //////
        //=========================================================[===CLASS METHODS===]======================================================\\
        #region

        //---Update dashboard UI---
        private void updateDashboardUi()
		{

            // The highest threshold is checked first, and the chain stops at the first match.
            // Example: a score of 6000 with all flags set skips the first branch and sets radius
            // 3; reaching 8000 later sets radius 2 and also clears the 5000 flag.
            if (RaceMaster.instance.TotalScore > 7500 && radiusChangeto2 == true)
            {
                radiusChangeto2 = false;
                radiusChangeto3 = false;
                GameManager.Instance.spawnRadius = 2.0f;
            }
            else if (RaceMaster.instance.TotalScore > 5000 && radiusChangeto3 == true)
            {
                radiusChangeto3 = false;
                GameManager.Instance.spawnRadius = 3f;
            }            
            else if (RaceMaster.instance.TotalScore > 3000 && radiusChangeto4 == true)
            {
                radiusChangeto4 = false;
                GameManager.Instance.spawnRadius = 4f;
            }

            // The radius steps above run even before the player reference arrives; everything
            // below needs playerCar.
            if (playerCar == null)
			{
				return;
			}

            // At exactly 50 neither branch runs, so the effect keeps its current state.
            if(playerCar.carDashboard.actualRealSpeed > 50 && isToPlay == true)
            {
                isToPlay = false;
                speedEffect.Play();
            }
            else if(isToPlay == false && playerCar.carDashboard.actualRealSpeed < 50)
            {
                isToPlay = true;
                speedEffect.Stop();
            }

            // Each text is assigned only when its string differs from the freshly formatted value.
            if (speedText.text != playerCar.carDashboard.actualRealSpeed.ToString())
            {
                speedText.text = playerCar.carDashboard.actualRealSpeed.ToString();
            }

            if (gear.text != playerCar.CurrentRealGear.ToString())
            {
                gear.text = playerCar.CurrentRealGear.ToString();
            }

            if (distanceText.text != RaceMaster.instance.DistanceTraveled.ToString())
            {
                distanceText.text = RaceMaster.instance.DistanceTraveled.ToString();
            }

            if (closeOvertakes.text != RaceMaster.instance.CloseOvertakes.ToString())
            {
                closeOvertakes.text = RaceMaster.instance.CloseOvertakes.ToString();
            }

            if (overtakesScore.text != RaceMaster.instance.OvertakesScore.ToString())
            {
                overtakesScore.text = RaceMaster.instance.OvertakesScore.ToString();
            }

            if (distanceScoreText.text != RaceMaster.instance.DistanceScore.ToString())
            {
                distanceScoreText.text = RaceMaster.instance.DistanceScore.ToString();
            }

            if (totalScoreText.text != RaceMaster.instance.TotalScore.ToString())
            {
                totalScoreText.text = RaceMaster.instance.TotalScore.ToString();
            }

            if (highSpeedScoreText.text != RaceMaster.instance.HighSpeedScore.ToString())
            {
                highSpeedScoreText.text = RaceMaster.instance.HighSpeedScore.ToString();
            }

            if (oppositeDirScore.text != RaceMaster.instance.OppositeDirScore.ToString())
            {
                oppositeDirScore.text = RaceMaster.instance.OppositeDirScore.ToString();
            }

            if (oppositeDirTime.text != RaceMaster.instance.OppositeDirTime.ToString())
            {
                oppositeDirTime.text = RaceMaster.instance.OppositeDirTime.ToString();
            }
        }

		//---Update Game over screen UI---
		private void updateGameOverScreen()
		{
			_isGameOverScreenSpawned = RaceMaster.instance.IsGameOn;
			if(!_isGameOverScreenSpawned)
			{
				showGameOverScreen();
				_isGameOverScreenSpawned = true;
			}
		}

		//---Show Game over screen---
		private void showGameOverScreen()
		{
			if (!gameOverPanel.activeSelf)
			{
				gameOverPanel.SetActive(true);
			}
		}

		//---Set game pause mode---
		public void setPause()
		{
			// Runs before the toggle, so it is called on both pause and resume.
			AdManager.instance.ShowInterstitial(false);
			
			_isPaused = !_isPaused;

			// A time scale of 0 freezes scaled time such as physics and Time.deltaTime; 1 restores
			// normal speed.
			Time.timeScale = _isPaused? 0: 1;

			pauseMenuPanel.SetActive(_isPaused);
			pauseMenuButton.SetActive(!_isPaused);
		}
		#endregion
		//=========================================================[===CLASS METHODS===]======================================================//
		//////

		//////
		//=========================================================[===EVENT HANDLERS===]======================================================\\
		#region

		//---Event handler for receiving Player car's reference---
		private void receivePlayerRef(object player)
		{
			// Direct cast: a payload that is not a BasePlayerCar throws InvalidCastException.
			playerCar = (BasePlayerCar)player;
		}
		#endregion
		//=========================================================[===EVENT HANDLERS===]======================================================//
		//////

		//////
		//=========================================================[===EVENTS SUBSCRIPTION===]=================================================\\
		#region

		//---Subscribe to event service---
		public void subscribe()
		{
			BasePlayerCar.onPlayerRef += receivePlayerRef;
		}

		//---Unsyubscribe from event service---
		public void unsubscribe()
		{
			BasePlayerCar.onPlayerRef -= receivePlayerRef;
		}
		#endregion
		//=========================================================[===EVENTS SUBSCRIPTION===]=================================================//
		//////
	}
}
