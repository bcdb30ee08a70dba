using Assets.Source.DataControl.GameData;
using Assets.Source.Game.Race;
using UnityEngine;

namespace Assets.Source.Game.Components
{
    /// <summary>
    /// Distance tracker for score system.
    /// Add score and distance traveled for each frame when game is in process.
    /// Final distance should present as milestone subtitle, same with high-speed.
    /// For more details fidn doc/wiki section 'UI/In-game'.
    /// </summary>
    public class DistanceTracker
    {
        private float _distanceTravelled;
        private float _distanceScore;

        private float _time;
        private float _distancePerDeltaTime;

        public DistanceTracker()
        {
            resetDistance();
        }

        public void updateDistanceTracker()
        {
            if (RaceMaster.instance.IsGameOn)
            {
                _time = Time.deltaTime;

                // Distance grows by tilesMoveSpeed per second, not by the player's speed. For
                // example, 10 × 0.02 s gives 0.2 per frame.
                _distancePerDeltaTime = GameDataContainer.instance.tilesMoveSpeed;
               

                _distanceTravelled +=_distancePerDeltaTime * _time;
                if (RaceMaster.instance.playerCarReference != null)
                {
                    // Score accrues only at a RealDrivingSpeed of 60 or more. This threshold is
                    // fixed here and not read from settings.
                    if (RaceMaster.instance.playerCarReference.RealDrivingSpeed >= 60)
                    {
                        _distanceScore += _distancePerDeltaTime * _time;
                    }
                    
                }
            }
        }

        /// <summary>
        /// Only the travelled distance is cleared. _distanceScore keeps what it accumulated.
        /// </summary>
        public void resetDistance()
        {
            _distanceTravelled = 0;
        }

        public int getDistanceScore()
        {
            return Mathf.RoundToInt(_distanceScore);
        }

        public int getDistanceTravelled()
        {
            return Mathf.RoundToInt(_distanceTravelled);
        }
    }
}
