using Assets.Source.DataControl.Base;
using UnityEngine;

namespace Assets.Source.DataControl.UI
{
    /// <summary>
    /// Data container for UI needs
    /// For more details fidn doc/wiki section 'Game'.
    /// </summary>
    public class UiDataContainer : BaseDataContainer
    {
        //references
        public static UiDataContainer instance;

        /// <summary>
        /// These are prefabs to instantiate, not scene buttons.
        /// </summary>
        [Header("UI buttons prefabs")]
        //we don't need to link clickable buttons, store only prefabs here to create them individually if needed
        //type of header is resolving by it prefix (similar words or equal) only
        public GameObject paintSlotButton;
        public GameObject wheelSlotButton;
        public GameObject upgradeButton;

        [Header("UI sprites resources")]
        public Sprite speedUpgradeSprite;
        public Sprite handlingUpgradeSprite;
        public Sprite brakingUpgradeSprite;

        [Header("UI garage panels resources")]
        public GameObject popUpAddCashPanel;

        /// <summary>
        /// Missing button prefabs are only logged, and initialisation continues. The sprites and
        /// popUpAddCashPanel are not checked here.
        /// </summary>
        public override void initializeContainer()
        {
            instance = this;

            if (paintSlotButton == null)
                Debug.LogError("Paint slot button prefab is null");

            if (wheelSlotButton == null)
                Debug.LogError("Wheel slot button prefab is null");

            if (upgradeButton == null)
                Debug.LogError("Upgrade slot button prefab is null");
        }
    }
}
