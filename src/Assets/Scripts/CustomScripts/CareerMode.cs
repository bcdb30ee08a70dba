/*
 * Runs one timed career mission in the race scene: it reads the mission set up in GameManager,
 * shows the objective panel, then each frame counts down the clock and checks the goal, which it
 * chooses by mission number. Start schedules a chain of Invoke calls (ShowObjectiveDialog, then
 * ResetObjectiveDialogPosition, then StartMission), and only the last one sets isMissionStart, so
 * Update does no mission work until then. A mission ends in one of two ways. Meeting the distance
 * or overtake target advances the saved UnlockedLevels count and marks success. Running out of
 * time marks failure. Both paths call RaceMaster.SetGameOver.
 */
using Assets.Source.Game.Race;
using Assets.Source.Vehicles.Base;
using UnityEngine;
using UnityEngine.UI;

public class CareerMode : MonoBehaviour
{
    // Level 0 ReachAtFlagDestination
    // Level 1 CoverDistance
    // Level 2...4 OverTake

	/// <summary>
	///  particular mission Variables
	/// </summary>

	// speed objective
	private float speedObjective;
	// distance objective
	private float distanceObjecive;
	// total score objective
	private float totalScoreObjective;
	//HighSpeedObjective
	private float highSpeedObjective;
	//overtake
	private float overtakeObjective;
	//near miss
	private float oppositeDirectionObjective;
	// mision to complete 
	private int currentMissionNumber;	
	
	
	
	/// <summary>
	/// Whole-second Time.time at which the current countdown segment began; Timer resets it each
	/// time it rolls a minute over.
	/// </summary>
	[HideInInspector]
	public int current_time;
    /// <summary>
    /// Remaining minutes, and the seconds value the current segment counts down from; on each
    /// rollover Timer decrements minutes and sets seconds to 59.
    /// </summary>
    private int minutes;
    private int seconds;
    private int missionDistance;
    /// <summary>
    /// DistanceTraveled at the moment StartMission ran, so mission distance leaves out any driving
    /// done during the intro dialog.
    /// </summary>
    private int startDistance;
	// mission completed
	private bool isMissionCompleted;
	// mission started
	private bool isMissionStart;
	
	/// <summary>
	/// Guards the timeout branch so SetGameOver is called once, even though Timer keeps running
	/// every frame after a timeout.
	/// </summary>
	private bool isDone;
	public RectTransform objectiveDialog;
	
    public RectTransform progressDialog;
	public RectTransform distanceMissionProgressionDialog;
    public RectTransform overtakeMissionDialog;
	public BasePlayerCar playerCar;
	
	public RectTransform racingCar;
	public Image progressBar;
	public Text missionTime;
	public Text objectiveText;
	public Text speedText;
	public Text leftDistanceText;

    public Text leftOvertakeText;
	
	public GameObject gameOverPanel;
	
	private string minutes_prefix = string.Empty;
	private string seconds_prefix = string.Empty;
	
	
	// Show mission objective
	void ShowObjectiveDialog()
	{
		 // Slides the objective panel to the anchor origin, then leaves it visible for 3.5 seconds
		 // before moving it off.
		 LeanTween.move(objectiveDialog,Vector3.zero,0.3f);
		Invoke("ResetObjectiveDialogPosition",3.5f);
	}
	
	void ResetObjectiveDialogPosition()
	{
		// Moves the panel back to its off-screen offset and starts the mission one second later;
		// counting from Start, the clock begins about 2 + 3.5 + 1 = 6.5 seconds in.
		LeanTween.move(objectiveDialog,new Vector3(3.5f,150f,0f),0.3f);
		Invoke("StartMission",1f);
	}
	
