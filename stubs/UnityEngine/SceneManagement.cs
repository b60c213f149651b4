// Stand-in for the engine's (UnityEngine.SceneManagement) scene loading: a scene is built by the
// builder the host registered under its name (none: an empty scene) once everything not kept by
// DontDestroyOnLoad has gone.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = Runtime.sceneName };

        /// <summary>Loads at the end of the frame, as the engine does.</summary>
        public static void LoadScene(string sceneName) => Runtime.RequestScene(sceneName, false);

        public static AsyncOperation LoadSceneAsync(string sceneName) => Runtime.RequestScene(sceneName, true);
    }
}
