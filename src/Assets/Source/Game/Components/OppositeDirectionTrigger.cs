using Assets.Source.DataControl.GameData;
using Assets.Source.Utilities;
using UnityEngine;

namespace Assets.Source.Game.Components
{
    /// <summary>
    /// Trigger class that place on oncoming traffic lanes.
    /// For gameMode two ways to be enabled.
    /// Listening to OppositeDirectionTracker as an event.
    /// For details see wikiDoc section 'Game/Tiles/OppositeTrigger'.
    /// </summary>
    [RequireComponent(typeof(BoxCollider))]
    //inherit from abstract container for needed attributes for delegating
    public class OppositeDirectionTrigger : CustomMono
    {
        //keep it here to properly release events, see WikiDoc on subscrib/unsubscribe rules
        public static event onTrigger onEnter;
        /// <summary>
        /// These events are static and shared by every trigger instance. An exit from any one
        /// trigger disables the tracker.
        /// </summary>
        public static event onTrigger onExit;

        //constructor method called first when object is constructed
        public void Awake()
        {
            initializeCustomMono();
        }

        //engine method called once (but clearly after all Awake() methods called)
        public void Start()
        {
            //set status vital for two-ways mode execution
            cGameObject.SetActive(GameDataContainer.instance.GameType ==
                                  GameDataContainer.GAME_TYPE.TWO_WAYS);
            // Start has just deactivated the object outside TWO_WAYS mode, so only two-way races
            // send events. The trigger flag makes enter and exit fire instead of collisions.
            cBoxCollider.isTrigger = true;

            // The layer is forced to TILE_TRIGGERS whatever was set on the prefab.
            if (cGameObject.layer != (int)PhysicsLayer.TILE_TRIGGERS)
            {
                //[!] change layers to TILE_TRIGGER
                cGameObject.layer = (int)PhysicsLayer.TILE_TRIGGERS;
            }
        }

        //private method fielded by Unity engine when any trigger is hit
        public void OnTriggerEnter(Collider player)
        {
            //if anything hit this trigger
            if (player)
            {
                // Any collider fires the event. The check only rejects a null or destroyed
                // collider.
                sendEventEnter();
            }
        }

        public void OnTriggerExit(Collider player)
        {
            if (player)
            {
                // Exit mirrors enter. Listeners rely on getting one exit for each enter to switch
                // off again.
                sendEventExit();
            }
        }

        //call 'onEnter' event
        private void sendEventEnter()
        {
            //null check for case when event not hooked by listeners
            if (onEnter != null)
                onEnter();
            else
                Debug.LogWarning("No listeners found for event 'onEnter'");
        }

        private void sendEventExit()
        {
            if (onExit != null)
                onExit();
            else
                Debug.LogWarning("No listeners found for event 'onExit'");
        }
    }
}
