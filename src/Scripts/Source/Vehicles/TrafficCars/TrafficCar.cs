/*
 * Moves one traffic car down the road and reports its contacts with the player. While the race is
 * on, each frame it may start moving into a neighbouring same-direction lane when another traffic
 * car fills its change lane trigger. It then shifts z by its own speed less the road speed, steps
 * x toward the lane, and restores its collider once it is far enough from a player it hit.
 * setSpawnReference supplies the lane's spawn point, which sets direction, facing and target x. A
 * contact raises the static onHit or onAccident event.
 */
using UnityEngine;

using Assets.Source.Utilities;
using Assets.Source.Containers;
using Assets.Source.DataControl.GameData;
using Assets.Source.Game.Components.Base;
using Assets.Source.Game.Race;
using Assets.Source.Vehicles.Base;
using Assets.Source.Vehicles.Components;

namespace Assets.Source.Vehicles.TrafficCars
{
    [RequireComponent(typeof(BoxCollider))]
    public class TrafficCar : CustomMono
    {
        #region Fields

        /// <summary>
        /// Static, so a listener subscribes once for all traffic cars; a raise carries no data
        /// about which car it came from.
        /// </summary>
        public static event onTrafficCar onHit;
        public static event onTrafficCar onAccident;

        //own driving speed in raw units (as GameDataContainer.tilesMoveSpeed)
        public float speed = 12f;
        //sideways speed while moving over to another lane
        public float changeLaneSpeed = 3f;
        //distance along the road from the player at which a hit car's collider comes back (for the disable triggers)
        public float clearDistance = 10f;

        /// <summary>
        /// Spawn point of the lane the car drives in or is moving to; a lane change swaps it, and
        /// its x is the target.
        /// </summary>
        private Transform _spawnPoint;
        private BaseSpawnPoint.DIRECTION _direction = BaseSpawnPoint.DIRECTION.FORWARD;
        private ChangeLaneTrigger _changeLaneTrigger;
        private bool _isChangingLane;
        private Vector3 _position;
        /// <summary>
        /// Player last touched; while it is set, the collider stays off and updateCollider watches
        /// the gap to it.
        /// </summary>
        private BasePlayerCar _hitPlayer;

        #endregion

        #region Unity callbacks

        public void Awake()
        {
            initializeCustomMono();
            initializeTrafficCar();
        }

        public void OnEnable()
        {
            _isChangingLane = false;
            _hitPlayer = null;
            // Does nothing before setSpawnReference has given a spawn point, so the FORWARD
            // default stays.
            initializeDirection();
        }

        public void Update()
        {
            if (RaceMaster.instance.IsGameOn)
            {
                updateLaneChange();
                updateDriving();
                updateCollider();
            }
        }

        public void OnTriggerEnter(Collider other)
        {
            if (other.tag == "PlayerVehicleTag")
            {
                BasePlayerCar player = other.GetComponent<BasePlayerCar>();

                if (player != null)
                {
                    hitPlayer(player);
                }
            }
        }

        #endregion

        #region TrafficCar - Main

        private void initializeTrafficCar()
        {
            cGameObject.tag = "TrafficCarTag";
            cGameObject.layer = (int)PhysicsLayer.TRAFFIC_CARS;
            // A trigger collider: contacts come through OnTriggerEnter, and cars do not push each
            // other or the player.
            cBoxCollider.isTrigger = true;

            _changeLaneTrigger = GetComponentInChildren<ChangeLaneTrigger>();

            if (_changeLaneTrigger == null)
            {
                Debug.LogError("Change lane trigger is null");
            }
        }

        public void setSpawnReference(Transform spawnPoint)
        {
            _spawnPoint = spawnPoint;
            initializeDirection();
        }

        //FORWARD drives with the player, BACK towards the player (turned round)
        private void initializeDirection()
        {
            if (_spawnPoint == null)
            {
                return;
            }

            _direction = _spawnPoint.GetComponent<BaseSpawnPoint>().direction;
            cTransform.rotation = Quaternion.Euler(0f, _direction == BaseSpawnPoint.DIRECTION.FORWARD ? 0f : 180f, 0f);
        }

