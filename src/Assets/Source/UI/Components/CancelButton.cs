/*
 * Button that adds a click sound at Start. On click it raises onCancelClose with a null argument,
 * or only logs a message if no listeners exist.
 */
using Assets.Source.Audio.Components;
using Assets.Source.UI.Base;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Source.UI.Components
{
    public class CancelButton : BaseSlotButton
    {
        public static event onCancel onCancelClose;
        public void Start()
        {
            GetComponent<Button>().onClick.AddListener(() => { AudioObject.instance.playClickSound(); });
        }

        protected override void sendSelectionData(object param)
        {
            if (onCancelClose != null)
                onCancelClose(null);
            else
                Debug.Log("No listeners found for event 'onCancelClose'");
        }
    }
}
