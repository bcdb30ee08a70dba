using Assets.Source.UI.Base; 
using Assets.Source.DataControl.Profile;
using Assets.Source.DataControl.GameData;

using UnityEngine; 
using UnityEngine.UI;
namespace Assets.Source.UI {
    /// <summary>
    /// Lets the player pick one-way or two-way play and shows the highest score for each.
    /// </summary>
    public class GameTypePanel : BasePanel {
        public Text highestScoreOneWayText;
        public Text highestScoreTwoWaysText;

        public GameObject oneWayButton;
        public GameObject twoWayButton;

        public float scaleSpeed = 0.3f;

        /// <summary>
        /// Awake, so the reference check runs before the first Update.
        /// </summary>
        public void Awake() {
            initializePanel();
        }

        /// <summary>
        /// Polled every frame because the scores can change outside this panel.
        /// </summary>
        public void Update() {
            updateHighestScoreTexts();
        }

        public override void initializePanel()
        {
            if (highestScoreOneWayText == null || highestScoreTwoWaysText == null) //No matter which text is null, log the message because we reference both of them from the same object intentionally
                Debug.LogError("Some text element is not initialized");
        }

        private void updateHighestScoreTexts() {
            if (highestScoreOneWayText.text != ProfileDataContainer.instance.highestScoreOneWay.ToString()) //If the textfield doesn't have the right text
                highestScoreOneWayText.text = ProfileDataContainer.instance.highestScoreOneWay.ToString(); //Update it

            if (highestScoreTwoWaysText.text != ProfileDataContainer.instance.highestScoreTwoWays.ToString())
                highestScoreTwoWaysText.text = ProfileDataContainer.instance.highestScoreTwoWays.ToString();
        }

        // OnClick event of one way button
        // Sets the gameType of GameDataContainer to one way
        public void selectGameTypeOneWay() {
            // The chosen button grows to 1.1 and the other returns to 1.0 over scaleSpeed seconds.
            // Size is the only selection cue.
            AdManager.instance.ShowInterstitial(false);
            LeanTween.scale(oneWayButton, new Vector2(1.1f, 1.1f), scaleSpeed);
            LeanTween.scale(twoWayButton, new Vector2(1.0f, 1.0f), scaleSpeed);
            // GameOverPanel reads gameType to decide which highest score the race result goes to.
            GameDataContainer.instance.gameType = GameDataContainer.GAME_TYPE.ONE_WAY;
        }

        // OnClick event of two ways button
        // Sets the gameType of GameDataContainer to two ways
        public void selectGameTypeTwoWays() {
            AdManager.instance.ShowInterstitial(false);
            LeanTween.scale(twoWayButton, new Vector2(1.1f, 1.1f), scaleSpeed);
            LeanTween.scale(oneWayButton, new Vector2(1.0f, 1.0f), scaleSpeed);
            GameDataContainer.instance.gameType = GameDataContainer.GAME_TYPE.TWO_WAYS;
        }
    }
}
