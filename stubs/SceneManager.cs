// Stand-in for Unity's scene loading (UnityEngine.SceneManagement): a scene is built by the setup
// that the host registered under its name. Unity is not rebuilt here.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Loads at the start of the next frame, as Unity does.</summary>
        public static void LoadScene(string sceneName)
        {
            if (!EngineLoop.setups.ContainsKey(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            EngineLoop.pendingScene = sceneName;
        }
    }
}
