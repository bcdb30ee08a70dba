/*
 * A snapshot of car, wheel and paint specifications taken from the editable slot arrays, stored
 * together with a vehicle creator module. The constructor copies each slot's specs into private
 * arrays. The recreate methods later write those copies back into slot arrays by index, which
 * returns the slots to the captured values. Because the specs are structs, later edits to the
 * slots do not change the snapshot.
 */
using System;
using Assets.Source.DataControl.CarsData.Components;
using Assets.Source.Vehicles.Components;

namespace Assets.Source.DataControl.Components
{
    [Serializable]
    public class CarsDataObject
    {
        public VehicleCreatorModule vehicleCreationModule;
        CarSpecifications[] carsSpecifications;
        WheelSpecifications[] wheelsSpecifications;
        PaintSpecifications[] paintsSpecification;

        //the default car specs is always the same type as the scriptable object, array by array
        //because we need to implement the case when we will just delete some of the values
        public CarsDataObject(CarDataSlot[] carsDataSlots, WheelDataSlot[] wheelsDataSlots,
            PaintDataSlot[] paintsDataSlots, VehicleCreatorModule vehicleCreationModule)
        {
            // Every slot array must be non-null and hold no null elements, because the constructor
            // reads each element's specs field.
            carsSpecifications = createCarsSpecifications(carsDataSlots);
            wheelsSpecifications = createWheelsSpecifications(wheelsDataSlots);
            paintsSpecification = createPaintsSpecifications(paintsDataSlots);
            this.vehicleCreationModule = vehicleCreationModule;
        }

        private CarSpecifications[] createCarsSpecifications(CarDataSlot[] carsDataSlots)
        {
            int length = carsDataSlots.Length;

            var container = new CarSpecifications[length];

            for (int i = 0; i < length; i++)
            {
                // Building each entry through the CarSpecifications constructor, rather than
                // copying the struct, clamps every stat into its default-to-limit range. An
                // out-of-range value stored in a slot is therefore corrected in the snapshot.
                container[i] = new CarSpecifications(carsDataSlots[i].carSpecs.speedDefaultVal,
                    carsDataSlots[i].carSpecs.speedLimitVal, carsDataSlots[i].carSpecs.speed,
                    carsDataSlots[i].carSpecs.handlingDefaultVal,
                    carsDataSlots[i].carSpecs.handlingLimitVal, carsDataSlots[i].carSpecs.handling,
                    carsDataSlots[i].carSpecs.brakingDefaultVal,
                    carsDataSlots[i].carSpecs.brakingLimitVal, carsDataSlots[i].carSpecs.braking,
                    carsDataSlots[i].carSpecs.isUnlocked, carsDataSlots[i].carSpecs.price);
            }

            return container;
        }

        public void recreateCarsDataSlots(ref CarDataSlot[] carsDataSlotsRef)
        {
            // Writes only as far as the shorter of the two arrays. With 5 stored specs and 3
            // slots, slots 0 to 2 are overwritten. With 3 specs and 5 slots, slots 3 and 4 keep
            // their current specs.
            for (byte i = 0; i < carsSpecifications.Length && i < carsDataSlotsRef.Length; i++)
            {
                carsDataSlotsRef[i].carSpecs = carsSpecifications[i];
            }
        }

        private WheelSpecifications[] createWheelsSpecifications(WheelDataSlot[] wheelsDataSlots)
        {
            int length = wheelsDataSlots.Length;

            var container = new WheelSpecifications[length];

            for (int i = 0; i < length; i++)
            {
                container[i] = new WheelSpecifications(wheelsDataSlots[i].wheelSpecs.isUnlocked,
                    wheelsDataSlots[i].wheelSpecs.price);
            }

            return container;
        }

        public void recreateWheelsDataSlots(ref WheelDataSlot[] wheelsDataSlotsRef)
        {
            for (byte i = 0; i < wheelsDataSlotsRef.Length && i < wheelsSpecifications.Length; i++)
            {
                // Each slot is a class instance, so assigning its specs changes the slot object
                // held in the caller's array.
                wheelsDataSlotsRef[i].wheelSpecs = wheelsSpecifications[i];
            }
        }

        private PaintSpecifications[] createPaintsSpecifications(PaintDataSlot[] paintsDataSlots)
        {
            int length = paintsDataSlots.Length;

            var container = new PaintSpecifications[length];

            for (int i = 0; i < length; i++)
            {
                container[i] = new PaintSpecifications(paintsDataSlots[i].paintSpecs.isUnlocked,
                    paintsDataSlots[i].paintSpecs.price);
            }

            return container;
        }

        public void recreatePaintsDataSlots(ref PaintDataSlot[] paintsDataSlotsRef)
        {
            for (byte i = 0; i < paintsDataSlotsRef.Length && i < paintsSpecification.Length; i++)
            {
                paintsDataSlotsRef[i].paintSpecs = paintsSpecification[i];
            }
        }
    }
}
