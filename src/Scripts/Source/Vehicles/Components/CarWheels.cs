/*
 * Serializable wheel setup: the car's axles and its wheel turn angle.
 */
using System;
using System.Collections.Generic;

namespace Assets.Source.Vehicles.Components
{
    [Serializable]
    public struct CarWheels
    {
        public List<Axle> axles;
        public float wheelTurnAngle;
    }
}
