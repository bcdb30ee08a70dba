/*
 * Holds the car's displayed speed as an unsigned 16-bit whole number.
 */
using System;

namespace Assets.Source.Vehicles.Components
{
    [Serializable]
    public struct CarDashBoard
    {
        public ushort actualRealSpeed;
    }
}
