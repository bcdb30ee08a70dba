/*
 * Base class for the player's car. It connects the serialized component groups (specs, wheels,
 * physics, body, dashboard, audio, lights) to five driving modules, and it exposes the car's state
 * as properties that the modules and subclasses read and write. Subclasses supply childClass and
 * the abstract hooks, and the protected helpers divide one-time setup from per-frame work. Each
 * frame the car is clamped between the road edges reported by tiles, and its modules run only
 * while it is controllable. Lights, audio and the dashboard follow the shared state flags. Static
 * events link the car to traffic cars, tiles and skid marks, and onPlayerRef announces the car to
 * its listeners.
 */
using System.Collections.Generic;
using System.Collections;

using UnityEngine;

using Assets.Source.Utilities;
using Assets.Source.InputControl.Base;
using Assets.Source.Vehicles.Components;
using Assets.Source.Vehicles.Modules;
using Assets.Source.DataControl.CarsData.Components;
using Assets.Source.Vehicles.TrafficCars;
using Assets.Source.TileControl.Base;
using Assets.Source.DataControl.AudioData;
using Assets.Source.DataControl.GameData;
using Assets.Source.DataControl.SettingsData;

namespace Assets.Source.Vehicles.Base
{
    /// <summary>
    /// When this component is attached, Unity adds a Rigidbody, which initializePhysics then sets
    /// up as a gravity-free body that can move only along X and Z.
    /// </summary>
    [RequireComponent(typeof(Rigidbody))]
    public abstract class BasePlayerCar : CustomMono, IMessaging
    {

        #region PredefinedVariables

        #region Components
        public CarSpecifications carSpecs;
        public CarWheels carWheels;
        public CarPhysics carPhysics;
        public CarBody carBody;
        public CarDashBoard carDashboard;
        public CarAudio carAudio;
        public CarLights carLights;

        /// <summary>
        /// Each module is held both in a named field and in the modules list, and the list order
        /// (tilt, motion, speed, handling, gearbox) is the order they update in.
        /// </summary>
        public IModule tiltModule, motionModule, speedModule, handlingModule, gearboxModule;
        public List<IModule> modules = new List<IModule>();

        /// <summary>
        /// These are typed references to two of the modules, for members that IModule lacks:
        /// changeGear, ChangeGearRealSpeedValues and getRealDrivingSpeed. They stay null until
        /// initializeModules runs.
        /// </summary>
        private GearboxModule gearboxModuleDirect;
        private SpeedModule speedModuleDirect;

        #endregion Components

        #region BaseData

        /// <summary>
        /// This is the concrete subclass instance. It is passed to every module constructor and
        /// sent to onPlayerRef listeners.
        /// </summary>
        protected abstract BasePlayerCar childClass { get; }

        public static event onPlayer onPlayerRef;

        private ushort _maximalRawCarSpeed, _currentBrakingVal, _currentHandlingVal;

        public float[] _gearRatios;
        private float _steerValue;
        public bool _isChangingGear, _isBraking, _isGivingGas, _wasBumperHit, _isControllable, _isSlipping;

        private byte _currentRealGear, _currentRawGear;

        /// <summary>
        /// These are scratch vectors reused by restrictCarPosition and by the accident move-back.
        /// </summary>
        private Vector3 _correctedPos = Vector3.zero, _moveBackDirection = Vector3.zero;

        /// <summary>
        /// _lastPosX keeps the previous frame's x for HorizontalVelocityDelta. _edgePosX is the
        /// absolute x of the current road edge.
        /// </summary>
        private float _newPosX, _lastPosX, _edgePosX;
        /// <summary>
        /// This is the last edge position received from BaseTile.onTileEdgeRef, and only its x
        /// component is used.
        /// </summary>
        private Vector3 _edgePointPos;

        /// <summary>
        /// This is a snapshot of InputMaster's control. It is refreshed only while the car is
        /// controllable, so after an accident it keeps the last input.
        /// </summary>
        private Controls _controls;

        private float _moveBackOnHitSpeed, _horizontalVelocityDelta, _audioPitch;
        /// <summary>
        /// This is the band of real speeds that belongs to the current raw gear, used to scale
        /// engine pitch.
        /// </summary>
        private float _speedUpperLimit, _speedLowerLimit;

