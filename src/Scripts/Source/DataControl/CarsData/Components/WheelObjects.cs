/*
 * Serializable holder for the garage wheel prefab a car uses.
 */
using System;
using Assets.Source.GarageSystem.Components;

namespace Assets.Source.DataControl.CarsData.Components
{
    [Serializable]
    public class WheelObjects
    {
        public GarageWheel garageWheelPrefab;
    }
}
