/*
 * Garage control panel that reads the current car state from GarageMaster and refreshes the UI. It
 * switches between the Play and Buy buttons, greys out the previous/next car arrows at the ends of
 * the list, and swaps the navigation and unlock panels depending on whether the car is unlocked.
 * The refresh runs on a frame countdown rather than every frame. updatePlayAndBuyButtons must run
 * first, because it sets _isCarUnlocked, which the two visibility methods read. Rewarded video ads
 * go through the Advertisements API, and when an ad is unavailable or fails,
 * videoAdNotAvailableDialog opens.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement; 
using UnityEngine.Advertisements;

using Assets.Source.UI.Base;
using Assets.Source.GarageSystem;
using Assets.Source.DataControl.Profile;
using UnityEngine.EventSystems;
namespace Assets.Source.UI
{
    public class ControlPanel : BasePanel
    {
        public Button playButton;
        public Button buyButton;

        public Image playButtonImage;
        public Image prevCarButtonImage;
        public Image nextCarButtonImage;

        public Button prevCarButton;
        public Button nextCarButton;

        public GameObject navigationPanel;
        public GameObject unlockPanel;

        private ushort wheelPrice;
        private ushort paintPrice;

        public Color availableColor = Color.green;
        public Color unavailableColor = Color.gray;

        /// <summary>
        /// Refresh period, counted in frames.
        /// </summary>
        private int counterMax = 5;

        /// <summary>
        /// Starts at 0, so the first Update drops it to -1 and refreshes right away.
        /// </summary>
        private int counter;
        /// <summary>
        /// Cached by updatePlayAndBuyButtons and read by both panel visibility methods in the same
        /// refresh.
        /// </summary>
        private bool _isCarUnlocked;

        public GameObject videoAdNotAvailableDialog;

		// Use this for initialization
		public void Start () {
            initializePanel();
        }

        // Update is called once per frame
        public void Update () {

            counter--;

            // With counterMax 5, after a refresh the counter goes 4, 3, 2, 1, 0 over the next
            // frames, so a refresh happens every fifth frame.
            if (counter <= 0) {
                updatePlayAndBuyButtons();
                colorizeCarSwitchButtons();
                updateNavigationPanelVisibility();
                updateCarUnlockPanelVisibility();
                counter = counterMax;
            }
        }

        public void UnlockCarByWatchingVideoAd() {
        }

        public void ShowAd(string zone = "rewardedVideo") {
            ShowOptions options = new ShowOptions();
            // The callback is set before Show so the result of this ad reaches AdCallbackhanler.
            options.resultCallback = AdCallbackhanler;

            if (Advertisement.IsReady(zone)) {
                Advertisement.Show(zone, options);
            }
            else {
                // When the zone is not ready, no ad is shown and no callback fires; only the
                // dialog opens.
                videoAdNotAvailableDialog.SetActive(true);
            }
        }

        /// <summary>
        /// Finished and Skipped only log. Failed opens the same dialog as the not-ready case.
        /// </summary>
        void AdCallbackhanler(ShowResult result) {
            switch (result) {
                case ShowResult.Finished:
                    Debug.Log("Ad Finished. Rewarding player...");
                    break;
                case ShowResult.Skipped:
                    Debug.Log("Ad Skipped");
                    break;
                case ShowResult.Failed:
                    videoAdNotAvailableDialog.SetActive(true);
                    Debug.Log("Ad failed");
                    break;
            }
        }

        /// <summary>
        /// Buy shows only when the car is unlocked and the selected wheel or paint has a nonzero
        /// price; otherwise Play shows. Each activeSelf check avoids redundant SetActive calls.
        /// </summary>
        private void updatePlayAndBuyButtons()
        {
            _isCarUnlocked = GarageMaster.instance.isCurrentCarUnlocked;
            wheelPrice = GarageMaster.instance.selectedWheelPrice;
            paintPrice = GarageMaster.instance.selectedPaintPrice;

            if (_isCarUnlocked) {
                if (wheelPrice > 0 || paintPrice > 0) { //if there are some parts to buy
                    if (playButton.gameObject.activeSelf) {
                        playButton.gameObject.SetActive(false);
                    }

                    if (!buyButton.gameObject.activeSelf) {
                        buyButton.gameObject.SetActive(true);
                    }
                }
                else { //show -> Play
                    if (buyButton.gameObject.activeSelf) {
                        buyButton.gameObject.SetActive(false);
                    }

                    if (!playButton.gameObject.activeSelf) {
                        playButton.gameObject.SetActive(true);
                    }
                }
            }
            else { //show -> Play
                if (buyButton.gameObject.activeSelf) {
                    buyButton.gameObject.SetActive(false);
                }

                if (!playButton.gameObject.activeSelf) {
                    playButton.gameObject.SetActive(true);
                }
            }

            // A locked car still shows Play, but greyed out and non-interactable.
            if (playButton.gameObject.activeSelf) {
                playButtonImage.color = _isCarUnlocked ? availableColor : unavailableColor;
                playButton.interactable = _isCarUnlocked;
            }

        }

        private void colorizeCarSwitchButtons() {
            // Index 0 disables the previous arrow and index Count-1 disables the next arrow. With
            // a single car, both are disabled.
            bool isFirstCar = (GarageMaster.instance.carSelectionIndex == 0);
            bool isLastCar  = (GarageMaster.instance.carSelectionIndex == (GarageMaster.instance.garageCars.Count - 1));

            prevCarButtonImage.color = isFirstCar ? unavailableColor : availableColor;
            prevCarButton.interactable = !isFirstCar;

            nextCarButtonImage.color = isLastCar ? unavailableColor : availableColor;
            nextCarButton.interactable = !isLastCar;
        }

        //If the car is unlocked, show the navigation panel
        private void updateNavigationPanelVisibility() {
            // SetActive is called only when the state actually differs.
            if (navigationPanel.activeSelf != _isCarUnlocked)
                navigationPanel.SetActive(_isCarUnlocked);
        }

        //If the car is unlocked, hide the lock panel
        private void updateCarUnlockPanelVisibility() {
            if (unlockPanel.activeSelf != !_isCarUnlocked)
                unlockPanel.SetActive(!_isCarUnlocked);
        }

        /// <summary>
        /// Only logs missing references; the panel stays enabled, so Update still runs against
        /// them.
        /// </summary>
        public override void initializePanel() {
            if (playButton == null)
                Debug.LogError("Play button is null");

            if (buyButton == null)
                Debug.LogError("Buy button is null");

            if (prevCarButtonImage == null)
                Debug.LogError("Previous car button image is null");

            if (nextCarButtonImage == null)
                Debug.LogError("Next car button image is null");

            if (prevCarButton == null)
                Debug.LogError("Previous car button is null");

            if (nextCarButton == null)
                Debug.LogError("Next car button is null");

            if (playButtonImage == null)
                Debug.LogError("Play button image is null");

            if (navigationPanel == null)
                Debug.LogError("Navigation panel is null");

            if (unlockPanel == null)
                Debug.LogError("Unlock panel is null");
        }
    }
}
