/*
 * Panel whose three request methods add fixed cash amounts to the user profile: 10000, 50000 or
 * 120000.
 */
using Assets.Source.DataControl.Profile;
using Assets.Source.UI.Base;

namespace Assets.Source.UI
{
    public class AddCashPanel : BasePanel
    {
        /// <summary>
        /// Holds the most recently requested amount. Each request overwrites it just before calling
        /// addUserCash.
        /// </summary>
        private int amountToAdd;
        public void requestSmallCash()
        {
            amountToAdd = 10000;
            ProfileDataContainer.instance.addUserCash(amountToAdd);
        }
        public void requestMediumCash()
        {
            amountToAdd = 50000;
            ProfileDataContainer.instance.addUserCash(amountToAdd);
        }
        public void requestBigCash()
        {
            amountToAdd = 120000;
            ProfileDataContainer.instance.addUserCash(amountToAdd);
        }
    }
}
