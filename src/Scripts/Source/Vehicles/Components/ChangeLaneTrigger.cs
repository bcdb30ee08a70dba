/*
 * A trigger box that reports whether the space around it is free of other colliders, and the name
 * of the last collider that entered. Trigger enter and exit events set and clear the flag. Once
 * per second, Update turns the collider off and on, then runs a sphere overlap of radius 5 and
 * marks the perimeter blocked if any collider outside the owning parent's hierarchy is found.
 */
using UnityEngine;

using Assets.Source.Utilities;

namespace Assets.Source.Vehicles.Components
{
    [RequireComponent(typeof(BoxCollider))]
    public class ChangeLaneTrigger : CustomMono {

        public bool _isPerimeterClear = false;
        public string _objectNameInRange = string.Empty;

        /// <summary>
        /// counter counts down from timer (1 second) between overlap sweeps.
        /// </summary>
        float counter;
        float timer = 1f;
        
        public string ObjectNameInRange
        {
            get
            {
                return _objectNameInRange;
            }

            private set
            {
                if (_objectNameInRange != value)
                {
                    _objectNameInRange = value;
                }
            }
        }

        public bool IsPerimeterClear
        {
            get
            {
                return _isPerimeterClear;
            }

            private set
            {
                _isPerimeterClear = value;
            }
        }

        public void Awake ()
        {
            initializeCustomMono();

            // The object is forced onto layer 17 whatever layer its prefab uses.
            if (gameObject.layer != 17)
            {
                gameObject.layer = 17;
            }
        }

        public void Start ()
        {
            counter = timer;
            cBoxCollider.isTrigger = true;
        }

        public void Update ()
        {
            counter -= Time.deltaTime;

            if (counter <= 0f)
            {
                counter = timer;
                this.resetComponent();

                // The overlap check relies on the trigger sitting under its car's root, because
                // cTransform.parent is the hierarchy treated as the car itself.
                Collider[] collidersInRange = Physics.OverlapSphere(cTransform.position, 5f);

                foreach (Collider near in collidersInRange)
                {
                    //the own car's colliders are always in range
                    if (!near.transform.IsChildOf(cTransform.parent))
                    {
                        // The sweep can only mark the perimeter blocked. Marking it clear again is
                        // left to OnTriggerExit.
                        IsPerimeterClear = false;
                    }
                }
            }
        }

        public void OnTriggerEnter(Collider otherTrafficCar)
        {
            if (otherTrafficCar)
            {
                IsPerimeterClear = false;
                ObjectNameInRange = otherTrafficCar.name;
            }
        }

        public void OnTriggerExit(Collider otherTrafficCar)
        {
            if (otherTrafficCar)
            {
                // A single exit marks the area clear even if other colliders are still inside, and
                // the next once-per-second sweep marks it blocked again.
                IsPerimeterClear = true;
                ObjectNameInRange = string.Empty;
            }
        }

        private void resetComponent ()
        {
            cBoxCollider.enabled = false;
            cBoxCollider.enabled = true;
        }
    }
}
