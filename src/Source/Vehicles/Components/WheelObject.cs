/*
 * Wheel component that spins the wheel mesh about its local X axis and steers it through a
 * separate root transform. Spin is scaled by frame time and by wheelRotationMultiplier from
 * GameDataContainer, which is read on every call. Steering sets an absolute rotation on the root.
 */
using Assets.Source.DataControl.GameData;
using Assets.Source.Utilities;
using UnityEngine;

namespace Assets.Source.Vehicles.Components
{
    public class WheelObject : CustomMono
    {
        public Transform rootTransform;

        public bool inverseSpinDirection;

        float _time, _finalRotationValue;
        float _multiplier;

        Vector3 wheelRotation = Vector3.zero;
        Vector3 wheelTurn = Vector3.zero;

        public void Awake ()
        {
            initializeCustomMono();
        }

        public void Start ()
        {
            initializeWheel();
        }

        public void setRootTransform (Transform root)
        {
            this.rootTransform = root;
        }

        void initializeWheel ()
        {
            // A missing root only logs an error; turnWheel needs it assigned.
            if (rootTransform == null)
            {
                Debug.LogError("Root transform is null");
            }
        }

        public void spinWheel (float rotationSpeed)
        {
            _multiplier = GameDataContainer.instance.wheelRotationMultiplier;
            _time = Time.deltaTime;
            // Speed 30, a 0.02 s frame and multiplier 10 give a 6 degree turn this frame.
            _finalRotationValue = rotationSpeed * _time * _multiplier;

            // Negative by default; inverseSpinDirection flips the sign for wheels mirrored on the
            // other side.
            wheelRotation.x = inverseSpinDirection ? _finalRotationValue : -_finalRotationValue;
            cTransform.Rotate(wheelRotation, Space.Self);
        }

        public void turnWheel (float turnAmount)
        {
            _time = Time.deltaTime;
            wheelTurn.y = turnAmount;
            // wheelTurn.x is never set and stays 0; z is copied from the root so roll is kept, and
            // y becomes the steer angle. The angle is absolute and is not scaled by frame time.
            wheelTurn.z = rootTransform.rotation.eulerAngles.z;

            rootTransform.rotation = Quaternion.Euler(wheelTurn);
        }
    }
}
