// Stands in for Unity's Resources and TextAsset: text assets from files under Engine.ResourcesFolder, prefabs the host registered, blank placeholders for art.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        // A registered prefab (or its component of the asked type), else a text file (path without extension),
        // else for an art or sound type a blank placeholder named after the path; otherwise null, as for a missing asset.
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (Engine.prefabs.TryGetValue(path, out GameObject prefab) && prefab != null)
            {
                if (systemTypeInstance.IsInstanceOfType(prefab)) return prefab;
                if (typeof(Component).IsAssignableFrom(systemTypeInstance)) return prefab.GetComponent(systemTypeInstance);
            }
            if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
            {
                string file = FindFile(path);
                if (file != null) return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
            }
            if (systemTypeInstance == typeof(Object) || systemTypeInstance == typeof(GameObject) || systemTypeInstance == typeof(TextAsset)
                || typeof(Component).IsAssignableFrom(systemTypeInstance) || systemTypeInstance.IsAbstract)
                return null;
            var placeholder = (Object)Activator.CreateInstance(systemTypeInstance, true);
            placeholder.name = Path.GetFileName(path);
            return placeholder;
        }

        static string FindFile(string path)
        {
            string full = Path.Combine(Engine.ResourcesFolder, path);
            foreach (string ext in new[] { ".txt", ".json", ".bytes" }) if (File.Exists(full + ext)) return full + ext;
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            foreach (string f in Directory.GetFiles(dir, Path.GetFileName(full) + ".*")) if (!f.EndsWith(".meta")) return f;
            return null;
        }

        // Nothing is cached here, so there is nothing to free.
        public static void UnloadUnusedAssets() { }
    }

    public class TextAsset : Object
    {
        readonly byte[] data;
        internal TextAsset(byte[] bytes) { data = bytes; }
        public string text { get { return Encoding.UTF8.GetString(data).TrimStart('\uFEFF'); } }
    }
}
