/*
 * Holds the game-over screen's panel, buttons and result counters as inspector fields, and logs an
 * error on Awake if the panel reference is missing.
 */
using Assets.Source.DataControl.Profile;
using Assets.Source.Game.Race;
using UnityEngine;
using UnityEngine.UI;
using Assets.Source.UI.Components;
using Assets.Source.Utilities;

namespace Assets.Source.UI.Screens
{
    public class GameOverScreen : MonoBehaviour
    {
        public GameObject              gameOverPanel;

        // Variables
        public int                     score;
        public int                     closeOvertakes;
        public int                     oppositeDirection;
        public int                     cashAmountEarned;
        public Button		           mainMenuButton;
        public Button		           garageButton;
        public Button		           restartButton;
		public Button		           doubleCashButton;
        // --------

        /////////////////////////////////
        ////////// START METHODS ////////
        /////////////////////////////////

        // Awake method to initialize stuff
        public void Awake()
        {
            // Only logs the missing panel; execution continues without it.
            if(gameOverPanel == null)
            {
                Debug.LogError("Game over panel is null");
            }
        }
        /////////////////////////////////
        ////////// END METHODS //////////
        /////////////////////////////////
    }
}
