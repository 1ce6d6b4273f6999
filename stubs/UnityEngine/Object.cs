// Stand-in for the Unity engine: objects, components and behaviours. It keeps state only; it draws
// nothing. Engine.cs runs the frame loop that calls the scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName = "";
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value ?? ""; } }

        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object other ? this == other : o == null && IsNull(this); }
        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>Takes effect at the end of the frame: a GameObject with its children, a component alone.</summary>
        public static void Destroy(Object obj)
        {
            if (obj) Engine.destroyQueue.Add(obj);
        }

        public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }

        /// <summary>Live components on active objects (or active GameObjects themselves).</summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            if (typeof(GameObject).IsAssignableFrom(typeof(T)))
                return Engine.objects.Where(g => g && g.activeInHierarchy).Cast<T>().ToArray();
            return Engine.objects.Where(g => g && g.activeInHierarchy)
                .SelectMany(g => g.components).Where(c => c && c is T).Cast<T>().ToArray();
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() { return new T(); }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool active = true;
        /// <summary>
        /// Any string is accepted as a tag here, while Unity throws for a tag that is not defined
        /// in the project.
        /// </summary>
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; }
        public GameObject gameObject { get { return this; } }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Engine.objects.Add(this);
        }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        /// <summary>An object that becomes active in the hierarchy wakes and enables its behaviours and its active children's.</summary>
        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            if (!was && activeInHierarchy) ActivateAll();
            if (was && !activeInHierarchy) DeactivateAll();
        }

        void ActivateAll()
        {
            foreach (var c in components.ToArray()) (c as MonoBehaviour)?.Activate();
            foreach (var child in transform.children.ToArray()) if (child.gameObject.activeInHierarchy) child.gameObject.ActivateAll();
        }

        /// <summary>An object that stops being active in the hierarchy disables its enabled behaviours and its active children's.</summary>
        void DeactivateAll()
        {
            foreach (var c in components.ToArray()) if (c is MonoBehaviour b && b.awoken && b.enabled) Engine.Send(b, "OnDisable");
            foreach (var child in transform.children.ToArray()) if (child.gameObject.activeSelf) child.gameObject.DeactivateAll();
        }

        void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T();
            Attach(c);
            Engine.FillSerializedFields(c);
            if (activeInHierarchy) (c as MonoBehaviour)?.Activate();
            return c;
        }

        public T GetComponent<T>() { return components.Where(c => c && c is T).Cast<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { return components.Where(c => c && c is T).Cast<T>().ToArray(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
        /// <summary>As in Unity, objects that are not active in the hierarchy are passed over unless includeInactive.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            if (!includeInactive && !activeInHierarchy) return new T[0];
            return GetComponents<T>().Concat(transform.children.SelectMany(t => t.gameObject.GetComponentsInChildren<T>(includeInactive))).ToArray();
        }
        /// <summary>
        /// Inactive parents are searched here too, while Unity's GetComponentInParent passes over
        /// inactive objects unless includeInactive is given.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public override string name { get { return gameObject != null ? gameObject.name : base.name; } set { if (gameObject != null) gameObject.name = value; else base.name = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        /// <summary>Turning true on an active object sends OnEnable, and turning false OnDisable, as in Unity.</summary>
        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                bool was = isEnabled;
                isEnabled = value;
                if (!was && value && gameObject.activeInHierarchy && this is MonoBehaviour b) Engine.Send(b, "OnEnable");
                if (was && !value && gameObject.activeInHierarchy && this is MonoBehaviour m) Engine.Send(m, "OnDisable");
            }
        }
    }

    public class Coroutine
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal int readyFrame;
        internal double resumeAt;
        internal bool done;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        /// <summary>Its object became active: Awake the first time, then OnEnable if it is enabled.</summary>
        internal void Activate()
        {
            if (!awoken)
            {
                awoken = true;
                Engine.Send(this, "Awake");
            }
            if (enabled) Engine.Send(this, "OnEnable");
        }

        /// <summary>
        /// A coroutine starts here even on an inactive object, while Unity refuses to start one
        /// there and logs an error.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine { routine = routine, owner = this };
            Engine.coroutines.Add(co);
            Engine.Step(co);
            return co;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (var co in Engine.coroutines.Where(c => c.owner == this && c.routine == routine)) co.done = true;
        }

        public void StopAllCoroutines()
        {
            foreach (var co in Engine.coroutines.Where(c => c.owner == this)) co.done = true;
        }
    }

    public class YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
}
