/*
 * Keeps two switches, debug and log, each stored as a text resource that holds "1" for on; any
 * other text, or a missing resource, reads as off. Reading IsDebug or IsLog reads the file a set
 * wrote, else loads the resource through Resources.Load, and refreshes the cached active or
 * activeLog field. Setting either one creates the file's folder if needed and
 * writes "1" or "0" into the matching file and updates the cache. The static constructor reads
 * both switches once, so the fields hold values on first access.
 */
using System.IO;
using UnityEngine;
 
 /// <summary>
/// This class creates "debugMode.txt" under '<Project folder>/Asset/Resources'
/// It holds debug mode boolean value in text format.
/// You can get and set as regular boolean attribute
///
/// You can set value in any time since this is static.
///  
/// e.g.
/// 	if ( ALLETOR.DebugMode.IsDebug )
///   	{
///     		Debug.Log ( "Debug MODE" );
///   	}
/// </summary>
namespace ALLETOR
{
    public static class DebugMode
    {
        public static bool active = false;
public static bool activeLog = false;
        /// <summary>
        /// Joins Application.dataPath with "/../Assets/Resources", which lands in the project's
        /// Resources folder when dataPath is the project's Assets folder.
        /// </summary>
        private static string debugPath = Application.dataPath + "/../Assets/Resources/debugMode.txt";
private static string logPath = Application.dataPath + "/../Assets/Resources/logMode.txt";       

        static DebugMode()
        {
            Awake();
        }

        private static void debugFileInit()
        {
        }
private static void logFileInit()
            {
            }
        
public static void Awake()
        {
            active = IsDebug;
            activeLog = IsLog;
        }

        public static bool IsDebug
        {
            get
            {
                debugFileInit();
                TextAsset asset = (TextAsset)Resources.Load("debugMode");
                if (asset != null || File.Exists(debugPath))
                {
                    // The file a set wrote comes before the loaded resource, which keeps its old text.
                    string content = File.Exists(debugPath) ? File.ReadAllText(debugPath) : asset.text;
                    // The comparison is exact, so "1" followed by a line break reads as false.
                    active = content == "1" ? true : false;
                    
                    return active;
                }
                active = false;
                return active;
            }
            set
            {
                debugFileInit();
                
                Directory.CreateDirectory(Path.GetDirectoryName(debugPath));
                File.WriteAllText(debugPath, (value == true ) ? "1" : "0");
                active = value;
            }
        }
        
        public static bool IsLog
        {
            get
            {
                logFileInit();                
                TextAsset asset = (TextAsset)Resources.Load("logMode");
                if (asset != null || File.Exists(logPath))
                {
                    // The file a set wrote comes before the loaded resource, which keeps its old text.
                    string content = File.Exists(logPath) ? File.ReadAllText(logPath) : asset.text;
                    // The same exact match as the debug switch: only the text "1" turns logging
                    // on.
                    activeLog = content == "1" ? true : false;
                    
                    return activeLog;
                }
                activeLog = false;
                return activeLog;
            }
            set
            {
                debugFileInit();
                
                Directory.CreateDirectory(Path.GetDirectoryName(logPath));
                File.WriteAllText(logPath, (value == true ) ? "1" : "0");
                activeLog = value;
            }
        }
    }
}
