// Stands in for Unity's Debug: log lines go to standard output, warnings and errors prefixed.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static bool isDebugBuild { get { return false; } }
        public static void Log(object message) { Console.WriteLine(message ?? "Null"); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + (message ?? "Null")); }
        public static void LogError(object message) { Console.WriteLine("Error: " + (message ?? "Null")); }
        // The exception and the game's frames (the reflection frames of the stand-in's calls left out).
        public static void LogException(Exception exception)
        {
            string[] lines = exception.ToString().Split('\n');
            Console.WriteLine("Exception: " + string.Join("\n", Array.FindAll(lines, l => !l.Contains("System.Reflection.") && !l.Contains("InvokeStub_"))));
        }
    }
}

// Position.cs names UnityEngine.Assertions in a using directive only; a namespace of another assembly needs a type.
namespace UnityEngine.Assertions
{
    public static class Assert { }
}
