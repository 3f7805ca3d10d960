// Stands in for Unity's GameObject: name, tag, layer, active state, components, Find, SendMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, keep, template;

        public GameObject(string name)
        {
            this.name = name;
            World.objects.Add(this);
            // Every transform is a RectTransform, so both GetComponent<Transform>() and <RectTransform>() find it.
            var t = new RectTransform();
            t.go = this;
            transform = t;
            components.Add(t);
        }
        public GameObject(string name, params Type[] components) : this(name) { foreach (Type t in components) AddComponent(t); }

        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool CompareTag(string tag) { return this.tag == tag; }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get
            {
                if (!active || destroyed) return false;
                Transform p = transform.parentT;
                return p == null ? !template : p.go.activeInHierarchy;
            }
        }
        internal bool ActiveIgnoringTemplate { get { return active && (transform.parentT == null || transform.parentT.go.ActiveIgnoringTemplate); } }

        public void SetActive(bool value)
        {
            if (active == value || destroyed) return;
            bool was = activeInHierarchy;
            active = value;
            if (was && !value) World.Deactivate(this);
            else if (!was && activeInHierarchy) World.Activate(this);
        }

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform) || componentType == typeof(RectTransform)) return transform;
            var c = (Component)Activator.CreateInstance(componentType, true);
            c.go = this;
            components.Add(c);
            if (c is Behaviour b)
            {
                World.behaviours.Add(b);
                if (World.deferDepth == 0 && activeInHierarchy) World.Wake(b);
            }
            return c;
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component GetComponent(Type type) { foreach (Component c in components) if (type.IsInstanceOfType(c)) return c; return null; }
        public T GetComponent<T>() { foreach (Component c in components) if (c is T x) return x; return default(T); }
        public T[] GetComponents<T>() { var r = new List<T>(); foreach (Component c in components) if (c is T x) r.Add(x); return r.ToArray(); }

        // In children: this object and its children, depth first, active ones only (as Unity's default).
        public T GetComponentInChildren<T>() { T[] all = GetComponentsInChildren<T>(); return all.Length > 0 ? all[0] : default(T); }
        public T[] GetComponentsInChildren<T>()
        {
            var r = new List<T>();
            foreach (Component c in World.InTree(this)) if (c is T x) r.Add(x);
            return r.ToArray();
        }
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parentT)
                if (t.go.ActiveIgnoringTemplate) { T c = t.go.GetComponent<T>(); if (c != null) return c; }
            return default(T);
        }

        // By name, or a path "a/b" from a root; active objects only.
        public static GameObject Find(string name)
        {
            string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
            foreach (GameObject g in World.objects)
            {
                if (!g.activeInHierarchy || g.name != parts[0]) continue;
                if (parts.Length == 1) return g;
                Transform t = g.transform.parentT == null ? g.transform.FindChild(parts[1]) : null;
                if (t != null && t.go.activeInHierarchy) return t.go;
            }
            return null;
        }
        public static GameObject FindGameObjectWithTag(string tag) { return World.objects.Find(g => g.activeInHierarchy && g.tag == tag); }

        public void SendMessage(string methodName, object value, SendMessageOptions options) { World.Send(this, methodName, value, options); }
    }
}
