/*
 * Serializable bundle of a car's body transform, mesh renderer and paint colour.
 */
using System;
using UnityEngine;

namespace Assets.Source.Vehicles.Components
{
    [Serializable]
    public struct CarBody
    {
        public Transform vehicleBodyTransform;
        public MeshRenderer vehicleMesh;
        public Color paintColor;
    }
}
