// Stand-in for the Unity engine: Resources and the asset types; the game's art is not here, so every path gives a blank placeholder of the asked type.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();

        public static Object Load(string path) => Load(path, typeof(GameObject));

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        /// <summary>
        /// The same placeholder for the same path and type, as an asset is loaded once.
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            // A request for Object or an abstract type gives a GameObject placeholder, while Unity
            // returns whatever asset lies at the path.
            var type = systemTypeInstance == typeof(Object) || systemTypeInstance.IsAbstract ? typeof(GameObject) : systemTypeInstance;
            if (cache.TryGetValue((path, type), out var found) && found != null)
                return found;
            var name = path.Substring(path.LastIndexOf('/') + 1);
            Object asset;
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                var go = Serialized.NewPlaceholder(name);
                go.asset = true;
                asset = type == typeof(GameObject) ? go : go.GetComponent(type);
            }
            else
            {
                asset = Serialized.Asset(type, name);
            }
            return cache[(path, type)] = asset;
        }

        public static ResourceRequest LoadAsync(string path) => LoadAsync(path, typeof(GameObject));

        public static ResourceRequest LoadAsync<T>(string path) where T : Object => LoadAsync(path, typeof(T));

        /// <summary>
        /// Completes on the next frame.
        /// </summary>
        public static ResourceRequest LoadAsync(string path, Type type)
        {
            var request = new ResourceRequest();
            EngineLoop.Post(() =>
            {
                request.asset = Load(path, type);
                request.Complete();
            });
            return request;
        }
    }

    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public class Texture2D : Texture
    {
        internal Texture2D()
        {
        }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object
    {
        internal Sprite()
        {
        }

        public Rect rect { get; private set; }

        /// <summary>
        /// The pivot is ignored and only the rect and texture name are kept, unlike Unity, whose
        /// sprite records its pivot and texture.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { rect = rect, name = texture?.name };
    }

    public class AudioClip : Object
    {
        internal AudioClip()
        {
        }

        public float length { get; internal set; }
    }

    public class TextAsset : Object
    {
        public TextAsset()
        {
        }

        public byte[] bytes { get; internal set; } = new byte[0];
    }

    public class Motion : Object
    {
    }

    public class AnimationClip : Motion
    {
        public float length { get; internal set; }
    }

    public class RuntimeAnimatorController : Object
    {
    }
}