        /// <summary>
        /// These latches make each sound start once per event instead of restarting every frame.
        /// </summary>
        private bool _isPlayingGearShiftSound = false;
        private bool _isCrashSoundPlayed = false;
        private bool _isHitSoundPlayed = false;

        /// <summary>
        /// These hold the skid state for each side, set by SkidMarks events and combined with OR
        /// into IsSlipping.
        /// </summary>
        private bool _isSlippingLeft = false;
        private bool _isSlippingRight = false;

        #endregion BaseData

        #region Properties

        /// <summary>
        /// initializePhysics sets this to true and initializeHitAccident sets it to false. It gates
        /// input refresh, module updates, engine sound and the accident move-back.
        /// </summary>
        public bool IsControllable
        {
            get
            {
                return this._isControllable;
            }

            private set
            {
                this._isControllable = value;
            }
        }

        /// <summary>
        /// This delegates to the speed module, so reading it before initializeModules has run would
        /// dereference a null reference.
        /// </summary>
        public float RealDrivingSpeed
        {
            get
            {
                return this.speedModuleDirect.getRealDrivingSpeed();
            }
        }

        /// <summary>
        /// This is stored in the shared GameDataContainer as tilesMoveSpeed, the same value
        /// SkidMarksObject reads to size skid marks.
        /// </summary>
        public float RawDrivingSpeed
        {
            get
            {
                return GameDataContainer.instance.tilesMoveSpeed;
            }

            set
            {
                GameDataContainer.instance.tilesMoveSpeed = value;
            }
        }

        /// <summary>
        /// The maximum wheel angle is scaled by the live steering input. For example, with
        /// wheelTurnAngle 30 and steerInput -0.5 the result is -15.
        /// </summary>
        public float WheelTurnAngle
        {
            get
            {
                return this.carWheels.wheelTurnAngle * InputMaster.instance.control.steerInput;
            }
        }

        public float SteerValue
        {
            get
            {
                return this._steerValue;
            }

            set
            {
                this._steerValue = value;
            }
        }
            
        /// <summary>
        /// This is the change in x since the previous updateHorizontalVelocityDelta call, measured
        /// in units per frame, not per second.
        /// </summary>
        public float HorizontalVelocityDelta
        {
            get
            {
                return this._horizontalVelocityDelta;
            }

            private set
            {
                this._horizontalVelocityDelta = value;
            }
        }

        public bool IsChangingGear
        {
            get
            {
                return this._isChangingGear;
            }
            set
            {
                this._isChangingGear = value;
            }
        }

        public bool IsGivingGas
        {
            get
            {
                return this._isGivingGas;
            }
            set
            {
                this._isGivingGas = value;
            }
        }

        public bool IsBraking
        {
            get
            {
                return this._isBraking;
            }
            set
            {
                this._isBraking = value;
            }
        }

        public bool IsSlipping
        {
            get
            {
                return this._isSlipping;
            }

            private set
            {
                if (this._isSlipping != value)
                {
                    this._isSlipping = value;
                }
            }
        }

        public bool WasBumperHit
        {
            get
            {
                return this._wasBumperHit;
            }

            set
            {
                this._wasBumperHit = value;
            }
        }

        public float[] GearRatios
        {
            get
            {
                return this._gearRatios;
            }

            set
            {
                this._gearRatios = value;
            }
        }

        /// <summary>
        /// An increase in gear starts the gearbox module's changeGear coroutine, while a decrease
        /// or an unchanged value does not. For example, 2→3 starts it and 3→2 only stores the
        /// value.
        /// </summary>
        public byte CurrentRealGear
        {
            get
            {
                return this._currentRealGear;
            }

            set
            {
                if (this._currentRealGear != value)
                {
                    if (value > this._currentRealGear)
                    {
                        StartCoroutine(this.gearboxModuleDirect.changeGear());
                    }

                    this._currentRealGear = value;
                }
            }
        }

        /// <summary>
        /// updateEngineSpoundSource uses this to pick the speed band from
        /// ChangeGearRealSpeedValues.
        /// </summary>
        public byte CurrentRawGear
        {
            get
            {
                return this._currentRawGear;
            }

            set
            {
                if (this._currentRawGear != value)
                {
                    this._currentRawGear = value;
                }
            }
        }

