// Stand-in for Unity's UnityEngine.SceneManagement: Scene, LoadSceneMode and SceneManager. Loads are done by EngineHost
// at the start of the next frame; scene contents come from the builders the host registers in EngineHost.Scenes.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        readonly string m_name;
        internal Scene(string name) { m_name = name; }
        public string name => m_name ?? "";
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => new Scene(EngineHost.ActiveScene);
        public static void LoadScene(string sceneName) => EngineHost.RequestLoad(sceneName, null);
        public static void LoadScene(int sceneBuildIndex) => EngineHost.RequestLoad(EngineHost.NameOf(sceneBuildIndex), null);
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => EngineHost.RequestLoad(EngineHost.NameOf(sceneBuildIndex), new AsyncOperation());

        internal static void RaiseLoaded(Scene s, LoadSceneMode m) => sceneLoaded?.Invoke(s, m);
        internal static void HostReset() => sceneLoaded = null;
    }
}
