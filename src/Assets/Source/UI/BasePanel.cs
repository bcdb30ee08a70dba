/*
 * Base class for UI panels. It has empty virtual hooks for setup, slot buttons and activity
 * reporting. It also holds a panel type, which listeners such as BuyButton use to tell paint from
 * wheels.
 */
using UnityEngine;

namespace Assets.Source.UI.Base
{
    public class BasePanel : MonoBehaviour
    {
        /// <summary>
        /// The attribute hides both panel and slotButton in the inspector.
        /// </summary>
        [HideInInspector]
        public GameObject panel, slotButton;
        public PANEL_TYPE panelType;
        public virtual void initializePanel()
        {

        }

        public virtual void spawnSlotButtons()
        {

        }
        public virtual void reportActive(object val)
        {

        }

        public enum PANEL_TYPE
        {
            PAINT,
            WHEELS,
            UPGRADES,
            MISC
        }
    }
}
