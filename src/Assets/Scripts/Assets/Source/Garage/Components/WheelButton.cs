/*
 * A wheel slot button that checks its lock and image references, stores its selection data and
 * adds a click sound. It passes selections to subscribers of the static onWheelSelect event and
 * logs a warning when there are none.
 */
using Assets.Source.Audio.Components;
using Assets.Source.UI.Base;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Assets.Source.UI.Components
{
    public class WheelButton : BaseSlotButton
    {
        public GameObject lockImage;

        public Image mainImage;
        public Image overlayImage;

        public static event onButton onWheelSelect;

        public override void initializeButton(object initData)
        {
            if (lockImage == null)
                Debug.LogError("Lock image is null");

            if (mainImage == null)
                Debug.LogError("Main image is null");

            if (overlayImage == null)
                Debug.LogError("Overlay image is null");

            selectionData = initData;

            // Each call adds another listener, so repeated initialization stacks click sounds.
            GetComponent<Button>().onClick.AddListener(() => { AudioObject.instance.playClickSound(); });
        }

        protected override void sendSelectionData(object param)
        {
            if (onWheelSelect != null)
                onWheelSelect(param);
            else
                Debug.LogWarning("No Listeners found for event 'onWheelSelect'");
        }
    }
}
