// Stand-in for Unity's UnityEngine.SceneManagement: loads the scenes that the host declares (EngineLoop.SceneBuilder)
// at the end of the frame, destroying what is not DontDestroyOnLoad.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) { EngineLoop.RequestScene(sceneBuildIndex); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return EngineLoop.RequestScene(sceneBuildIndex); }
    }
}
