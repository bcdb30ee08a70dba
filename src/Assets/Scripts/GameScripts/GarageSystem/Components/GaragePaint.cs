/*
 * Holds one garage paint option's colour, unlocked flag and price.
 */
using UnityEngine;

namespace Assets.Source.GarageSystem.Components
{
    public class GaragePaint : MonoBehaviour
    {
        public Color paintColor;
        [ShowOnly]
        public bool isUnlocked;
        [HideInInspector]
        public ushort price;
    }
}
