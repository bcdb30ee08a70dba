using Assets.Source.DataControl.GamePreferences;
using Assets.Source.UI.Components;
using Assets.Source.Utilities;
using Assets.Source.Vehicles.Components;
using UnityEngine;

namespace Assets.Source.Game.Components
{
    /// <summary>
    /// Oovertakes and Combo tracker for score management.
    /// For more details fidn doc/wiki section 'UI/In-game'.
    /// </summary>
    public class OvertakesTracker : IMessaging
    {
        private int _overtakesScore;
        private int _overtakesCount;
        private ushort _comboStepNum;

        /// <summary>
        /// The first overtake in a combo counts at ×1.
        /// </summary>
        private ushort _comboMultiplier = 1;

        private float _comboTimer;
        private float _comboTimerMax;

        private bool _isCounterRunning;
        private bool _wasScoreSpawned;

        public OvertakesTracker()
        {
            // The window must be read before resetComboModule, which copies it into _comboTimer.
            _comboTimerMax = GamePrefsContainer.instance.overtakeComboTimer;

            //subscribe and remove subscription when unneeded to release event resources
            subscribe();

            //set tracker properties to default values
            resetTracker();

            //set combo module to default values
            resetComboModule();
        }

        ~OvertakesTracker()
        {
            unsubscribe();
        }

        public void updateOvertakesTracker()
        {
            comboCounter();
        }

        public int getOvertakesScore()
        {
            return _overtakesScore;
        }

        public int getOvertakesCount()
        {
            return _overtakesCount;
        }

        //called after game is over or when explicitly needed
        public void resetTracker()
        {
            // Combo state is left untouched. resetComboModule handles that.
            _overtakesScore = 0;
            _overtakesCount = 0;
        }

        private void spawnTextMesh(int scoreVal)
        {
            if (!_wasScoreSpawned)
            {
                _wasScoreSpawned = true;
                ScorePopUp.instance.receiveScoreCommand(scoreVal);
            }
        }

        //update method used by update class from performing combo logic in game scene
        private void comboCounter()
        {
            //check if counter is running - start another possibility to disable it later when needed (when running disabled)
            if (_isCounterRunning)
            {
                //decrement timer
                _comboTimer -= Time.deltaTime;

                // When the window runs out without a new overtake, the multiplier drops back to
                // ×1.
                if (_comboTimer <= 0)   //when out of time
                {
                    //reset all variables in module
                    resetComboModule();
                }
            }
        }

        //resetting module private variables to default values
        private void resetComboModule()
        {
            _comboTimer = _comboTimerMax;
            _comboMultiplier = 1;
            _isCounterRunning = false;
            _comboStepNum = 0;
        }

        //refreshing timer without resetting everything - for setting another overtake score into pool
        private void refreshCounter()
        {
            // Each overtake restarts the full window rather than extending the remaining time.
            _isCounterRunning = true;
            _comboTimer = _comboTimerMax;
        }

        private void receiveScore(object score)
        {
            // The flag is cleared on every overtake, so each overtake shows exactly one popup.
            _wasScoreSpawned = false;

            //multiply by constant on every overtake 1x up to Xx amount
            //accumulate overtakes count
            int modifyScore = (int)score * _comboMultiplier;

            // The multiplier is applied before it is incremented. With a score of 200, the chain
            // gives 200, 400, 600 as long as each overtake lands within the window. The event
            // argument must be a boxed int, or the cast throws.
            _overtakesScore += modifyScore;
            _overtakesCount ++;

            //text mesh showing
            spawnTextMesh(modifyScore);

            //environment settings
            refreshCounter();

            _comboMultiplier ++;
            _comboStepNum ++;
        }

        #region Messaging Implementation

        public void subscribe()
        {
            OvertakeTrigger.onOvertakeTrigger += receiveScore;
        }

        public void unsubscribe()
        {
            OvertakeTrigger.onOvertakeTrigger -= receiveScore;
        }

        #endregion
    }
}
