/*
 * Instantiates the garage showroom objects from CarsResourcesContainer: one car body per car slot,
 * with one copy of every wheel model on each of its four wheel anchors, and one paint object per
 * paint slot. Both create methods return the spawned components in slot order, so list index i
 * matches slot i. Every spawned object is placed at, and parented under, the transform it is
 * spawned for.
 */
using Assets.Source.DataControl.CarsData.Components;
using Assets.Source.DataControl.VehiclesData;
using Assets.Source.GarageSystem.Components;
using Assets.Source.Vehicles.Components;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Source.GarageSystem
{
    public class GarageSpawner
    {
        #region SPAWN METHODS

        public List<GarageCar> createBodiesObject(Transform parent)
        {
            List<GarageCar> cars = new List<GarageCar>();

            foreach (CarDataSlot carSlot in CarsResourcesContainer.instance.carsDataSlots)
            {
                GarageCar car = spawnObject(carSlot.carObject.garageCarPrefab.gameObject, parent).GetComponent<GarageCar>();
                WheelsAnchors anchors = car.wheelsAnchors;

                // The car is added before the anchor check, so a car without anchors still keeps
                // its slot's index in the list.
                cars.Add(car);

                if (anchors == null)
                {
                    Debug.LogError("Wheels anchors are null");
                    continue;
                }

                // Every car gets every wheel model on each corner. With 4 wheel models that is 4 ×
                // 4 = 16 wheel objects per car, and wheelsFL[j] belongs to wheel slot j.
                foreach (WheelDataSlot wheelSlot in CarsResourcesContainer.instance.wheelsDataSlots)
                {
                    GameObject wheelPrefab = wheelSlot.wheelObject.garageWheelPrefab.gameObject;

                    car.wheelsFL.Add(spawnObject(wheelPrefab, anchors.anchorFL));
                    car.wheelsFR.Add(spawnObject(wheelPrefab, anchors.anchorFR));
                    car.wheelsRL.Add(spawnObject(wheelPrefab, anchors.anchorRL));
                    car.wheelsRR.Add(spawnObject(wheelPrefab, anchors.anchorRR));
                }
            }

            return cars;
        }

        public List<GaragePaint> createPaintsObjects(Transform parent)
        {
            List<GaragePaint> paints = new List<GaragePaint>();

            foreach (PaintDataSlot paintSlot in CarsResourcesContainer.instance.paintDataSlots)
            {
                paints.Add(spawnObject(paintSlot.paintObject.garagePaintPrefab, parent).GetComponent<GaragePaint>());
            }

            return paints;
        }

        //Spawned objects keep the prefab name: PlayerCreator looks them up by it
        GameObject spawnObject(GameObject prefab, Transform parent)
        {
            // Created at the parent's world position and rotation, then parented. Assigning
            // transform.parent keeps the world pose, so the object sits exactly on the parent or
            // anchor.
            GameObject newObject = Object.Instantiate(prefab, parent.position, parent.rotation);

            newObject.name = prefab.name;
            newObject.transform.parent = parent;

            return newObject;
        }

        #endregion
    }
}
