/*
 * A serializable entry that pairs a slot name with the wheel objects and their unlock flag and
 * price.
 */
using System;
using UnityEngine;

namespace Assets.Source.DataControl.CarsData.Components
{
    [Serializable]
    public class WheelDataSlot
    {
        public string slotName;
        [SerializeField]public WheelObjects wheelObject;
        [SerializeField]public WheelSpecifications wheelSpecs;
    }
}
