/*
 * Loading indicator that spins a panel and repeatedly fills, then empties, an Image's radial fill,
 * flipping the fill direction at each end. It does this for loadingScreenDuration seconds and then
 * hides itself. Update mirrors isLoadingShown onto anchorIndicator and animates only while it is
 * shown. Start saves the inspector duration so the timer can be restored after it runs out.
 */
using UnityEngine;
using UnityEngine.UI; 
namespace Assets.Source.Loading {
    public class Indicator : MonoBehaviour { 
        public Image loadingIndicator;

        public GameObject anchorIndicator; 
        public Transform loadingPanel;

        private float fillAmount;
        private bool isFilled;

        public float loadingScreenDuration = 3; //After this time loading ends
        public float fillSpeed = 2; //Speed at which it fills
        public float rotationSpeed = 30; //Speed at which it rotates

        private bool isLoadingShown = true;
        private float defaultLoadingScreenDuration;

        public void Start() {
            // Saved so the countdown can restart at the full inspector value after each timeout.
            defaultLoadingScreenDuration = loadingScreenDuration;
            showLoading(true);
        }

        public void Update() {
            if (anchorIndicator.activeSelf != isLoadingShown)
            {
                anchorIndicator.SetActive(isLoadingShown);
            }

            if (isLoadingShown)
            {
                updateIndicator();
            }
        }

        //Updates the game indicator, that is the whole control of panel itself (rotation and filling)
        private void updateIndicator() {
            loadingPanel.Rotate(new Vector3(0, 0, rotationSpeed * Time.deltaTime), Space.Self);

            if (!isFilled) {
                // With fillSpeed 2, the fill goes from 0 to 1 in about 0.5 s and back in another
                // 0.5 s, which is one cycle per second.
                fillAmount += Time.deltaTime * fillSpeed;
                loadingIndicator.fillAmount = fillAmount;

                if (fillAmount >= 1) {
                    loadingIndicator.fillClockwise = true;
                    isFilled = true;
                }
            }

            // A separate if rather than else, so on the frame the fill reaches 1 it already starts
            // emptying.
            if (isFilled) {
                fillAmount -= Time.deltaTime * fillSpeed;
                loadingIndicator.fillAmount = fillAmount;

                if (fillAmount <= 0) {
                    loadingIndicator.fillClockwise = false;
                    isFilled = false;
                }
            }

            loadingScreenDuration -= Time.deltaTime;

            // When time runs out, the indicator hides and the timer resets, so a later
            // showLoading(true) gets the full duration again.
            if (loadingScreenDuration <= 0) {
                isLoadingShown = false;
                loadingScreenDuration = defaultLoadingScreenDuration;
            }
        }

        public void showLoading(bool isOn) {
            isLoadingShown = isOn;
        }
    }
}
