/*
 * Wraps text in rich-text color tags. The hex value is given without a leading #.
 */
using UnityEngine;

public class BobUtiliy
{
    public static void DebugColor(string _hex, string _info)
    {
        Debug.Log(string.Format("<color=#{0}>{1}</color>", _hex, _info));
    }

    /// <summary>
    /// A call with only two arguments binds to the logging overload, not this one.
    /// </summary>
    public static string DebugColor(string _hex, string _info, bool isDebug = true)
    {
        return string.Format("<color=#{0}>{1}</color>", _hex, _info);
    }

}
