/*
 * Holds the unlock state and price of one paint. The constructor copies both values, and because
 * price is a ushort it holds values from 0 to 65535.
 */
using System;

namespace Assets.Source.DataControl.CarsData.Components
{
    [Serializable]
    public struct PaintSpecifications
    {
        public bool isUnlocked;
        public ushort price;

        public PaintSpecifications(bool isUnlocked, ushort price)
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
