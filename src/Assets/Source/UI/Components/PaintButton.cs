/*
 * Paint slot button. It stores its initialization data as selectionData and adds a click sound. On
 * click it raises onPaintSelect with that data, or logs a warning if no listeners exist.
 */
using Assets.Source.Audio.Components;
using Assets.Source.UI.Base;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Source.UI.Components
{
    public class PaintButton : BaseSlotButton
    {
        public GameObject lockImage;
        public Image paintImage;

        public static event onButton onPaintSelect;

        public override void initializeButton(object initData)
        {
            selectionData = initData;
            GetComponent<Button>().onClick.AddListener(() => { AudioObject.instance.playClickSound(); });
        }

        /// <summary>
        /// Only this overload is overridden, so the array call from the base click does nothing.
        /// </summary>
        protected override void sendSelectionData(object param)
        {
            if (onPaintSelect != null)
                onPaintSelect(param);
            else
                Debug.LogWarning("No Listeners found for event 'onPaintSelect'");
        }
    }
}
