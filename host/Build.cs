// The host's stand-in for Unity's scene and prefab files: it creates the game's components on their own objects,
// applies their inspector values (Resources/Inspector/<Type>.json) and fills their still-empty inspector fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Build
{
    const int Depth = 3;

    /// <summary>The scene's own objects (not templates) the builder made, for the fields that name them and for `call`.</summary>
    public static readonly List<Component> Made = new List<Component>();
    static readonly List<Component> toFill = new List<Component>();
    /// <summary>Prefab templates are assets: made once per world and shared by every scene that names them.</summary>
    static readonly Dictionary<string, Component> prefabs = new Dictionary<string, Component>();

    /// <summary>A new world (after Engine.Reset): no templates yet.</summary>
    public static void Reset()
    {
        prefabs.Clear();
        Made.Clear();
        toFill.Clear();
    }

    /// <summary>Starts a scene builder (the engine wakes the scene's objects after the builder returns).</summary>
    public static void Begin()
    {
        Made.Clear();
        toFill.Clear();
    }

    /// <summary>Fills the empty fields of the scene's objects, now that all of them exist.</summary>
    public static void End()
    {
        for (int i = 0; i < toFill.Count; i++)
        {
            Fill(toFill[i], Depth, false);
        }
        toFill.Clear();
    }

    /// <summary>A scene object carrying T (under parent, else at the root).</summary>
    public static T Add<T>(string name = null, Transform parent = null, Action<T> set = null) where T : Component
    {
        T c = (T)Make(typeof(T), parent, name ?? typeof(T).Name);
        if (set != null) set(c);
        Made.Add(c);
        toFill.Add(c);
        return c;
    }

    /// <summary>A scene object that is inactive until the game shows it (a panel, a popup).</summary>
    public static T Hidden<T>(string name = null, Transform parent = null, Action<T> set = null) where T : Component
    {
        T c = Add(name, parent, set);
        c.gameObject.SetActive(false);
        return c;
    }

    /// <summary>A prefab template carrying T, made once and filled at once (templates never point into a scene).</summary>
    public static T Prefab<T>(string name = null, Action<T> set = null) where T : Component
    {
        string key = name == null ? typeof(T).FullName : typeof(T).FullName + "/" + name;
        name = name ?? typeof(T).Name;
        Component c;
        if (!prefabs.TryGetValue(key, out c))
        {
            c = Template(typeof(T), name);
            prefabs[key] = c;
            if (set != null) set((T)c);
            Fill(c, Depth, true);
        }
        return (T)c;
    }

    /// <summary>A template not yet filled: the inspector converter populates it first.</summary>
    public static Component Template(Type type, string name)
    {
        GameObject go = Engine.NewPrefab(name);
        Component c = type.IsInstanceOfType(go.transform) ? go.transform : go.AddComponent(type);
        Inspector.Apply(c);
        AddParts(c);
        return c;
    }

    /// <summary>One more component on an object the builder made, with its inspector values.</summary>
    public static T With<T>(Component on, Action<T> set = null) where T : Component
    {
        T c = on.GetComponent<T>();
        if (c == null)
        {
            c = on.gameObject.AddComponent<T>();
            Inspector.Apply(c);
        }
        if (set != null) set(c);
        return c;
    }

    /// <summary>Parts an object of a type always has that no field names (the code finds them with
    /// GetComponent(InChildren)): the builders say which, e.g. the ball's sprite.</summary>
    public static readonly Dictionary<Type, Action<Component>> Parts = new Dictionary<Type, Action<Component>>();

    /// <summary>A child part of a scene object or template (see Parts), with its empty fields filled.</summary>
    public static T Part<T>(Component owner, string name, Action<T> set = null) where T : Component
    {
        T c = (T)Make(typeof(T), owner.transform, name);
        if (set != null) set(c);
        Fill(c, Depth, true);
        return c;
    }

    static Component Make(Type type, Transform parent, string name)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        Component c = type.IsInstanceOfType(go.transform) ? go.transform : go.AddComponent(type);
        Inspector.Apply(c);
        AddParts(c);
        return c;
    }

    static void AddParts(Component c)
    {
        Action<Component> parts;
        if (Parts.TryGetValue(c.GetType(), out parts)) parts(c);
    }

    /// <summary>Arrays the game's code indexes with a fixed count (the scenes' and prefabs' inspector gave that many).</summary>
    static readonly Dictionary<string, int> counts = new Dictionary<string, int>
    {
        { "ScreenTransition.covers", 2 },               // Cover(0) the usual cover, Cover(1) the first start's
        { "MessagePopup.icons", Enum.GetValues(typeof(MessagePopup.IconType)).Length },
        { "MessagePopup.buttons", 3 },                  // ShowRateItDialog's three answers
        { "ProgressBar.starSliders", 3 },               // one per star
        { "ProgressBar.starFullImages", 3 },
        { "VoiceMakerChangeButtonIcon.icons", 2 },      // ChangeIcon(locked ? 1 : 0)
        { "VoicemakerWaveAnimator.waveImageList", 3 },  // picks a different image than the last: needs two or more
        { "VoicemakerInfoPopup.pages", 2 },
    };

    static void SetCounts(Component c)
    {
        foreach (FieldInfo f in Serialized(c.GetType()))
        {
            int count;
            Array a = f.GetValue(c) as Array;
            if ((a == null || a.Length == 0) && counts.TryGetValue(f.DeclaringType.Name + "." + f.Name, out count))
            {
                f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), count));
            }
        }
    }

    /// <summary>Unity never leaves a serialized string, array, list or plain class empty; references it leaves
    /// null, and these get fresh objects: a child named after the field, or a template for a "...Prefab" field.</summary>
    public static void Fill(Component c, int depth, bool template)
    {
        SetCounts(c);
        foreach (FieldInfo f in Serialized(c.GetType()))
        {
            object v = f.GetValue(c);
            Type t = f.FieldType;
            if (IsRef(t))
            {
                if (!IsNull(v) || depth <= 0 || f.IsDefined(typeof(HideInInspector), true)) continue;
                object r = NewRef(t, f.Name, c.transform, depth - 1, template);
                if (r != null) f.SetValue(c, r);
            }
            else if (IsRefArray(t) && v is Array a && a.Length > 0 && depth > 0)
            {
                // A fixed count the builder or the inspector values gave: fill its empty slots.
                for (int i = 0; i < a.Length; i++)
                {
                    if (IsNull(a.GetValue(i))) a.SetValue(NewRef(t.GetElementType(), f.Name + i, c.transform, depth - 1, template), i);
                }
            }
            else
            {
                object p = Plain(t, v);
                if (!ReferenceEquals(p, v)) f.SetValue(c, p);
            }
        }
    }

    static object NewRef(Type t, string name, Transform parent, int depth, bool template)
    {
        bool prefab = name.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) >= 0;
        if (!prefab && !template && t.Assembly != typeof(Object).Assembly)
        {
            // A scene reference: the one object of that game type the builder made, if there is exactly one.
            Component[] found = Made.Where(m => t.IsInstanceOfType(m)).ToArray();
            if (found.Length == 1) return found[0];
            if (IsSingleton(t)) return null;
        }
        // Panels are the builders' to link.
        if (!prefab && typeof(MenuPanel).IsAssignableFrom(t)) return null;
        if (t.IsAbstract || t.IsInterface) return null;
        if (prefab)
        {
            // A prefab field: the shared template of that type.
            Type made = t == typeof(GameObject) ? typeof(Transform) : t;
            string key = made.FullName;
            Component p;
            if (!prefabs.TryGetValue(key, out p))
            {
                p = Template(made, t.Name);
                prefabs[key] = p;
                Fill(p, Depth, true);
            }
            return t == typeof(GameObject) ? (object)p.gameObject : p;
        }
        if (t == typeof(GameObject))
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent, false);
            return go;
        }
        Component c = Make(t, parent, name);
        Fill(c, depth, template);
        return c;
    }

    static bool IsSingleton(Type t)
    {
        return t.GetProperty("Instance", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic) != null;
    }

    /// <summary>Strings, arrays, lists and [Serializable] classes as Unity's deserializer leaves them.</summary>
    static object Plain(Type t, object v)
    {
        if (v != null)
        {
            if (IsPlainClass(t)) FillPlain(v);
            if (t.IsArray && t.GetArrayRank() == 1 && IsPlainClass(t.GetElementType()))
            {
                foreach (object e in (Array)v) if (e != null) FillPlain(e);
            }
            return v;
        }
        if (t == typeof(string)) return string.Empty;
        if (t.IsArray) return t.GetArrayRank() == 1 ? Array.CreateInstance(t.GetElementType(), 0) : v;
        if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(t);
        if (t == typeof(AnimationCurve)) return new AnimationCurve();
        if (IsPlainClass(t) && t.GetConstructor(Type.EmptyTypes) != null)
        {
            object o = Activator.CreateInstance(t);
            FillPlain(o);
            return o;
        }
        return v;
    }

    static void FillPlain(object o)
    {
        foreach (FieldInfo f in Serialized(o.GetType()))
        {
            if (IsRef(f.FieldType)) continue;
            object v = f.GetValue(o);
            object p = Plain(f.FieldType, v);
            if (!ReferenceEquals(p, v)) f.SetValue(o, p);
        }
    }

    static bool IsPlainClass(Type t)
    {
        return t.IsClass && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
            && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly;
    }

    static bool IsRef(Type t)
    {
        return t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t);
    }

    static bool IsRefArray(Type t)
    {
        return t.IsArray && IsRef(t.GetElementType());
    }

    static bool IsNull(object v)
    {
        return v == null || (v is Object o && o == null);
    }

    static IEnumerable<FieldInfo> Serialized(Type t)
    {
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        for (; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
        {
            if (t.Assembly == typeof(Object).Assembly) yield break;
            foreach (FieldInfo f in t.GetFields(flags))
            {
                if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                yield return f;
            }
        }
    }
}

