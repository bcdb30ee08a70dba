/*
 * Buy button for the currently selected car. Each frame it reads the garage's car selection index,
 * looks up that car's data slot and displays its price. On click it discards the incoming array,
 * builds a new one holding the data slot and the price, and raises onBuyCarClick with it.
 */
using Assets.Source.Audio.Components;
using Assets.Source.DataControl.CarsData.Components;
using Assets.Source.DataControl.VehiclesData;
using Assets.Source.GarageSystem;
using Assets.Source.UI.Base;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Source.UI.Components
{
    public class BuyCarButton : BaseSlotButton
    {
        public ushort purchasePrice;
        public Text priceText;
        private CarDataSlot _carDataSlot;
        private byte _carIndex;
        private bool _isClickSoundAdded;

        public static event onButtonExt onBuyCarClick;

        public void Update()
        {
            updateCarPurchaseItem();
        }
        private void updateCarPurchaseItem()
        {
            _carIndex = GarageMaster.instance.carSelectionIndex;
            _carDataSlot = CarsResourcesContainer.instance.carsDataSlots[_carIndex];
            purchasePrice = _carDataSlot.carSpecs.price;
            priceText.text = purchasePrice.ToString();
        }
        private void initializeButtonInternal(ref object[] args)
        {
            // args is replaced with a new array, so listeners get the values from the latest
            // Update and never the contents of selectionDatas.
            args = new object[2];
            args[0] = _carDataSlot;
            args[1] = purchasePrice;
            // The flag ensures the click-sound listener is added only once, on the first send.
            if (!_isClickSoundAdded)
            {
                GetComponent<Button>().onClick.AddListener(() => { AudioObject.instance.playClickSound(); });
                _isClickSoundAdded = true;
            }
        }
        protected override void sendSelectionData(object[] args)
        {
            initializeButtonInternal(ref args);
            if (onBuyCarClick != null)
                onBuyCarClick(args);
            else
                Debug.LogWarning("No listeners found for event 'onBuyCarClick'");
        }
    }
}
