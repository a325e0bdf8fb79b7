// Stand-in for UnityEngine.SceneManagement: plain replacement so the game's scripts run without Unity.
// A scene is whatever the builder the host registered under its name (StandIn.RegisterScene) creates.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The load happens at the end of the current frame.</summary>
        public static void LoadScene(string sceneName)
        {
            Engine.RequestLoad(sceneName, null);
        }

        /// <summary>
        /// The load happens at the end of the first frame in which allowSceneActivation is true; the
        /// operation is done after it. An unknown scene logs an error and never completes.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation operation = new AsyncOperation();
            Engine.RequestLoad(sceneName, operation);
            return operation;
        }
    }
}
