/*
 * Per-car stats, unlock flag and price, with each stat kept between its default value and its
 * limit value. Only the constructor clamps. The fields are public, so code can set them outside
 * that range directly.
 */
using System;
using UnityEngine;

namespace Assets.Source.DataControl.CarsData.Components
{
    [Serializable]
    public struct CarSpecifications
    {
        public ushort speed;
        public ushort handling;
        public ushort braking;
        public bool isUnlocked;

        public ushort price;

        public ushort speedDefaultVal;
        public ushort speedLimitVal;

        public ushort handlingDefaultVal;
        public ushort handlingLimitVal;

        public ushort brakingDefaultVal;
        public ushort brakingLimitVal;

        public CarSpecifications(
            ushort speedDefaultVal, ushort speedLimitVal, ushort speed,
            ushort handlingDefaultVal, ushort handlingLimitVal, ushort handling,
            ushort brakingDefaultVal, ushort brakingLimitVal, ushort braking,
            bool isUnlocked, ushort price)
        {
            this.speedLimitVal = speedLimitVal;
            this.handlingLimitVal = handlingLimitVal;
            this.brakingLimitVal = brakingLimitVal;

            this.speedDefaultVal = speedDefaultVal;
            this.handlingDefaultVal = handlingDefaultVal;
            this.brakingDefaultVal = brakingDefaultVal;

            // The limit is checked first. With default 100 and limit 200, a speed of 250 becomes
            // 200, 50 becomes 100 and 150 is kept. If the default exceeds the limit, any value
            // above the limit gets the limit: default 200, limit 100 and speed 150 give 100.
            if (speed > speedLimitVal)
            {
                this.speed = speedLimitVal;
            }
            else if (speed < speedDefaultVal)
            {
                this.speed = speedDefaultVal;
            }
            else
            {
                this.speed = speed;
            }

            // Handling and braking are clamped the same way as speed, each against its own bounds.
            if (handling > handlingLimitVal)
            {
                this.handling = handlingLimitVal;
            }
            else if (handling < handlingDefaultVal)
            {
                this.handling = handlingDefaultVal;
            }
            else
            {
                this.handling = handling;
            }

            if (braking > brakingLimitVal)
            {
                this.braking = brakingLimitVal;
            }
            else if (braking < brakingDefaultVal)
            {
                this.braking = brakingDefaultVal;
            }
            else
            {
                this.braking = braking;
            }

            if (price < 0)
            {
                this.price = 0;
            }
            else
            {
                this.price = price;
            }

            this.isUnlocked = isUnlocked;
        }
    }
}