        //own speed along the lane, less the road's motion (TilesMotor)
        private void updateDriving()
        {
            float ownSpeed = _direction == BaseSpawnPoint.DIRECTION.FORWARD ? speed : -speed;

            _position = cTransform.position;
            // Example: speed 12 and tilesMoveSpeed 20 move a FORWARD car by -8 per second in z and
            // a BACK car by -32.
            _position.z += (ownSpeed - GameDataContainer.instance.tilesMoveSpeed) * Time.deltaTime;

            if (_isChangingLane)
            {
                float step = changeLaneSpeed * Time.deltaTime;
                float distance = _spawnPoint.position.x - _position.x;

                // Snapping when the gap is at most one step keeps x from overshooting: a gap of
                // 0.04 with a step of 0.05 lands on the lane and ends the change.
                if (Mathf.Abs(distance) <= step)
                {
                    _position.x = _spawnPoint.position.x;
                    _isChangingLane = false;
                }
                else
                {
                    _position.x += distance > 0f ? step : -step;
                }
            }

            cTransform.position = _position;
        }

        private void updateLaneChange()
        {
            if (_isChangingLane || _spawnPoint == null || !isTrafficCarAhead())
            {
                return;
            }

            // If the neighbour picked runs the other way, nothing changes, and the check repeats
            // next frame while a car stays ahead.
            Transform nearSpawnPoint = TrafficMaster.instance.getRandomNearSpawnPoint(_spawnPoint);

            //only into a lane of the same direction
            if (nearSpawnPoint.GetComponent<BaseSpawnPoint>().direction == _direction)
            {
                _spawnPoint = nearSpawnPoint;
                _isChangingLane = true;
            }
        }

        //the object in the change lane trigger is another of the pooled traffic cars
        private bool isTrafficCarAhead()
        {
            string objectName = _changeLaneTrigger.ObjectNameInRange;

            // Empty means nothing is in range; the car's own name is excluded, and the name must
            // be found under the traffic container.
            return objectName != string.Empty && objectName != cGameObject.name &&
                   ContainerMaster.instance.trafficContainer.Find(objectName) != null;
        }

        //real speeds: raw x rawToRealSpeedMultiplier; an oncoming car's speed adds to the player's
        private void hitPlayer(BasePlayerCar player)
        {
            // Example: player 30 and car 12 give 18 when the car is FORWARD and 42 when it is
            // BACK.
            float rawDifference = _direction == BaseSpawnPoint.DIRECTION.FORWARD
                ? Mathf.Abs(player.RawDrivingSpeed - speed)
                : player.RawDrivingSpeed + speed;

            // The raw difference is scaled to real speed before the comparison; a value equal to
            // the allowed maximum still counts as a plain hit.
            if (rawDifference * GameDataContainer.instance.rawToRealSpeedMultiplier > GameDataContainer.instance.allowedMaximumOfSpeedDifference)
            {
                player.initializeHitAccident(rawDifference);
                sendAccident();
            }
            else
            {
                sendHit();
            }

            // The collider goes off after either outcome, so the car reports no new contact until
            // updateCollider turns it back on.
            cBoxCollider.enabled = false;
            _hitPlayer = player;
        }

        private void updateCollider()
        {
            // Only the z distance counts; a car staying within clearDistance of that player keeps
            // its collider off.
            if (_hitPlayer != null && Mathf.Abs(cTransform.position.z - _hitPlayer.cTransform.position.z) > clearDistance)
            {
                cBoxCollider.enabled = true;
                _hitPlayer = null;
            }
        }

        #endregion

        #region Messaging

        private void sendHit()
        {
            if (onHit != null)
            {
                onHit();
            }
            else
            {
                Debug.LogWarning("No listeners found for event 'onHit'");
            }
        }

        private void sendAccident()
        {
            if (onAccident != null)
            {
                onAccident();
            }
            else
            {
                Debug.LogWarning("No listeners found for event 'onAccident'");
            }
        }

        #endregion
    }
}
