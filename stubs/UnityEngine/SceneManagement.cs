// Stand-in for Unity's SceneManager and SceneUtility: loads from the build list; one scene is loaded
// at a time.

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The progress climbs over a few frames, then the scene loads at the end of a frame.</summary>
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
            => Engine.loading = new AsyncOperation { level = sceneBuildIndex };

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            int index = Engine.SceneIndex(sceneName);
            return index < 0 ? null : LoadSceneAsync(index);
        }
    }

    public static class SceneUtility
    {
        /// <summary>The build list's scenes stand at "Assets/NAME.unity".</summary>
        public static string GetScenePathByBuildIndex(int buildIndex) => "Assets/" + Engine.scenes[buildIndex].name + ".unity";
    }
}