        public ushort MaximalRawCarSpeed
        {
            get
            {
                return this._maximalRawCarSpeed;
            }

            set
            {
                this._maximalRawCarSpeed = value;
            }
        }

        public ushort CurrentBrakingVal
        {
            get
            {
                return this._currentBrakingVal;
            }

            set
            {
                this._currentBrakingVal = value;
            }
        }

        public ushort CurrentHandlingVal
        {
            get
            {
                return this._currentHandlingVal;
            }

            set
            {
                this._currentHandlingVal = value;
            }
        }


        #endregion Properties

        #endregion PredefinedVariables

        #region Methods

        #region MethodsPredefined

        protected abstract void initializeComponents();

        protected abstract void initializeVehicle();

        protected abstract void updateVehicle();

        protected BasePlayerCar()
        {
        }


        #endregion MethodsPredefined

        #region MethodsBaseCustom

        /// <summary>
        /// Each module is built with childClass and whatever _controls holds at that moment. From
        /// then on, updateModules passes the current controls every frame.
        /// </summary>
        protected void initializeModules()
        {
            this.tiltModule = new TiltModule(this.childClass, this._controls);
            this.motionModule = new MotionModule(this.childClass, this._controls);
            this.speedModule = new SpeedModule(this.childClass, this._controls);
            this.handlingModule = new HandlingModule(this.childClass, this._controls);
            this.gearboxModule = new GearboxModule(this.childClass, this._controls);

            this.modules.Add(this.tiltModule);
            this.modules.Add(this.motionModule);
            this.modules.Add(speedModule);
            this.modules.Add(this.handlingModule);
            this.modules.Add(this.gearboxModule);

            this.gearboxModuleDirect = (GearboxModule)this.gearboxModule;
            this.speedModuleDirect = (SpeedModule)this.speedModule;

            // All five modules exist and both typed references are set before any module's
            // initializeModule runs.
            this.modules.ForEach(m => m.initializeModule());
        }

        protected void initializePlayerGameObject()
        {
            this.cGameObject.tag = "PlayerVehicleTag";
            this.cGameObject.layer = 10; // Player Car Layer
        }

        protected void initializePhysics()
        {
            this.IsControllable = true;

            cRigidBody.mass = this.carPhysics.vehicleMass;
            cRigidBody.useGravity = false;
            // The frozen Y position and frozen rotations leave the body free to move only in X and
            // Z.
            cRigidBody.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
        }

        /// <summary>
        /// These checks only log errors, and setup continues even if an axle or wheel is missing.
        /// </summary>
        protected void initializeWheels()
        {
            byte numberOfAxles = (byte)this.carWheels.axles.Count;

            if(numberOfAxles == 0)
            {
                Debug.LogError("Axles list is null");
            }

            this.carWheels.axles.ForEach(a =>
            {
                if(a.leftWheel == null || a.rightWheel == null)
                {
                    Debug.LogError("Some wheels in axles are null");
                }
            });
        }

        protected void inititlaizeBody()
        {
            if (this.carBody.vehicleBodyTransform == null)
            {
                Debug.LogError("Vehicle Body Transform is null");
            }
        }

        /// <summary>
        /// carLights is replaced by the CarLights component found on this same object, which is
        /// null if that component is missing.
        /// </summary>
        protected void initializeLights()
        {
            if(!this.GetComponent<CarLights>())
            {
                Debug.LogError("Car lights are null");
            }

            this.carLights = this.GetComponent<CarLights>();
        }

