/*
 * Serializable data that describes a car to build: resource names for body, wheels and paint, plus
 * speed, handling and braking stats. The constructor and updateCreator set the same six fields;
 * updateCreator overwrites all of them on an existing instance. The stats are ushort, so each is
 * in the range 0 to 65535.
 */
using System;
using UnityEngine;

namespace Assets.Source.Vehicles.Components
{
    
    [Serializable]
    public class VehicleCreatorModule
    {
        [SerializeField]
        public string bodyResourceName;
        [SerializeField]
        public string wheelResourceName;
        [SerializeField]
        public string paintResourceName;
        [SerializeField]
        public ushort speed;
        [SerializeField]
        public ushort handling;
        [SerializeField]
        public ushort braking;

        public VehicleCreatorModule (
            string bodyResourceName,
            string wheelResourceName,
            string paintResourceName,
            ushort speed,
            ushort handling,
            ushort braking)
        {
            this.bodyResourceName = bodyResourceName;
            this.wheelResourceName = wheelResourceName;
            this.paintResourceName = paintResourceName;
            this.speed = speed;
            this.handling = handling;
            this.braking = braking;
        }

        /// <summary>
        /// Replaces every field at once; there is no partial update.
        /// </summary>
        public void updateCreator (
            string bodyResourceName,
            string wheelResourceName,
            string paintResourceName,
            ushort speed,
            ushort handling,
            ushort braking)
        {
            this.bodyResourceName = bodyResourceName;
            this.wheelResourceName = wheelResourceName;
            this.paintResourceName = paintResourceName;
            this.speed = speed;
            this.handling = handling;
            this.braking = braking;
        }
    }
}
