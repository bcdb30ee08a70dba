/*
 * Drives the garage screen. It spawns one GarageCar per car under a child "CarsParent" and shows
 * only the selected car and wheel pack. Each frame it copies lock state, specs and prices from
 * GarageSynchronizer into those cars and mirrors them into inspector-visible fields. UI events
 * change the selection indices or request stat upgrades, and GarageMerchant charges for an upgrade
 * before the raised value is written back through GarageSynchronizer. Update keeps a fixed order:
 * apply selections, read lock flags, resync the selected car and wheels, then push the chosen
 * body, wheel and specs into the vehicle-creator slots.
 */
using Assets.Source.Audio.Components;
using Assets.Source.DataControl.CarsData.Components;
using Assets.Source.DataControl.GamePreferences;
using Assets.Source.DataControl.VehiclesData;
using Assets.Source.GarageSystem.Components;
using Assets.Source.UI;
using Assets.Source.UI.Base;
using Assets.Source.UI.Components;
using Assets.Source.UI.Master;
using Assets.Source.Utilities;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Source.GarageSystem
{
    public class GarageMaster : MonoBehaviour, IMessaging, ISingleton
    {
        /// <summary>
        /// Set in Awake by singleton(). GarageMerchant reads the selection indices through it when
        /// it unlocks a purchase, so it must be assigned before any buy request arrives.
        /// </summary>
        public static GarageMaster instance;

        /// <summary>
        /// Index into garageCars. updateCarSelectionIndex can push it out of range;
        /// updateCarSelection resets it to 0 at the start of the next Update.
        /// </summary>
        [ShowOnly]
        [Header("Selections Indices")]
        public byte carSelectionIndex;
        
        /// <summary>
        /// One wheel-pack index shared by every car. Its range comes from the first car's wheelsFL
        /// count, so each car needs at least that many packs.
        /// </summary>
        [ShowOnly]
        public byte wheelsSelectionIndex;

        /// <summary>
        /// Set directly from paint button events. updatePricing passes it to
        /// garageSync.synchronizePaints on each periodic refresh.
        /// </summary>
        [ShowOnly]
        public byte paintSelectionIndex;

        /// <summary>
        /// Mirrors of the selected car's and wheel pack's unlock flags, rewritten every frame by
        /// updateLockChecks.
        /// </summary>
        [ShowOnly]
        [Header("Locked items")]
        public bool isCurrentCarUnlocked;
        
        [ShowOnly]
        public bool isCurrentWheelPackUnlocked;

        [ShowOnly]
        public bool isCurrentPaintUnlocked;

        /// <summary>
        /// Copies of the selected car's current and limit stats, refreshed every counterMax frames
        /// by updateSelectionSpecsInterface. The upgrade-full checks compare each current value
        /// with its limit.
        /// </summary>
        [ShowOnly]
        [Header("Selected car specifications")]
        public ushort speed;
        
        [ShowOnly]
        public ushort handling;
        
        [ShowOnly]
        public ushort braking;
        
        [ShowOnly]
        public ushort speedLimitVal;
        
        [ShowOnly]
        public ushort handlingLimitVal;
        
        [ShowOnly]
        public ushort brakingLimitVal;

        /// <summary>
        /// Cost of the next upgrade step for each stat, computed by
        /// GarageMerchant.updateUpgradePriceForSelection on the same periodic refresh. upgradeStats
        /// charges these cached values.
        /// </summary>
        [ShowOnly]
        [Header("Selected car upgrades prices")]
        public ushort speedUpgradePrice;
        
        [ShowOnly]
        public ushort handlingUpgradePrice;
        
        [ShowOnly]
        public ushort brakingUpgradePrice;

        /// <summary>
        /// True when the matching current stat equals its limit. They are refreshed right after the
        /// specs, so both come from the same snapshot.
        /// </summary>
        [ShowOnly]
        [Header("Full upgrades")]
        public bool isCurrentSpeedUpgradeFull;
        
        [ShowOnly]
        public bool isCurrentHandlingUpgradeFull;
        
        [ShowOnly]
        public bool isCurrentBrakingUpgradeFull;

        /// <summary>
        /// Prices of the selected car, wheel pack and paint, refreshed by updatePricing on the
        /// periodic tick.
        /// </summary>
        [ShowOnly]
        [Header("Selected items prices")]
        public ushort selectedCarPrice;
        
        [ShowOnly]
        public ushort selectedWheelPrice;
        
        [ShowOnly]
        public ushort selectedPaintPrice;

        /// <summary>
        /// Plain helper objects, not components. Start replaces all four with new instances, so any
        /// value assigned to them beforehand is replaced.
        /// </summary>
        public GarageSpawner garageSpawner;
        public GarageSynchronizer garageSync;
        public GarageMerchant garageMerchant;
        public SwipeHandler swipeHandler;

        /// <summary>
        /// One entry per spawned car, in spawn order. Every car index used in this class indexes
        /// this list.
        /// </summary>
        [HideInInspector]
        public List<GarageCar> garageCars = new List<GarageCar>();

        /// <summary>
        /// Root for the spawned cars under this object, so rotating this transform turns whichever
        /// car is active.
        /// </summary>
        GameObject carsParent;
        GameObject paintsParent;
        List<GaragePaint> paintsObjects = new List<GaragePaint>();

        /// <summary>
        /// Frame countdown for the periodic refresh in updateSelections. With counterMax at 7,
        /// specs, upgrade flags and prices update once every seven Update calls.
        /// </summary>
        int counter = 0;
        int counterMax = 7; //UPDATE EVERY 7 FRAMES

        public void Awake()
        {
            singleton();
        }

        public void OnEnable()
        {
            subscribe();
        }

        public void OnDisable()
        {
            unsubscribe();
        }

        /// <summary>
        /// Order matters here. The modules must exist before createCars uses garageSpawner, and
        /// carsParent must exist before cars are parented to it. Update indexes garageCars, which
        /// is only filled here.
        /// </summary>
        public void Start()
        {
            createGarageModules();
            createParentObjects();
            createCars();
            createRotator();
            // Starting at counterMax puts the first refresh on the seventh Update: the counter
            // goes 7, 6, 5 and so on, and the refresh fires when it reaches 0.
            initialzeCounter();
        }

        /// <summary>
        /// Fixed per-frame pipeline. updateSelections resets an out-of-range car or wheel index to
        /// 0 before the later steps index garageCars with it. updateLockChecks runs before
        /// synchronizeGarage, so the flags it reads are the ones copied during the previous frame's
        /// sync.
        /// </summary>
        public void Update()
        {
            updateSelections();
            updateLockChecks();

            synchronizeGarage();

            updateCreatedComposition(garageSync, carSelectionIndex, wheelsSelectionIndex, paintSelectionIndex);
        }

        void createGarageModules()
        {
            // New instances on every Start. GarageMerchant subscribes to buy-button events inside
            // its own constructor.
            garageSpawner = new GarageSpawner();
            garageSync    = new GarageSynchronizer();
            garageMerchant = new GarageMerchant();
            swipeHandler = new SwipeHandler();
        }

        void createParentObjects()
        {
            carsParent = new GameObject("CarsParent");
            carsParent.transform.parent = transform;
        }

        void createCars()
        {
            garageCars = garageSpawner.createBodiesObject(carsParent.transform);
        }

        void createPaints()
        {
            paintsObjects = garageSpawner.createPaintsObjects(paintsParent.transform);
        }

        void createRotator()
        {
            // The rotator spins this same transform, so automatic rotation and the swipe rotation
            // from updateSwipeRotation add up on one object.
            gameObject.AddComponent<GarageRotator>();
        }

        void initialzeCounter()
        {
            counter = counterMax;
        }

        /// <summary>
        /// Car and wheel visibility is applied every frame. The spec, upgrade-full and price reads
        /// only run when the countdown reaches zero.
        /// </summary>
        void updateSelections()
        {
            updateCarSelection(ref carSelectionIndex, garageCars);
            updateWheelsSelection(ref wheelsSelectionIndex, garageCars);

            counter--;

            if(counter <= 0)
            {
                counter = counterMax;

                updateSelectionSpecsInterface(carSelectionIndex, ref speed, ref handling,
                                                                 ref braking, ref speedLimitVal,
                                                                 ref handlingLimitVal, ref brakingLimitVal);
                // These compare the just-copied specs with their limits, so they must come after
                // updateSelectionSpecsInterface.
                getSpeedUpgradeFull(ref isCurrentSpeedUpgradeFull);
                getHandlingUpgradeFull(ref isCurrentHandlingUpgradeFull);
                getBrakingUpgradeFull(ref isCurrentBrakingUpgradeFull);
                
                updatePricing();
            }

            updateSwipeRotation();
        }

        void updateSwipeRotation()
        {
            // Transform is a reference type, so rotating this local rotates this object itself;
            // the ref only matches rotateObject's signature.
            Transform ownObjTransform = transform;

            swipeHandler.updateSwipe();
            swipeHandler.rotateObject(ref ownObjTransform);
        }

        /// <summary>
        /// Leaves only the car at index active. An index past the end is reset to 0 rather than
        /// wrapped to the last car. With 4 cars, index 4 becomes 0, and index 2 activates car 2 and
        /// hides cars 0, 1 and 3. SetActive is called only when a car's state differs from what it
        /// should be.
        /// </summary>
        void updateCarSelection(ref byte index, List<GarageCar> cars)
        {
            byte carsCount = (byte)cars.Count;
            byte lastIndex = (byte)(cars.Count - 1);

            if(index > lastIndex)
            {
                index = 0;
            }

            if(index < 0)
            {
                index = 0;
            }

            for(byte i = 0; i < carsCount; i++)
            {
                if(i != index)
                {
                    if(cars[i].gameObject.activeSelf)
                    {
                        cars[i].gameObject.SetActive(false);
                    }
                }
                else
                {
                    if (!cars[i].gameObject.activeSelf)
                    {
                        cars[i].gameObject.SetActive(true); 
                    }
                }
            }
        }

        void updateWheelsSelection(ref byte index, List<GarageCar> cars)
        {
            // The bound comes from the first car's front-left list, so an empty garageCars list
            // throws here. An index past that bound returns to pack 0.
            byte lastIndex = (byte)(cars[0].wheelsFL.Count - 1);

            if (index > lastIndex)
            {
                index = 0;
            }

            if (index < 0)
            {
                index = 0;
            }

            // Every car, hidden or not, is told to show the same pack, so switching cars keeps the
            // wheel choice.
            foreach(GarageCar car in cars)
            {
                car.visibleWheels(index);
            }
        }

        /// <summary>
        /// Same show-one, hide-the-rest rule as updateCarSelection, applied to the paint objects.
        /// </summary>
        void updatePaintSelection(ref byte index, List<GaragePaint> paints)
        {
            byte paintsCount = (byte)paints.Count;
            byte lastIndex = (byte)(paints.Count - 1);

            if (index > lastIndex)
            {
                index = 0;
            }

            if (index < 0)
            {
                index = 0;
            }

            for (byte i = 0; i < paintsCount; i++)
            {
                if (i != index)
                {
                    if (paints[i].gameObject.activeSelf)
                    {
                        paints[i].gameObject.SetActive(false);
                    }
                }
                else
                {
                    if (!paints[i].gameObject.activeSelf)
                    {
                        paints[i].gameObject.SetActive(true);
                    }
                }
            }
        }

        /// <summary>
        /// setPaint is called only when the car's current paint differs from the chosen paint's
        /// color.
        /// </summary>
        void updateCarPaint(byte carIndex, byte paintIndex)
        {
            if(garageCars[carIndex].getPaint() != paintsObjects[paintIndex].paintColor)
            {
                garageCars[carIndex].setPaint(paintsObjects[paintIndex].paintColor);
            }
        }

        /// <summary>
        /// Adds a signed step through a byte cast. +1 moves forward, and -1 becomes 255, which in
        /// an unchecked context wraps to the previous index: 3 + 255 gives 2. From 0, the result is
        /// 255, which updateCarSelection then resets to 0. The boxed value must be an int.
        /// </summary>
        void updateCarSelectionIndex(object val)
        {
            int direction = (int)val;
            carSelectionIndex += (byte)direction;
        }

        /// <summary>
        /// The boxed value must be a byte for this unboxing cast; a boxed int throws
        /// InvalidCastException.
        /// </summary>
        void updateWheelsSelectionIndex(object val)
        {
            wheelsSelectionIndex = (byte)val;
        }

        void updatePaintSelectionIndex(object val)
        {
            paintSelectionIndex = (byte)val;
        }

        /// <summary>
        /// Copies the selected car's stats into the ref parameters, which the caller passes as this
        /// object's own fields. It then prices each stat's next upgrade from that stat's default,
        /// current and limit values.
        /// </summary>
        void updateSelectionSpecsInterface(byte carIndex, ref ushort speed, ref ushort handling,
                                                          ref ushort braking, ref ushort speedLimit,
                                                          ref ushort handlingLimit, ref ushort brakingLimit)
        {
            speed = garageCars[carIndex].speed;
            handling = garageCars[carIndex].handling;
            braking = garageCars[carIndex].braking;

            speedLimit = garageCars[carIndex].speedLimitVal;
            handlingLimit = garageCars[carIndex].handlingLimitVal;
            brakingLimit = garageCars[carIndex].brakingLimitVal;

            // The upgrade price fields are written directly, not through parameters like the specs
            // above.
            speedUpgradePrice = garageMerchant.updateUpgradePriceForSelection(getSpeedDefaultValue(carIndex), getCurrentSpeedValue(carIndex), getSpeedMaxValue(carIndex));
            handlingUpgradePrice = garageMerchant.updateUpgradePriceForSelection(getHandlingDefaultValue(carIndex), getCurrentHandlingValue(carIndex), getHandlingMaxValue(carIndex));
            brakingUpgradePrice = garageMerchant.updateUpgradePriceForSelection(getBrakingDefaultValue(carIndex), getCurrentBrakingValue(carIndex), getBrakingMaxValue(carIndex));
        }

        /// <summary>
        /// Only the selected car and its current wheel pack are refreshed. The other cars keep
        /// whatever was copied when they were last selected.
        /// </summary>
        void synchronizeGarage()
        {
            synchronizeCarSpecs(carSelectionIndex);
            synchronizeWheels(carSelectionIndex, wheelsSelectionIndex);
        }

        void synchronizeCarSpecs(byte carIndex)
        {
            // Copies every spec, default, limit, lock flag and price from garageSync's record for
            // this car into the scene GarageCar. Changes written to that record reach the car only
            // through this step.
            CarSpecifications carSpecs = garageSync.synchronizeCarSpecs(carIndex);

            garageCars[carIndex].speed = carSpecs.speed;
            garageCars[carIndex].handling = carSpecs.handling;
            garageCars[carIndex].braking = carSpecs.braking;
            garageCars[carIndex].isUnlocked = carSpecs.isUnlocked;

            garageCars[carIndex].speedLimitVal = carSpecs.speedLimitVal;
            garageCars[carIndex].handlingLimitVal = carSpecs.handlingLimitVal;
            garageCars[carIndex].brakingLimitVal = carSpecs.brakingLimitVal;

            garageCars[carIndex].speedDefalutVal = carSpecs.speedDefaultVal;
            garageCars[carIndex].handlingDefaultVal = carSpecs.handlingDefaultVal;
            garageCars[carIndex].brakingDefaultVal = carSpecs.brakingDefaultVal;

            garageCars[carIndex].price = carSpecs.price;
        }

        void synchronizeWheels(byte carIndex, byte wheelsIndex)
        {
            // Lock state and price are the same for all four wheel positions, so one record is
            // fanned out to FL, FR, RL and RR.
            bool isUnlocked = garageSync.synchronizeWheels(wheelsIndex).isUnlocked;
            ushort price = garageSync.synchronizeWheels(wheelsIndex).price;

            //FL
            garageCars[carIndex].wheelsFL[wheelsIndex].GetComponent<GarageWheel>().isUnlocked = isUnlocked;
            garageCars[carIndex].wheelsFL[wheelsIndex].GetComponent<GarageWheel>().price = price;

            //FR
            garageCars[carIndex].wheelsFR[wheelsIndex].GetComponent<GarageWheel>().isUnlocked = isUnlocked;
            garageCars[carIndex].wheelsFR[wheelsIndex].GetComponent<GarageWheel>().price = price;

            //RL
            garageCars[carIndex].wheelsRL[wheelsIndex].GetComponent<GarageWheel>().isUnlocked = isUnlocked;
            garageCars[carIndex].wheelsRL[wheelsIndex].GetComponent<GarageWheel>().price = price;

            //RR
            garageCars[carIndex].wheelsRR[wheelsIndex].GetComponent<GarageWheel>().isUnlocked = isUnlocked;
            garageCars[carIndex].wheelsRR[wheelsIndex].GetComponent<GarageWheel>().price = price;
        }

        void synchronizePaints(byte paintIndex)
        {
            bool isUnlocked = garageSync.synchronizePaints(paintIndex).isUnlocked;
            ushort price = garageSync.synchronizePaints(paintIndex).price;

            paintsObjects[paintIndex].isUnlocked = isUnlocked;
            paintsObjects[paintIndex].price = price;
        }

        /// <summary>
        /// These flags are read after updateSelections and before synchronizeGarage, so they
        /// reflect values copied on the previous frame.
        /// </summary>
        void updateLockChecks()
        {
            isCurrentCarUnlocked = getCurrentCarLockState(carSelectionIndex);

            isCurrentWheelPackUnlocked = getCurrentWheelPackLockState(carSelectionIndex, wheelsSelectionIndex);
        }

        bool getCurrentCarLockState(byte carIndex)
        {
            return garageCars[carIndex].isUnlocked;
        }

        /// <summary>
        /// Only the front-left wheel is checked, because synchronizeWheels writes the same flag to
        /// all four positions.
        /// </summary>
        bool getCurrentWheelPackLockState(byte carIndex, byte wheelsIndex)
        {
            return garageCars[carIndex].wheelsFL[wheelsIndex].GetComponent<GarageWheel>().isUnlocked;
        }

        bool getCurrentPaintLockState(byte paintIndex)
        {
            return paintsObjects[paintIndex].isUnlocked;
        }

        void resetSelections(object val)
        {
        }

        /// <summary>
        /// Packs the car's cached stats into a CarSpecifications. For speed, handling and braking
        /// the argument order is default, limit, then current, followed by the lock flag and price.
        /// </summary>
        CarSpecifications getCurrentCarSpecs(byte carIndex)
        {
            CarSpecifications newData = new CarSpecifications(garageCars[carIndex].speedDefalutVal,
                                                              garageCars[carIndex].speedLimitVal,
                                                              garageCars[carIndex].speed,
                                                              garageCars[carIndex].handlingDefaultVal,
                                                              garageCars[carIndex].handlingLimitVal,
                                                              garageCars[carIndex].handling,
                                                              garageCars[carIndex].brakingDefaultVal,
                                                              garageCars[carIndex].brakingLimitVal,
                                                              garageCars[carIndex].braking,
                                                              garageCars[carIndex].isUnlocked,
                                                              garageCars[carIndex].price);
            return newData;
        }

        /// <summary>
        /// Runs every frame and pushes the shown body, its front-left wheel object and the car's
        /// current stats into the vehicle-creator slots through garageSync. Those slots therefore
        /// always hold the current selection.
        /// </summary>
        void updateCreatedComposition(GarageSynchronizer garageSync, byte carIndex, byte wheelsIndex, byte paintIndex)
        {
            //Get body and wheel objects
            GameObject bodyObj = garageCars[carIndex].gameObject;
            GameObject wheelObj = garageCars[carIndex].wheelsFL[wheelsIndex].gameObject;

            //Get specs values
            ushort speed = getCurrentCarSpecs(carIndex).speed;
            ushort handling = getCurrentCarSpecs(carIndex).handling;
            ushort braking = getCurrentCarSpecs(carIndex).braking;

            //Upadte slots in resources container
            garageSync.updateVehicleCreatorBodyResource(bodyObj);
            garageSync.updateVehicleCreatorWheelResource(wheelObj);
            garageSync.updateVehicleCreatorSpecsResources(speed, handling, braking);
        }

        /// <summary>
        /// Car and wheel prices come from the synced scene objects. The paint price is read
        /// straight from garageSync's record for paintSelectionIndex.
        /// </summary>
        void updatePricing()
        {
            updateSelectedCarPrice(carSelectionIndex, ref selectedCarPrice);
            updateSelectedWheelPrice(carSelectionIndex, wheelsSelectionIndex, ref selectedWheelPrice);
            selectedPaintPrice = garageSync.synchronizePaints(paintSelectionIndex).price;
        }

        void updateSelectedCarPrice(byte carIndex, ref ushort price)
        {
            price = garageCars[carIndex].price;
        }

        void updateSelectedWheelPrice(byte carIndex, byte wheelIndex, ref ushort price)
        {
            price = garageCars[carIndex].wheelsFL[wheelIndex].GetComponent<GarageWheel>().price;
        }

        void updateSelectedPaintPrice(byte paintIndex, ref ushort price)
        {
            price = paintsObjects[paintIndex].GetComponent<GaragePaint>().price;
        }

        //------UPGRADES------
        void receiveUpgradeRequest(object value)
        {
            // The boxed value is unboxed as int first and then cast to the enum, so senders must
            // box an int.
            UpgradeButton.UPGRADE_TYPE upgradeType = (UpgradeButton.UPGRADE_TYPE)(int)value;

            upgradeStats(upgradeType);
        }

        /// <summary>
        /// Every branch follows the same steps. It refuses when the current value already equals
        /// the limit; otherwise it tries to charge the cached upgrade price. On success it plays a
        /// sound and writes the raised value through garageSync. On failure it asks GarageMerchant
        /// to raise the add-cash popup with that price. The step size comes from
        /// GamePrefsContainer.
        /// </summary>
        void upgradeStats(UpgradeButton.UPGRADE_TYPE requestUpgradeType)
        {
            ushort upgradePercentage = GamePrefsContainer.instance.upgradePercentage;
            ushort newUpgradeVal;
            ushort currentUpgradeVal;
            ushort currentMaxValue;

            switch (requestUpgradeType)
            {
                case UpgradeButton.UPGRADE_TYPE.SPEED:

                    currentMaxValue = getSpeedMaxValue(carSelectionIndex);
                    currentUpgradeVal = getCurrentSpeedValue(carSelectionIndex);

                    // Uses the price cached by the last periodic refresh, not one recomputed at
                    // click time.
                    ushort speedUpgradePrice = this.speedUpgradePrice;

                    if(currentMaxValue != currentUpgradeVal)
                    {
                        bool isEnoughCash = garageMerchant.upgradeTransaction(speedUpgradePrice);

                        if (isEnoughCash)
                        {
                            AudioObject.instance.playUpgradeSound();

                            newUpgradeVal = getNewStatsValue(currentUpgradeVal, upgradePercentage, currentMaxValue);
                            // Only garageSync's record is written here. The GarageCar fields
                            // change when synchronizeCarSpecs copies from garageSync.
                            setUpgradedSpeedValue(carSelectionIndex, newUpgradeVal);
                        }
                        else
                        {
                            garageMerchant.triggerAddCashPopUp(speedUpgradePrice);
                        }


                    }
                    else
                    {
                        Debug.LogWarning("Speed upgrade has reached its limitations.");
                    }

                    break;

                case UpgradeButton.UPGRADE_TYPE.HANDLING:

                    currentMaxValue = getHandlingMaxValue(carSelectionIndex);
                    currentUpgradeVal = getCurrentHandlingValue(carSelectionIndex);

                    ushort handlingUpgradePrice = this.handlingUpgradePrice;

                    if (currentMaxValue != currentUpgradeVal)
                    {
                        bool isEnoughCash = garageMerchant.upgradeTransaction(handlingUpgradePrice);

                        if (isEnoughCash)
                        {
                            AudioObject.instance.playUpgradeSound();

                            newUpgradeVal = getNewStatsValue(currentUpgradeVal, upgradePercentage, currentMaxValue);
                            setUpgradedHandlingValue(carSelectionIndex, newUpgradeVal);
                        }
                        else
                        {
                            garageMerchant.triggerAddCashPopUp(handlingUpgradePrice);
                        }
                    }
                    else
                    {
                        Debug.LogWarning("Handling upgrade has reached its limitations.");
                    }
                    break;

                case UpgradeButton.UPGRADE_TYPE.BRAKING:

                    currentMaxValue = getBrakingMaxValue(carSelectionIndex);
                    currentUpgradeVal = getCurrentBrakingValue(carSelectionIndex);

                    ushort brakingUpgradePrice = this.brakingUpgradePrice;

                    if (currentMaxValue != currentUpgradeVal)
                    {
                        bool isEnoughCash = garageMerchant.upgradeTransaction(brakingUpgradePrice);

                        if (isEnoughCash)
                        {
                            AudioObject.instance.playUpgradeSound();

                            newUpgradeVal = getNewStatsValue(currentUpgradeVal, upgradePercentage, currentMaxValue);
                            setUpgradedBrakingValue(carSelectionIndex, newUpgradeVal);
                        }
                        else
                        {
                            garageMerchant.triggerAddCashPopUp(brakingUpgradePrice);
                        }
                    }
                    else
                    {
                        Debug.LogWarning("Braking upgrade has reached its limitations.");
                    }
                    break;
            }
        }

        /// <summary>
        /// The percentage expression reduces to percentage itself ((100 × p) / 100), so the stat
        /// rises by that fixed amount and is clamped to maxValue. Example: current 40, step 10 and
        /// limit 45 give 50, which is clamped to 45.
        /// </summary>
        ushort getNewStatsValue(ushort currentVal, ushort percentage, ushort maxValue)
        {

            float full = 100;
            float percentageVal = (full * percentage) / full;

            currentVal += (ushort)Mathf.RoundToInt(percentageVal);
            currentVal = (ushort)Mathf.Clamp(currentVal, 0, maxValue);

            return currentVal;
        }

        ushort getSpeedMaxValue(byte carsIndex)
        {
            return garageCars[carsIndex].speedLimitVal;
        }

        ushort getSpeedDefaultValue(byte carsIndex)
        {
             return garageCars[carsIndex].speedDefalutVal;
        }

        ushort getCurrentSpeedValue(byte carsIndex)
        {
            return garageCars[carsIndex].speed;
        }

        void setUpgradedSpeedValue(byte carsIndex, ushort value)
        {
            garageSync.writeSpeedToCarsSpecsSlot(carsIndex, value);
        }

        ushort getHandlingMaxValue(byte carsIndex)
        {
            return garageCars[carsIndex].handlingLimitVal;
        }

        ushort getHandlingDefaultValue(byte carsIndex)
        {
            return garageCars[carsIndex].handlingDefaultVal;
        }

        ushort getCurrentHandlingValue(byte carsIndex)
        {
            return garageCars[carsIndex].handling;
        }

        void setUpgradedHandlingValue(byte carsIndex, ushort value)
        {
            garageSync.writeHandlingToCarsSpecsSlot(carsIndex, value);
        }

        ushort getBrakingMaxValue(byte carsIndex)
        {
            return garageCars[carsIndex].brakingLimitVal;
        }

        ushort getBrakingDefaultValue(byte carsIndex)
        {
            return garageCars[carsIndex].brakingDefaultVal;
        }

        ushort getCurrentBrakingValue(byte carsIndex)
        {
            return garageCars[carsIndex].braking;
        }

        void setUpgradedBrakingValue(byte carsIndex, ushort value)
        {
            garageSync.writeBrakingToCarsSpecsSlot(carsIndex, value);
        }
        //--------------------

        void getSpeedUpgradeFull(ref bool speedUpgradeFull)
        {
            // Exact equality check. Upgrades are clamped to the limit, so a stat that reaches it
            // stays equal to it.
            if(speed == speedLimitVal)
            {
                speedUpgradeFull = true;
            }
            else
            {
                speedUpgradeFull = false;
            }
        }

        void getHandlingUpgradeFull(ref bool handlingUpgradeFull)
        {
            if (handling == handlingLimitVal)
            {
                handlingUpgradeFull = true;
            }
            else
            {
                handlingUpgradeFull = false;
            }
        }

        void getBrakingUpgradeFull(ref bool brakingUpgradeFull)
        {
            if (braking == brakingLimitVal)
            {
                brakingUpgradeFull = true;
            }
            else
            {
                brakingUpgradeFull = false;
            }
        }

        #region INTERFACES METHODS

        /// <summary>
        /// Static UI events, added in OnEnable and removed in OnDisable so a disabled garage stops
        /// reacting. All three panel-enable events route to resetSelections.
        /// </summary>
        public void subscribe()
        {
            UiMaster.onCarSwitch += updateCarSelectionIndex;
            PaintButton.onPaintSelect += updatePaintSelectionIndex;
            WheelButton.onWheelSelect += updateWheelsSelectionIndex;

            UpgradeButton.onUpgradeSelect += receiveUpgradeRequest;

            //Resets
            PaintPanel.onEnable += resetSelections;
            WheelsPanel.onEnable += resetSelections;
            UpgradesPanel.onEnable += resetSelections;
            
        }

        public void unsubscribe()
        {
            UiMaster.onCarSwitch -= updateCarSelectionIndex;
            PaintButton.onPaintSelect -= updatePaintSelectionIndex;
            WheelButton.onWheelSelect -= updateWheelsSelectionIndex;


            UpgradeButton.onUpgradeSelect -= receiveUpgradeRequest;

            //Resets
            PaintPanel.onEnable -= resetSelections;
            WheelsPanel.onEnable -= resetSelections;
            UpgradesPanel.onEnable -= resetSelections;
            // The merchant subscribes itself in its constructor, so it is unsubscribed here too.
            // The null check covers OnDisable running before Start has created it.
            if (garageMerchant != null) garageMerchant.unsubscribe();
        }

        /// <summary>
        /// Keeps the first instance. Any later GarageMaster destroys its whole GameObject
        /// immediately in Awake and returns before instance is touched.
        /// </summary>
        public void singleton()
        {
            if(instance != null)
            {
                DestroyImmediate(gameObject);
                return;
            }

            instance = this;
        }
        #endregion
    }
}
