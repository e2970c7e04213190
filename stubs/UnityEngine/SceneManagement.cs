// Stand-in for Unity's UnityEngine.SceneManagement: Scene, LoadSceneMode and SceneManager. Loads are done by EngineHost
// at the start of the next frame; scene contents come from the builders the host registers in EngineHost.Scenes.
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        readonly string m_name;
        internal Scene(string name) { m_name = name; }
        public string name => m_name ?? "";
        public string path => string.IsNullOrEmpty(m_name) ? "" : "Assets/Scenes/" + m_name + ".unity";
        public int buildIndex => EngineHost.SceneNames.IndexOf(name);
        public bool IsValid() => !string.IsNullOrEmpty(m_name);
        public static bool operator ==(Scene a, Scene b) => a.name == b.name;
        public static bool operator !=(Scene a, Scene b) => a.name != b.name;
        public override bool Equals(object o) => o is Scene s && s == this;
        public override int GetHashCode() => name.GetHashCode();
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        public static Scene GetActiveScene() => new Scene(EngineHost.ActiveScene);
        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        public static void LoadScene(int sceneBuildIndex) => LoadScene(sceneBuildIndex, LoadSceneMode.Single);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => EngineHost.RequestLoad(sceneName, mode, null);
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) => EngineHost.RequestLoad(EngineHost.NameOf(sceneBuildIndex), mode, null);
        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => LoadSceneAsync(sceneBuildIndex, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) => EngineHost.RequestLoad(sceneName, mode, new AsyncOperation());
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode) => EngineHost.RequestLoad(EngineHost.NameOf(sceneBuildIndex), mode, new AsyncOperation());

        internal static void RaiseLoaded(Scene s, LoadSceneMode m) => sceneLoaded?.Invoke(s, m);
        internal static void RaiseUnloaded(Scene s) => sceneUnloaded?.Invoke(s);
        internal static void RaiseActiveChanged(Scene a, Scene b) => activeSceneChanged?.Invoke(a, b);
        internal static void HostReset() { sceneLoaded = null; sceneUnloaded = null; activeSceneChanged = null; }
    }
}
