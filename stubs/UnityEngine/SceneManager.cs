// Stand-in for the Unity engine's scene loading: the host registers what builds each scene (the
// scene file's part) with Engine.RegisterScene.
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        internal static string activeScene = "";

        public static Scene GetActiveScene() { return new Scene { name = activeScene }; }

        /// <summary>Destroys the scene's objects, then runs what the host registered for the name.</summary>
        public static void LoadScene(string sceneName)
        {
            Engine.Print("[scene] loading " + sceneName);
            foreach (var g in Engine.objects.ToArray()) Engine.DestroyNow(g);
            activeScene = sceneName;
            if (Engine.scenes.TryGetValue(sceneName, out var build)) build();
        }
    }
}
