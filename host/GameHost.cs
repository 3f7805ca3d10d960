// The start that Program.cs and the tests share: sets the engine up (data folder, scenes, prefabs, Java stand-ins),
// loads scene 0 and answers the typed commands (README).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class GameHost
{
    const float BackDelay = 0.5f;

    /// <summary>A fresh world: the engine reset, the data folder (the one given, else PERSISTENT_DATA_PATH, else one
    /// under the user's home), every scene builder and Resources prefab, the Java stand-ins.</summary>
    public static void Setup(string persistentDataPath = null)
    {
        Engine.Reset();
        Build.Reset();
        Inspector.Clear();
        if (persistentDataPath != null) Engine.PersistentDataPath = persistentDataPath;
        ReloadStatics();
        SceneBuilders.Register();
        AndroidStandIns.Register();
    }

    /// <summary>A new start is a new process for the game: its static fields go back to their first values, as
    /// Unity's domain reload does (the tests start the game many times in one process).</summary>
    static void ReloadStatics()
    {
        if (firstStatics == null)
        {
            firstStatics = new List<KeyValuePair<FieldInfo, object>>();
            foreach (Type t in typeof(GameController).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
            {
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(t.TypeHandle);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsLiteral && !f.IsInitOnly) firstStatics.Add(new KeyValuePair<FieldInfo, object>(f, f.GetValue(null)));
                }
            }
        }
        foreach (KeyValuePair<FieldInfo, object> field in firstStatics)
        {
            field.Key.SetValue(null, field.Value);
        }
    }

    static List<KeyValuePair<FieldInfo, object>> firstStatics;

    /// <summary>Loads scene 0 and runs its first frame.</summary>
    public static void Start()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
        Engine.Step();
    }

    /// <summary>Runs one typed command and returns what to print. A mistake is answered, never thrown.</summary>
    public static string Execute(string commandLine)
    {
        string[] words = (commandLine ?? string.Empty).Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return string.Empty;
        }
        int reported = Engine.Exceptions.Count;
        string answer = Run(words);
        // What the game's code threw in the frames the command ran (the engine printed it and went on).
        for (int i = reported; i < Engine.Exceptions.Count; i++)
        {
            answer += "\nerror in the game: " + Describe(Engine.Exceptions[i]);
        }
        return answer;
    }

    static string Run(string[] words)
    {
        try
        {
            switch (words[0].ToLowerInvariant())
            {
                case "wait":
                    float seconds;
                    if (words.Length != 2 || !float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) || seconds < 0)
                    {
                        return "usage: wait <seconds>";
                    }
                    Engine.Run(seconds);
                    return "waited " + seconds.ToString(CultureInfo.InvariantCulture) + " s";
                case "tap":
                    Button(InputController.JumpButton, true);
                    Button(InputController.JumpButton, false);
                    return "tapped";
                case "press":
                    Button(InputController.JumpButton, true);
                    return "pressed";
                case "release":
                    Button(InputController.JumpButton, false);
                    return "released";
                case "back":
                    // The game takes one back press each BackDelay (BackButtonController): a person's next press.
                    Button(InputController.BackButton, true);
                    Button(InputController.BackButton, false);
                    Engine.Run(BackDelay);
                    return "back";
                case "key":
                    KeyCode key;
                    if (words.Length != 2 || !Enum.TryParse(words[1], true, out key))
                    {
                        return "usage: key <KeyCode>";
                    }
                    Engine.SetKey(key, true);
                    Engine.Step();
                    Engine.SetKey(key, false);
                    Engine.Step();
                    return "key " + key;
                case "click":
                    // A left click and a finger's tap at screen pixel x, y: pressed in one frame, released in the next.
                    float x, y;
                    if (words.Length != 3 || !float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x) || !float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
                    {
                        return "usage: click <x> <y>";
                    }
                    Engine.SetMousePosition(new Vector3(x, y, 0));
                    Engine.SetMouse(0, true);
                    Engine.SetTouches(new Touch { position = new Vector2(x, y), phase = TouchPhase.Began });
                    Engine.Step();
                    Engine.SetMouse(0, false);
                    Engine.SetTouches(new Touch { position = new Vector2(x, y), phase = TouchPhase.Ended });
                    Engine.Step();
                    Engine.SetTouches();
                    return "clicked " + words[1] + " " + words[2];
                case "wheel":
                    // The mouse wheel turned for one frame ("Mouse ScrollWheel": up > 0, down < 0).
                    float turn;
                    if (words.Length != 2 || !float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out turn))
                    {
                        return "usage: wheel <amount>";
                    }
                    Engine.SetAxis("Mouse ScrollWheel", turn);
                    Engine.Step();
                    Engine.SetAxis("Mouse ScrollWheel", 0f);
                    Engine.Step();
                    return "wheel " + words[1];
                case "call":
                    return Call(words.Skip(1).ToArray());
                case "texts":
                    return Texts();
                case "quit":
                    Quit();
                    return "quit";
                default:
                    return "unknown command: " + words[0] + " (wait, tap, press, release, back, key, click, wheel, call, texts, quit)";
            }
        }
        catch (Exception e)
        {
            return "error: " + Describe(e);
        }
    }

    /// <summary>The end of a run: OnApplicationQuit on every object, PlayerPrefs saved.</summary>
    public static void Quit()
    {
        Engine.Quit();
    }

    static void Button(string name, bool down)
    {
        Engine.SetButton(name, down);
        Engine.Step();
    }

    /// <summary>`call [Object/]Type.Method args`: the public method on the active, enabled component of that type
    /// (on the object of that name, where a screen has several), as a button's click.</summary>
    static string Call(string[] words)
    {
        string objectName = words.Length > 0 && words[0].Contains('/') ? words[0].Substring(0, words[0].LastIndexOf('/')) : null;
        string path = words.Length > 0 ? words[0].Substring(words[0].LastIndexOf('/') + 1) : string.Empty;
        if (path.IndexOf('.') <= 0)
        {
            return "usage: call [<Object>/]<Component>.<Method> [args]";
        }
        string typeName = path.Substring(0, path.LastIndexOf('.'));
        string methodName = path.Substring(typeName.Length + 1);
        string[] args = words.Skip(1).ToArray();

        Type type = FindType(typeName);
        if (type == null)
        {
            return "no component type " + typeName;
        }
        Component target = Object.FindObjectsOfType(type).OfType<Component>()
            .FirstOrDefault(c => c.gameObject.activeInHierarchy && (!(c is Behaviour) || ((Behaviour)c).enabled) && (objectName == null || c.name == objectName));
        if (target == null)
        {
            return (objectName == null ? typeName : objectName + "/" + typeName) + " is not on screen";
        }
        MethodInfo[] methods = type.GetMethods(BindingFlags.Public | BindingFlags.Instance)
            .Where(m => m.Name == methodName && m.GetParameters().Count(p => !p.IsOptional && !IsEventData(p.ParameterType)) <= args.Length && m.GetParameters().Length >= args.Length)
            .ToArray();
        if (methods.Length == 0)
        {
            return typeName + " has no public method " + methodName + " taking " + args.Length + " argument(s)";
        }
        string problem = null;
        foreach (MethodInfo method in methods)
        {
            object[] values;
            if (!Convert(method.GetParameters(), args, out values, out problem))
            {
                continue;
            }
            object result;
            try
            {
                result = method.Invoke(target, values);
            }
            catch (TargetInvocationException e)
            {
                Engine.Step();
                return "error in " + typeName + "." + methodName + ": " + Describe(e.InnerException);
            }
            Engine.Step();
            return method.ReturnType == typeof(void) ? "called " + typeName + "." + methodName : typeName + "." + methodName + " = " + result;
        }
        return problem;
    }

    static bool IsEventData(Type t)
    {
        return typeof(UnityEngine.EventSystems.BaseEventData).IsAssignableFrom(t);
    }

    static bool Convert(ParameterInfo[] parameters, string[] args, out object[] values, out string problem)
    {
        values = new object[parameters.Length];
        problem = null;
        for (int i = 0; i < parameters.Length; i++)
        {
            Type t = parameters[i].ParameterType;
            if (i >= args.Length)
            {
                // A pointer handler's event data (OnPointerDown/Up) is what the EventSystem hands on a press.
                values[i] = IsEventData(t) ? new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current) : parameters[i].DefaultValue;
                continue;
            }
            string a = args[i];
            try
            {
                if (t == typeof(string)) values[i] = a;
                else if (t.IsEnum) values[i] = Enum.Parse(t, a, true);
                else if (t == typeof(bool)) values[i] = bool.Parse(a);
                else if (t == typeof(int)) values[i] = int.Parse(a, CultureInfo.InvariantCulture);
                else if (t == typeof(float)) values[i] = float.Parse(a, CultureInfo.InvariantCulture);
                else if (typeof(Component).IsAssignableFrom(t)) values[i] = Named(t, a);
                else if (t == typeof(GameObject)) values[i] = Named(typeof(Transform), a).gameObject;
                else throw new FormatException("a " + t.Name + " is not typed");
            }
            catch (Exception e)
            {
                problem = "argument " + (i + 1) + " (" + parameters[i].Name + ", " + t.Name + "): " + e.Message;
                return false;
            }
        }
        return true;
    }

    /// <summary>A component argument, e.g. a MenuPanel: the one on the scene object of that name (panels may be hidden).</summary>
    static Component Named(Type t, string name)
    {
        Component c = Build.Made.FirstOrDefault(m => m != null && m.name == name && t.IsInstanceOfType(m));
        if (c == null)
        {
            c = Build.Made.Where(m => m != null && m.name == name).Select(m => m.GetComponent(t)).FirstOrDefault(m => m != null);
        }
        if (c == null)
        {
            GameObject go = GameObject.Find(name);
            c = go != null ? go.GetComponent(t) : null;
        }
        if (c == null)
        {
            throw new ArgumentException("no " + t.Name + " named " + name);
        }
        return c;
    }

    static Type FindType(string name)
    {
        Assembly[] assemblies = { typeof(GameController).Assembly, typeof(Object).Assembly };
        foreach (StringComparison comparison in new[] { StringComparison.Ordinal, StringComparison.OrdinalIgnoreCase })
        {
            foreach (Assembly assembly in assemblies)
            {
                Type t = assembly.GetTypes().FirstOrDefault(x => typeof(Component).IsAssignableFrom(x) && string.Equals(x.Name, name, comparison));
                if (t != null) return t;
            }
        }
        return null;
    }

    /// <summary>The screen: the non-empty texts of the active Text components, one a line, in hierarchy order.</summary>
    static string Texts()
    {
        IEnumerable<Text> texts = Object.FindObjectsOfType<Text>()
            .Where(t => t.gameObject.activeInHierarchy && t.enabled && !string.IsNullOrEmpty(t.text) && t.text.Trim().Length > 0)
            .Select((t, i) => new { t, i })
            .OrderBy(x => x.t, new HierarchyOrder())
            .ThenBy(x => x.i)
            .Select(x => x.t);
        StringBuilder sb = new StringBuilder();
        foreach (Text t in texts)
        {
            if (sb.Length > 0) sb.Append('\n');
            sb.Append(t.text.Replace("\r", string.Empty).Replace("\n", " / "));
        }
        return sb.Length > 0 ? sb.ToString() : "(no texts on screen)";
    }

    class HierarchyOrder : IComparer<Text>
    {
        public int Compare(Text a, Text b)
        {
            List<int> pa = Path(a.transform), pb = Path(b.transform);
            for (int i = 0; i < pa.Count && i < pb.Count; i++)
            {
                if (pa[i] != pb[i]) return pa[i].CompareTo(pb[i]);
            }
            return pa.Count.CompareTo(pb.Count);
        }

        static List<int> Path(Transform t)
        {
            List<int> path = new List<int>();
            for (; t != null; t = t.parent)
            {
                int index = 0;
                if (t.parent != null)
                {
                    foreach (Transform sibling in t.parent)
                    {
                        if (sibling == t) break;
                        index++;
                    }
                }
                path.Insert(0, index);
            }
            return path;
        }
    }

    static string Describe(Exception e)
    {
        if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
        string at = e.StackTrace == null ? string.Empty : e.StackTrace.Split('\n').Select(l => l.Trim()).FirstOrDefault() ?? string.Empty;
        return e.GetType().Name + ": " + e.Message + (at.Length > 0 ? " (" + at + ")" : string.Empty);
    }
}
