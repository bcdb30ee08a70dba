using UnityEngine;

namespace Assets.Source.Game.Components
{
    /// <summary>
    /// Simple enter check class for disabling things and gameobjects off.
    /// For more details fidn doc/wiki section 'Game Logic/Game'.
    /// </summary>
    [RequireComponent(typeof(BoxCollider))]
    public class DisableTrigger : MonoBehaviour
    {
        //keep it here to properly release events, see WikiDoc on subscrib/unsubscribe rules
        public static event onDisableTrigger onTouchDisable;

        public void Start()
        {
            // Forcing the trigger flag makes OnTriggerEnter fire instead of physical collisions.
            GetComponent<BoxCollider>().isTrigger = true;
        }

        public void OnTriggerEnter(Collider other)
        {
            // Only objects tagged TrafficCarTag fire the event, and the car's GameObject is passed
            // to the listeners.
            if (other.tag == "TrafficCarTag")
            {
                // The static event is null when nobody is subscribed, so it is checked before
                // invoking.
                if (onTouchDisable != null)
                    onTouchDisable(other.gameObject);
                else
                    Debug.LogWarning("No listeners found for event 'onTouchDisable'");
            }
        }
    }
}
