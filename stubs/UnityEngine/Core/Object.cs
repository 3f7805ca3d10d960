// Stands in for Unity's UnityEngine.Object: names, ids, Unity's null rule, Destroy, Instantiate, Find.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int nextId = 1;
        internal int id = NewId();
        internal static int NewId() { return nextId++; }
        internal bool destroyed;
        string objName;

        public virtual string name { get { return objName; } set { objName = value; } }
        public override int GetHashCode() { return id; }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }

        // Destroy waits for the end of the frame (or the delay, on the scaled clock); DestroyImmediate does it now.
        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { if (!IsNull(obj)) World.pendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }
        public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) World.DestroyNow(obj); }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.go.keep = true;
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)World.Clone(original, null, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)World.Clone(original, position, rotation); }

        // Only live objects (active in the hierarchy) are found; prefab templates never are.
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object FindObjectOfType(Type type)
        {
            foreach (Object o in World.FindLive(type)) return o;
            return null;
        }
        public static T[] FindObjectsOfType<T>() where T : Object { return World.FindLive(typeof(T)).ConvertAll(o => (T)o).ToArray(); }
        // The array's element type is the asked type, so `as GameObject[]` works as in Unity.
        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = World.FindLive(type);
            var r = (Object[])Array.CreateInstance(type, found.Count);
            found.CopyTo(r);
            return r;
        }
    }

    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
}
