// A stand-in for the Unity engine's scene loading, not the engine itself: scenes by build index.
using System;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Set by the host: build settings hold the scenes 0 to this count less one.
        /// </summary>
        public static int sceneCountInBuildSettings;

        /// <summary>
        /// The build index of the scene last loaded, or -1 while none has been.
        /// </summary>
        public static int loadedScene = -1;

        /// <summary>
        /// The open scene's objects give way to the loaded scene's. An index missing from build
        /// settings fails: nothing is loaded and an error line is printed.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= sceneCountInBuildSettings)
            {
                Console.Error.WriteLine("Scene " + sceneBuildIndex + " is not in build settings; nothing is loaded.");
                return;
            }
            PlayerLoop.objects.Clear();
            loadedScene = sceneBuildIndex;
        }
    }
}
