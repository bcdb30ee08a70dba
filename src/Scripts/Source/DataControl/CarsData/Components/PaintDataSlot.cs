/*
 * A serializable entry that pairs a slot name with a paint object and its unlock flag and price.
 */
using System;
using UnityEngine;

namespace Assets.Source.DataControl.CarsData.Components
{
    [Serializable]
    public class PaintDataSlot
    {
        public string slotName;
        [SerializeField]public PaintObject paintObject;
        [SerializeField]public PaintSpecifications paintSpecs;
    }
}
