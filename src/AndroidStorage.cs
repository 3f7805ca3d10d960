/*
 * Where the save files live (SaveDatabase). Off Android, as on this build, both the internal and
 * the external storage are the application's persistent data folder.
 */
using UnityEngine;

public static class AndroidStorage
{
    public static string GetInternalStoragePath()
    {
        return Application.persistentDataPath;
    }

    public static string GetExternalStoragePath()
    {
        return Application.persistentDataPath;
    }
}