        /// <summary>
        /// This needs AudioDataContainer.instance and every AudioSource in carAudio to be assigned.
        /// The crash clip is chosen once, here, via getCrashSound.
        /// </summary>
        protected void initializeAudio()
        {
            this.carAudio.engineSoundClip = AudioDataContainer.instance.engineSound;
            this.carAudio.engineSource.clip = this.carAudio.engineSoundClip;
            this.carAudio.engineSource.maxDistance = 20f;
            this.carAudio.engineSource.playOnAwake = true;

            this.carAudio.gearShiftSoundClip = AudioDataContainer.instance.gearShiftSound;
            this.carAudio.gearBoxSource.clip = this.carAudio.gearShiftSoundClip;
            this.carAudio.gearBoxSource.maxDistance = 40f;
            this.carAudio.gearBoxSource.playOnAwake = false;

            this.carAudio.crashSoundClip = AudioDataContainer.instance.getCrashSound();
            this.carAudio.crashSoundSource.clip = this.carAudio.crashSoundClip;
            this.carAudio.crashSoundSource.maxDistance = 40f;
            this.carAudio.crashSoundSource.playOnAwake = false;

            this.carAudio.hitSoundClip = AudioDataContainer.instance.hitSound;
            this.carAudio.hitSoundSource.clip = this.carAudio.hitSoundClip;
            this.carAudio.hitSoundSource.maxDistance = 40f;
            this.carAudio.hitSoundSource.playOnAwake = false;

            this.carAudio.skidSoundClip = AudioDataContainer.instance.skidSound;
            this.carAudio.skidSource.clip = this.carAudio.skidSoundClip;
            this.carAudio.skidSource.maxDistance = 30f;
            this.carAudio.skidSource.playOnAwake = false;
            this.carAudio.skidSource.loop = true;
        }

        public void initializeSpecifications(CarSpecifications carSpecs)
        {
            this.carSpecs = carSpecs;
        }

        protected void updateControls()
        {
            if (this.IsControllable)
            {
                this._controls = InputMaster.instance.control;
            }
        }

        /// <summary>
        /// While the car is not controllable, no module updates at all, and updateAccidentHandling
        /// moves the car instead.
        /// </summary>
        protected void updateModules()
        {
            if (this.IsControllable)
            {
                this.modules.ForEach(m =>
                {
                    m.updateModule(this._controls);
                });
            }
        }

        protected void updateMisc()
        {
            this.updateLights();
            this.updateHorizontalVelocityDelta();
        }

        #region Collision

        protected void initializeCollisions()
        {
        }

        protected void updateCollisions()
        {
            this.restrictCarPosition();
        }

        /// <summary>
        /// The road is treated as symmetric about x = 0. For example, an edge point at x = -4 gives
        /// bounds of ±4. A car at x = 4.3 is snapped back to 4 with WasBumperHit set, and a car at
        /// x = 1 clears the flag.
        /// </summary>
        private void restrictCarPosition  ()
        {
            this._edgePosX = Mathf.Abs(this._edgePointPos.x);

            if (cTransform.position.x >= this._edgePosX)
            {
                this.WasBumperHit = true;

                this._correctedPos.x = this._edgePosX;
                this._correctedPos.y = this.cTransform.position.y;
                this._correctedPos.z = this.cTransform.position.z;

                this.cTransform.position = this._correctedPos;
            }
            else if (cTransform.position.x <= -this._edgePosX)
            {
                this.WasBumperHit = true;

                this._correctedPos.x = -this._edgePosX;
                this._correctedPos.y = this.cTransform.position.y;
                this._correctedPos.z = this.cTransform.position.z;

                this.cTransform.position = this._correctedPos;
            }
            else
            {
                this.WasBumperHit = false;
            }
        }

        /// <summary>
        /// After an accident the car slides along world -Z at (moveBackSpeed + 3) units per second,
        /// with its rotation held at zero. For example, a moveBackSpeed of 5 moves it 8 units per
        /// second.
        /// </summary>
        protected void updateAccidentHandling()
        {
            if (!this.IsControllable)
            {
                this._moveBackDirection.x = 0f;
                this._moveBackDirection.y = 0f;
                this._moveBackDirection.z = (- this._moveBackOnHitSpeed - 3f) * Time.deltaTime;
                this.cTransform.Translate(this._moveBackDirection, Space.World);
                this.cTransform.rotation = Quaternion.Euler(Vector3.zero);
            }
        }

        /// <summary>
        /// As a coroutine, this raises WasBumperHit and then lowers it 0.2 seconds later.
        /// </summary>
        private IEnumerator setBumperHit()
        {
            if (!this.WasBumperHit)
            {
                this.WasBumperHit = true;
            }

            yield return new WaitForSeconds(.2f);
            if(this.WasBumperHit)
            {
                this.WasBumperHit = false;
            }
        }

        /// <summary>
        /// The payload must be a Transform, because the cast throws for any other type.
        /// </summary>
        private void receiveEdgePoint(object val)
        {
            Transform edgePoint = (Transform)val;
            this._edgePointPos = edgePoint.position;
        }

