/*
 * Handles steering: slides the car sideways in world space and yaws it toward the steer direction.
 * initializeModule turns the car's handling stat into a multiplier and reads the tweak and
 * body-turn values from GameDataContainer. Each update then steers first, storing SteerValue on
 * the car, and turns the body from that same value.
 */
using Assets.Source.DataControl.GameData;
using Assets.Source.InputControl.Base;
using Assets.Source.Vehicles.Base;
using Assets.Source.Vehicles.Components;
using TrafficRacerUtility;
using UnityEngine;

namespace Assets.Source.Vehicles.Modules
{
    public class HandlingModule : IModule
    {
        BasePlayerCar _master;
        Controls _controls;

        float _handlingMinTargetVal, _handlingMaxTargetVal;
        float _handlingUpgradeContrVal;
        float _handlingTweakVal;

        float _minUpgradeVal;
        /// <summary>
        /// _minUpgradeVal is left at 0, so the stat is read as a value from 0 to 100.
        /// </summary>
        float _maxUpgradeVal = 100f;

        float _turnAngle, _turnDegreesApplied;

        Vector3 _steerVector = Vector3.zero;
        Vector3 _turnEulers = Vector3.zero;
        Quaternion _turnRotation = Quaternion.identity;

        public HandlingModule (BasePlayerCar master, Controls controls)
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
            steer(controls);
            turnBodyOnSteer();
        }


        public void initializeModule ()
        {
            master.CurrentHandlingVal = master.carSpecs.handling;

            _handlingMinTargetVal = GameDataContainer.instance.minHandlingMappedApplyVal;
            _handlingMaxTargetVal = GameDataContainer.instance.maxHandlingMappedApplyVal;
            // The handling stat is passed to getMappedValue together with the 0 to 100 upgrade
            // range and the configured minimum and maximum apply values.
            _handlingUpgradeContrVal = UtilityMethods.getMappedValue(
                master.CurrentHandlingVal, _minUpgradeVal, _maxUpgradeVal, _handlingMinTargetVal, _handlingMaxTargetVal);

            _handlingTweakVal = GameDataContainer.instance.translateSpeed;

            _turnAngle = GameDataContainer.instance.steerBodyTurnAngle;
        }
        #endregion Interface methods

        void steer (Controls controls)
        {
            master.SteerValue = controls.steerInput;

            // Multiplying by Time.deltaTime gives a speed per second rather than per frame. Full
            // right input moves the car handling multiplier times tweak units per second along +X.
            _steerVector.x = master.SteerValue * _handlingUpgradeContrVal * _handlingTweakVal * Time.deltaTime;
            // Space.World keeps the sideways move on the world X axis whatever the car's current
            // yaw.
            master.cTransform.Translate(_steerVector, Space.World);
        }

        void turnBodyOnSteer ()
        {
            // Steer 0.5 with a 20 degree turn angle gives 10 degrees of yaw.
            _turnDegreesApplied = master.SteerValue * _turnAngle;

            _turnEulers.x = 0;
            // After a bumper hit the yaw is forced to 0, so the car faces straight ahead.
            _turnEulers.y = master.WasBumperHit ? 0 : _turnDegreesApplied;
            _turnEulers.z = 0;
            _turnRotation = Quaternion.Euler(_turnEulers);

            // Assigns an absolute rotation, replacing any pitch or roll on cTransform.
            master.cTransform.rotation = _turnRotation;
        }
    }
}
