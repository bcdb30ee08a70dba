/*
 * A serializable player profile that holds cash and two best-score values. The constructor stores
 * all three as given, with no range checks.
 */
using System;

namespace Assets.Source.DataControl.Components
{
    [Serializable]
    public class ProfileDataObject
    {
        public int cash;
        public int highestScoreOneWay;
        public int highestScoreTwoWays;

        public ProfileDataObject(int cash, int highestScoreOneWay, int highestScoreTwoWays)
        {
            this.cash = cash;
            this.highestScoreOneWay = highestScoreOneWay;
            this.highestScoreTwoWays = highestScoreTwoWays;
        }
    }
}
