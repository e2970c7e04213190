// Stand-in for Unity's Application, the scene part (the old LoadLevel API): loads go through SceneManager.
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static partial class Application
    {
        public static void LoadLevel(string name) => SceneManager.LoadScene(name);
        public static void LoadLevel(int index) => SceneManager.LoadScene(index);
        public static void LoadLevelAdditive(string name) => SceneManager.LoadScene(name, LoadSceneMode.Additive);
        public static void LoadLevelAdditive(int index) => SceneManager.LoadScene(index, LoadSceneMode.Additive);
        public static AsyncOperation LoadLevelAsync(string name) => SceneManager.LoadSceneAsync(name);
        public static AsyncOperation LoadLevelAsync(int index) => SceneManager.LoadSceneAsync(index);
        public static string loadedLevelName => SceneManager.GetActiveScene().name;
        public static int loadedLevel => SceneManager.GetActiveScene().buildIndex;
        public static bool isLoadingLevel => EngineHost.LoadPending;
        public static int levelCount => EngineHost.SceneNames.Count;
    }
}
