// Stand-in for UnityEngine.SceneManagement (Unity cannot be had here): scenes are builders the host registers with Player.
using UnityEngine;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public bool isLoaded { get { return name == Player.sceneName; } }
    }

    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public class SceneManager
    {
        public static Scene GetActiveScene() { return new Scene { name = Player.sceneName }; }
        public static void LoadScene(string sceneName) { Player.requestScene(sceneName); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { LoadScene(sceneName); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return Player.requestSceneAsync(sceneName); }
    }
}
