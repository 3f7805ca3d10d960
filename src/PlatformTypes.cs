public enum PlatformTypes
{
    EDITOR = 0,
    IOS = 8,
    ANDROID = 11,

    ANDROID_TV = -100,

    // The same platforms under the other spellings the files use.
    Android = ANDROID,
    iOS = IOS,
    Rokutv = ANDROID_TV,
    AmazonTV = ANDROID_TV,

    // Other builds' platforms, which PlatformChecker never returns here: RuntimePlatform's number
    // where Unity has one, else a number of their own.
    MacOSX = 1,
    StandaloneWindows = 2,
    WebGL = 17,
    WindowsStore = 18,
    AppleTV = 31,
    AndroidNative = 101,
    AMAZON = 102,
    Desktop = 103,
    iOS_Google = 104,
    iOS_Apple = 105,
    iOSAmazon = 106,
    EditorMobile = 107,
    EditorStandAlone = 108,
}
