/*
 * Shows the user's cash in a UI text and refreshes it every fifth frame instead of every frame.
 */
using Assets.Source.DataControl.Profile;
using Assets.Source.UI.Base;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Source.UI
{
    public class CashPanel : BasePanel
    {
        public Text cashText;
        private int counter;
        private int counterMax = 5;
        public void Awake()
        {
            initializePanel();
        }
        public void Start()
        {
            initialzeCounter();
        }
        public void Update()
        {
            // The counter starts at 5 and drops by one each frame. When it reaches 0, the text
            // refreshes and the counter resets, so refreshes happen on the 5th, 10th, 15th frame
            // and so on.
            counter--;
            if (counter <= 0)
            {
                updateCashTextUI();
                counter = counterMax;
            }
        }
        public override void initializePanel()
        {
            if (cashText == null)
                Debug.LogError("Cash text element is null");
        }
        private void initialzeCounter()
        {
            counter = counterMax;
        }
        private void updateCashTextUI()
        {
            // A positive stored "UserEarningPreff" value overwrites the profile cash before
            // display. A zero or missing key reads as 0 and leaves the profile value unchanged.
            if (PlayerPrefs.GetInt("UserEarningPreff") > 0)
            {
                ProfileDataContainer.instance.userCash = PlayerPrefs.GetInt("UserEarningPreff");
            }
            int currentCash = ProfileDataContainer.instance.getUserCash();
            cashText.text = currentCash.ToString();
        }
    }
}
