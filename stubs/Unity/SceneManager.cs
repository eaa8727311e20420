// A plain stand-in for Unity's API, so that this game's scripts run here: scenes, loaded at the end
// of the frame from the builders that the host registers in place of Unity's scene files.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static Scene active;
        static string pending;
        static bool loadedOnce;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => active;
        public static void LoadScene(string sceneName) => pending = sceneName;

        /// <summary>
        /// Host side: the builder creates the scene's objects, as Unity's scene file would.
        /// </summary>
        public static void AddBuilder(string sceneName, Action build) => builders[sceneName] = build;

        internal static void LoadPending()
        {
            if (pending == null)
                return;
            active = new Scene { name = pending };
            pending = null;
            foreach (GameObject go in Engine.objects.Where(o => o.transform.parent == null && !o.keep).ToList())
                Object.Destroy(go);
            Engine.asleep++;
            try
            {
                Engine.FlushDestroy();
                if (builders.TryGetValue(active.name, out Action build))
                    build();
            }
            finally
            {
                Engine.asleep--;
            }
            Engine.WakeAll();
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
            if (!loadedOnce)
            {
                loadedOnce = true;
                foreach (MethodInfo m in AppDomain.CurrentDomain.GetAssemblies().Where(a => a.GetReferencedAssemblies().Any(r => r.Name == typeof(Engine).Assembly.GetName().Name))
                    .SelectMany(a => a.GetTypes()).SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    .Where(m => m.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute))))
                    m.Invoke(null, null);
            }
        }

        internal static void Reset()
        {
            builders.Clear();
            active = new Scene();
            pending = null;
            loadedOnce = false;
            sceneLoaded = null;
        }
    }
}
