// Stands in for Unity's Component, Behaviour and MonoBehaviour: an object's parts, enabled state, coroutines, Invoke.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go?.transform; } }
        public override string name { get { return go != null ? go.name : base.name; } set { if (go != null) go.name = value; else base.name = value; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }
        public bool CompareTag(string tag) { return go.CompareTag(tag); }

        public Component GetComponent(Type type) { return go.GetComponent(type); }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
        public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
    }

    public class Behaviour : Component
    {
        internal bool en = true;
        // Lifecycle marks: Awake ran, OnEnable ran (and no OnDisable since), Start ran.
        [NonSerialized] internal bool awoken, enabledCalled, started;

        public bool enabled
        {
            get { return en; }
            set
            {
                if (en == value) return;
                en = value;
                if (go == null || !awoken || !go.activeInHierarchy) return;
                if (value) World.Enable(this); else World.Disable(this);
            }
        }
        public bool isActiveAndEnabled { get { return en && go != null && go.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        // Coroutines: run at once up to their first yield, then after each frame's Update as their yields allow.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) return null;
            if (go == null || !go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine);
            World.routines.Add(c);
            World.Advance(c);
            return c;
        }
        public void StopCoroutine(Coroutine routine) { World.StopRoutines(c => c == routine); }
        public void StopAllCoroutines() { World.StopRoutines(c => c.owner == this); }

        // Invoke: calls a method by name after a delay on the scaled clock.
        public void Invoke(string methodName, float time) { World.invokes.Add(new World.Invocation { owner = this, method = methodName, due = Time.time + time }); }

        public static void print(object message) { Debug.Log(message); }
    }
}
