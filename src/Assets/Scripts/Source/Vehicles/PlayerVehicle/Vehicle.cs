/*
 * Player car component that maps Unity's lifecycle callbacks onto the BasePlayerCar steps. Awake
 * sets up the component base, Start runs the vehicle setup steps in a fixed order, and Update runs
 * the per-frame steps only while the race is on. Accident handling runs every frame, even when the
 * race is not on.
 */
using Assets.Source.Game.Race;
using Assets.Source.Vehicles.Base;
using UnityEngine;

namespace Assets.Source.Vehicles.PlayerVehicle
{
    public class Vehicle : BasePlayerCar
    {
        /// <summary>
        /// Returns this instance as the concrete car for the base class.
        /// </summary>
        protected override BasePlayerCar childClass
        {
            get { return this; }
        }

        #region Base class override methods
        #region Monobehaviour event methods
        public void OnEnable ()
        {
            subscribe();
        }

        public void OnDisable ()
        {
            unsubscribe();
        }

        public void Awake ()
        {
            initializeComponents();
        }

        public void Start ()
        {
            initializeVehicle();
        }

        public void Update ()
        {
            updateVehicle();
        }
        #endregion Monobehaviour event methods

        protected override void initializeComponents ()
        {
            initializeCustomMono();
        }

        protected override void initializeVehicle ()
        {
            // The player reference is sent before the modules and other parts are set up.
            sendPlayerReference();
            initializeModules();
            initializePlayerGameObject();
            initializeLights();
            initializeCollisions();
            initializePhysics();
            initializeWheels();
            inititlaizeBody();
            initializeAudio();
        }

        protected override void updateVehicle ()
        {
            // While the race is off, no controls, modules, dashboard, collision or audio updates
            // run.
            if (RaceMaster.instance.IsGameOn)
            {
                updateControls();
                updateMisc();
                updateModules();
                updateDashboard();
                updateCollisions();
                updateCarAudio();
            }

            updateAccidentHandling();
        }
        #endregion Base class override methods
    }
}
