// Stand-in for the player's touch on a UI object (Unity's input module and EventSystem raycast).
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static partial class Player
    {
        // click the first active scene object of that name (hierarchy order); false if none.
        // As in Unity, the Starts still pending (a scene just loaded) run before the input
        public static bool click(string name)
        {
            runStarts();
            GameObject go = null;
            foreach (GameObject root in sceneObjects())
            {
                go = findActive(root.transform, name);
                if (go != null) { break; }
            }
            if (go == null) { return false; }

            if (EventSystem.current == null)
            {
                EventSystem es = new GameObject("EventSystem").AddComponent<EventSystem>();
                if (EventSystem.current == null) { EventSystem.current = es; }
            }
            EventSystem.current.SetSelectedGameObject(go);

            Button button = go.GetComponent<Button>();
            if (button != null && button.enabled && button.interactable)
            {
                guard(() => button.onClick.Invoke());
            }
            PointerEventData data = new PointerEventData(EventSystem.current);
            foreach (Component c in go.GetComponents<Component>())
            {
                IPointerClickHandler h = c as IPointerClickHandler;
                Behaviour b = c as Behaviour;
                if (h == null || (b != null && !b.enabled) || c == null || !go.activeInHierarchy) { continue; }
                guard(() => h.OnPointerClick(data));
            }
            return true;
        }

        static GameObject findActive(Transform t, string name)
        {
            if (t == null || !t.gameObject.activeSelf) { return null; }
            if (t.gameObject.name == name) { return t.gameObject; }
            for (int i = 0; i < t.childCount; i++)
            {
                GameObject found = findActive(t.GetChild(i), name);
                if (found != null) { return found; }
            }
            return null;
        }

        // as Unity's event system: an exception in a handler is logged, the click goes on
        static void guard(Action a)
        {
            try { a(); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }
}
