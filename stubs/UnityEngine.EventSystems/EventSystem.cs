// Stand-in for UnityEngine.EventSystems' EventSystem, IPointerClickHandler and PointerEventData (clicks come from Player.click).
namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }
    }

    public class EventSystem : MonoBehaviour
    {
        static EventSystem active;

        static EventSystem()
        {
            Player.onReset += () => active = null;
        }

        public static EventSystem current { get { return active; } set { active = value; } }

        public GameObject currentSelectedGameObject { get; private set; }

        public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }

        void OnEnable()
        {
            if (active == null) { active = this; }
        }

        void OnDisable()
        {
            // Leaves current null even if another is enabled; Unity then picks another enabled
            // EventSystem.
            if (active == this) { active = null; }
        }
    }
}
