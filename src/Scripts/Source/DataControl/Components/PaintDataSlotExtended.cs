/*
 * Stores a paint colour as separate red, green, blue and alpha floats plus an unlock flag. The
 * constructor copies all five values as given, with no range checks.
 */
using System;

namespace Assets.Source.DataControl.Components
{
    [Serializable]
    public struct PaintDataSlotExtended
    {
        public float red;
        public float green;
        public float blue;
        public float alpha;

        public bool isUlocked;

        public PaintDataSlotExtended(float red, float green, float blue, float alpha, bool isUlocked)
        {
            this.red = red;
            this.green = green;
            this.blue = blue;
            this.alpha = alpha;

            this.isUlocked = isUlocked;
        }
    }
}
