// Stand-in for the Unity engine: GameObject, Component and Behaviour (components, activity, lookups).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keepOnLoad;
        internal bool asset;
        /// <summary>
        /// Stands for scene or prefab content: a missing component asked for is added.
        /// </summary>
        internal bool placeholder;
        private bool active = true;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, new Transform())
        {
        }

        internal GameObject(string name, Transform transform)
        {
            this.name = name;
            Attach(transform);
            EngineLoop.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];

        public GameObject gameObject => this;

        /// <summary>
        /// Any string is accepted. Unity throws for a tag that is not defined in its tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public bool activeSelf => active;

        public bool activeInHierarchy => ActiveIn(false);

        internal bool ActiveIn(bool inAsset) => active && (inAsset || !asset) && (transform.parent == null || transform.parent.gameObject.ActiveIn(inAsset));

        public void SetActive(bool value)
        {
            if (active != value)
                EngineLoop.ChangeActivity(this, () => active = value);
        }

        internal void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType) => EngineLoop.AddComponent(this, componentType, 0);

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType) ?? Supply(type);

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T GetComponentInChildren<T>() => (T)(object)(Below(this).SelectMany(g => g.components).FirstOrDefault(c => c is T) ?? Supply(typeof(T)));

        public T[] GetComponentsInChildren<T>() => Below(this).SelectMany(g => g.components).OfType<T>().ToArray();

        /// <summary>
        /// This object (when active) and its active descendants, depth first.
        /// </summary>
        private static IEnumerable<GameObject> Below(GameObject go)
        {
            if (!go.ActiveIn(true))
                yield break;
            yield return go;
            foreach (var child in go.transform.children.ToArray())
            foreach (var g in Below(child.gameObject))
                yield return g;
        }

        /// <summary>
        /// Unity returns null for a missing component. A placeholder instead adds a new one unless
        /// the type is abstract or a Transform, and other objects give null.
        /// </summary>
        private Component Supply(Type type) =>
            placeholder && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !typeof(Transform).IsAssignableFrom(type)
                ? AddComponent(type)
                : null;

        /// <summary>
        /// Only a whole-name match is found. Unity also accepts a hierarchy path separated by '/'.
        /// </summary>
        public static GameObject Find(string name) => EngineLoop.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        /// <summary>
        /// A tag that no active object carries stands for scene content the tree does not hold: a placeholder so tagged is made, as Camera.main makes its camera.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault() ?? new GameObject(tag, new RectTransform()) { placeholder = true, tag = tag };

        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            EngineLoop.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();

        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value)
                    return;
                isEnabled = value;
                if (this is MonoBehaviour behaviour)
                    EngineLoop.EnabledChanged(behaviour);
            }
        }
    }
}
