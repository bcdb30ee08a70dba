/*
 * Builds the player's race car at scene start from the car and wheel choices held by
 * CarsResourcesContainer.instance.vehicleCreator. The body and wheel prefabs and the car specs are
 * found by matching prefab names against the chosen resource names. The body is spawned first,
 * then one wheel at each of its four anchors, and finally a Vehicle component is added and filled
 * in. The steps share private fields (anchors, wheel objects, specs, mesh, parts parent), so they
 * must run in the order spawnPlayer calls them. Steering, mass and tilt values come from
 * GameDataContainer, and the paint is always white.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Source.DataControl.VehiclesData;
using Assets.Source.Vehicles.Components;
using Assets.Source.GarageSystem.Components;
using Assets.Source.Vehicles.PlayerVehicle;
using Assets.Source.DataControl.CarsData.Components;
using Assets.Source.DataControl.GameData;
using Assets.Source.Utilities;
using Assets.Source.Vehicles.Base;

namespace Assets.Source.Game.Race
{
    public class PlayerCreator : MonoBehaviour, ISingleton
    {
        /* Singleton instance */
        public static PlayerCreator instance = null;

        /// <summary>
        /// Set in Start by spawnPlayer, so it is still null when other scripts run their Awake.
        /// </summary>
        [HideInInspector]
        public BasePlayerCar playerVehicle = null;

        /// <summary>
        /// The spawned body instance; playerCarBody and playerCarWheel below are the source
        /// prefabs, not scene objects.
        /// </summary>
        private GameObject playerVehicleObject = null;
        private GameObject playerCarBody = null;
        private GameObject playerCarWheel = null;

        private Color playerCarPaintColor;
        public Color[] customColor = new Color[0];

        private CarSpecifications playerCarSpecs;

        /// <summary>
        /// Copied from the spawned body's GarageCar before that component is destroyed; spawnWheels
        /// reads its four anchors.
        /// </summary>
        private WheelsAnchors wheelsAnchors;
        private List<Transform> wheelsTransforms = new List<Transform>();

        private MeshRenderer playerCarMeshRenderer = null;
        private Transform partsParent = null;


        /// <summary>
        /// Set by spawnWheels and read by createPlayerVehicle to build the axles, so spawnWheels
        /// must run first or the axles get null wheels.
        /// </summary>
        private WheelObject wheelObjFL = null;
        private WheelObject wheelObjFR = null;
        private WheelObject wheelObjRL = null;
        private WheelObject wheelObjRR = null;

        /* Awake-Start */

        public void Awake ()
        {
            singleton ();
        }

        public void Start ()
        {
            spawnPlayer ();
        }

        /* PlayerCreator-Main */

        private void spawnPlayer ()
        {
            // Fills wheelsAnchors, playerCarWheel, specs, mesh renderer and parts parent, which
            // both following calls depend on.
            playerVehicleObject = createPlayerVehicleObject (CarsResourcesContainer.instance.vehicleCreator);

            spawnWheels (wheelsAnchors, playerCarWheel, ref wheelsTransforms);

            playerVehicle = createPlayerVehicle (playerVehicleObject, wheelsTransforms);
        }


        /* PlayerCreator -> PlayerVehicle -> Actions */

        private BasePlayerCar createPlayerVehicle (GameObject playerVehicleObject, List<Transform> wheelsTransforms)
        {
            // The Vehicle is added to the spawned body's root, so the whole car hierarchy carries
            // it.
            Vehicle playerCarComponent = playerVehicleObject.AddComponent<Vehicle> ();

            // playerCarSpecs comes from createCarSpecs, or is the all-zero fallback if the body
            // name had no slot.
            playerCarComponent.initializeSpecifications (playerCarSpecs);

            Axle frontAxle = new Axle ();
            Axle rearAxle = new Axle ();

            frontAxle.axleType = Axle.AXLE.FRONT;
            rearAxle.axleType = Axle.AXLE.REAR;

            frontAxle.leftWheel = wheelObjFL;
            frontAxle.rightWheel = wheelObjFR;

            rearAxle.leftWheel = wheelObjRL;
            rearAxle.rightWheel = wheelObjRR;

            // The front axle goes in at index 0 and the rear at index 1.
            playerCarComponent.carWheels.axles = new List<Axle> (2);
            playerCarComponent.carWheels.axles.Add (frontAxle);
            playerCarComponent.carWheels.axles.Add (rearAxle);

            // Steering and physics tuning are global GameDataContainer values, not taken from the
            // per-car specs.
            playerCarComponent.carWheels.wheelTurnAngle = GameDataContainer.instance.wheelTurnAngle;

            playerCarComponent.carPhysics.vehicleMass = GameDataContainer.instance.vehicleMass;
            playerCarComponent.carPhysics.forwardTiltAmount = GameDataContainer.instance.forwardTiltAmount;
            playerCarComponent.carPhysics.sideTiltAmount = GameDataContainer.instance.sideTiltAmount;

            playerCarComponent.carBody.vehicleBodyTransform = partsParent;
            playerCarComponent.carBody.vehicleMesh = playerCarMeshRenderer;
            // Always Color.white, because createCarPaint ignores the creator module.
            playerCarComponent.carBody.paintColor = playerCarPaintColor;

            // Each sound role gets its own AudioSource component on the car root, so engine, skid,
            // gearbox, crash and hit sounds are separate sources.
            playerCarComponent.carAudio.engineSource = playerCarComponent.gameObject.AddComponent<AudioSource> ();
            playerCarComponent.carAudio.skidSource = playerCarComponent.gameObject.AddComponent<AudioSource> ();
            playerCarComponent.carAudio.gearBoxSource = playerCarComponent.gameObject.AddComponent<AudioSource> ();

            playerCarComponent.carAudio.crashSoundSource = playerCarComponent.gameObject.AddComponent<AudioSource> ();
            playerCarComponent.carAudio.hitSoundSource = playerCarComponent.gameObject.AddComponent<AudioSource> ();


            return playerCarComponent;
        }

        /// <summary>
        /// Resolves the prefabs, paint and specs, spawns the body, and keeps references to its
        /// anchors, body mesh and parts parent for the later steps.
        /// </summary>
        private GameObject createPlayerVehicleObject (VehicleCreatorModule creatorModule)
        {
            playerCarBody = createCarBody (creatorModule);
            playerCarWheel = createCarWheel (creatorModule);
            playerCarPaintColor = createCarPaint (creatorModule);
            playerCarSpecs = createCarSpecs (creatorModule);

            /* Spawn & get references */

            float yAxis = GameDataContainer.instance.yAxisSpawnOffset;
            // x stays 0 and z is 10; for example, a yAxisSpawnOffset of 0.5 gives (0, 0.5, 10)
            // with no rotation.
            Vector3 spawnPosition = new Vector3 (0f, yAxis, 10f);
            Quaternion spawnRotation = Quaternion.identity;

            GameObject vehicle = Instantiate (playerCarBody, spawnPosition, spawnRotation);

            // These reads must happen before the GarageCar is destroyed below; the stored objects
            // are the body's own children and renderer, so they outlive that component.
            wheelsAnchors = vehicle.GetComponent<GarageCar>().wheelsAnchors;

            playerCarMeshRenderer = vehicle.GetComponent<GarageCar>().bodyMeshObject;
            partsParent = vehicle.GetComponent<GarageCar>().partsParentTransform;


            /* Clean new body from reference script */

            if (vehicle.GetComponent<GarageCar>())
            {
                // Removes only the garage script from the race copy; the prefab keeps its
                // GarageCar.
                Destroy (vehicle.GetComponent<GarageCar>());
            }

            vehicle.name = "PlayerVehicle";

            return vehicle;
        }

        /// <summary>
        /// Spawns one wheel per anchor in the order FL, FR, RL, RR, removes any GarageWheel from
        /// each copy, adds a WheelObject and appends each transform to wheelsTransforms in that
        /// same order.
        /// </summary>
        private void spawnWheels (WheelsAnchors wheelsAnchors, GameObject wheelPrefab, ref List<Transform> wheelsTransforms)
        {
            Vector3 spawnPosition = Vector3.zero;
            Vector3 additionalScale = Vector3.zero;
            Quaternion spawnRotation = Quaternion.identity;

            spawnPosition = wheelsAnchors.anchorFL.position;
            spawnRotation = wheelsAnchors.anchorFL.rotation;
            additionalScale = wheelsAnchors.anchorFL.localScale;

            GameObject wheelFL = Instantiate (wheelPrefab, spawnPosition, spawnRotation);

            wheelFL.name = "WheelFL";
            // The scale is set while the wheel is unparented, and parenting through the parent
            // property keeps its world position, rotation and scale.
            wheelFL.transform.localScale = additionalScale;
            wheelFL.transform.parent = wheelsAnchors.anchorFL;

            /* Clean from reference script */

            if (wheelFL.gameObject.GetComponent<GarageWheel>())
            {
                Destroy (wheelFL.gameObject.GetComponent<GarageWheel>());
            }

            /* Wheel Object add */

            wheelObjFL = wheelFL.gameObject.AddComponent<WheelObject>();

            wheelObjFL.inverseSpinDirection = true; // FL-RL inverse

            wheelObjFL.setRootTransform (wheelsAnchors.anchorFL);

            // Appends to the shared list, so calling spawnWheels twice would leave eight entries.
            wheelsTransforms.Add (wheelFL.transform);


            spawnPosition = wheelsAnchors.anchorFR.position;
            spawnRotation = wheelsAnchors.anchorFR.rotation;
            additionalScale = wheelsAnchors.anchorFR.localScale;

            GameObject wheelFR = Instantiate (wheelPrefab, spawnPosition, spawnRotation);

            wheelFR.name = "WheelFR";
            wheelFR.transform.localScale = additionalScale;
            wheelFR.transform.parent = wheelsAnchors.anchorFR;

            /* Clean from reference script */

            if (wheelFR.gameObject.GetComponent<GarageWheel>())
            {
                Destroy (wheelFR.gameObject.GetComponent<GarageWheel>());
            }

            /* Wheel Object add */

            wheelObjFR = wheelFR.gameObject.AddComponent<WheelObject>();

            wheelObjFR.setRootTransform (wheelsAnchors.anchorFR);

            wheelsTransforms.Add (wheelFR.transform);


            spawnPosition = wheelsAnchors.anchorRL.position;
            spawnRotation = wheelsAnchors.anchorRL.rotation;
            additionalScale = wheelsAnchors.anchorRL.localScale;

            GameObject wheelRL = Instantiate (wheelPrefab, spawnPosition, spawnRotation);

            wheelRL.name = "WheelRL";
            wheelRL.transform.localScale = additionalScale;
            wheelRL.transform.parent = wheelsAnchors.anchorRL;

            /* Clean from reference script */

            if (wheelRL.gameObject.GetComponent<GarageWheel>())
            {
                Destroy (wheelRL.gameObject.GetComponent<GarageWheel>());
            }

            /* Wheel Object add */

            wheelObjRL = wheelRL.gameObject.AddComponent<WheelObject>();

            wheelObjRL.inverseSpinDirection = true; // FL-RL inverse

            wheelObjRL.setRootTransform (wheelsAnchors.anchorRL);

            wheelsTransforms.Add (wheelRL.transform);


            spawnPosition = wheelsAnchors.anchorRR.position;
            spawnRotation = wheelsAnchors.anchorRR.rotation;
            additionalScale = wheelsAnchors.anchorRR.localScale;

            GameObject wheelRR = Instantiate (wheelPrefab, spawnPosition, spawnRotation);

            wheelRR.name = "WheelRR";
            wheelRR.transform.localScale = additionalScale;
            wheelRR.transform.parent = wheelsAnchors.anchorRR;

            /* Clean from reference script */

            if (wheelRR.gameObject.GetComponent<GarageWheel>())
            {
                Destroy (wheelRR.gameObject.GetComponent<GarageWheel>());
            }

            /* Wheel Object add */

            wheelObjRR = wheelRR.gameObject.AddComponent<WheelObject>();

            wheelObjRR.setRootTransform (wheelsAnchors.anchorRR);

            wheelsTransforms.Add (wheelRR.transform);
        }

        /// <summary>
        /// A linear search over carsDataSlots by prefab name; the first slot whose name matches
        /// wins.
        /// </summary>
        private GameObject createCarBody (VehicleCreatorModule creatorModule)
        {
            string bodyResource = creatorModule.bodyResourceName;

            foreach (CarDataSlot slot in CarsResourcesContainer.instance.carsDataSlots)
            {
                if (slot.carObject.garageCarPrefab.name == bodyResource)
                {
                    return slot.carObject.garageCarPrefab.gameObject;
                }
            }

            // With no match this logs an error and returns null, which the Instantiate call in
            // createPlayerVehicleObject then receives.
            Debug.LogError ("Target car body object is not present in resources");

            return null;
        }

        private GameObject createCarWheel (VehicleCreatorModule creatorModule)
        {
            string wheelResource = creatorModule.wheelResourceName;

            foreach (WheelDataSlot slot in CarsResourcesContainer.instance.wheelsDataSlots)
            {
                if (slot.wheelObject.garageWheelPrefab.name == wheelResource)
                {
                    return slot.wheelObject.garageWheelPrefab.gameObject;
                }
            }

            Debug.LogError ("Target wheel object is not present in resources");

            return null;
        }

        /// <summary>
        /// The module is not read; every player car is painted white.
        /// </summary>
        private Color createCarPaint (VehicleCreatorModule creatorModule)
        {
            return Color.white;
        }

        /// <summary>
        /// Uses the same body name and the same first-match search as createCarBody, so the specs
        /// and the body come from the same slot.
        /// </summary>
        private CarSpecifications createCarSpecs (VehicleCreatorModule creatorModule)
        {
            string carResource = creatorModule.bodyResourceName;

            foreach (CarDataSlot slot in CarsResourcesContainer.instance.carsDataSlots)
            {
                if (slot.carObject.garageCarPrefab.name == carResource)
                {
                    return slot.carSpecs;
                }
            }

            Debug.LogError ("Target car specs object is not present in resources");

            // The fallback is built from zero values and false, so the caller gets an object
            // rather than null.
            return new CarSpecifications (0, 0, 0, 0, 0, 0, 0, 0, 0, false, 0);
        }

        /* PlayerCreator */

        public void singleton ()
        {
            // A duplicate creator removes its whole GameObject at once, so its Start and
            // spawnPlayer never run.
            if (instance != null)
            {
                DestroyImmediate (gameObject);
            }
            else
            {
                instance = this;
            }
        }
    }
}
