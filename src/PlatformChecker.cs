public class PlatformChecker
{
    //---------------------------------------------
    // Variables
    //---------------------------------------------
    static private PlatformTypes? platformType;

    public PlatformChecker()
    {
    }

    //---------------------------------------------
    // Propiedades
    //---------------------------------------------
    static public PlatformTypes? PlatformType
    {
        get
        {
            if (platformType == null)
            {
    #if UNITY_EDITOR || UNITY_STANDALONE
                platformType = PlatformTypes.EDITOR;

    #elif UNITY_IPHONE
                platformType = PlatformTypes.IOS ;

    #elif UNITY_ANDROID

        #if ANDROID_TV
                platformType = PlatformTypes.ANDROID_TV;
        #else
                platformType = PlatformTypes.ANDROID;
        #endif

    #endif

            }
            return platformType;
        }
    }

    //---------------------------------------------------------------------
    // Métodos estáticos
    //---------------------------------------------------------------------

    static public bool ValidPlatform(PlatformTypes platform)
    {
        if (PlatformType == platform)
        {
            return true;
        }

        return false;
    }
}
