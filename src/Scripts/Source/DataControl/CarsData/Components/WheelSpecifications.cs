/*
 * Holds the unlock state and price of one wheel set, in the same shape as the paint
 * specifications. The constructor copies both values into the struct.
 */
using System;

namespace Assets.Source.DataControl.CarsData.Components
{
    [Serializable]
    public struct WheelSpecifications
    {
        public bool isUnlocked;
        public ushort price;

        public WheelSpecifications(bool isUnlocked, ushort price)
        {
            this.isUnlocked = isUnlocked;

            if (price < 0)
            {
                this.price = 0;
            }
            else
            {
                this.price = price;
            }
        }
    }
}
