/*
 * Exposes Unity's global Time.timeScale as TimeFlow and accepts only values from 0 to 1 inclusive.
 */
using UnityEngine;

namespace Assets.Source.Timing
{
    public class TimeMaster : MonoBehaviour
    {
        public float TimeFlow
        {
            get { return Time.timeScale; }
            set
            {
                // Out-of-range values such as 1.5 or -0.1 are ignored and leave the current scale
                // in place.
                if ((value >= 0) && value <= 1)
                    Time.timeScale = value;
            }
        }

        public void slowDownGradually()
        {

        }
    }
}
