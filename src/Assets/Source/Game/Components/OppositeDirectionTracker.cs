using System;
using Assets.Source.DataControl.GamePreferences;
using Assets.Source.Game.Race;
using Assets.Source.Utilities;
using UnityEngine;

namespace Assets.Source.Game.Components
{
    /// <summary>
    /// Opposite direction bonus tracker class.
    /// Changed to IMessaging logic, but still listen to trigger.
    /// For more details fidn doc/wiki section 'UI/In-game'.
    /// </summary>
    public class OppositeDirectionTracker : IMessaging
    {
        private float _oppositeDirScore;
        private float _oppositeDirTime;
        private int _targetSpeedValue;
        private float _scoreIncrementValue;
        private bool _isEnabled;

        //property
        public bool IsEnabled
        {
            get { return _isEnabled; }
            private set { _isEnabled = value; }
        }

        //constructor
        public OppositeDirectionTracker()
        {
            //start sub to important events in game, when trigger says that player is on left side - isEnabled switchers
            subscribe();

            //set variables to default values
            resetTracker();

            //shortcuts to settings
            _targetSpeedValue = GamePrefsContainer.instance.requiredSpeedOtherDirection;
            // The same per-second rate as the high-speed bonus is used, but with the
            // requiredSpeedOtherDirection threshold. For example, 50 × 2 s gives 100 points.
            _scoreIncrementValue = GamePrefsContainer.instance.highSpeedScoreIncrement;
        }

        //IMPORTANT! In class where subscribed to an event means that must be unsubscribed after class deletion
        //delegate will broke otherwise.
        //THIS can be avoided if allow object recreation only late at sceneLoaded algorithm - but hardly
        //interested behaviour may occur later and there could be a problem, because of disort of this rule in Game.cs;race->destroy(vars);MainMenu
        ~OppositeDirectionTracker()
        {
            //remove from listening to events
            unsubscribe();
        }

        public void updateOppositeDirTracker()
        {
            if (RaceMaster.instance.IsGameOn)
            {
                if (RaceMaster.instance.playerCarReference != null)
                {
                    if (RaceMaster.instance.playerCarReference.RealDrivingSpeed >= _targetSpeedValue)
                    {
                        // _isEnabled starts false and changes only through the trigger events.
                        // resetTracker does not touch it.
                        if (_isEnabled)
                        {
                            _oppositeDirScore += _scoreIncrementValue * Time.deltaTime;
                            _oppositeDirTime += Time.deltaTime;
                        }
                    }
                }
            }
        }

        public int getOppDirScore()
        {
            return Mathf.RoundToInt(_oppositeDirScore);
        }

        public float getOppDirTime()
        {
            // Time is rounded to one decimal for display.
            return (float)Math.Round(_oppositeDirTime, 1);
        }

        /// <summary>
        /// Only the score is cleared. _oppositeDirTime and _isEnabled keep their values.
        /// </summary>
        public void resetTracker()
        {
            _oppositeDirScore = 0;
        }

        public void subscribe()
        {
            // The events are static. While subscribed, they hold a delegate to this instance and
            // keep it reachable. Each subscribe call adds another handler, so calling it twice
            // doubles the callbacks.
            OppositeDirectionTrigger.onEnter += enableTracker;

            OppositeDirectionTrigger.onExit += disableTracker;
        }

        public void unsubscribe()
        {
            //if class contains any of its methods, the release of subscribed events broken otherwise - methods unsubscribed later
            //than class itself destroyed...same with all methods that subscribe/unsubscribe to an event
            //consider unsubscribing at area of safely accessible memory OR not release memory at all

            OppositeDirectionTrigger.onEnter -= enableTracker;

            // Removing a handler that was never added does nothing, so unsubscribe can be called
            // more than once.
            OppositeDirectionTrigger.onExit -= disableTracker;
        }

        private void enableTracker()
        {
            IsEnabled = true;
        }

        private void disableTracker()
        {
            IsEnabled = false;
        }
    }
}
