/*
 * Fills a purchase confirmation pop-up from either paint or wheel specifications: it stores the
 * passed specs in the matching public field and puts the price into the message text.
 */
using Assets.Source.DataControl.CarsData.Components;
using Assets.Source.DataControl.Profile;
using Assets.Source.DataControl.UI;
using Assets.Source.GarageSystem;
using Assets.Source.UI.Base;
using UnityEngine;
using UnityEngine.UI;
using TrafficRacerUtility;
using Assets.Source.UI.Components;

namespace Assets.Source.UI
{
    // Class to operate pop up panel
    public class PopUpPanel : BasePanel
    {
        // Variables
        public CarSpecifications        carDataSlot;
        public WheelSpecifications      wheelDataSlot;
        public PaintSpecifications      paintDataSlot;

        public ushort                   itemPrice;

        public Button                   confirmButton;
        public Text                     popUpMessageText;

        private string                  message                 = string.Empty;

        ///////////////////
        //// SET DATA /////
        ///////////////////

        // Work on pop-up panel data sets
        public void setPanelData(object args)
        {
            // The two checks are independent. A payload of any other type, including null, leaves
            // the fields and the text unchanged, so the message from the previous call stays.
            if (args is PaintSpecifications)
            {
                paintDataSlot = (PaintSpecifications)args;

                message = string.Format("Do you really want to buy paint for {0}?!", paintDataSlot.price);

                popUpMessageText.text = message;
            }
            if (args is WheelSpecifications)
            {
                wheelDataSlot = (WheelSpecifications)args;

                message = string.Format("Do you really want to buy wheels for {0}?!", wheelDataSlot.price);

                popUpMessageText.text = message;
            }
        }

        /////////////////////
        /////// END /////////
        /////////////////////
    }
}
