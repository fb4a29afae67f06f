// A stand-in for the Unity engine's scene loading, over the scenes the host registered in build order.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = Engine.scenes[Engine.activeScene].Key, buildIndex = Engine.activeScene };

        /// <summary>Loads the scene at the end of the current frame, or at once outside a frame.</summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.Load(sceneBuildIndex);

        public static void LoadScene(string sceneName)
        {
            int index = Engine.scenes.FindIndex(s => s.Key == sceneName);
            if (index < 0)
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it is not in the build order.");
                return;
            }
            Engine.Load(index);
        }
    }
}
