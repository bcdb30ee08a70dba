/*
 * A slot button for one upgrade kind (speed, handling or braking) that stores its selection data
 * and passes it on through a static event. initializeButton logs each missing UI reference, keeps
 * the data and adds a click sound. sendSelectionData raises onUpgradeSelect, or logs a warning
 * when nobody is subscribed. The array overloads only store data and send nothing.
 */
using Assets.Source.Audio.Components;
using Assets.Source.GarageSystem;
using Assets.Source.UI.Base;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Assets.Source.UI.Components
{
    public class UpgradeButton : BaseSlotButton
    {
        public enum UPGRADE_TYPE { SPEED, HANDLING, BRAKING }

        public UPGRADE_TYPE upgradeType;

        public Image mainImage;
        public Image overlayImage;
        public Image upgradeFullImage;
        public Text upgradePrice;

        /// <summary>
        /// Because the event is static, a subscriber receives selections from every UpgradeButton
        /// instance, not just one.
        /// </summary>
        public static event onButton onUpgradeSelect;

        public override void initializeButton(object initData)
        {
            if (mainImage == null)
                Debug.LogError("Main image is null");

            if (overlayImage == null)
                Debug.LogError("Overlay image is null");

            if (upgradeFullImage == null)
                Debug.LogError("Upgrade is full image is null");

            if (upgradePrice == null)
                Debug.LogError("Upgrade price text is null");

            selectionData = initData;

            // A new listener is added on each call, so initializing the same button twice plays
            // the click sound twice per click.
            GetComponent<Button>().onClick.AddListener(() => { AudioObject.instance.playClickSound(); });
        }

        protected override void sendSelectionData(object param)
        {
            if (onUpgradeSelect != null)
                onUpgradeSelect(param);
            else
                Debug.LogWarning("No Listeners found for event 'onUpgradeSelect'");
        }

        protected override void sendSelectionData(object[] args)
        {
            
        }

        /// <summary>
        /// Only stores the array, because sendSelectionData(object[]) sends nothing.
        /// </summary>
        public override void initializeButton(object[] initDatas)
        {
            selectionDatas = initDatas;
        }
    }
}
