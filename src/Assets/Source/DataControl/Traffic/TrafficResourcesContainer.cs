using System.Collections.Generic;
using Assets.Source.DataControl.Base;
using Assets.Source.Vehicles.TrafficCars;
using UnityEngine;

namespace Assets.Source.DataControl.Traffic
{
    /// <summary>
    /// Helper class for storing all traffic cars prefabs in Unity editor 
    /// and return one at random when traffic controller demands.
    /// For more details fidn doc/wiki section 'Game'.
    /// </summary>
    public class TrafficResourcesContainer : BaseDataContainer
    {
        //references
        public static TrafficResourcesContainer instance;

        public List<TrafficCar> trafficCars = new List<TrafficCar>();

        //get random content directly from collection
        public TrafficCar getRandomTrafficCar()
        {
            // Count is cast to byte, so this works as intended only for up to 255 cars. With an
            // empty list Random.Range(0, 0) returns 0 and the indexer throws.
            byte length = (byte)trafficCars.Count;
            byte randomInt = (byte)Random.Range(0, length);
            return trafficCars[randomInt];
        }

        public override void initializeContainer()
        {
            instance = this;
        }
    }
}
