/*
 * Reports a tile to listeners of the static onTriggerEnter event once the player car reaches or
 * passes it. Start finds the owning BaseTile on rootGameObject, makes the box collider a trigger,
 * caches the race's player car and reads the detection mode from game preferences. When
 * UseCollider is set, only trigger entries by objects tagged "PlayerVehicleTag" report the tile.
 * Otherwise Update compares world z positions every frame. TilesMaster handles the event by
 * recycling the reported tile.
 */
using System;
using Assets.Source.Game.Race;
using Assets.Source.TileControl.Base;
using Assets.Source.Utilities;
using Assets.Source.Vehicles.Base;
using UnityEngine;

namespace Assets.Source.TileControl.Components
{
    [RequireComponent(typeof(BoxCollider))]
    public class TilesTrigger : CustomMono
    {
        public GameObject rootGameObject;
        private BaseTile tile;
        public Vector3 _playerPosition;
        public Vector3 _tilePosition;
        public BasePlayerCar _playerCarRef;
        public bool _wasTriggered;
        public bool _hasPlayerPassed;
        public bool UseCollider;

        public Vector3 _tempPosition = Vector3.zero;

        /// <summary>
        /// Static, so it is shared by every trigger instance, and listeners receive the BaseTile
        /// rather than the trigger.
        /// </summary>
        public static event onTrigger onTriggerEnter;


        public void Awake()
        {
            initializeCustomMono();
        }

        public void Start()
        {
            initializeTile();
        }

        public void Update()
        {
            if (!UseCollider)
                monitorPosition();
        }

        public void OnTriggerEnter(Collider vehicleCollider)
        {
            if (UseCollider)
                reactOnVehicle(vehicleCollider);
        }
        private void monitorPosition()
        {
            _playerPosition = _playerCarRef.cTransform.position;
            _tilePosition = cTransform.position;

            // The car counts as past once its z exceeds the tile's z by more than 0.0001. For
            // example, car z 5.0 and tile z 4.9 gives 0.1, so the tile is reported. The report
            // repeats on each frame while this holds.
            _hasPlayerPassed = (_playerPosition.z - _tilePosition.z) > .0001f;
            if (_hasPlayerPassed)
            {
                reportToMaster(tile);
            }
        }
        public void resetTileTrigger()
        {
            _wasTriggered = false;
        }
        private void initializeTile()
        {
            if (rootGameObject == null)
                Debug.LogError("Root Game Object is null");

            // This must resolve before any report, because reportToMaster passes this reference
            // on.
            tile = rootGameObject.GetComponent<BaseTile>();
            cBoxCollider.isTrigger = true;
            // monitorPosition reads this every frame, so RaceMaster.instance and its player car
            // must exist before this Start runs.
            _playerCarRef = RaceMaster.instance.playerCarReference;

            // The mode is read once here and replaces any UseCollider value set in the inspector.
            UseCollider = DataControl.GamePreferences.GamePrefsContainer.instance.useCollisionToTriggerTileSpawn;
        }
        private void reactOnVehicle(Collider vehicleCollider)
        {
            if (vehicleCollider.gameObject.tag == "PlayerVehicleTag")
                reportToMaster(tile);
        }
        private void reportToMaster(BaseTile tile)
        {
            // With no subscribers, the report is only logged as a warning and nothing else
            // happens.
            if (onTriggerEnter != null)
                onTriggerEnter(tile);
            else
                Debug.LogWarning("No listeners found for event 'onTriggerEnter'");
        }

        private void disableAndRelocate()
        {
            if (rootGameObject.activeSelf)
                rootGameObject.SetActive(false);
        }
    }
}
