/*
 * A serializable pair of left and right wheels, tagged as a front or rear axle.
 */
using System;
using UnityEngine;

namespace Assets.Source.Vehicles.Components
{
    [System.Serializable]
    public class Axle {

        public enum AXLE {FRONT, REAR}
        public AXLE axleType;

        public WheelObject leftWheel;
        public WheelObject rightWheel;
    }
}
