/*
 * Reads and writes the shared car, wheel and paint slots held by CarsResourcesContainer.instance,
 * indexed by byte slot numbers, and keeps its VehicleCreatorModule current. Each update method
 * changes one part of the creator (body name, wheel name, or the three specs) and passes the
 * creator's other current values back unchanged, so these calls can come in any order. The paint
 * name is carried over, but no method here changes it. The spec write methods change the car
 * slot's stored specs only, not the creator.
 */
using Assets.Source.DataControl.CarsData.Components;
using Assets.Source.DataControl.VehiclesData;
using Assets.Source.Vehicles.Components;
using UnityEngine;

namespace Assets.Source.GarageSystem
{
    public class GarageSynchronizer
    {
        #region READ SLOTS

        /// <summary>
        /// No range check: an index past the end of the slot array throws IndexOutOfRangeException.
        /// The same holds for every indexed method here.
        /// </summary>
        public CarSpecifications synchronizeCarSpecs(byte carIndex)
        {
            return CarsResourcesContainer.instance.carsDataSlots[carIndex].carSpecs;
        }

        public WheelSpecifications synchronizeWheels(byte wheelsIndex)
        {
            return CarsResourcesContainer.instance.wheelsDataSlots[wheelsIndex].wheelSpecs;
        }

        public PaintSpecifications synchronizePaints(byte paintIndex)
        {
            return CarsResourcesContainer.instance.paintDataSlots[paintIndex].paintSpecs;
        }

        #endregion

        #region VEHICLE CREATOR

        /// <summary>
        /// The object's name becomes the body resource name, which relies on GarageSpawner giving
        /// spawned objects their prefab's name.
        /// </summary>
        public void updateVehicleCreatorBodyResource(GameObject bodyObject)
        {
            VehicleCreatorModule creator = getVehicleCreator();

            creator.updateCreator(bodyObject.name, creator.wheelResourceName, creator.paintResourceName,
                                  creator.speed, creator.handling, creator.braking);
        }

        public void updateVehicleCreatorWheelResource(GameObject wheelObject)
        {
            VehicleCreatorModule creator = getVehicleCreator();

            creator.updateCreator(creator.bodyResourceName, wheelObject.name, creator.paintResourceName,
                                  creator.speed, creator.handling, creator.braking);
        }

        public void updateVehicleCreatorSpecsResources(ushort speed, ushort handling, ushort braking)
        {
            VehicleCreatorModule creator = getVehicleCreator();

            creator.updateCreator(creator.bodyResourceName, creator.wheelResourceName, creator.paintResourceName,
                                  speed, handling, braking);
        }

        VehicleCreatorModule getVehicleCreator()
        {
            // Created on first use with blank names and zero specs, so the update methods always
            // have a creator to read from.
            if (CarsResourcesContainer.instance.vehicleCreator == null)
            {
                CarsResourcesContainer.instance.vehicleCreator = new VehicleCreatorModule("", "", "", 0, 0, 0);
            }

            return CarsResourcesContainer.instance.vehicleCreator;
        }

        #endregion

        #region WRITE SLOTS

        /// <summary>
        /// Only the slot's stored spec changes; the creator keeps its old values until
        /// updateVehicleCreatorSpecsResources is called.
        /// </summary>
        public void writeSpeedToCarsSpecsSlot(byte carIndex, ushort value)
        {
            CarsResourcesContainer.instance.carsDataSlots[carIndex].carSpecs.speed = value;
        }

        public void writeHandlingToCarsSpecsSlot(byte carIndex, ushort value)
        {
            CarsResourcesContainer.instance.carsDataSlots[carIndex].carSpecs.handling = value;
        }

        public void writeBrakingToCarsSpecsSlot(byte carIndex, ushort value)
        {
            CarsResourcesContainer.instance.carsDataSlots[carIndex].carSpecs.braking = value;
        }

        #endregion
    }
}
