/*
 * Glides a pop-up's RectTransform toward a target marker and destroys its root panel when asked.
 */
using UnityEngine;

namespace Assets.Source.UI.Components
{
    public class PopUpDropper : MonoBehaviour
    {
        public GameObject rootPopUpPanel;
        public RectTransform toLocater;
        public RectTransform thisTransform;

        private Vector3 toPosition;
        private Vector3 currentPosition;
        private Vector3 resultPosition;
        private Vector3 velocityVector = Vector3.zero;
        public float snapSpeed = 5f;

        public void Awake()
        {
            if (rootPopUpPanel == null || toLocater == null || thisTransform == null)
                Debug.LogError("Some references are null");
        }

        public void Start()
        {
            // This replaces any inspector-assigned thisTransform with this object's own
            // RectTransform.
            thisTransform = GetComponent<RectTransform>();
            // The target is captured once here, so later moves of toLocater are not followed.
            toPosition = toLocater.position;
        }

        public void Update()
        {
            currentPosition = thisTransform.position;
            resultPosition = currentPosition;
            // snapSpeed is passed as SmoothDamp's smooth time, roughly the seconds needed to reach
            // the target, so a larger value gives slower motion. velocityVector carries the
            // velocity between frames and must persist.
            resultPosition = Vector3.SmoothDamp(resultPosition, toPosition, ref velocityVector, snapSpeed);
            transform.position = resultPosition;
        }

        public void destroyPopUp()
        {
            Destroy(rootPopUpPanel);
        }
    }
}
