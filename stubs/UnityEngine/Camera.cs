// Stand-in for UnityEngine's Camera (Unity cannot be had here): Camera.main is the active one tagged MainCamera.
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    Camera c = go.GetComponent<Camera>();
                    if (c != null && c.enabled) { return c; }
                }
                return null;
            }
        }
    }
}
