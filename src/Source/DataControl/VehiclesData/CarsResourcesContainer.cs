using System;
using System.Linq;
using Assets.Source.DataControl.Base;
using Assets.Source.DataControl.Components;
using Assets.Source.DataControl.CarsData.Components;
using Assets.Source.GarageSystem.Components;
using Assets.Source.Vehicles.Components;
using TrafficRacerUtility;
using UnityEngine;

namespace Assets.Source.DataControl.VehiclesData
{
    /// <summary>
    /// Asset holding car, wheel and paint slots. Their specs persist to CarsData.dat under
    /// Application.persistentDataPath.
    /// </summary>
    public class CarsResourcesContainer : BaseDataContainer
    {
        public static CarsResourcesContainer instance;

        [Header("Cars data")]
        [SerializeField] public CarDataSlot[] carsDataSlots;

        [SerializeField]
        [Header("Wheels data")]
        public WheelDataSlot[] wheelsDataSlots;

        [Header("Paints data")]
        [SerializeField]
        public PaintDataSlot[] paintDataSlots;

        [SerializeField]
        [Header("Vehicle Template")]
        public VehicleCreatorModule vehicleCreator;

        public override void initializeContainer()
        {
            instance = this;

            // Empty arrays are only logged. keepDefaultAlwaysOpenAndFree indexes element 0 and
            // would throw on them.
            if (carsDataSlots.Length == 0 || wheelsDataSlots.Length == 0 || paintDataSlots.Length == 0)
            {
                Debug.LogError("Some array from resources is null. Not allowed!");
            }
        }

        /// <summary>
        /// Overwrites the whole file with the current slot specs and vehicleCreator.
        /// </summary>
        public override void saveContainer()
        {
            var carsDataObject = new CarsDataObject(carsDataSlots, wheelsDataSlots,
                paintDataSlots, vehicleCreator);

            var fileName = "CarsData.dat";
            var filePath = Application.persistentDataPath;
            // A persistentDataPath of "/data" gives "/data/CarsData.dat". The same name is built
            // in loadContainer and createContainerData and must match.
            var fileFullPath = string.Format("{0}/{1}", filePath, fileName);

            DataSerializer.WriteToBinaryFile(fileFullPath, carsDataObject);
            Debug.Log("<color=green>[Save report] saved <b>cars</b> resources</color>" + "\npath: " + fileFullPath);
        }

        /// <summary>
        /// Order matters. Unlocked items are zeroed in price, limits are capped, then slot 0 is
        /// forced open and free. That last step wins for slot 0.
        /// </summary>
        public override void updateEditor()
        {
            updateColorSlots();
            checkUnlockedItemsPrices();
            checkSpecsRanges();
            keepDefaultAlwaysOpenAndFree();
        }

        public override void loadContainer()
        {
            // Any failure, such as a missing file, unreadable data or a type mismatch, falls to
            // createContainerData. That resets the slots and overwrites the file.
            try
            {
                var fileName = "CarsData.dat";
                var filePath = Application.persistentDataPath;
                var fileFullPath = string.Format("{0}/{1}", filePath, fileName);

                var carsDataObject = DataSerializer.ReadFromBinaryFile<CarsDataObject>(fileFullPath);

                // Stored specs map to slots by index. Reordering slots in the asset gives them the
                // specs of whatever held that position before.
                carsDataObject.recreateCarsDataSlots(ref carsDataSlots);
                carsDataObject.recreateWheelsDataSlots(ref wheelsDataSlots);
                carsDataObject.recreatePaintsDataSlots(ref paintDataSlots);
                // Replaces the asset's vehicleCreator with the deserialized one.
                vehicleCreator = carsDataObject.vehicleCreationModule;

                Debug.Log("<color=orange>[Load report] loaded <b>cars</b> resources</color>" + "\npath: " + fileFullPath);
            }

            catch (Exception)
            {
                createContainerData();
            }
        }

        // called when just aftes creation of scriptable object
        public override void createContainerData()
        {
            // Resets before building the payload, so the new file holds reset values.
            resetContainer();

            var carsDataObject = new CarsDataObject(carsDataSlots, wheelsDataSlots,
                paintDataSlots, vehicleCreator);

            var fileName = "CarsData.dat";
            var filePath = Application.persistentDataPath;
            var fileFullPath = string.Format("{0}/{1}", filePath, fileName);

            DataSerializer.WriteToBinaryFile(fileFullPath, carsDataObject);
            Debug.Log("<color=red>[Create report] created <b>cars</b> resources</color>" + "\npath: " + fileFullPath);
        }

