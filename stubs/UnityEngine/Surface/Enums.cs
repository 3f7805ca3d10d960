// Stands in for Unity's enums (keys, platforms, orientation, formats): plain values, Unity's numbers.
namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Escape = 27, Space = 32, Alpha1 = 49, Alpha2, Alpha3, Alpha4, Alpha5,
        A = 97, C = 99, D = 100, O = 111, P = 112, X = 120, Delete = 127,
        KeypadDivide = 267, KeypadMultiply, KeypadMinus, KeypadPlus,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, PageUp = 280, PageDown,
        F12 = 293, LeftShift = 304, LeftControl = 306
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0, WindowsPlayer = 2, WindowsEditor = 7, LinuxPlayer = 13, WebGLPlayer = 17
    }

    public enum ScreenOrientation { Portrait = 1, PortraitUpsideDown = 2, Landscape = 3, AutoRotation = 5 }

    public enum AudioType { WAV = 20 }

    public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }
}