	void StartMission()
	{

        // The progress panel is picked by the modeType string, while CheckMissionState picks the
        // rule by mission number; SetLevelData in CustomScripts sets both, and they must agree.
        // Any other modeType shows no panel but still starts the mission.
        if (GameManager.Instance.modeType == "ReachFlagDestination")
        {
            LeanTween.move(progressDialog, Vector3.zero, 0.3f);
        }
        else if (GameManager.Instance.modeType == "CoverDistance")
        {
            LeanTween.move(distanceMissionProgressionDialog, Vector3.zero, 0.3f);
         }
         else if (GameManager.Instance.modeType == "OvertakeMission")
        {

            LeanTween.move(overtakeMissionDialog, Vector3.zero, 0.3f);

        }
		// Snapshot taken here so DestinationMission and DistanceMission measure only the distance
		// covered after the intro.
		startDistance =RaceMaster.instance.DistanceTraveled;
		// Truncated to whole seconds, so Timer's countdown steps once per second.
		current_time = (int) Time.time;
		isMissionStart = true;
	}
	
	
	void Start()
	{
		// Reset to false at the start, so only a completion in this run sets it to true.
		GameManager.Instance.isMissionComplete = false;
		currentMissionNumber = GameManager.Instance.currentMissionNumber;
		UpdateObjective();
		minutes  = GameManager.Instance.missionMinutes;
		seconds  = GameManager.Instance.missionSeconds;
		Invoke("ShowObjectiveDialog",2f);
	}
	
	
	void Update()
	{
		
		// Timer and the goal checks run only between StartMission and a successful completion.
		// After a timeout isMissionCompleted stays false, so both keep running, and isDone
		// prevents a second game over.
		if((!isMissionCompleted && isMissionStart))
		{
			Timer();
			CheckMissionState();
		}
		
		// playerCar arrives through the onPlayerRef event; until it does, only the speed readout
		// is skipped.
		if (playerCar == null)
			return;
		
		speedText.text = string.Empty + playerCar.carDashboard.actualRealSpeed;
		
	}
	
	/// <summary>
	/// Zero-pads both clock parts below 10: with minutes 4 and 7 seconds left, the label becomes
	/// 04:07. Minutes come from the field, seconds from the argument.
	/// </summary>
	void CalculatePrefix(int secondsLeft)
	{
		
		if(secondsLeft > 9)
		{
			seconds_prefix = string.Empty;
		}
		else
		{
			seconds_prefix = "0";
		}
		if(minutes > 9)
		{
			minutes_prefix = string.Empty;
		}
		else
		{
			minutes_prefix = "0";
		}
	}
	
	void Timer()
	{
        // Seconds left in the current minute segment. Example: with missionMinutes 1 and
        // missionSeconds 45, secondsLeft is 0 after 45 seconds, minutes becomes 0, and the clock
        // reads 00:59 and counts down from there.
        int secondsLeft = this.seconds - ((int) Time.time - current_time);
        // When both parts reach zero, the else branch ends the mission as failed.
        if (minutes > 0 || (secondsLeft) > 0)
        {
            if (secondsLeft == 0)
            {
                current_time = (int) Time.time;
                secondsLeft = 59;
                this.seconds = 59;
                minutes--;
            }
            CalculatePrefix(secondsLeft);

            missionTime.text = minutes_prefix + minutes + ":" + seconds_prefix + secondsLeft;
            // In the last ten seconds the label turns red and starts blinking through a looping
            // alpha tween.
            if (secondsLeft == 10 && minutes == 0)
            {
                LeanTween.alpha(missionTime.gameObject.GetComponent<RectTransform>(), 0f, 1f).setLoopPingPong();
                missionTime.color = Color.red;
            }
        }
        else
        {
            if (!isDone)
            {
                isDone = true;
                GameManager.Instance.isMissionComplete = false;
                RaceMaster.instance.SetGameOver();
            }
        }

    }
	
	void UpdateObjective()
	{
        // The objective string from GameManager is handed to the localization component as a term
        // name, so the shown text comes from that term.
        objectiveText.gameObject.GetComponent<I2.Loc.Localize>().SetTerm(GameManager.Instance.objective);
	}
	