        //to prevent change of value and deal great harm to game if we reset 
        //scriptable object and create new file
        private void checkUnlockedItemsPrices()
        {
            // ToList copies only references to the slot objects, so writes to their specs reach
            // the array elements.
            carsDataSlots.ToList().ForEach((cds) =>
            {
                // An unlocked item is always free.
                if (cds.carSpecs.isUnlocked && cds.carSpecs.price != 0)
                {
                    cds.carSpecs.price = 0;
                }
            });

            wheelsDataSlots.ToList().ForEach((wds) =>
            {
                if (wds.wheelSpecs.isUnlocked && wds.wheelSpecs.price != 0)
                {
                    wds.wheelSpecs.price = 0;
                }
            });

            paintDataSlots.ToList().ForEach((pds) =>
            {
                if (pds.paintSpecs.isUnlocked && pds.paintSpecs.price != 0)
                {
                    pds.paintSpecs.price = 0;
                }
            });
        }

        //the default vehicle specs should be always open
        private void keepDefaultAlwaysOpenAndFree()
        {
            // Needs at least one element in each array, otherwise indexing 0 throws.
            if (!carsDataSlots[0].carSpecs.isUnlocked)
            {
                carsDataSlots[0].carSpecs.isUnlocked = true;
            }

            if (carsDataSlots[0].carSpecs.price != 0)
            {
                carsDataSlots[0].carSpecs.price = 0;
            }

            if (!wheelsDataSlots[0].wheelSpecs.isUnlocked)
            {
                wheelsDataSlots[0].wheelSpecs.isUnlocked = true;
            }

            if (wheelsDataSlots[0].wheelSpecs.price != 0)
            {
                wheelsDataSlots[0].wheelSpecs.price = 0;
            }

            if (!paintDataSlots[0].paintSpecs.isUnlocked)
            {
                paintDataSlots[0].paintSpecs.isUnlocked = true;
            }

            if (paintDataSlots[0].paintSpecs.price != 0)
            {
                paintDataSlots[0].paintSpecs.price = 0;
            }
        }

        //to check specs ranges each time we hit the editor button
        private void checkSpecsRanges()
        {
            // Only the limits are capped here. Current stats are re-clamped only when they pass
            // through the CarSpecifications constructor on save.
            carsDataSlots.ToList().ForEach((cds) =>
            {
                if (cds.carSpecs.speedDefaultVal < 0)
                {
                    cds.carSpecs.speedDefaultVal = 0;
                }

                if (cds.carSpecs.speedLimitVal > 100)
                {
                    cds.carSpecs.speedLimitVal = 100;
                }

                if (cds.carSpecs.handlingDefaultVal < 0)
                {
                    cds.carSpecs.handlingDefaultVal = 0;
                }

                if (cds.carSpecs.handlingLimitVal > 100)
                {
                    cds.carSpecs.handlingLimitVal = 100;
                }

                if (cds.carSpecs.brakingDefaultVal < 0)
                {
                    cds.carSpecs.brakingDefaultVal = 0;
                }

                if (cds.carSpecs.brakingLimitVal > 100)
                {
                    cds.carSpecs.brakingLimitVal = 100;
                }
            });
        }

        //ability to update green paint
        private void updateColorSlots()
        {
            //to prevent error in playrer mode
            if (paintDataSlots.Length == 0)
            {
                return;
            }

            //to prevent error where the fiield are not initialized
            foreach (var obj in paintDataSlots)
            {
                if (obj.paintObject.garagePaintPrefab == null)
                {
                    return;
                }
            }

            // If any prefab lacks GaragePaint, no slot is updated at all.
            foreach (var obj in paintDataSlots)
            {
                if (!obj.paintObject.garagePaintPrefab.GetComponent<GaragePaint>())
                {
                    return;
                }
            }

            //to update the color from existing prefabs
            foreach (var obj in paintDataSlots)
            {
                // Copies the prefab's paintColor into the slot, so the prefab is the source of
                // truth for the color.
                var garagePaint = obj.paintObject.garagePaintPrefab.GetComponent<GaragePaint>();

                obj.paintObject.garagePaintColor = garagePaint.paintColor;
            }

            return;
        }

