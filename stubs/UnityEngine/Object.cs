// The engine's stand-in: objects, components and the transform tree. The scene is not written, so
// GameObject.Find, Transform.Find and GetComponent make what they can't find.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        /// <summary>
        /// Only a GameObject is removed, and at once; a component passed here stays, unlike Unity,
        /// which also destroys components and defers destruction to the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            (obj as GameObject)?.Remove();
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // The clone is a new, empty object dressed by name, unlike Unity, which copies the
            // original's components and children.
            var clone = new GameObject(original.name + "(Clone)");
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            Engine.DressPrefab?.Invoke(original.name, clone);
            return clone as T;
        }
    }

    public class GameObject : Object
    {
        readonly List<Component> components = new List<Component>();
        readonly bool inScene;
        bool active = true;
        internal bool destroyed;

        public string tag = "Untagged";
        public Transform transform { get; }

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            this.inScene = inScene;
            if (inScene) Engine.objects.Add(this);
            transform = AddComponent<RectTransform>();
        }

        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        internal string Path => transform.parent == null ? name : transform.parent.gameObject.Path + "/" + name;

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            Engine.Print(Path + (value ? ": shown" : ": hidden"));
        }

        public T AddComponent<T>() where T : Component, new() => (T)Add(new T());

        public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));

        public Component GetComponent(string type) => GetComponent(typeof(GameObject).Assembly.GetTypes().First(t => t.Name == type));

        /// <summary>
        /// A missing component is added and returned, unlike Unity, which returns null.
        /// </summary>
        Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType) ?? Add((Component)Activator.CreateInstance(type));

        Component Add(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            if (inScene) Engine.Added(c);
            return c;
        }

        /// <summary>
        /// An unfound name makes a new object, unlike Unity, which returns null.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy) ?? new GameObject(name);

        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();

        internal void Remove()
        {
            if (destroyed) return;
            destroyed = true;
            foreach (var child in transform.children.ToList()) child.gameObject.Remove();
            transform.SetParent(null, false);
            Engine.objects.Remove(this);
            foreach (var c in components) Engine.Removed(c);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

        public Component GetComponent(string type) => gameObject.GetComponent(type);
    }

    public class MonoBehaviour : Component
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

        public void StopAllCoroutines() => Engine.StopAllCoroutines(this);
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion rotation;
        internal Transform parent;

        /// <summary>The child of that name, made when missing.</summary>
        public Transform Find(string n)
        {
            var child = children.FirstOrDefault(c => c.gameObject.name == n);
            if (child == null)
            {
                child = new GameObject(n).transform;
                child.SetParent(this, false);
            }
            return child;
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type)
        {
        }
    }
}
