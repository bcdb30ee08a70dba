/*
 * Accumulates a high-speed bonus while the race is on and the player car's real driving speed is
 * at or above the required speed, growing the score by the increment per second and timing how
 * long that lasts; updateHighSpeedTracker must be called each frame.
 */
using System;
using Assets.Source.DataControl.GamePreferences;
using Assets.Source.Game.Race;
using UnityEngine;

namespace Assets.Source.Game.Components
{
    /// <summary>
    /// High-speed bonus score tracker for scoring system.
    /// For more details fidn doc/wiki section 'UI/In-game'.
    /// </summary>
    public class HighSpeedTracker
    {
        private float _highSpeedScore;
        private int _targetSpeedValue;
        private float _scoreIncrementValue;
        private float _highSpeedTime;

        /// <summary>
        /// Reads GamePrefsContainer.instance, so that container must be initialized before any
        /// tracker is built.
        /// </summary>
        public HighSpeedTracker()
        {
            resetTracker();

            //shortcuts to settings
            _targetSpeedValue = GamePrefsContainer.instance.requiredSpeedForBonus;
            _scoreIncrementValue = GamePrefsContainer.instance.highSpeedScoreIncrement;
        }

        public void updateHighSpeedTracker()
        {
            if (RaceMaster.instance.IsGameOn)
            {
                if (RaceMaster.instance.playerCarReference != null)
                {
                    if (RaceMaster.instance.playerCarReference.RealDrivingSpeed >= _targetSpeedValue)
                    {
                        // Scaled by frame time, so with an increment of 50 the score rises 50 per
                        // second at any frame rate.
                        _highSpeedScore += _scoreIncrementValue * Time.deltaTime;
                        _highSpeedTime += Time.deltaTime;
                    }   
                }
            }
        }

        public int getHighSpeedScore()
        {
            return Mathf.RoundToInt(_highSpeedScore);
        }

        public float getHighSpeedTime()
        {
            // Rounds to one decimal, e.g. 12.34 seconds becomes 12.3.
            return (float)Math.Round(_highSpeedTime, 1);
        }

        /// <summary>
        /// Clears only the score; accumulated high-speed time is kept.
        /// </summary>
        public void resetTracker()
        {
            _highSpeedScore = 0;
        }
    }
}
