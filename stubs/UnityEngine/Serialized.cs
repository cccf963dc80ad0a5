// Stand-in for the Unity engine: what scene and prefab data would hold — placeholders for serialized references — and Instantiate's copy of an object.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Serialized
    {
        private const int MaxDepth = 3;
        /// <summary>
        /// As many items as the code reads of a list a scene holds (countdown 0-3, a clip list's prepare/loop/release, a card panel's slots, a layout's cards).
        /// </summary>
        private const int Items = 4;
        private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>
        /// The script's serialized fields: public or [SerializeField], not readonly, of a type the engine keeps.
        /// </summary>
        private static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (var t = type; !IsEngine(t); t = t.BaseType)
                foreach (var f in t.GetFields(Declared))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && Kept(f.FieldType))
                        yield return f;
        }

        private static bool Kept(Type t) =>
            t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) ||
            (t.IsArray ? Kept(t.GetElementType()) : IsList(t) ? Kept(t.GetGenericArguments()[0]) : t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t));

        private static bool IsEngine(Type t) => t.Namespace == "UnityEngine" || t.Namespace?.StartsWith("UnityEngine.") == true;

        private static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        /// <summary>
        /// Gives each null serialized reference of the script a placeholder, as the scene or prefab would.
        /// </summary>
        internal static void Fill(MonoBehaviour b, int depth)
        {
            if (depth > MaxDepth)
                return;
            foreach (var f in Fields(b.GetType()))
            {
                if (f.GetValue(b) != null)
                    continue;
                var type = f.FieldType;
                var element = type.IsArray ? type.GetElementType() : IsList(type) ? type.GetGenericArguments()[0] : null;
                if (element != null && typeof(Object).IsAssignableFrom(element))
                {
                    var items = Array.CreateInstance(element, Items);
                    for (var i = 0; i < Items; i++)
                        items.SetValue(Placeholder(element, f.Name, b.gameObject, depth), i);
                    if (items.GetValue(0) == null)
                        continue;
                    f.SetValue(b, type.IsArray ? items : Activator.CreateInstance(type, items));
                }
                else if (typeof(Object).IsAssignableFrom(type))
                {
                    f.SetValue(b, Placeholder(type, f.Name, b.gameObject, depth));
                }
            }
        }

        /// <summary>
        /// A script of the game already on the owner or above it is the one meant (a scene wires a back reference so);
        /// otherwise a new child object stands for the reference; a GameObject holds placeholder items, as a scene's layout holds its items.
        /// </summary>
        private static Object Placeholder(Type type, string name, GameObject owner, int depth)
        {
            for (var t = owner.transform; t != null && !IsEngine(type); t = t.parent)
                if (t.gameObject.components.FirstOrDefault(type.IsInstanceOfType) is Component found)
                    return found;
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
            {
                var child = NewPlaceholder(name);
                child.transform.SetParent(owner.transform, false);
                if (type != typeof(GameObject))
                    return EngineLoop.AddComponent(child, type, depth + 1) ?? child.transform;
                for (var i = 0; i < Items; i++)
                    NewPlaceholder(name + i).transform.SetParent(child.transform, false);
                return child;
            }
            return typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type == typeof(Object) ? null : Asset(type, name);
        }

        internal static GameObject NewPlaceholder(string name) => new GameObject(name, new RectTransform()) { placeholder = true };

        internal static Object Asset(Type type, string name)
        {
            var asset = (Object)Activator.CreateInstance(type, true);
            asset.name = name;
            return asset;
        }

        /// <summary>
        /// Instantiate: copies the object with its components and children; references inside the copied hierarchy point to the copies.
        /// </summary>
        internal static Object Clone(Object original, Transform parent, bool place, Vector3 position, Quaternion rotation)
        {
            if (original == null)
                throw new ArgumentException("The Object you want to instantiate is null.");
            var go = original as GameObject ?? (original as Component)?.gameObject;
            if (go == null)
                return original.CloneAsset();
            var map = new Dictionary<Object, Object>();
            var copy = CloneTree(go, map);
            copy.name = go.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component from)
                    CopyFields(from, (Component)pair.Value, map);
            copy.transform.SetParent(parent, false);
            if (place)
            {
                copy.transform.position = position;
                copy.transform.rotation = rotation;
            }
            foreach (var b in EngineLoop.Subtree(copy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
                EngineLoop.Activate(b);
            return map[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var from = source.transform;
            var go = new GameObject(source.name, (Transform)Activator.CreateInstance(from.GetType(), true)) { placeholder = source.placeholder, tag = source.tag };
            go.SetActive(source.activeSelf);
            map[source] = go;
            map[from] = go.transform;
            go.transform.localPosition = from.localPosition;
            go.transform.localRotation = from.localRotation;
            go.transform.localScale = from.localScale;
            foreach (var c in source.components.Skip(1))
            {
                var component = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(component);
                if (component is MonoBehaviour b)
                    EngineLoop.Register(b);
                map[c] = component;
            }
            foreach (Transform child in from)
                CloneTree(child.gameObject, map).transform.SetParent(go.transform, false);
            return go;
        }

        /// <summary>
        /// A script's serialized fields; an engine component's values and references (its listeners and runtime state start afresh).
        /// </summary>
        private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            foreach (var f in Fields(from.GetType()))
                f.SetValue(to, Copy(f.GetValue(from), map));
            for (var t = from.GetType(); t != typeof(Component); t = t.BaseType)
            {
                if (!IsEngine(t) || t == typeof(MonoBehaviour) || t == typeof(Transform))
                    continue;
                foreach (var f in t.GetFields(Declared))
                    if (f.FieldType.IsValueType || f.FieldType == typeof(string) || typeof(Object).IsAssignableFrom(f.FieldType))
                        f.SetValue(to, Copy(f.GetValue(from), map));
            }
        }

        private static object Copy(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o:
                    return map.TryGetValue(o, out var mapped) ? mapped : o;
                case Array array:
                    var newArray = (Array)array.Clone();
                    for (var i = 0; i < array.Length; i++)
                        newArray.SetValue(Copy(array.GetValue(i), map), i);
                    return newArray;
                case IList list when IsList(value.GetType()):
                    var newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list)
                        newList.Add(Copy(item, map));
                    return newList;
                default:
                    return value;
            }
        }
    }
}
