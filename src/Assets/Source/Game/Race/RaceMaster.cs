/*
 * Runs a single race: it owns four score trackers, updates them every frame, and exposes their
 * values and the total score through properties. Start creates the trackers, and Update drives
 * them while _areTrackersOn is set. A TrafficCar.onAccident event stops the trackers at once and
 * ends the game two seconds later through a coroutine. The player car reference arrives through
 * the BasePlayerCar.onPlayerRef event rather than being searched for.
 */
using System.Collections;
using UnityEngine;
using Assets.Source.Vehicles.Base;
using Assets.Source.Utilities;
using Assets.Source.Game.Components;
using Assets.Source.Vehicles.TrafficCars;

namespace Assets.Source.Game.Race
{
    public class RaceMaster : MonoBehaviour, IMessaging, ISingleton
    {
        public static RaceMaster instance = null;

        /// <summary>
        /// Filled only by receivePlayerReference when BasePlayerCar raises onPlayerRef.
        /// </summary>
        public BasePlayerCar playerCarReference = null;

        private DistanceTracker _distanceTracker = null;
        private OvertakesTracker _overtakesTracker = null;
        private HighSpeedTracker _highSpeedTracker = null;
        private OppositeDirectionTracker _oppDirTracker = null;

        /// <summary>
        /// Kept separate from _isGameOn, so scoring can stop at the moment of an accident while
        /// IsGameOn stays true for the two-second delay.
        /// </summary>
        private bool _isGameOn = true;
        private bool _areTrackersOn = true;


        /* properties */

        public bool IsGameOn
        {
            get
            {
                return _isGameOn;
            }
            private set
            {
                _isGameOn = value;
            }
        }

        /* public */

        public int TotalScore
        {
            get
            {
                // Example: distance 120, overtakes 50, high speed 30 and opposite direction 0 give
                // 200.
                return (DistanceScore + OvertakesScore + HighSpeedScore + OppositeDirScore);
            }
        }

        /* High Speed Time Score */

        public int HighSpeedScore
        {
            get
            {
                return _highSpeedTracker.getHighSpeedScore();
            }
        }

        public float HighSpeedTime
        {
            get
            {
                return _highSpeedTracker.getHighSpeedTime();
            }
        }

        /* Distance Score */

        public int DistanceTraveled
        {
            get
            {
                // Returns 0 before Start has created the trackers.
                if (_distanceTracker != null)
                {
                    return (_distanceTracker.getDistanceTravelled());
                }
                else
                {
                    return 0;
                }
            }
        }

        public int DistanceScore
        {
            get
            {
                return _distanceTracker.getDistanceScore();
            }
        }

        /* Overtakes Score */

        public int CloseOvertakes
        {
            get
            {
                return _overtakesTracker.getOvertakesCount();
            }
        }

        public int OvertakesScore
        {
            get
            {
                return _overtakesTracker.getOvertakesScore();
            }
        }

        /* Opp Direction Score */

        public int OppositeDirScore
        {
            get
            {
                return _oppDirTracker.getOppDirScore();
            }
        }

        public float OppositeDirTime
        {
            get
            {
                return _oppDirTracker.getOppDirTime();
            }
        }


        /* OnEnable-OnDisable */

        public void OnEnable ()
        {
            subscribe ();
        }

        public void OnDisable ()
        {
            unsubscribe ();
        }

        /* Awake-Start */

        public void Awake ()
        {
            singleton ();
        }

        public void Start ()
        {
            // The trackers must exist before updateTrackers runs in Update.
            createTrackers ();
            startGame ();
        }

        /* Update */

        public void Update ()
        {
            updateTrackers ();
        }

        /* RaceMaster - Trackers */

        private void createTrackers ()
        {
            _distanceTracker = new DistanceTracker ();
            _overtakesTracker = new OvertakesTracker ();
            _highSpeedTracker = new HighSpeedTracker ();
            _oppDirTracker = new OppositeDirectionTracker ();
        }

        private void updateTrackers ()
        {
            // Once an accident clears this flag, none of the four trackers is updated again in
            // this race.
            if (_areTrackersOn)
            {
                _distanceTracker.updateDistanceTracker ();
                _highSpeedTracker.updateHighSpeedTracker ();
                _oppDirTracker.updateOppositeDirTracker ();
                _overtakesTracker.updateOvertakesTracker ();
            }
        }

        /* RaceMaster - Actions */

        private void startGame ()
        {
            IsGameOn = true;
            _areTrackersOn = true;
        }

        /// <summary>
        /// Ends the game after a two-second wait; if IsGameOn is already false when it starts, it
        /// does nothing.
        /// </summary>
        private IEnumerator gameOver ()
        {
            if (IsGameOn)
            {
                Debug.Log ("<b><color=red>Game over!</color></b>");

                yield return new WaitForSeconds (2f);

                IsGameOn = false;
            }
        }

        /// <summary>
        /// Sets the flag immediately, skipping the delay used after an accident.
        /// </summary>
        public void SetGameOver ()
        {
            IsGameOn = false;
        }

        /// <summary>
        /// Stops scoring first and then schedules the delayed game over.
        /// </summary>
        private void receiveHitAccident ()
        {
            _areTrackersOn = false;

            StartCoroutine (gameOver ());
        }

        /* Callbacks */

        private void receivePlayerReference (object val)
        {
            // The event payload is an object, so a payload that is not a BasePlayerCar makes this
            // cast throw.
            playerCarReference = (BasePlayerCar) val;
        }

        /* RaceMaster - Singleton */

        public void singleton ()
        {
            if (instance != null)
            {
                DestroyImmediate (gameObject);
            }
            else
            {
                instance = this;
            }
        }

        /* Messaging */

        public void subscribe ()
        {
            // OnEnable runs before Start, so on the first enable the trackers are still null and
            // only the two static events are subscribed here.
            BasePlayerCar.onPlayerRef += receivePlayerReference;
            TrafficCar.onAccident += receiveHitAccident;
            if (_overtakesTracker != null) _overtakesTracker.subscribe();
            if (_oppDirTracker != null) _oppDirTracker.subscribe();
        }

        public void unsubscribe ()
        {
            BasePlayerCar.onPlayerRef -= receivePlayerReference;
            TrafficCar.onAccident -= receiveHitAccident;
            if (_overtakesTracker != null) _overtakesTracker.unsubscribe();
            if (_oppDirTracker != null) _oppDirTracker.unsubscribe();
        }
    }
}
