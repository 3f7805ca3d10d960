/*
 * Decides whether a feature marked for a platform is enabled on the current device, logging the
 * outcome either way.
 */
using UnityEngine;

public static class EnabledPlatformType
{
	public static bool ValidPlatform (this EnabledPlatformTypes platform)
	{
		EnabledPlatformTypes? activePlatform = (EnabledPlatformTypes)PlatformChecker.PlatformType.Value; 
		// True when the enum value, cast to RuntimePlatform, matches the running platform and the
		// active platform isn't ANDROID_TV; also true when ALL is requested or the active platform
		// equals the request.
		if ((Application.platform == (RuntimePlatform)platform && activePlatform != EnabledPlatformTypes.ANDROID_TV) || (platform == EnabledPlatformTypes.ALL || activePlatform == platform))
		{
			Logger.Log("EnabledPlatformType: TRUE, Plaform: " + platform + ", activePlatform: " + activePlatform + ", Application.platform: " + Application.platform);
			return true;
		}
		// WINDOWS also counts as enabled inside the Mac or Windows editor.
		if (platform == EnabledPlatformTypes.WINDOWS && (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor))
		{
			Logger.Log("EnabledPlatformType: TRUE, Plaform: " + platform + ", activePlatform: " + activePlatform + ", Application.platform: " + Application.platform);
			return true;
		}
		Logger.Log("EnabledPlatformType: False, Plaform: " + platform + ", activePlatform: " + activePlatform + ", Application.platform: " + Application.platform);
		return false;
	}
}
