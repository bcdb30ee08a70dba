/*
 * Purchase button for the garage paint and wheels panels. While enabled, it listens to
 * PaintPanel.onActive and WheelsPanel.onActive. The reported panel type selects an item from
 * CarsResourcesContainer at the garage's current selection index, and the item and its price are
 * packed into selectionDatas. A click raises onBuyClicked with that two-element array, while the
 * single-object overload does nothing. Disabling the button unsubscribes and clears the purchase
 * fields.
 */
using Assets.Source.Audio.Components;
using Assets.Source.DataControl.CarsData.Components;
using Assets.Source.GarageSystem;
using Assets.Source.UI.Base;
using Assets.Source.Utilities;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Source.UI.Components
{
    public class BuyButton : BaseSlotButton, IMessaging
    {
        public PURCHASE_TYPE purchaseType;
        public PaintSpecifications purchasePaintObject;
        public WheelSpecifications purchaseWheelObject;
        public ushort purchasePrice;

        public static event onButtonExt onBuyClicked;

        public void OnEnable()
        {
            subscribe();
        }
        public void OnDisable()
        {
            unsubscribe();
            resetPurchase();
        }

        public override void initializeButton(object initData)
        {
            // initData is not read. Each call adds one more click-sound listener to the Button.
            GetComponent<Button>().onClick.AddListener(() => { AudioObject.instance.playClickSound(); });
        }

        protected override void sendSelectionData(object param)
        {
        }

        protected override void sendSelectionData(object[] args)
        {
            if (onBuyClicked != null)
                onBuyClicked(args);
            else
                Debug.LogWarning("No listeners found for event 'onBuyClicked'");
        }


        private void receivePanelType(object val)
        {
            // val must be a boxed PANEL_TYPE, or the unboxing throws InvalidCastException.
            var panelType = (BasePanel.PANEL_TYPE)val;
            // Panel types other than PAINT and WHEELS leave all purchase fields unchanged.
            if (panelType == BasePanel.PANEL_TYPE.PAINT)
            {
                purchaseType = PURCHASE_TYPE.PAINT;
                byte paintIndex = GarageMaster.instance.paintSelectionIndex;
                // The other kind of item is replaced with an empty specification, so only the
                // selected kind carries data.
                purchaseWheelObject = new WheelSpecifications(false, 0);
                purchasePaintObject = DataControl.VehiclesData.CarsResourcesContainer.instance.paintDataSlots[paintIndex].paintSpecs;
                purchasePrice = purchasePaintObject.price;
                // Layout is [0] the specification and [1] the price boxed as a ushort. Listeners
                // must unbox the price as ushort.
                selectionDatas = new object[2];
                selectionDatas[0] = purchasePaintObject;
                selectionDatas[1] = purchasePrice;
            }

            if (panelType == BasePanel.PANEL_TYPE.WHEELS)
            {
                purchaseType = PURCHASE_TYPE.WHEEL;
                byte wheelsIndex = GarageMaster.instance.wheelsSelectionIndex;
                purchasePaintObject = new PaintSpecifications(false, 0);
                purchaseWheelObject = DataControl.VehiclesData.CarsResourcesContainer.instance.wheelsDataSlots[wheelsIndex].wheelSpecs;
                purchasePrice = purchaseWheelObject.price;
                selectionDatas = new object[2];
                selectionDatas[0] = purchaseWheelObject;
                selectionDatas[1] = purchasePrice;
            }
        }


        private void resetPurchase()
        {
            purchaseType = PURCHASE_TYPE.NONE;
            purchasePaintObject = new PaintSpecifications(false, 0);
            purchaseWheelObject = new WheelSpecifications(false, 0);
            selectionData = null;
        }


        public void subscribe()
        {
            PaintPanel.onActive += receivePanelType;
            WheelsPanel.onActive += receivePanelType;
        }

        public void unsubscribe()
        {
            PaintPanel.onActive -= receivePanelType;
            WheelsPanel.onActive -= receivePanelType;
        }

        public enum PURCHASE_TYPE
        {
            PAINT,
            WHEEL,
            CAR,
            NONE
        }
    }

}
