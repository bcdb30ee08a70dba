/*
 * Serializable value type holding a vehicle's mass and its forward and side tilt amounts.
 */
using System;

namespace Assets.Source.Vehicles.Components
{
    [Serializable]
    public struct CarPhysics
    {
        public float vehicleMass;
        public float forwardTiltAmount;
        public float sideTiltAmount;
    }
}
