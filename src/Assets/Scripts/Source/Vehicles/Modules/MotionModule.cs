/*
 * Animates the wheels from the car's state each frame. Front and rear wheels both spin by
 * RawDrivingSpeed, and only front wheels also turn to WheelTurnAngle. Axles whose type is neither
 * FRONT nor REAR are left untouched. No setup is needed, so initializeModule is empty.
 */
using Assets.Source.InputControl.Base;
using Assets.Source.Vehicles.Base;
using Assets.Source.Vehicles.Components;

namespace Assets.Source.Vehicles.Modules
{
    public class MotionModule : IModule
    {
        BasePlayerCar _master;
        Controls _controls;

        public MotionModule (BasePlayerCar master, Controls controls)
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
            foreach (Axle axle in master.carWheels.axles)
            {
                // The two checks are independent ifs, so an axle reaches at most one branch
                // through its single type.
                if (axle.axleType == Axle.AXLE.FRONT)
                {
                    axle.leftWheel.spinWheel(master.RawDrivingSpeed);
                    axle.rightWheel.spinWheel(master.RawDrivingSpeed);

                    axle.leftWheel.turnWheel(master.WheelTurnAngle);
                    axle.rightWheel.turnWheel(master.WheelTurnAngle);
                }

                if (axle.axleType == Axle.AXLE.REAR)
                {
                    axle.leftWheel.spinWheel(master.RawDrivingSpeed);
                    axle.rightWheel.spinWheel(master.RawDrivingSpeed);
                }
            }
        }

        public void initializeModule () { }
        #endregion Interface methods
    }
}