        // called when we've pressed the reset scriptable object button
        public override void resetContainer()
        {
            //a default value that should be added in the conepts of unlocking wheel and paint
            ushort enumeratingVal = 500;

            //cars
            if (carsDataSlots.Length > 0)
            {
                // Stats of every car return to their defaults. Car 0 keeps its unlock flag, and
                // car prices are not touched. Wheel 0 and paint 0 are skipped entirely.
                for (int i = 0; i < carsDataSlots.Length; i++)
                {
                    //starting from one because we dont want
                    //to mess with the very first element that is always active
                    if (i > 0)
                    {
                        if (carsDataSlots[i].carSpecs.speed != carsDataSlots[i].carSpecs.speedDefaultVal)
                        {
                            carsDataSlots[i].carSpecs.speed = carsDataSlots[i].carSpecs.speedDefaultVal;
                        }

                        if (carsDataSlots[i].carSpecs.handling != carsDataSlots[i].carSpecs.handlingDefaultVal)
                        {
                            carsDataSlots[i].carSpecs.handling = carsDataSlots[i].carSpecs.handlingDefaultVal;
                        }

                        if (carsDataSlots[i].carSpecs.braking != carsDataSlots[i].carSpecs.brakingDefaultVal)
                        {
                            carsDataSlots[i].carSpecs.braking = carsDataSlots[i].carSpecs.brakingDefaultVal;
                        }

                        if (carsDataSlots[i].carSpecs.isUnlocked)
                        {
                            carsDataSlots[i].carSpecs.isUnlocked = false;
                        }
                    }

                    else
                    {
                        //for the default always opened element - we dont want to
                        //change the other properties, but we want what
                        //something what has been already setted from
                        //the beginning will be stay as it is, without any changes
                        if (carsDataSlots[i].carSpecs.speed != carsDataSlots[i].carSpecs.speedDefaultVal)
                        {
                            carsDataSlots[i].carSpecs.speed = carsDataSlots[i].carSpecs.speedDefaultVal;
                        }

                        if (carsDataSlots[i].carSpecs.handling != carsDataSlots[i].carSpecs.handlingDefaultVal)
                        {
                            carsDataSlots[i].carSpecs.handling = carsDataSlots[i].carSpecs.handlingDefaultVal;
                        }

                        if (carsDataSlots[i].carSpecs.braking != carsDataSlots[i].carSpecs.brakingDefaultVal)
                        {
                            carsDataSlots[i].carSpecs.braking = carsDataSlots[i].carSpecs.brakingDefaultVal;
                        }
                    }
                }
            }

            //wheels
            if (wheelsDataSlots.Length > 0)
            {
                for (int i = 0; i < wheelsDataSlots.Length; i++)
                {
                    if (i > 0)
                    {
                        // Price is 500 times the index, so wheel 3 costs 1500. The unchecked
                        // ushort cast wraps past 65535: index 132 gives 66000, stored as 464.
                        if (wheelsDataSlots[i].wheelSpecs.price != (ushort)(enumeratingVal * i))
                        {
                            wheelsDataSlots[i].wheelSpecs.price = (ushort)(enumeratingVal * i);
                        }

                        if (wheelsDataSlots[i].wheelSpecs.isUnlocked)
                        {
                            wheelsDataSlots[i].wheelSpecs.isUnlocked = false;
                        }
                    }
                }
            }

            //paints
            if (paintDataSlots.Length > 0)
            {
                for (int i = 0; i < paintDataSlots.Length; i++)
                {
                    if (i > 0)
                    {
                        // Same pricing rule as wheels: paint 2 costs 1000, with the same wrap past
                        // 65535.
                        if (paintDataSlots[i].paintSpecs.price != (ushort)(enumeratingVal * i))
                        {
                            paintDataSlots[i].paintSpecs.price = (ushort)(enumeratingVal * i);
                        }

                        if (paintDataSlots[i].paintSpecs.isUnlocked)
                        {
                            paintDataSlots[i].paintSpecs.isUnlocked = false;
                        }
                    }
                }
            }
        }
    }
}
