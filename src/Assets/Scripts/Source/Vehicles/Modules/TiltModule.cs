/*
 * Tilts the car body from throttle and sideways motion, and plays the pitch animation of a gear
 * change. Forward tilt follows the inverted drive input, or during a gear change a value that
 * rises to 0.7 and falls back to 0 at 2 units per second, after which IsChangingGear is cleared.
 * Side tilt follows HorizontalVelocityDelta. Both are smoothed with SmoothDamp and written as
 * pitch and roll on the body transform while its yaw is kept.
 */
using Assets.Source.InputControl.Base;
using Assets.Source.Vehicles.Base;
using Assets.Source.Vehicles.Components;
using UnityEngine;

namespace Assets.Source.Vehicles.Modules
{
    public class TiltModule : IModule
    {
        BasePlayerCar _master;
        Controls _controls;

        float _tiltForward;
        float _tiltSide;
        public float _tiltFwAutoInput;
        public float _manualTiltFwInput;

        bool _hasTiltAutoReachedTop;
        bool _hasTiltAutoReachedBot;

        Vector3 _tiltEulers;
        Quaternion _tiltRotation;

        float _smoothTiltForward;
        float _smoothTiltFwVel;
        float _forwardTiltDelay = 2f;
        float _smoothTiltSide;
        float _smoothTiltSideVel;
        float _sideTiltDelay = 1f;

        public TiltModule (BasePlayerCar master, Controls controls)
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
            // The sign is flipped, so gas gives a negative pitch and braking a positive one.
            _manualTiltFwInput = master.carPhysics.forwardTiltAmount * controls.driveInput * -1f;

            _tiltForward = master.IsChangingGear ? _tiltFwAutoInput : _manualTiltFwInput;

            _tiltSide = master.carPhysics.sideTiltAmount * master.HorizontalVelocityDelta;

            // The smoothing time is Time.deltaTime times the delay, so the lag is only a frame or
            // two.
            _smoothTiltForward = Mathf.SmoothDamp(_smoothTiltForward, _tiltForward, ref _smoothTiltFwVel, Time.deltaTime * _forwardTiltDelay);
            _smoothTiltSide = Mathf.SmoothDamp(_smoothTiltSide, _tiltSide, ref _smoothTiltSideVel, Time.deltaTime * _sideTiltDelay);

            _tiltEulers.x = _smoothTiltForward;
            // Current yaw is read back so the yaw that HandlingModule sets is kept.
            _tiltEulers.y = master.carBody.vehicleBodyTransform.rotation.eulerAngles.y;
            _tiltEulers.z = _smoothTiltSide;
            _tiltRotation = Quaternion.Euler(_tiltEulers);

            master.carBody.vehicleBodyTransform.rotation = _tiltRotation;

            // The automatic value is advanced after the rotation has been applied, so the body
            // shows the previous frame's value.
            if (master.IsChangingGear)
            {
                if (!_hasTiltAutoReachedTop)
                {
                    _tiltFwAutoInput += Time.deltaTime * 2f;
                    // Going up from 0 at 2 per second reaches 0.7 in about 0.35 s, and the way
                    // down takes about as long.
                    if (_tiltFwAutoInput >= 0.7f)
                    {
                        _hasTiltAutoReachedBot = false;
                        _hasTiltAutoReachedTop = true;
                    }
                }
                // Not an else: in the frame the top is reached this branch also runs and takes the
                // same step back down.
                if (_hasTiltAutoReachedTop && !_hasTiltAutoReachedBot)
                {
                    _tiltFwAutoInput -= Time.deltaTime * 2f;
                    if (_tiltFwAutoInput <= 0f)
                    {
                        _hasTiltAutoReachedBot = true;
                        _hasTiltAutoReachedTop = false;

                        // Ends the gear change that GearboxModule.changeGear started, so
                        // SpeedModule accelerates again.
                        master.IsChangingGear = false;
                    }
                }
                _tiltFwAutoInput = Mathf.Clamp(_tiltFwAutoInput, 0, .75f);
            }
            else
            {
                // Resetting here makes the next gear change start its ramp from 0.
                _tiltFwAutoInput = 0;
            }
        }

        public void initializeModule ()
        {
            _tiltFwAutoInput = 0;
            _tiltEulers = Vector3.zero;
            _tiltRotation = Quaternion.identity;
        }
        #endregion Interface methods
    }
}
