using UnityEngine;

namespace Assets.Source.Game.Components
{
    /// <summary>
    /// Simple enter check class for enabling things on gameobjects.
    /// For more details fidn doc/wiki section 'Game Logic/Game'.
    /// </summary>
    [RequireComponent(typeof(BoxCollider))]
    public class EnableTrigger : MonoBehaviour
    {
        //keep it here to properly release events, see WikiDoc on subscrib/unsubscribe rules
        public static event onEnableTrigger onTouchEnable;

        public void Start()
        {
            // Forcing the trigger flag makes OnTriggerEnter fire instead of physical collisions.
            GetComponent<BoxCollider>().isTrigger = true;
        }

        public void OnTriggerEnter(Collider other)
        {
            // Only objects tagged TrafficCarTag fire the event. Unlike DisableTrigger, no object
            // is passed to the listeners.
            if (other.tag == "TrafficCarTag")
            {
                // The static event is null when nobody is subscribed, so it is checked before
                // invoking.
                if (onTouchEnable != null)
                    onTouchEnable();
                else
                    Debug.LogWarning("No listeners found for event 'onTouchEnable'");
            }
        }
    }
}
