/*
 * Inspector-editable pairing of a garage paint prefab with its paint colour.
 */
using System;
using UnityEngine;

namespace Assets.Source.DataControl.CarsData.Components
{
    [Serializable]
    public class PaintObject
    {
        public GameObject garagePaintPrefab;
        public Color garagePaintColor;
    }
}
