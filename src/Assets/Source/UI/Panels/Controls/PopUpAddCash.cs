/*
 * Fills the add-cash pop-up with how much cash the player is short for an item. UiMaster
 * instantiates it after a failed purchase and passes the item price to setPanelData.
 */
using Assets.Source.DataControl.Profile;
using Assets.Source.UI.Base;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Source.UI
{
    public class PopUpAddCash : BasePanel
    {
        // Variables
        public Button       confirmButton;
        public Text         popUpMessageText;

        private int         moneyToAdd;
        private int         itemPrice;
        private int         moneyPresent;

        private string      message                 = string.Empty;
        // --------

        ///////////////////
        //// SET DATA /////
        ///////////////////

        // Work on pop-up panel data sets
        public void setPanelData(object args)
        {
            moneyPresent = ProfileDataContainer.instance.getUserCash();

            // Convert.ToInt32 accepts a numeric payload such as a ushort, and a null payload gives
            // 0. Example: a price of 5000 with 3200 cash in the profile gives moneyToAdd 1800,
            // shown in red at size 25.
            itemPrice = Convert.ToInt32(args);

            moneyToAdd = itemPrice - moneyPresent;

            message = string.Format("You still need <size=25><color=red>{0}</color></size> cash to get this.\nWould you like to buy more cash?", moneyToAdd);

            popUpMessageText.text = message;
        }

        /////////////////////
        /////// END /////////
        /////////////////////
    }
}