        /// <summary>
        /// An object tagged MainCamera must exist. Unparenting it stops the camera from moving with
        /// the car while the car slides back.
        /// </summary>
        public void initializeHitAccident(float moveBackSpeed)
        {
            this._moveBackOnHitSpeed = moveBackSpeed;
            this.IsControllable = false;
            GameObject.FindWithTag("MainCamera").gameObject.transform.SetParent(null);
        }

        public void updateHorizontalVelocityDelta()
        {
            this._newPosX = cTransform.position.x;
            this.HorizontalVelocityDelta = (this._newPosX - this._lastPosX);
            this._lastPosX = cTransform.position.x;
        }

        /// <summary>
        /// SetActive is called only when the stop-light state has to change.
        /// </summary>
        private void updateLights ()
        {
            if(this.IsBraking)
            {
                if(!this.carLights.carStopLights.activeSelf)
                {
                    this.carLights.carStopLights.SetActive(true);
                }
            }
            else
            {
                if (this.carLights.carStopLights.activeSelf)
                {
                    this.carLights.carStopLights.SetActive(false);
                }
            }
        }
        #endregion Collision

        #region Audio

        protected void updateCarAudio ()
        {
            this.updateEngineSpoundSource();
            this.updateGearBoxSoundSource();
            this.updateSkidSoundSource();
            this.updateBumperCrashSound();
        }

        /// <summary>
        /// Pitch is real speed divided by the width of the current gear's band, times 0.4, plus
        /// 0.1. For example, with a band of 40–80 and a speed of 60, the pitch is 60/40*0.4+0.1 =
        /// 0.7.
        /// </summary>
        private void updateEngineSpoundSource()
        {
            if (this.carAudio.engineSource != null)
            {
                if (IsControllable)
                {
                    this.carAudio.engineSource.volume = SettingsDataContainer.instance.soundEffectsVolume;

                    // Requiring a gear of at least 1 keeps the index CurrentRawGear-1 from going
                    // negative. ChangeGearRealSpeedValues needs at least CurrentRawGear+1 entries.
                    if (this.CurrentRawGear > 0 && this.CurrentRawGear <= this.GearRatios.Length - 1)
                    {
                        if (!carAudio.engineSource.isPlaying)
                        {
                            this.carAudio.engineSource.Play();
                        }

                        this._speedLowerLimit = this.gearboxModuleDirect.ChangeGearRealSpeedValues[this.CurrentRawGear - 1];
                        this._speedUpperLimit = this.gearboxModuleDirect.ChangeGearRealSpeedValues[this.CurrentRawGear];
                        this._audioPitch = (this.RealDrivingSpeed / (this._speedUpperLimit - this._speedLowerLimit)) * .4f + .1f;
                        this.carAudio.engineSource.pitch = this._audioPitch;
                    }
                }
                else
                {
                    if (this.carAudio.engineSource.isPlaying)
                    {
                        this.carAudio.engineSource.Stop();
                    }
                }
            }
        }

        /// <summary>
        /// The shift sound starts once when IsChangingGear turns true, and the latch resets when it
        /// turns false, so the next shift plays the sound again.
        /// </summary>
        private void updateGearBoxSoundSource()
        {
            if (this.carAudio.gearBoxSource != null)
            {
                this.carAudio.gearBoxSource.volume = SettingsDataContainer.instance.soundEffectsVolume * 2f;

                if (this.IsChangingGear)
                {
                    if (!this._isPlayingGearShiftSound)
                    {
                        this._isPlayingGearShiftSound = true;
                        this.carAudio.gearBoxSource.Play();
                    }
                }
                else
                {
                    this._isPlayingGearShiftSound = false;
                }
            }
        }

        /// <summary>
        /// Nothing in this class clears _isCrashSoundPlayed, so after the first play, later calls
        /// only update the volume.
        /// </summary>
        private void playCrashSound()
        {
            if (this.carAudio.crashSoundSource != null)
            {
                this.carAudio.crashSoundSource.volume = SettingsDataContainer.instance.soundEffectsVolume * 2f;

                if (!this._isCrashSoundPlayed)
                {
                    this._isCrashSoundPlayed = true;
                    this.carAudio.crashSoundSource.Play();
                }
            }
        }

