// Stand-in for the Unity engine: scenes. Scene files are not here; a scene is built from its root script, the type named after it.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public static class SceneManager
    {
        private static Scene active;
        private static string pending;
        internal static float loadedAt;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => active;

        /// <summary>
        /// Takes effect at the end of the current frame.
        /// </summary>
        public static void LoadScene(string sceneName) => pending = sceneName;

        internal static void Clear()
        {
            active = default;
            pending = null;
        }

        /// <summary>
        /// Destroys the roots that DontDestroyOnLoad did not keep, then builds the scene: a root object holding the type NameBehaviour.
        /// </summary>
        internal static void LoadPending()
        {
            if (pending == null)
                return;
            var name = pending;
            pending = null;
            foreach (var go in EngineLoop.objects.Where(g => g.transform.parent == null && !g.keepOnLoad && !g.asset).ToArray())
                EngineLoop.DestroyNow(go);
            var type = RootType(name);
            if (type == null)
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded: no MonoBehaviour named " + name + "Behaviour");
                return;
            }
            active = new Scene { name = name };
            loadedAt = Time.time;
            var root = Serialized.NewPlaceholder(name);
            root.AddComponent(type);
            EngineLoop.Guard(() => sceneLoaded?.Invoke(active, LoadSceneMode.Single));
        }

        private static bool scriptsLoaded;

        private static Type RootType(string name)
        {
            // As Unity loads the game's script assemblies at start, those beside the host are loaded before the search.
            foreach (var file in scriptsLoaded ? new string[0] : System.IO.Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
            {
                try
                {
                    System.Runtime.Loader.AssemblyLoadContext.Default.LoadFromAssemblyPath(file);
                }
                catch (Exception)
                {
                }
            }
            scriptsLoaded = true;
            var candidates = AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(a =>
                {
                    try
                    {
                        return a.GetTypes();
                    }
                    catch (System.Reflection.ReflectionTypeLoadException e)
                    {
                        return e.Types.Where(t => t != null).ToArray();
                    }
                })
                .Where(t => t.Name == name + "Behaviour" && typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract)
                .ToList();
            return candidates.FirstOrDefault(t => t.Namespace != null && t.Namespace.EndsWith(".Scenes." + name))
                ?? candidates.FirstOrDefault(t => Bases(t).Any(b => b.Name == "BaseBehaviour"))
                ?? candidates.FirstOrDefault();
        }

        private static IEnumerable<Type> Bases(Type t)
        {
            for (var b = t.BaseType; b != null; b = b.BaseType)
                yield return b;
        }
    }
}
