/*
 * Works out at which speeds the car moves up a gear and picks the current gear from the dashboard
 * speed each frame. initializeModule copies the gear ratios onto the car, splits
 * MaximalRawCarSpeed into steps that grow by one share per gear, and turns them into cumulative
 * real-speed thresholds. updateCurrentGear compares the car's real speed against those thresholds
 * and writes CurrentRealGear (1-based) and CurrentRawGear (0-based). MaximalRawCarSpeed must
 * already be set when initializeModule runs, as SpeedModule.initializeModule does. changeGear only
 * raises IsChangingGear; TiltModule lowers it again.
 */
using Assets.Source.DataControl.GameData;
using Assets.Source.InputControl.Base;
using Assets.Source.Vehicles.Base;
using Assets.Source.Vehicles.Components;
using System.Collections;
using UnityEngine;

namespace Assets.Source.Vehicles.Modules
{
    public class GearboxModule : IModule
    {
        BasePlayerCar _master;
        Controls _controls;

        public float[] _gearRatios;
        public float[] _changeGearRawSpeedValues;
        /// <summary>
        /// Upper real-speed bound of each gear, cumulative, so the last entry is MaximalRawCarSpeed
        /// times rawToRealSpeedMultiplier.
        /// </summary>
        float[] _changeGearRealSpeedValues;
        float _gearFraction;

        public GearboxModule (BasePlayerCar master, Controls controls)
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

        public float[] ChangeGearRealSpeedValues
        {
            get { return _changeGearRealSpeedValues; }
            private set { _changeGearRealSpeedValues = value; }
        }

        #region Interface methods

        /// <summary>
        /// The controls argument is not used; gear depends only on speed.
        /// </summary>
        public void updateModule (Controls controls)
        {
            updateCurrentGear();
        }

        public void initializeModule ()
        {
            master.IsChangingGear = false;

            byte i;
            float rawToReal = GameDataContainer.instance.rawToRealSpeedMultiplier;

            master.GearRatios = GameDataContainer.instance.gearsRatios;
            byte gearAmounts = (byte)master.GearRatios.Length;

            _gearFraction = getGearFraction(master.GearRatios);

            _changeGearRawSpeedValues = new float[gearAmounts];
            _changeGearRealSpeedValues = new float[gearAmounts];

            for (i = 0; i < gearAmounts; i++)
            {
                // Gear i gets i+1 shares. With 4 gears and max raw speed 100 the share is 10,
                // giving raw steps 10, 20, 30, 40, which add up to 100.
                _changeGearRawSpeedValues[i] = _gearFraction * (i + 1);

                if (i == 0)
                {
                    _changeGearRealSpeedValues[i] = _changeGearRawSpeedValues[i] * rawToReal;
                }
                else
                {
                    // Each bound adds to the previous one. With the steps above and a multiplier
                    // of 2 the bounds are 20, 60, 120, 200.
                    _changeGearRealSpeedValues[i] = _changeGearRawSpeedValues[i] * rawToReal + _changeGearRealSpeedValues[i - 1];
                }
            }
        }
        #endregion Interface methods

        void updateCurrentGear ()
        {
            byte gearAmounts = (byte)master.GearRatios.Length;
            byte i;

            float actualSpeed = master.carDashboard.actualRealSpeed;

            for (i = 0; i < gearAmounts; i++)
            {
                if (i > 0)
                {
                    // Both comparisons are strict, so a speed exactly on a bound, or above the
                    // last bound, matches no gear and the previous gear is kept. With bounds 20,
                    // 60, 120, 200, a speed of 75 gives real gear 3 and raw gear 2.
                    if (actualSpeed > _changeGearRealSpeedValues[i - 1] && actualSpeed < _changeGearRealSpeedValues[i])
                    {
                        master.CurrentRealGear = (byte)(i + 1);
                        master.CurrentRawGear = i;
                    }
                }
                else if (actualSpeed < _changeGearRealSpeedValues[i])
                {
                    master.CurrentRealGear = (byte)(i + 1);
                    master.CurrentRawGear = i;
                }
            }
        }

        float getGearFraction (float[] gearRatios)
        {
            byte gearRatiosLength = (byte)gearRatios.Length;
            byte i;
            byte multiplySumAmount = 0;

            // Sums 1 to n, i.e. n(n+1)/2; 4 gears give 10.
            for (i = 1; i < gearRatiosLength + 1; i++)
            {
                multiplySumAmount += i;
            }

            return ((float)master.MaximalRawCarSpeed) / multiplySumAmount;
        }

        /// <summary>
        /// Coroutine that raises the flag and yields once; TiltModule clears the flag when its tilt
        /// animation ends.
        /// </summary>
        public IEnumerator changeGear ()
        {
            master.IsChangingGear = true;

            yield return null;
        }
    }
}