/// <summary>
/// Applies Resources/Inspector/&lt;ComponentType&gt;.json to a new component with JsonConvert.PopulateObject. A JSON
/// object for a Component-typed member makes a template object carrying it; a string for a Sprite, Texture2D, Font or
/// Material is the placeholder of that name; {"name", "length"} for an AudioClip is a blank clip of that length.
/// </summary>
public static class Inspector
{
    static readonly Dictionary<string, string> texts = new Dictionary<string, string>();
    static readonly JsonSerializerSettings settings = new JsonSerializerSettings
    {
        Converters = { new UnityConverter() },
        ObjectCreationHandling = ObjectCreationHandling.Replace,
    };

    public static void Clear()
    {
        texts.Clear();
    }

    public static void Apply(Component c)
    {
        string name = c.GetType().Name;
        string json;
        if (!texts.TryGetValue(name, out json))
        {
            string path = Path.Combine(Engine.ResourcesFolder ?? string.Empty, "Inspector", name + ".json");
            json = File.Exists(path) ? File.ReadAllText(path) : null;
            texts[name] = json;
        }
        if (json != null) JsonConvert.PopulateObject(json, c, settings);
    }

    class UnityConverter : JsonConverter
    {
        public override bool CanConvert(Type t)
        {
            return t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t) || t == typeof(AudioClip)
                || t == typeof(Sprite) || t == typeof(Texture2D) || t == typeof(Font) || t == typeof(Material);
        }

        public override bool CanWrite { get { return false; } }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }

        public override object ReadJson(JsonReader reader, Type t, object existing, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null) return null;
            JToken token = JToken.Load(reader);
            if (t == typeof(AudioClip))
            {
                const int frequency = 1000;
                float length = (float?)token["length"] ?? 1f;
                return AudioClip.Create((string)token["name"] ?? "clip", Mathf.Max(1, (int)(length * frequency)), 1, frequency, false);
            }
            if (token.Type == JTokenType.String)
            {
                return Resources.Load((string)token, t);
            }
            string name = (string)token["name"] ?? t.Name;
            Component c = Build.Template(t == typeof(GameObject) ? typeof(Transform) : t, name);
            if (t == typeof(GameObject)) return c.gameObject;
            if (!(c is Transform))
            {
                using (JsonReader r = token.CreateReader())
                {
                    serializer.Populate(r, c);
                }
            }
            Build.Fill(c, 2, true);
            return c;
        }
    }
}
