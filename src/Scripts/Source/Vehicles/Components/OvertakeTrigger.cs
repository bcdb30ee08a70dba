/*
 * A trigger box that awards an overtake score when the player car enters it. When an object tagged
 * PlayerVehicleTag enters, it raises the static onOvertakeTrigger event with a score read from
 * GamePrefsContainer at Start. It then ignores further entries until a 3-second cooldown, counted
 * down in Update, runs out.
 */
using UnityEngine;

using Assets.Source.Utilities;
using Assets.Source.DataControl.GamePreferences;

namespace Assets.Source.Vehicles.Components
{
    [RequireComponent(typeof(BoxCollider))]
    public class OvertakeTrigger : CustomMono {

        public static event onOvertake onOvertakeTrigger;

        private int overtakeScore;
        private bool _wasTriggered = false;
        private float _delayTimer = 3f;
        
        
        public void Awake()
        {
            this.initializeCustomMono();
        }

        public void Start()
        {
            this.initializeCollider();
            this.initializeOvertakeTrigger();
        }
        
        public void Update ()
        {
            this.reenableTrigger();
    	}

    	public void OnTriggerEnter(Collider player)
        {
            // The tag string must match the tag BasePlayerCar assigns in
            // initializePlayerGameObject.
            if (player.tag == "PlayerVehicleTag" && !_wasTriggered)
            {
                _wasTriggered = true;
                this.sendScore();
            }
        }

        private void reenableTrigger ()
        {
            if (_wasTriggered)
            {
                _delayTimer -= Time.deltaTime;

                // The cooldown is measured in seconds of frame time, and it starts only after a
                // trigger. For example, it re-arms about 3 seconds after the player entered.
                if (_delayTimer <= 0)
                {
                    _wasTriggered = false;
                    _delayTimer = 3f;
                }
            }
        }

        private void initializeCollider()
        {
            this.GetComponent<BoxCollider>().isTrigger = true;
        }

        private void initializeOvertakeTrigger()
        {
            // The score is read once at Start, so changes to the preference made later are not
            // seen by this trigger.
            this.overtakeScore = GamePrefsContainer.instance.cutOvertakeScore;
        }

        private void sendScore()
        {
            if (onOvertakeTrigger != null)
            {
                onOvertakeTrigger(this.overtakeScore);
            }
            else
            {
                Debug.LogWarning("No listeners found for event 'onOvertakeTrigger'");
            }
        }

    }
}
