// Stand-in for the Unity engine's scene loading, written from this project's calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The build settings: each scene's name and what builds its root objects, as the host registers them.</summary>
        public static readonly Dictionary<string, Func<GameObject[]>> buildSettings = new Dictionary<string, Func<GameObject[]>>();

        internal static readonly List<GameObject> roots = new List<GameObject>();

        /// <summary>Unloads the loaded scene's objects and builds the named one; a name not in the build settings changes nothing.</summary>
        public static void LoadScene(string sceneName)
        {
            if (!buildSettings.TryGetValue(sceneName, out var build))
            {
                Debug.Log($"LoadScene: no scene named '{sceneName}' in the build settings");
                return;
            }
            roots.Clear();
            Enter(build());
        }

        internal static void Enter(params GameObject[] objects)
        {
            roots.AddRange(objects);
            foreach (var behaviour in objects.SelectMany(o => o.ActiveTree()).SelectMany(o => o.GetComponents<MonoBehaviour>()).ToList())
                behaviour.Send("Awake");
        }

        internal static IEnumerable<GameObject> Active() => roots.SelectMany(root => root.ActiveTree()).ToList();
    }
}