	/// <summary>
	/// The progress fraction places the racingCar marker on a 400-unit track running from x = -200
	/// to x = 200; for example, 1000 of 2000 metres gives 0.5 and x = 0. Reaching the target
	/// completes the mission.
	/// </summary>
	void DestinationMission( int distanceToTraveled)
	{
        missionDistance = RaceMaster.instance.DistanceTraveled - startDistance;
		float progress = (float)missionDistance/ distanceToTraveled;
		racingCar.localPosition = new Vector2((progress * 400)- 200,racingCar.transform.localPosition.y);
		if( missionDistance >= distanceToTraveled)
		{
			isMissionCompleted = true;
			// UnlockedLevels advances only when this is the furthest unlocked mission, so
			// replaying an earlier one leaves progress unchanged. Example: with UnlockedLevels 3,
			// completing mission 3 sets it to 4.
			if(PlayerPrefs.GetInt("UnlockedLevels") == GameManager.Instance.currentMissionNumber)
			{
				PlayerPrefs.SetInt("UnlockedLevels",GameManager.Instance.currentMissionNumber + 1);
			}
            GameManager.Instance.isMissionComplete = true;
			RaceMaster.instance.SetGameOver();
		}
    }
	
	
	void DistanceMission(int distanceToTraveled)
	{
		 missionDistance = RaceMaster.instance.DistanceTraveled - startDistance;
		 // Remaining kilometres: with flagDistance 2500 and 1000 metres driven, it shows 1.5. It
		 // reads flagDistance directly, which equals distanceToTraveled for every call in
		 // CheckMissionState.
		 leftDistanceText.text = string.Empty + (GameManager.Instance.flagDistance/1000f - missionDistance/1000f);
		
		if( missionDistance >= distanceToTraveled)
		{
			isMissionCompleted = true;
			if(PlayerPrefs.GetInt("UnlockedLevels") == GameManager.Instance.currentMissionNumber)
			{
				PlayerPrefs.SetInt("UnlockedLevels",GameManager.Instance.currentMissionNumber + 1);
			}
            GameManager.Instance.isMissionComplete = true;
            RaceMaster.instance.SetGameOver();
		}
	}
	
	void OverTakeMission()
	{

        leftOvertakeText.text = string.Empty + (GameManager.Instance.totalOvertakes - RaceMaster.instance.CloseOvertakes);
        // Completes only when CloseOvertakes exactly equals the target; the label above shows the
        // target minus CloseOvertakes.
        if (RaceMaster.instance.CloseOvertakes == GameManager.Instance.totalOvertakes)
        {
            isMissionCompleted = true;
            GameManager.Instance.isMissionComplete = true;
            RaceMaster.instance.SetGameOver();
            // Unlike the distance missions, progress here is saved after SetGameOver is called.
            if (PlayerPrefs.GetInt("UnlockedLevels") == GameManager.Instance.currentMissionNumber)
            {
                PlayerPrefs.SetInt("UnlockedLevels", GameManager.Instance.currentMissionNumber + 1);
            }
        }

    }
	
	void CheckMissionState()
	{
		// Mission numbers map to three rule types. A number outside 0 to 19 matches no case, so
		// that mission can only end by the timer.
		switch(currentMissionNumber)
		{
			case 0:
				DestinationMission(GameManager.Instance.flagDistance);
			    break;
			case 1:
				DistanceMission(GameManager.Instance.flagDistance);
				break;
			case 2:
				OverTakeMission();
				break;
			case 3:
				OverTakeMission();
				break;
			case 4:
				OverTakeMission();
				break;
			case 5:
				DistanceMission(GameManager.Instance.flagDistance);
				break;
			case 6:
				DestinationMission(GameManager.Instance.flagDistance);
				break;
			case 7:
				DestinationMission(GameManager.Instance.flagDistance);
				break;
			case 8:
				OverTakeMission();
				break;
            case 9:
                DistanceMission(GameManager.Instance.flagDistance);
                break;
			
			
			
			
			
			
			
			
			case 10:
			   DistanceMission(GameManager.Instance.flagDistance);
			   break;
			case 11:
				DestinationMission(GameManager.Instance.flagDistance);
				break;
			
			case 12:
				DestinationMission(GameManager.Instance.flagDistance);
				break;
			case 13:
				OverTakeMission();
				break;
			case 14:
				OverTakeMission();
				break;
			case 15:
				DistanceMission(GameManager.Instance.flagDistance);
				break;
			case 16:
				DestinationMission(GameManager.Instance.flagDistance);
				break;
			case 17:
				DestinationMission(GameManager.Instance.flagDistance);
				break;
			
			case 18:
				OverTakeMission();
				break;
			case 19:
				OverTakeMission();
				break;
		}
	}
	
	
	private void receivePlayerRef(object player)
	{
		// The event passes an object, which is cast here; a value of another type would throw
		// InvalidCastException.
		playerCar = (BasePlayerCar)player;
	}
	
	public void subscribe()
	{
		BasePlayerCar.onPlayerRef += receivePlayerRef;
	}
	
	public void unsubscribe()
	{
		BasePlayerCar.onPlayerRef -= receivePlayerRef;
	}
	
	/// <summary>
	/// Subscribing on enable and unsubscribing on disable keeps the static event from holding a
	/// handler for a disabled or destroyed component.
	/// </summary>
	public void OnEnable()
	{
		subscribe();
	}
	
	public void OnDisable()
	{
		unsubscribe();
	}
}
