/*
 * Marks a garage wheel option with an unlocked flag and price.
 */
using System;
using UnityEngine;

namespace Assets.Source.GarageSystem.Components
{
    [Serializable]
    public class GarageWheel : MonoBehaviour
    {
        [ShowOnly]
        public bool isUnlocked;
        [HideInInspector]
        public ushort price;
    }
}
