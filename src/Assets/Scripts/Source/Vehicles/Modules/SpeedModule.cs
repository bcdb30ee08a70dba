/*
 * Drives the car's raw speed from the throttle input. initializeModule reads the limits and turns
 * the speed and braking stats into multipliers. Each update applies gas or brake, lets the car
 * coast down when no gas is given, and then clamps speed between the minimum and
 * MaximalRawCarSpeed. Acceleration is scaled by the ratio of CurrentRawGear, so GearRatios must be
 * assigned (GearboxModule.initializeModule) before the first update. Acceleration and braking are
 * skipped while IsChangingGear is set, though coasting still applies.
 */
using Assets.Source.DataControl.GameData;
using Assets.Source.InputControl.Base;
using Assets.Source.Vehicles.Base;
using Assets.Source.Vehicles.Components;
using TrafficRacerUtility;
using UnityEngine;

namespace Assets.Source.Vehicles.Modules
{
    public class SpeedModule : IModule
    {
        BasePlayerCar _master;
        Controls _controls;

        float _minRawSpeed;
        float _speedMinTargetVal, _speedMaxTargetVal;
        float _speedUpgradeContrVal;
        float _brakingMinTargetVal, _brakingMaxTargetVal;
        float _brakingUpgradeContrVal;
        float _brakingTweakVal;

        float _minUpgradeVal;
        float _maxUpgradeVal = 100f;
        float _dropSpeedIntensity;

        public SpeedModule (BasePlayerCar master, Controls controls)
        {
            this.master = master;
            this.controls = controls;
        }

        public BasePlayerCar master
        {
            get { return _master; }
            set { _master = value; }
        }

        public Controls controls
        {
            get { return _controls; }
            set { _controls = value; }
        }

        #region Interface methods
        public void updateModule (Controls controls)
        {
            updateAccelBrake(controls);
            updateDropSpeed();
            restrictCurrentSpeed();
        }

        public void initializeModule ()
        {
            _minRawSpeed = GameDataContainer.instance.minimalRawSpeed;

            // Must be set before GearboxModule.initializeModule, which divides this value into
            // gear shares.
            master.MaximalRawCarSpeed = master.carSpecs.speedLimitVal;

            _speedMinTargetVal = GameDataContainer.instance.minSpeedMappedApplyVal;
            _speedMaxTargetVal = GameDataContainer.instance.maxSpeedMappedApplyVal;
            // The speed multiplier is taken from MaximalRawCarSpeed over the 0 to 100 upgrade
            // range, not from a separate speed stat.
            _speedUpgradeContrVal = UtilityMethods.getMappedValue(
                master.MaximalRawCarSpeed, _minUpgradeVal, _maxUpgradeVal, _speedMinTargetVal, _speedMaxTargetVal);

            _dropSpeedIntensity = GameDataContainer.instance.dropSpeedIntensity;

            // Set minimal car speed at start
            master.RawDrivingSpeed = _minRawSpeed;

            master.CurrentBrakingVal = master.carSpecs.braking;

            _brakingMinTargetVal = GameDataContainer.instance.minBrakingMappedApplyVal;
            _brakingMaxTargetVal = GameDataContainer.instance.maxBrakingMappedApplyVal;
            _brakingUpgradeContrVal = UtilityMethods.getMappedValue(
                master.CurrentBrakingVal, _minUpgradeVal, _maxUpgradeVal, _brakingMinTargetVal, _brakingMaxTargetVal);

            _brakingTweakVal = GameDataContainer.instance.brakingAmplifierValue;
        }
        #endregion Interface methods

        /// <summary>
        /// Raw speed 50 with a multiplier of 2 gives a real speed of 100.
        /// </summary>
        public float getRealDrivingSpeed ()
        {
            return (master.RawDrivingSpeed * GameDataContainer.instance.rawToRealSpeedMultiplier);
        }

        void updateAccelBrake (Controls control)
        {
            // Check the acceleration / brake condition
            master.IsBraking = control.driveInput < 0f ? true : false;
            master.IsGivingGas = control.driveInput > 0f ? true : false;

            // Get current gear ratio
            float gr = master.GearRatios[master.CurrentRawGear];

            // Accelerate the car while checking
            if (!master.IsChangingGear)
            {
                if (!master.IsBraking)
                {
                    // Input 1, ratio 2, speed multiplier 5 and a 0.02 s frame add 0.2 raw speed.
                    master.RawDrivingSpeed += control.driveInput * gr * _speedUpgradeContrVal * Time.deltaTime;
                }
                else
                {
                    // Abs turns the negative brake input into a positive amount that is
                    // subtracted.
                    master.RawDrivingSpeed -= Mathf.Abs(control.driveInput) * _brakingUpgradeContrVal * _brakingTweakVal * Time.deltaTime;
                }
            }
        }

        void restrictCurrentSpeed ()
        {
            // Check if car is running below speed that is possible
            if (master.RawDrivingSpeed < _minRawSpeed)
            {
                master.RawDrivingSpeed = _minRawSpeed;
            }

            // Check if car is running above maximal raw speed it can reach
            if (master.RawDrivingSpeed > master.MaximalRawCarSpeed)
            {
                master.RawDrivingSpeed = master.MaximalRawCarSpeed;
            }
        }

        void updateDropSpeed ()
        {
            // Coasting also applies while braking, since IsGivingGas is false then.
            if (!master.IsGivingGas)
            {
                master.RawDrivingSpeed -= Time.deltaTime * _dropSpeedIntensity;
            }
        }
    }
}
