// Stands in for Unity's AndroidJavaClass/AndroidJavaObject: no Java here; calls go by reflection to the C# stand-in registered for the Java class name.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        // The C# object behind this Java object (its members stand for the Java class's static and instance ones); null if nothing stands in for it.
        internal readonly object target;
        internal AndroidJavaObject(object target) { this.target = target; }

        public void Call(string methodName, params object[] args) { Invoke(methodName, args); }
        public T Call<T>(string methodName, params object[] args) { return Convert<T>(Invoke(methodName, args)); }
        public void CallStatic(string methodName, params object[] args) { Invoke(methodName, args); }
        public T CallStatic<T>(string methodName, params object[] args) { return Convert<T>(Invoke(methodName, args)); }
        public T GetStatic<T>(string fieldName)
        {
            if (target == null) return default(T);
            const BindingFlags all = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance | BindingFlags.FlattenHierarchy;
            FieldInfo f = target.GetType().GetField(fieldName, all);
            if (f != null) return Convert<T>(f.GetValue(target));
            PropertyInfo p = target.GetType().GetProperty(fieldName, all);
            return p != null ? Convert<T>(p.GetValue(target)) : default(T);
        }
        public void Dispose() { }

        // The stand-in's method of that name taking that many arguments; wrappers passed in are unwrapped to their objects.
        object Invoke(string methodName, object[] args)
        {
            if (target == null) return null;
            args = args ?? new object[0];
            MethodInfo m = Array.Find(target.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance | BindingFlags.FlattenHierarchy),
                x => x.Name == methodName && x.GetParameters().Length == args.Length);
            if (m == null) return null;
            ParameterInfo[] ps = m.GetParameters();
            var call = new object[args.Length];
            for (int i = 0; i < args.Length; i++)
                call[i] = args[i] is AndroidJavaObject w && !typeof(AndroidJavaObject).IsAssignableFrom(ps[i].ParameterType) ? w.target : args[i];
            try { return m.Invoke(target, call); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
        }

        // A C# object asked for as AndroidJavaObject is wrapped; other values are converted as Java would hand them back.
        static T Convert<T>(object value)
        {
            if (value == null) return default(T);
            if (value is T same) return same;
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(value);
            return (T)System.Convert.ChangeType(value, typeof(T));
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        static readonly Dictionary<string, object> standIns = new Dictionary<string, object>();

        // Static calls on javaClassName go to standIn's members.
        public static void Register(string javaClassName, object standIn) { standIns[javaClassName] = standIn; }

        public AndroidJavaClass(string className) : base(standIns.TryGetValue(className, out object s) ? s : null) { }
    }
}
