using Assets.Source.DataControl.Base;
using Assets.Source.TileControl.Base;
using TrafficRacerUtility;
using UnityEngine;

namespace Assets.Source.DataControl.GameData
{
    /// <summary>
    /// Data configuration container for race.
    /// Contains settings for tile data, player carData, game logic.
    /// For more details fidn doc/wiki section 'Game'.
    /// </summary>
    public class GameDataContainer : BaseDataContainer
    {
        public enum GAME_TYPE
        {
            ONE_WAY,  //single side game mode
            TWO_WAYS  //game mode with oncoming traffic
        }

        public enum WORLD_TYPE
        {
            WORLD_A,
            WORLD_B,
            WORLD_C
        }

        /// <summary>
        /// Spawn points and OppositeDirectionTrigger read this in Start. A change made after their
        /// Start has no effect on objects that already exist.
        /// </summary>
        public GAME_TYPE GameType
        {
            get { return gameType; }
            set { gameType = value; }
        }

        //references
        public static GameDataContainer instance;

        [Header("Game type")]
        //The type of game chosen by the player at start [!] dropdown menu at Unity editor
        public GAME_TYPE gameType;

        [Header("Gearbox values")]
        //the array of gear values from 1st to 9th [!] default values
        public float[] gearsRatios;
        //link to tile arrays to fetch from different with different city themes
        public BaseTile[] tilesWorldA_Prefabs;
        public BaseTile[] tilesWorldB_Prefabs;
        public BaseTile[] tilesWorldC_Prefabs;
        public WORLD_TYPE worldType;

        //player car
        [Header("Player car spawn data")]
        public float wheelTurnAngle = 20;
        public float vehicleMass = 1000;
        public float yAxisSpawnOffset = 0.075f;
        /// <summary>
        /// Range only limits the inspector slider. Values assigned from code are not clamped.
        /// </summary>
        [Range(0.1f, 1.0f)]
        //constant defines how much car will be tilted if player goes forward/back [!] default value set from Unity engine
        public float forwardTiltAmount = 0.4f;
        [Range(0.1f, 30f)]
        //constant defines how much car will be tilted if player turning left/right
        public float sideTiltAmount = 10f;

        //speed
        [Header("Speed control")]
        //constant defines minimal allowed driving speed in both directions
        [ShowOnly] public float minimalRawSpeed = 10f;
        public float tilesMoveSpeed = 10f;
        //constant multiplier to change raw speed to some format needed by mechanics (eg. to km/h or prettier values before displayed)
        public float rawToRealSpeedMultiplier = 2.2f;
        //constant speed of wheel rotating [!] higher than accelerating speed
        public float wheelRotationMultiplier = 150f;
        //constant defines minimum mapped accelerating speed used as lower limit
        public float minSpeedMappedApplyVal = 10f;
        //constant defines maximum mapped accelerating speed used as higher limit
        public float maxSpeedMappedApplyVal = 20f;
        //constant defines measuring unit [!] recommended pick between (0.0f; 1.0f)
        public float dropSpeedIntensity = 0.1f;

        //handling
        [Header("Handling control")]
        //constant defines translating speed of player vehicle (corner)
        public float translateSpeed = 0.4f;
        //constant defines same for handling
        public float minHandlingMappedApplyVal = 1.0f;
        //constant defines mas for handling
        public float maxHandlingMappedApplyVal = 2.0f;
        //constant defines degree to which vehicle model rotates around own center
        public float steerBodyTurnAngle = 5f;

        //braking
        [Header("Braking control")]
        //constant defines same for braking
        public float minBrakingMappedApplyVal = 0.5f;
        //constant defines same for braking
        public float maxBrakingMappedApplyVal = 1.5f;
        //constant defines brake force, that amplifies influence on deceleration
        public float brakingAmplifierValue = 1.0f;

        //tile
        [Header("Tile control")]
        //max size of tile pool
        public byte tilesPoolSize = 3;

        //traffic cars
        [Header("Traffic Cars settings")]
        //constant sets delay before cars are spawned and go to the lane
        public float spawnDelayTimer = 3f;
        //constant defines initial speed while spawning traffic car
        public float startSpawnSpeed = 50f;
        //pool size of traffic cars at the same time
        public int trafficPoolSize = 50;

        //accident
        [Header("Accident conditions")]
        //constant defines maximum difference between speed of two cars making them to get crash
        public float allowedMaximumOfSpeedDifference = 10f;

        /// <summary>
        /// Sets the static instance that spawn points, triggers and getTile callers read.
        /// DataMaster.Awake calls this, so any Start that reads GameDataContainer.instance depends
        /// on that Awake having run first.
        /// </summary>
        public override void initializeContainer()
        {
            instance = this;
        }

        //return random tile to spawn from proper array by world type
        public BaseTile getTile()
        {
            // Only the array for the current worldType is used. Changing worldType mid-race
            // switches the tile set for the next spawned tile.
            switch (worldType)
            {
                case WORLD_TYPE.WORLD_A:
                    // Random.Range with int arguments excludes the upper bound, so the index is
                    // always in [0, Length). Each world array needs at least one prefab, or the
                    // indexer throws.
                    return tilesWorldA_Prefabs[Random.Range(0, tilesWorldA_Prefabs.Length)];
                case WORLD_TYPE.WORLD_B:
                    return tilesWorldB_Prefabs[Random.Range(0, tilesWorldB_Prefabs.Length)];
                case WORLD_TYPE.WORLD_C:
                    return tilesWorldC_Prefabs[Random.Range(0, tilesWorldC_Prefabs.Length)];
                default:
                    // Reached only when worldType holds a value outside the three named members,
                    // for example an int cast into the enum.
                    return null;
            }
        }
    }
}
