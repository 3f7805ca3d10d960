/*
 * The game's log: prints through UnityEngine.Debug. It lives in Tools so that the plain name
 * Logger (through the global using below) and VoicemakerController's alias Tools.Logger are one class.
 */
global using Tools;
using System;
using UnityEngine;

namespace Tools
{
    public static class Logger
    {
        public static void Log(string message)
        {
            Debug.Log(message);
        }

        public static void LogWarning(string message)
        {
            Debug.LogWarning(message);
        }

        public static void LogError(string message)
        {
            Debug.LogError(message);
        }

        public static void LogError(Exception exception)
        {
            Debug.LogError(exception.ToString());
        }

        public static void LogException(Exception exception)
        {
            Debug.LogException(exception);
        }
    }
}
