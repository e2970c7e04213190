// Stand-in for Unity's Application, the scene part (the old LoadLevel API): loads go through SceneManager.
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static partial class Application
    {
        public static void LoadLevel(string name) => SceneManager.LoadScene(name);
        public static void LoadLevel(int index) => SceneManager.LoadScene(index);
        public static AsyncOperation LoadLevelAsync(int index) => SceneManager.LoadSceneAsync(index);
        public static string loadedLevelName => SceneManager.GetActiveScene().name;
    }
}
