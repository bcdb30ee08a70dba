/*
 * A serializable entry that pairs a slot name with a car object and its editable specifications.
 */
using System;
using UnityEngine;

namespace Assets.Source.DataControl.CarsData.Components
{
    [Serializable]
    public class CarDataSlot
    {
        public string slotName;
        [SerializeField]public CarObject carObject;
        [SerializeField]public CarSpecifications carSpecs;
    }
}
