// Stands in for Unity's native object world: the live objects, lifecycle calls by reflection, coroutines, Invoke, destroy and clone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class World
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
        // While above zero (a scene builder or a clone being made), Awake/OnEnable wait for the activation pass.
        internal static int deferDepth;

        internal sealed class Invocation { public MonoBehaviour owner; public string method; public float due; }

#pragma warning disable SYSLIB0050 // the [Serializable]/[NonSerialized] marks decide what Instantiate copies, as Unity's serializer does
        // ---- calling the game's methods by name (private too), cached per type ----
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // The most derived method of that name and parameter count, below the engine's own classes.
        static MethodInfo Method(Type type, string name, int parameters)
        {
            if (methods.TryGetValue((type, name, parameters), out MethodInfo found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(Members))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == parameters) { found = m; break; }
            return methods[(type, name, parameters)] = found;
        }

        // Calls target.name(args) if such a method exists; a returned IEnumerator runs as a coroutine. False if none.
        internal static bool Call(Behaviour target, string name, params object[] args)
        {
            MethodInfo m = Method(target.GetType(), name, args.Length);
            if (m == null) return false;
            try
            {
                object r = m.Invoke(target, args);
                if (r is IEnumerator e && target is MonoBehaviour mb && !mb.destroyed) mb.StartCoroutine(e);
            }
            catch (TargetInvocationException e) { Engine.Report(e.InnerException); }
            catch (ArgumentException e) { Engine.Report(e); }
            return true;
        }

        internal static void Send(GameObject go, string name, object value, SendMessageOptions options)
        {
            bool found = false;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed)
                    found |= Call(mb, name, value) || Call(mb, name);
            if (!found && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        // ---- lifecycle ----
        internal static void Wake(Behaviour b)
        {
            if (b.awoken || b.destroyed || deferDepth > 0) return;
            b.awoken = true;
            Call(b, "Awake");
            if (b.en && !b.destroyed && b.go.activeInHierarchy) Enable(b);
        }
        internal static void Enable(Behaviour b) { if (b.enabledCalled) return; b.enabledCalled = true; Call(b, "OnEnable"); }
        internal static void Disable(Behaviour b) { if (!b.enabledCalled) return; b.enabledCalled = false; Call(b, "OnDisable"); }

        // The object became active in the hierarchy: Awake (once) and OnEnable on it and its active children.
        internal static void Activate(GameObject go)
        {
            if (deferDepth > 0) return;
            foreach (Component c in go.components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                if (c is Behaviour b && !b.destroyed) { if (!b.awoken) Wake(b); else if (b.en) Enable(b); }
            }
            foreach (Transform t in go.transform.children.ToArray()) if (t.go.active && go.activeInHierarchy) Activate(t.go);
        }

        // The object stopped being active in the hierarchy: OnDisable on it and its children; their coroutines stop.
        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c is Behaviour b) { Disable(b); StopRoutines(r => r.owner == b); }
            foreach (Transform t in go.transform.children.ToArray()) if (t.go.active) Deactivate(t.go);
        }

        internal static bool Live(Behaviour b) { return b.awoken && !b.destroyed && b.en && b.go.activeInHierarchy; }

        // ---- destroy ----
        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                Deactivate(go);
                DestroyTree(go);
                if (go.transform.parentT != null) go.transform.parentT.children.Remove(go.transform);
            }
            else if (obj is Transform) Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
            else if (obj is Component c && c.go != null)
            {
                if (c is Behaviour b)
                {
                    Disable(b);
                    if (b.awoken) Call(b, "OnDestroy");
                    Forget(b);
                }
                c.go.components.Remove(c);
                c.destroyed = true;
            }
            else obj.destroyed = true;
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Transform t in go.transform.children.ToArray()) DestroyTree(t.go);
            foreach (Component c in go.components.ToArray())
                if (c is Behaviour b) { if (b.awoken) Call(b, "OnDestroy"); Forget(b); }
            foreach (Component c in go.components) c.destroyed = true;
            go.destroyed = true;
        }

        static void Forget(Behaviour b)
        {
            StopRoutines(r => r.owner == b);
            invokes.RemoveAll(i => i.owner == b);
        }

        internal static void RunDestroys()
        {
            var due = pendingDestroys.FindAll(p => p.Value <= Time.time);
            pendingDestroys.RemoveAll(p => p.Value <= Time.time);
            foreach (var p in due) DestroyNow(p.Key);
        }

        internal static void Compact()
        {
            objects.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            routines.RemoveAll(r => r.done);
        }

        // ---- finding ----
        internal static List<Object> FindLive(Type type)
        {
            var r = new List<Object>();
            foreach (GameObject g in objects)
            {
                if (!g.activeInHierarchy) continue;
                if (type.IsInstanceOfType(g)) r.Add(g);
                foreach (Component c in g.components) if (type.IsInstanceOfType(c)) r.Add(c);
            }
            return r;
        }

        // The components of go and its active children, depth first (nothing if go is inactive).
        internal static List<Component> InTree(GameObject go)
        {
            var r = new List<Component>();
            if (go.ActiveIgnoringTemplate) AddTree(go, r);
            return r;
        }
        static void AddTree(GameObject go, List<Component> r)
        {
            r.AddRange(go.components);
            foreach (Transform t in go.transform.children) if (t.go.active) AddTree(t.go, r);
        }

        // ---- coroutines ----
        internal static void StopRoutines(Predicate<Coroutine> which) { foreach (Coroutine c in routines) if (which(c)) c.done = true; }

        internal static void RunRoutines(bool endOfFrame)
        {
            foreach (Coroutine c in routines.ToArray())
            {
                if (c.done) continue;
                if (c.owner.destroyed || !c.owner.go.activeInHierarchy) { c.done = true; continue; }
                if (endOfFrame ? c.endOfFrame : c.Ready) Advance(c);
            }
            routines.RemoveAll(r => r.done);
        }

        // Runs the coroutine up to its next yield and records what it waits for.
        internal static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { c.done = true; Engine.Report(e); return; }
                if (c.done) return;
                if (!moved)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) Finish(c);
                    continue;
                }
                object y = top.Current;
                c.yieldFrame = Time.frameCount;
                c.until = c.realUntil = float.MinValue;
                c.waitFor = null;
                c.endOfFrame = false;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                if (y is Coroutine other) { if (other.done) continue; c.waitFor = other; }
                else if (y is WaitForSeconds s) c.until = Time.time + s.seconds;
                else if (y is WaitForSecondsRealtime rs) c.realUntil = Time.realtimeSinceStartup + rs.seconds;
                else if (y is WaitForEndOfFrame) c.endOfFrame = true;
                return;
            }
        }

        // A coroutine waiting on this one goes on at once, as in Unity.
        static void Finish(Coroutine c)
        {
            c.done = true;
            foreach (Coroutine w in routines.ToArray())
                if (w.waitFor == c && !w.done) { w.waitFor = null; Advance(w); }
        }

        internal static void RunInvokes()
        {
            foreach (Invocation i in invokes.ToArray())
            {
                if (i.owner.destroyed) { invokes.Remove(i); continue; }
                if (Time.time < i.due) continue;
                invokes.Remove(i);
                if (!Call(i.owner, i.method)) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
            }
        }

        // ---- Instantiate: clone the tree, copy the fields, remap references into the clone ----
        static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                var copy = (Object)memberwiseClone.Invoke(original, null);
                copy.id = Object.NewId();
                copy.destroyed = false;
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            deferDepth++;
            GameObject root;
            try
            {
                root = CloneTree(src, map, null);
                foreach (var pair in map)
                    if (pair.Key is Component) CopyFields(pair.Key, pair.Value, pair.Key.GetType(), typeof(Component), map, 0);
            }
            finally { deferDepth--; }
            root.name = src.name + "(Clone)";
            Transform rt = root.transform;
            rt.localPosition = position ?? src.transform.position;
            rt.localRotation = rotation ?? src.transform.localRotation;
            if (root.activeInHierarchy) Activate(root);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, Transform parent)
        {
            var g = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            g.active = src.active;
            map[src] = g;
            map[src.transform] = g.transform;
            if (parent != null) { g.transform.parentT = parent; parent.children.Add(g.transform); }
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.go = g;
                g.components.Add(n);
                if (n is Behaviour b) behaviours.Add(b);
                map[c] = n;
            }
            foreach (Transform t in src.transform.children) CloneTree(t.go, map, g.transform);
            return g;
        }

        // Copies the instance fields declared from type down to (not including) stop; [NonSerialized] and event fields keep the new instance's values.
        static void CopyFields(object from, object to, Type type, Type stop, Dictionary<Object, Object> map, int depth)
        {
            for (Type t = type; t != null && t != stop; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Members))
                {
                    if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map, depth));
                }
        }

        // References to cloned objects are remapped; arrays and lists are new containers; [Serializable] game classes are copied; the rest is shared.
        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            Type t = v.GetType();
            if (t.IsValueType || v is string || v is Delegate) return v;
            if (v is Array a)
            {
                if (t.GetElementType().IsValueType) return a.Clone();
                Array n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map, depth), i);
                return n;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var l = (IList)Activator.CreateInstance(t);
                foreach (object x in (IList)v) l.Add(CopyValue(x, map, depth));
                return l;
            }
            if ((t.Attributes & TypeAttributes.Serializable) != 0 && t.Assembly != typeof(object).Assembly && depth < 10)
            {
                object c = memberwiseClone.Invoke(v, null);
                CopyFields(v, c, t, null, map, depth + 1);
                return c;
            }
            return v;
        }
    }
}
