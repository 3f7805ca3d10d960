/*
 * Declares an iOS permissions class that has no members.
 */
using UnityEngine;

public class IosPermissions
{
    
}