        /// <summary>
        /// This shares _isHitSoundPlayed with playHitSound. A traffic-car hit can play again only
        /// after a frame in which the car is clear of the road edges, because that frame resets the
        /// latch.
        /// </summary>
        private void updateBumperCrashSound()
        {
            if (this.carAudio.hitSoundSource != null)
            {
                this.carAudio.hitSoundSource.volume = SettingsDataContainer.instance.soundEffectsVolume;

                if (this.WasBumperHit)
                {
                    if (!this._isHitSoundPlayed)
                    {
                        this._isHitSoundPlayed = true;
                        this.carAudio.hitSoundSource.Play();
                    }
                }
                else
                {
                    this._isHitSoundPlayed = false;
                }
            }
        }

        /// <summary>
        /// This sets no volume, so it plays at whatever volume updateBumperCrashSound last set.
        /// </summary>
        private void playHitSound()
        {
            if (this.carAudio.hitSoundSource != null)
            {
                if (!this._isHitSoundPlayed)
                {
                    this._isHitSoundPlayed = true;
                    this.carAudio.hitSoundSource.Play();
                }
            }
        }

        private void updateSkidSoundSource ()
        {
            this.IsSlipping = this._isSlippingLeft || this._isSlippingRight;

            if (this.carAudio.skidSource != null)
            {
                this.carAudio.skidSource.volume = SettingsDataContainer.instance.soundEffectsVolume * 2f;

                if (this.IsSlipping)
                {
                    if (!this.carAudio.skidSource.isPlaying)
                    {
                        this.carAudio.skidSource.Play();
                    }
                }
                else
                {
                    // When the car is not slipping, Stop is called on every update, whether or not
                    // the source is playing.
                    this.carAudio.skidSource.Stop();
                }
            }
        }

        /// <summary>
        /// This single handler serves both the begin and end events, because begin events carry
        /// true and end events carry false.
        /// </summary>
        private void receiveSkidLeft(bool isOn)
        {
            this._isSlippingLeft = isOn;
        }

        private void receiveSkidRight(bool isOn)
        {
            this._isSlippingRight = isOn;
        }

        #endregion Audio

        #region Dashboard

        protected void updateDashboard ()
        {
            this.setCurrentSpeed();
        }

        /// <summary>
        /// The cast to ushort drops the fractional part, so 87.9 is shown as 87.
        /// </summary>
        private void setCurrentSpeed ()
        {
            this.carDashboard.actualRealSpeed = (ushort)this.RealDrivingSpeed;
        }

        #endregion Dashboard

        #region Messaging

        /// <summary>
        /// This sends the concrete subclass instance. If there are no subscribers it only logs a
        /// warning.
        /// </summary>
        protected void sendPlayerReference()
        {
            if (onPlayerRef != null)
            {
                onPlayerRef(childClass);
            }
            else
            {
                Debug.LogWarning("No listeners found for event 'onPlayerRef'");
            }
        }

        /// <summary>
        /// These events are static, so they keep a reference to this instance until unsubscribe
        /// removes exactly the same handlers.
        /// </summary>
        public void subscribe()
        {
            TrafficCar.onHit += this.playHitSound;
            TrafficCar.onAccident += this.playCrashSound;
            BaseTile.onTileEdgeRef += this.receiveEdgePoint;
            SkidMarks.onSlipLeftBegin += this.receiveSkidLeft;
            SkidMarks.onSlipLeftEnd += this.receiveSkidLeft;
            SkidMarks.onSlipRightBegin += this.receiveSkidRight;
            SkidMarks.onSlipRightEnd += this.receiveSkidRight;
        }

        public void unsubscribe()
        {
            TrafficCar.onHit -= this.playHitSound;
            TrafficCar.onAccident -= this.playCrashSound;
            BaseTile.onTileEdgeRef -= this.receiveEdgePoint;
            SkidMarks.onSlipLeftBegin -= this.receiveSkidLeft;
            SkidMarks.onSlipLeftEnd -= this.receiveSkidLeft;
            SkidMarks.onSlipRightBegin -= this.receiveSkidRight;
            SkidMarks.onSlipRightEnd -= this.receiveSkidRight;
        }

        #endregion Messaging

        #endregion MethodsBaseCustom

        #endregion Methods
    }
}
