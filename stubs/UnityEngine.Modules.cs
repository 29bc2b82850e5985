// Stand-in for Unity's UI, SceneManagement and Advertisements modules: only what Dino Game calls.
using System;

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Text : Behaviour
    {
        public string text;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        static Scene activeScene;

        // the start's scene builder, in place of Unity's scene files
        public static Action<string> builder;

        public static Scene GetActiveScene() => activeScene;

        /// <summary>
        /// Builds at once; Unity loads the scene next frame.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            Host.EndScene();
            activeScene.name = sceneName;
            builder(sceneName);
        }
    }
}

// ads are not rebuilt: nothing of it is called
namespace UnityEngine.Advertisements
{
}
