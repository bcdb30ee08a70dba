/*
 * Main menu controller; on Start it applies saved unlocks. It shows language selection on the
 * first run, enables endless mode once nine career missions are cleared, and enables each map
 * whose saved key marks it unlocked. Map unlocks go through a rewarded ad. The unlock button
 * records which map in unlockMap, and onRewardedVideoFinished writes that map's key and enables
 * its button.
 */
using UnityEngine;
using UnityEngine.UI;
public class Custom2 : MonoBehaviour
{
    public GameObject levelSelectionPanel;
    public GameObject garagePanel;
    public GameObject lockEndlessMode;

    public Button endlessModeButton;
    public Button desertMapButton;
    public Button isLandMapButton;
    public GameObject desertLockButton;
    public GameObject islandLockButton;
    public GameObject videoAdNotAvialableDialog;
    public GameObject languageSelection;
    string unlockMap = string.Empty;

	public void RateUs()
	{
		Application.OpenURL("market://details?id=com.nornevel.cycle.traffic.rider.racing.bmx");
	}
	

	public void MoreGames()
	{
		Application.OpenURL("https://play.google.com/store/apps/developer?id=Sample+Games");
	}
	
	
	public void UnLockDesertHighway()
	{
		unlockMap = "Desert";
		ShowRewardAd();
	}
	public void UnLockIsLandHighway()
	{
		unlockMap = "Bridge";
		ShowRewardAd();
	}
	
	public void UnlockMap()
	{
	}

	// Use this for initialization
	void Start()
	{
        // Any nonzero value means this is not the first run; the key is set to 6676 here, so the
        // selection shows only once.
        if (PlayerPrefs.GetInt("IsRunningFirstTime") == 0)
        {
            PlayerPrefs.SetInt("IsRunningFirstTime", 6676);
            languageSelection.SetActive(true);
        }

        // UnlockedLevels reaches 9 only after missions 0 to 8 are completed in order, since
        // CareerMode raises it by one each time the newest unlocked mission is cleared.
        if (PlayerPrefs.GetInt("UnlockedLevels") >= 9)
        {
            endlessModeButton.enabled = true;
            lockEndlessMode.SetActive(false);
        }
        // A map counts as unlocked only when its key holds exactly 6676; the default 0 reads as
        // locked. The desert uses the key DesertMap and the island button uses the key Bridge.
        if (PlayerPrefs.GetInt("DesertMap") == 6676)
        {
            desertMapButton.enabled = true;
            desertLockButton.SetActive(false);
        }
        if (PlayerPrefs.GetInt("Bridge") == 6676)
        {
            isLandMapButton.enabled = true;
            islandLockButton.SetActive(false);
        }

        if (GameManager.Instance.isForLevel)
        {
            garagePanel.SetActive(false);
            levelSelectionPanel.SetActive(true);
        }
	}
	
	public void ShowRewardAd() {
		AdManager.instance.ShowRewardedAd ("Custom2");
	}

	public void OpenAnotherGame(){
		Application.OpenURL("market://details?id=com.daldelio.oiltankertrucktransporter");
	}

	private void OnRewardUnavailable() {
		videoAdNotAvialableDialog.SetActive(true);
		Debug.Log(string.Format("Reward unavailable"));
	}

	public void onRewardedVideoLoaded ()
	{
	}


	public void onRewardedVideoFailedToLoad ()
	{
	}


	public void onRewardedVideoShown ()
	{
	}


	public void onRewardedVideoFinished (int amount, string name)
	{
		// The map unlocked is the one last chosen through UnLockDesertHighway or
		// UnLockIsLandHighway.
		if (unlockMap == "Bridge") {
			PlayerPrefs.SetInt ("Bridge", 6676);
			isLandMapButton.enabled = true;
			islandLockButton.SetActive (false);
		}
		if (unlockMap == "Desert") {
			PlayerPrefs.SetInt ("DesertMap", 6676);
			desertMapButton.enabled = true;
			desertLockButton.SetActive (false);
		}
	}


	public void onRewardedVideoClosed ()
	{
	}
}
