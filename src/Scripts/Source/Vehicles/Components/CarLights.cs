/*
 * Holds the stop-light object toggled by the player car, and logs an error on Awake if it is
 * unassigned.
 */
using UnityEngine;

namespace Assets.Source.Vehicles.Components
{
    public class CarLights : MonoBehaviour {

        public GameObject carStopLights;
        

    	public void Awake ()
        {
            if (carStopLights == null)
            {
                Debug.LogError("Stop lights are null");
            }
    	}
    }
}
