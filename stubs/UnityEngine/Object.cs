// Stand-in for the engine's object model (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour): objects, the engine's null after Destroy, components and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed, pendingDestroy;
        [NonSerialized] string objectName;

        public virtual string name { get => objectName; set => objectName = value; }

        /// <summary>
        /// Unlike Unity, where == also checks the native object, this stub treats an object as null
        /// only when the reference is null or Destroy has marked it destroyed.
        /// </summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;

        /// <summary>
        /// Equals compares references only, so a destroyed object does not equal null here, unlike
        /// Unity, whose Equals treats a destroyed object as equal to null.
        /// </summary>
        public override bool Equals(object other) => ReferenceEquals(this, other);

        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// ToString gives the bare name, where Unity adds the type in parentheses after it.
        /// </summary>
        public override string ToString() => name;

        public static void Destroy(Object obj) => Engine.Destroy(obj);

        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.keep = true;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            foreach (GameObject go in Engine.Live())
            {
                if (!go.activeInHierarchy) continue;
                if (go is T t) found.Add(t);
                foreach (Component c in go.components)
                    if (c is T tc) found.Add(tc);
            }
            return found.ToArray();
        }

        public static Object Instantiate(Object original) => Engine.Instantiate(original, null);

        public static Object Instantiate(Object original, Transform parent) => Engine.Instantiate(original, parent);

        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Instantiate(original, null);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Engine.Instantiate(original, parent);
    }

    public class GameObject : Object
    {
        [NonSerialized] internal List<Component> components = new List<Component>();
        [NonSerialized] internal bool prefab, keep, active = true;
        [NonSerialized] Transform ownTransform;

        public string tag { get; set; } = "Untagged";

        public Transform transform => ownTransform;

        public GameObject(string name, params Type[] componentTypes)
        {
            this.name = name;
            prefab = Engine.buildingPrefab;
            ownTransform = componentTypes.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            Attach(ownTransform);
            if (!prefab) Engine.objects.Add(this);
            foreach (Type type in componentTypes)
                if (!typeof(Transform).IsAssignableFrom(type)) AddComponent(type);
        }

        public bool activeSelf => active;

        internal bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            var before = Engine.Subtree(this).Select(g => (g, g.activeInHierarchy)).ToList();
            active = value;
            foreach (var (go, was) in before)
                if (was != go.activeInHierarchy) Engine.ActivationChanged(go, !was);
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            Attach(c);
            Engine.Added(c);
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t) return t;
            return default;
        }

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            Engine.Subtree(this).Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();

        /// <summary>
        /// Find matches the whole name only, unlike Unity, which also takes a path of names
        /// separated by slashes.
        /// </summary>
        public static GameObject Find(string name) =>
            Engine.Live().FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        /// <summary>
        /// A tag that no object carries gives null in this stub, and so does a tag that was never
        /// defined, where Unity throws for the undefined tag.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) =>
            Engine.Live().FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
    }

    public class Component : Object
    {
        [NonSerialized] public GameObject gameObject;
        [NonSerialized] internal bool awoken, started, enabledCalled;

        public Transform transform => gameObject.transform;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public string tag { get => gameObject.tag; set => gameObject.tag = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T[] GetComponents<T>() => gameObject.GetComponents<T>();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (awoken && gameObject.activeInHierarchy) Engine.EnableChanged(this, value);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

        public void StopAllCoroutines() => Engine.StopCoroutines(this);
    }

    public class HideInInspector : Attribute { }
}
