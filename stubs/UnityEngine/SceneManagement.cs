// Stand-in for Unity's SceneManager: loads from the build list; one scene is loaded at a time.
using System;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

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

        /// <summary>The index counts the loaded scenes, not the build list.</summary>
        public static Scene GetSceneAt(int index)
        {
            if (index != 0) throw new ArgumentException("Index out of range");
            return new Scene { name = Engine.SceneName };
        }
    }
}
