/*
 * Handles garage money. It charges profile cash for stat upgrades and for buy-button purchases of
 * paints, wheel packs and cars. A bought item is marked unlocked with price 0 in
 * CarsResourcesContainer, at GarageMaster's current selection index. Upgrade prices grow linearly
 * with the number of steps a stat has already taken. When cash is short, it raises
 * onPurchaseFailed with the needed price.
 */
using Assets.Source.Audio.Components;
using Assets.Source.DataControl.CarsData.Components;
using Assets.Source.DataControl.GamePreferences;
using Assets.Source.DataControl.Profile;
using Assets.Source.DataControl.VehiclesData;
using Assets.Source.UI.Components;
using Assets.Source.Utilities;
using UnityEngine;

namespace Assets.Source.GarageSystem
{
    public class GarageMerchant : IMessaging
    {
        //------PURCHASE-------
        ushort upgradePercentage;
        /// <summary>
        /// Both values are read once from GamePrefsContainer in the constructor, and the upgrade
        /// pricing below uses these copies.
        /// </summary>
        ushort initialUpgradePrice;

        ushort _speedUpgradePrice;
        ushort _handlingUpgradePrice;
        ushort _brakingingUpgradePrice;
        object[] buyRequestData;
        ushort objectPrice;

        /// <summary>
        /// Raised with the price that could not be paid whenever a charge fails.
        /// </summary>
        public static event onPurchase onPurchaseFailed;

        #region Properties

        public int CurrentCash { get { return ProfileDataContainer.instance.getUserCash(); } }
        public ushort SpeedUpgradePrice { get { return _speedUpgradePrice; } private set { _speedUpgradePrice = value; } }
        public ushort HandlingUpgradePrice { get { return _handlingUpgradePrice; } private set { _handlingUpgradePrice = value; } }
        public ushort BrakingUpgradePrice { get { return _brakingingUpgradePrice; } private set { _brakingingUpgradePrice = value; } }

        #endregion

        /// <summary>
        /// Subscribes before reading preferences, so GamePrefsContainer.instance must already exist
        /// when GarageMaster.Start creates this object.
        /// </summary>
        public GarageMerchant()
        {
            subscribe();

            upgradePercentage = GamePrefsContainer.instance.upgradePercentage;
            initialUpgradePrice = GamePrefsContainer.instance.startUpgradePrice;
        }

        ~GarageMerchant()
        {
            unsubscribe();
        }

        /// <summary>
        /// Compares the price with cash, then subtracts it. Nothing is deducted when the price
        /// exceeds cash, and the caller plays any sound.
        /// </summary>
        public bool upgradeTransaction(ushort price)
        {
            if (price > CurrentCash) return false;

            else if(price <= CurrentCash)
            {
                ProfileDataContainer.instance.subtractCash(price);

                return true;
            }

            else return false;
        }

        /// <summary>
        /// Expects args[0] to be the item's data object and args[1] a boxed ushort price. Any other
        /// boxed type throws on unboxing.
        /// </summary>
        void receiveBuyRequest(object[] args)
        {
            byte requestDataLength = (byte)args.Length;

            buyRequestData = new object[requestDataLength];

            for (byte i = 0; i < requestDataLength; i++)
            {
                buyRequestData[i] = args[i];
            }

            objectPrice = (ushort)buyRequestData[1];

            tryUnlockItem(buyRequestData[0], objectPrice);
        }

        bool purchaseTransaction(ushort price)
        {
            if (price > CurrentCash) return false;

            else if (price <= CurrentCash)
            {
                ProfileDataContainer.instance.subtractCash(price);

                AudioObject.instance.playPurchaseSound();

                return true;
            }

            else return false;

        }

        /// <summary>
        /// The item's type picks which slot list is updated. The slot index is GarageMaster's
        /// current selection, not anything carried in the item. Request data is cleared whether or
        /// not the purchase succeeds.
        /// </summary>
        void tryUnlockItem(object purchaseObj, ushort price)
        {
            bool isPurchased = purchaseTransaction(price);

            if(isPurchased)
            {
                byte currentIndex;

                if (purchaseObj is PaintSpecifications)
                {
                    currentIndex = GarageMaster.instance.paintSelectionIndex;

                    CarsResourcesContainer.instance.paintDataSlots
                    [currentIndex].paintSpecs.isUnlocked = true;

                    //Write empty 0 price
                    CarsResourcesContainer.instance.paintDataSlots
                    [currentIndex].paintSpecs.price = 0;

                }
                if (purchaseObj is WheelSpecifications)
                {
                    currentIndex = GarageMaster.instance.wheelsSelectionIndex;

                    CarsResourcesContainer.instance.wheelsDataSlots
                    [currentIndex].wheelSpecs.isUnlocked = true;

                    //Write empty 0 price
                    CarsResourcesContainer.instance.wheelsDataSlots
                    [currentIndex].wheelSpecs.price = 0;
                }
                if (purchaseObj is CarDataSlot)
                {
                    currentIndex = GarageMaster.instance.carSelectionIndex;

                    CarsResourcesContainer.instance.carsDataSlots
                    [currentIndex].carSpecs.isUnlocked = true;

                    //Write empty 0 price
                    CarsResourcesContainer.instance.carsDataSlots
                    [currentIndex].carSpecs.price = 0;
                }

                flushPurchaseData();
            }
            else
            {
                //Trigger add cash PopUp
                triggerAddCashPopUp(price);
                flushPurchaseData();
            }
        }

        void flushPurchaseData()
        {
            //Nullify buy request data
            buyRequestData = null;
            objectPrice = 0;

        }

        public void triggerAddCashPopUp(object val)
        {
            if(onPurchaseFailed != null)
            {
                onPurchaseFailed(val);
            }
            else
            {
                Debug.LogWarning("No listeners found for event 'onPurchaseFailed'");
                return;
            }
        }

        public void OnEnable()
        {

        }

        public void OnDisable()
        {

        }

        public void subscribe()
        {
            BuyButton.onBuyClicked += receiveBuyRequest;
            BuyCarButton.onBuyCarClick += receiveBuyRequest;
        }

        public void unsubscribe()
        {
            BuyButton.onBuyClicked -= receiveBuyRequest;
            BuyCarButton.onBuyCarClick -= receiveBuyRequest;
        }

        /// <summary>
        /// Counts the steps already taken plus one, using integer division. Example: default 20,
        /// current 40 and step 10 give (20 / 10) + 1 = 3. upgradePercentage must be nonzero.
        /// </summary>
        public ushort getNextUpgradeIndex(ushort defaultValue, ushort currentValue, ushort maxValue)
        {
            return (ushort)(((currentValue - defaultValue) / upgradePercentage) + 1);
        }

        /// <summary>
        /// Linear pricing: step 3 with a start price of 100 costs 300. The product is truncated to
        /// ushort.
        /// </summary>
        public ushort getActualUpgradePrice(ushort upgradeIndex, ushort initialUpgradePrice)
        {
            return (ushort)(upgradeIndex * initialUpgradePrice);
        }

        public ushort updateUpgradePriceForSelection(ushort selectionDefaultVal, ushort selectionCurrentVal, ushort selectionMaxVal)
        {
            ushort neUpgradeIndex = getNextUpgradeIndex(selectionDefaultVal, selectionCurrentVal, selectionMaxVal);

            return getActualUpgradePrice(neUpgradeIndex, initialUpgradePrice);
        }
    }
}
