// Stands in for Unity's Animator, Animation and AnimationCurve: records triggers, bools and played states; curves evaluate for real.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        static readonly Dictionary<int, string> names = new Dictionary<int, string>();
        // What was asked of it; run-time state, not copied by Instantiate.
        [NonSerialized] public readonly HashSet<string> triggers = new HashSet<string>();
        [NonSerialized] public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        [NonSerialized] public readonly List<string> played = new List<string>();
        public static int StringToHash(string name) { int h = name.GetHashCode(); names[h] = name; return h; }
        static string Name(int id) => names.TryGetValue(id, out string n) ? n : id.ToString();
        public void SetTrigger(string name) => triggers.Add(name);
        public void SetBool(string name, bool value) => bools[name] = value;
        public void SetBool(int id, bool value) => SetBool(Name(id), value);
        public void Play(string stateName) => played.Add(stateName);
        public void Play(string stateName, int layer, float normalizedTime) => played.Add(stateName);
        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer = -1) => played.Add(stateName);
    }

    public class Animation : Behaviour
    {
        public int playCount { get; private set; }
        public bool Play() { playCount++; return true; }
    }

    public struct Keyframe
    {
        public float time { get; set; }
        public float value { get; set; }
        public float inTangent { get; set; }
        public float outTangent { get; set; }
        public Keyframe(float time, float value) : this(time, value, 0, 0) { }
        public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
    }

    [Serializable]
    public class AnimationCurve
    {
        Keyframe[] k;
        public AnimationCurve() : this(new Keyframe[0]) { }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
        public Keyframe[] keys { get => (Keyframe[])k.Clone(); set { k = (Keyframe[])(value ?? new Keyframe[0]).Clone(); Array.Sort(k, (a, b) => a.time.CompareTo(b.time)); } }
        public int length => k.Length;
        // Cubic Hermite between the two keys around t, with their tangents; clamped outside the keys.
        public float Evaluate(float t)
        {
            if (k.Length == 0) return 0;
            if (t <= k[0].time) return k[0].value;
            if (t >= k[k.Length - 1].time) return k[k.Length - 1].value;
            int i = 1;
            while (k[i].time < t) i++;
            Keyframe a = k[i - 1], b = k[i];
            float dt = b.time - a.time, s = (t - a.time) / dt, s2 = s * s, s3 = s2 * s;
            if (float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent)) return a.value;
            return (2 * s3 - 3 * s2 + 1) * a.value + (s3 - 2 * s2 + s) * dt * a.outTangent + (-2 * s3 + 3 * s2) * b.value + (s3 - s2) * dt * b.inTangent;
        }
    }
}
