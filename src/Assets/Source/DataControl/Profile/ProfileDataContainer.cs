using Assets.Source.DataControl.Base;
using Assets.Source.DataControl.Components;
using TrafficRacerUtility;
using UnityEngine;

namespace Assets.Source.DataControl.Profile
{
    /// <summary>
    /// Data container for user profile settings such as cash and high score.
    /// userCash field used while spawning UIGarageSlots and showing furthemore as 'owned' or 'not'
    /// For more details fidn doc/wiki section 'Game'.
    /// </summary>
    public class ProfileDataContainer : BaseDataContainer
    {
        //references
        public static ProfileDataContainer instance;

        [Header("Highest score")]
        //racing modes score records field
        public int highestScoreOneWay;
        public int highestScoreTwoWays;

        public int userCash = 500;

        public int getUserCash()
        {
            return userCash;
        }

        /// <summary>
        /// PlayerPrefs gets the new total before the field changes, so both hold the same value
        /// afterwards. Unlike subtractCash, there is no lower clamp, so a negative amount can drive
        /// cash below zero.
        /// </summary>
        public void addUserCash(int amount)
        {
            PlayerPrefs.SetInt("UserEarningPreff", userCash + amount);
            userCash += amount;

        }

        /// <summary>
        /// The ushort amount cannot be negative. The result is clamped at zero, for example 300 -
        /// 500 gives 0.
        /// </summary>
        public void subtractCash(ushort amount)
        {
            userCash -= amount;

            if (userCash < 0)
                userCash = 0;

            PlayerPrefs.SetInt("UserEarningPreff", userCash);
        }

        /// <summary>
        /// Keeps the maximum. An equal or lower amount is ignored.
        /// </summary>
        public void setHighestScoreOneWay(int amount)
        {
            if (amount > highestScoreOneWay)
                highestScoreOneWay = amount;
        }

        public void setHighestScoreTwoWays(int amount)
        {
            if (amount > highestScoreTwoWays)
                highestScoreTwoWays = amount;
        }

        public override void initializeContainer()
        {
            instance = this;
        }

        /// <summary>
        /// The file at persistentDataPath/ProfileData.dat is fully replaced with the current cash
        /// and both records.
        /// </summary>
        public override void saveContainer()
        {
            ProfileDataObject obj = new ProfileDataObject(userCash, highestScoreOneWay, highestScoreTwoWays);
            
            const string baseName = "ProfileData.dat";
            string basePath = Application.persistentDataPath;
            
            string fullPath = string.Format("{0}/{1}", basePath, baseName); //unity friendly - allows more fluent cross platform using
            DataSerializer.WriteToBinaryFile(fullPath, obj);

            Debug.Log("<color=green>[Save report] saved <b>profile</b> data</color>\npath: " + fullPath);
        }

        /// <summary>
        /// Any exception, such as a missing or unreadable file, falls through to
        /// createContainerData. That resets the profile to defaults and overwrites the file.
        /// </summary>
        public override void loadContainer()
        {
            try
            {
                //get and split data
                const string baseName = "ProfileData.dat";
                string basePath = Application.persistentDataPath;

                string fullPath = string.Format("{0}/{1}", basePath, baseName);
                var obj = DataSerializer.ReadFromBinaryFile<ProfileDataObject>(fullPath);              

                userCash = obj.cash;
                highestScoreOneWay = obj.highestScoreOneWay;
                highestScoreTwoWays = obj.highestScoreTwoWays;

                Debug.Log("<color=orange>[Load report] loaded <b>profile</b> data</color>\npath: " + fullPath);
            }
            catch
            {
                //try to create new file
                createContainerData();
            }
        }

        /// <summary>
        /// The reset runs before serialising, so the new file holds the defaults: 500 cash and zero
        /// scores.
        /// </summary>
        public override void createContainerData()
        {
            //reset to new state and save this state, making default file for future usages
            resetContainer();

            ProfileDataObject obj = new ProfileDataObject(userCash, highestScoreOneWay, highestScoreTwoWays);

            const string baseName = "ProfileData.dat";
            string basePath = Application.persistentDataPath;
            string fullPath = string.Format("{0}/{1}", basePath, baseName); //unity friendly - allows more fluent cross platform using
            DataSerializer.WriteToBinaryFile(fullPath, obj);

            Debug.Log("<color=red>[Create report] created <b>profile</b> data</color>\npath: " + fullPath);
        }

        public override void resetContainer()
        {
            // Matches the field initialiser, so a fresh profile and a reset profile start with the
            // same cash.
            userCash = 500;
            highestScoreOneWay = 0;
            highestScoreTwoWays = 0;
        }
    }
}
