/*
 * Runs a fixed pool of inactive traffic cars and activates them one at a time while the race is
 * on. Start reads the pool size and spawn delay from GameDataContainer, and the pool is built on
 * the first Update at random spawn points. Each frame, spawning is allowed only while the player's
 * real speed is at least startSpawnSpeed; a countdown timer then makes one spawn attempt per
 * interval. A DisableTrigger event sends a car back to the pool at a new random spawn point, and
 * getRandomNearSpawnPoint picks a neighbouring spawn point for a car.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using Assets.Source.Containers;
using Assets.Source.DataControl.Traffic;
using Assets.Source.Vehicles.TrafficCars;
using Assets.Source.Utilities;
using Assets.Source.Game.Components;
using Assets.Source.DataControl.GameData;
using Assets.Source.Vehicles.Base;

namespace Assets.Source.Game.Race
{
    public class TrafficMaster : MonoBehaviour, IMessaging, ISingleton
    {
        public static TrafficMaster instance = null;

        public BasePlayerCar playerCarReference = null;
        public SpawnZone spawnZone = null;

        /* working vars */

        public List<Transform> spawnPoints = new List<Transform>();
        /// <summary>
        /// Holds every traffic car instance; a car counts as spawned while its GameObject is
        /// active.
        /// </summary>
        public List<GameObject> trafficCarsPool = new List<GameObject>();

        [HideInInspector]
        public ushort carsEnabled = 0;

        private int _poolSize = 0;
        /// <summary>
        /// Starts at 0, so the first spawn attempt happens on the first frame spawning is allowed.
        /// </summary>
        private float _spawnDelayTimer = 0f;
        private float _spawnDelayTimerMax = 1f;
        private bool _globalSpawnPermission = false;
        private bool _isPoolCreated = false;

        private Vector3 _resetPosition = Vector3.zero;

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
            initializeTrafficCreator ();
        }

        /* Update */

        public void Update ()
        {
            // Building the pool on the first Update means it happens after the Start methods of
            // objects active at scene load, including initializeTrafficCreator, which sets
            // _poolSize.
            if (!_isPoolCreated)
            {
                _isPoolCreated = true;
                createPoolTrafficCars ();
            }

            // Reads RaceMaster.instance every frame, so a RaceMaster must exist in the scene.
            if (RaceMaster.instance.IsGameOn)
            {
                updateTrafficCreator ();

                updateSpawning ();
            }
        }

        /* TrafficMaster - Main */

        private void initializeTrafficCreator ()
        {
            if (spawnPoints.Count == 0)
            {
                // Only logs; the pool and resets still index spawnPoints, so an empty list fails
                // there.
                Debug.LogError ("Forward Spawn points list is null");
            }

            _spawnDelayTimerMax = GameDataContainer.instance.spawnDelayTimer;
            _poolSize = GameDataContainer.instance.trafficPoolSize;
        }

        /* TrafficMaster - Actions */

        private void createPoolTrafficCars ()
        {
            byte randomCarIndex;
            byte randomSpawnIndex;
            byte maxCarIndex = (byte) TrafficResourcesContainer.instance.trafficCars.Count;
            byte maxSpawnIndex = (byte) spawnPoints.Count;

            // Each pooled car gets a random prefab and a random spawn point; Random.Range with
            // ints excludes the upper bound, so indices run from 0 to count minus 1.
            for (ushort i = 0; i < _poolSize; i++)
            {
                randomCarIndex = (byte) Random.Range (0, maxCarIndex);
                randomSpawnIndex = (byte) Random.Range (0, maxSpawnIndex);

                GameObject trafficCarPrefab = TrafficResourcesContainer.instance.trafficCars[randomCarIndex].gameObject;
                GameObject trafficCarObject;

                trafficCarObject = Instantiate (trafficCarPrefab, spawnPoints[randomSpawnIndex].position, Quaternion.identity);
                // The loop index is appended, so the copies are told apart by name, for example
                // "... 3".
                trafficCarObject.name = trafficCarObject.name + " " + i;

                TrafficCar carScript = trafficCarObject.GetComponent<TrafficCar>();
                carScript.setSpawnReference (spawnPoints[randomSpawnIndex]);

                // Cars are stored inactive under the traffic container and are only activated
                // later by spawnCar.
                trafficCarObject.SetActive (false);
                trafficCarObject.transform.parent = ContainerMaster.instance.trafficContainer;

                trafficCarsPool.Add (trafficCarObject);
            }
        }

        private void updateTrafficCreator ()
        {
            if (playerCarReference != null)
            {
                // Permission follows the player's speed each frame; with no player reference it
                // keeps its last value.
                _globalSpawnPermission = playerCarReference.carDashboard.actualRealSpeed >= GameDataContainer.instance.startSpawnSpeed;
            }
        }

        private void updateSpawning ()
        {
            if (_globalSpawnPermission)
            {
                // The timer only runs while spawning is allowed. Example: with a max of 1.5, one
                // attempt happens about every 1.5 seconds of permitted time.
                _spawnDelayTimer -= Time.deltaTime;
                if (_spawnDelayTimer <= 0f)
                {
                    spawnCar ();

                    _spawnDelayTimer = _spawnDelayTimerMax;
                }
            }
        }

        /// <summary>
        /// Picks one random pool entry per attempt; if the spawn zone is busy or that car is
        /// already active, nothing spawns and the caller still resets the timer.
        /// </summary>
        private void spawnCar ()
        {
            byte randomCarIndex;
            byte maxCarIndex = (byte) trafficCarsPool.Count;

            randomCarIndex = (byte) Random.Range (0, maxCarIndex);

            GameObject currentTraffic = trafficCarsPool[randomCarIndex];

            if (!spawnZone.IsBusy)
            {
                if (!currentTraffic.activeSelf)
                {
                    currentTraffic.SetActive (true);
                }
                else
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Invoked by DisableTrigger.onTouchDisable; it acts only on an active car, which it
        /// deactivates, re-enables its BoxCollider, and moves to a new random spawn point with a
        /// matching spawn reference so it can be activated again.
        /// </summary>
        public void resetCar (GameObject trafficCarObject)
        {
            byte randomIndex;
            byte maxIndex = (byte) spawnPoints.Count;

            randomIndex = (byte) Random.Range (0, maxIndex);

            if (trafficCarObject.activeSelf)
            {
                trafficCarObject.SetActive (false);

                if (!trafficCarObject.GetComponent<BoxCollider>().enabled)
                {
                    trafficCarObject.GetComponent<BoxCollider>().enabled = true;
                }

                _resetPosition = spawnPoints[randomIndex].position;

                trafficCarObject.GetComponent<TrafficCar>().setSpawnReference (spawnPoints[randomIndex]);

                trafficCarObject.transform.position = _resetPosition;
            }
        }

        public Transform getRandomNearSpawnPoint (Transform currentSpawnPoint)
        {
            // Edge points have only one neighbour and are handled below; every other index picks
            // the point on one side or the other.
            byte currentIndex = (byte) spawnPoints.IndexOf (currentSpawnPoint);

            byte maxIndex = (byte) (spawnPoints.Count - 1);

            byte randomSpawnIndex;

            /* if traffic car spawned at FL */

            if (currentIndex == 0)
            {
                randomSpawnIndex = 1; // spawn at FR

                return spawnPoints.ElementAt (randomSpawnIndex);
            }

            /* if traffic car spawned at FR */

            if (currentIndex == maxIndex)
            {
                randomSpawnIndex = (byte) (maxIndex - 1); // spawn at FL

                return spawnPoints.ElementAt (randomSpawnIndex);
            }

            byte minus = (byte) (currentIndex - 1);
            byte plus = (byte) (currentIndex + 1);

            // Random.Range(-1, 1) with ints gives -1 or 0; cast to byte, -1 wraps to 255 (above 0,
            // so minus) and 0 stays 0 (plus). Example: index 2 returns index 1 or 3 with equal
            // odds.
            float random = (byte) Random.Range (-1, 1);

            randomSpawnIndex = random > 0f ? minus : plus;

            return spawnPoints.ElementAt (randomSpawnIndex);
        }

        /* Callbacks */

        private void receivePlayerReference (object val)
        {
            playerCarReference = (BasePlayerCar) val;
        }

        /* Messaging */

        public void subscribe ()
        {
            BasePlayerCar.onPlayerRef += receivePlayerReference;
            DisableTrigger.onTouchDisable += resetCar;
        }

        public void unsubscribe ()
        {
            BasePlayerCar.onPlayerRef -= receivePlayerReference;
            DisableTrigger.onTouchDisable -= resetCar;
        }

        /* TrafficMaster - Singleton */

        public void singleton ()
        {
            // A duplicate TrafficMaster removes its whole GameObject at once.
            if (instance != null)
            {
                DestroyImmediate (gameObject);
            }
            else
            {
                instance = this;
            }
        }
    }
}
