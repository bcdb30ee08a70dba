using Assets.Source.DataControl.Base;
using UnityEngine;

namespace Assets.Source.DataControl.GamePreferences
{
    /// <summary>
    /// Placeholder for some else settings...
    /// </summary>
    public class GamePrefsContainer : BaseDataContainer
    {
        //references
        public static GamePrefsContainer instance;

        [Header("Tile spawn type")]
        //default false: tile is get away after triggerEnter; true: tile is get away after collision
        public bool useCollisionToTriggerTileSpawn = false;

        /// <summary>
        /// ushort fields hold values from 0 to 65535.
        /// </summary>
        [Header("Upgrades data")]
        //default is 5 for all upgrades
        public ushort upgradePercentage = 5;
        //start price of upgrade [!] Will change
        public ushort startUpgradePrice = 500;
        //amount added per upgrade
        public ushort upgradePriceStepIncrement = 2;

        [Header("IAP data")]
        //for showing prices on iap button
        public float addCashSmallPrice = 1.99f;
        public float addCashMediumPrice = 3.99f;
        public float addCashBigPrice = 9.99f;

        /// <summary>
        /// OvertakesTracker reads overtakeComboTimer as its combo window. highSpeedScoreIncrement
        /// is the per-second rate for both HighSpeedTracker and OppositeDirectionTracker.
        /// </summary>
        [Header("Score management")]
        //integer point multiplied by amount of combo - means every time combo +
        public int cutOvertakeScore = 200;
        //interval in which combo counter resets
        public float comboOvertakeTimer = 3.5f;
        //speed bouns is only achieved after this speed - special behaviour seen in agent
        public int requiredSpeedForBonus = 75;
        //speed bouns is only achieved after this speed - special behaviour seen in agent
        public int requiredSpeedOtherDirection = 60;
        //score increment after player drives above 40 seconds
        public int highSpeedScoreIncrement = 50;
        //shortcut to 'comboOvertakeTimer'
        public float overtakeComboTimer = 3f;

        //all ratio vars are constants

        //score amount (in point) to cash amount (in score) - gives 15 points for normal situation
        public float distanceCashRatio = 0.12f;

        //overtake score to cash score ratio - overtake 5 cars = 50 cash
        public float overtakeCashRatio = 10f;

        //above 40 mph to cash ratio - after X sec = X * this to money
        public float keepAboveCashRatio = 5f;

        //other side driving to cash ratio - near 100 points per X sec
        public float oppositeDirectionRatio = 8.4f;

        /// <summary>
        /// Tracker constructors copy values from this instance. It must therefore be set before any
        /// tracker is created, and later edits to these fields do not reach trackers that already
        /// exist.
        /// </summary>
        public override void initializeContainer()
        {
            instance = this;
        }
    }
}
