public enum PlatformTypes
{
    EDITOR = 0,
    IOS = 8,
    ANDROID = 11,

    ANDROID_TV = -100,
}
