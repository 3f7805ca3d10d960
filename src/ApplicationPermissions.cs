/*
 * Maps each PermissionType to its Android permission string once, in the static constructor, and
 * forwards checks and requests to AndroidPermissions.
 */
using System.Collections.Generic;
using UnityEngine;

public class ApplicationPermissions
{
    private static Dictionary<PermissionType, string> androidPermissions;


    static ApplicationPermissions()
    {
        androidPermissions = new Dictionary<PermissionType, string>();

        androidPermissions.Add(PermissionType.RECORD_AUDIO, "android.permission.RECORD_AUDIO");
    }

    public static bool CheckPermission(PermissionType permission)
    {
        // Only RECORD_AUDIO is mapped, so any other PermissionType makes the indexer throw
        // KeyNotFoundException here and in RequestPermissions.
        return AndroidPermissions.CheckPermission(androidPermissions[permission]);
    }

    public static void RequestPermissions(PermissionType permission)
    {
        AndroidPermissions.RequestPermissions(androidPermissions[permission]);
    }
}
