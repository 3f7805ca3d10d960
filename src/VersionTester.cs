/*
 * Delivers, through a callback, the app version recorded at purchase time, using one VersionTester
 * component kept alive across scenes. GetPurchaseTimeApplicationVersion finds or creates that
 * component and asks it for the version. If the version is null or no callback is given, it falls
 * back to a receipt refresh. Every path yields an empty string.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using System;

public class VersionTester : MonoBehaviour
{
	const string defaultVersion = "";

	/// <summary>
	/// Pending callback; each handler calls it once and then clears it, so it fires at most once
	/// per request.
	/// </summary>
	Action<string> result;

	#region Native Interface
	
	[DllImport ("__Internal")]
	private static extern string _getOriginalAppVersion();
	
	[DllImport ("__Internal")]
	private static extern string _refreshReceipt();

	#endregion

    static VersionTester versionTesterInstance = null;
	
	public static void GetPurchaseTimeApplicationVersion(Action<string> result)
	{
		FindVersionTesterObject();

		string version = versionTesterInstance.GetOriginalApplicationVersionInstance();

		// GetOriginalApplicationVersionInstance returns string.Empty, never null, so a non-null
		// callback always gets it here. A null callback goes to RefreshReceiptInstance, which then
		// does nothing.
		if (version != null && result != null)
		{
			result(version);
		}
		else
		{
            versionTesterInstance.RefreshReceiptInstance(result);
		}
	}

	string GetOriginalApplicationVersionInstance()
	{
		string version = string.Empty;

		return version;
	}

	void RefreshReceiptInstance(Action<string> result)
	{
		this.result = result;

		// for now, return an empty version always
		if (this.result != null)
		{
			this.result(string.Empty);
			this.result = null;
		}
	}
	
	void OnRefreshReceiptSuccess(string message)
	{
		Debug.Log("Unity: OnRefreshReceiptSuccess: "+message);

		if (result != null)
		{
			result(GetOriginalApplicationVersionInstance());
			result = null;
		}
	}
	
	void OnRefreshReceiptFailed(string message)
	{
		Debug.Log("Unity: OnRefreshReceiptFailed: "+message);

		if (result != null)
		{
			result(string.Empty);
			result = null;
		}
	}

    /// <summary>
    /// Reuses a VersionTester already in the scene; otherwise it creates one that survives scene
    /// loads.
    /// </summary>
    static void FindVersionTesterObject ()
    {
        if (versionTesterInstance == null)
        {
            versionTesterInstance = FindObjectOfType<VersionTester>();

            if (versionTesterInstance == null)
            {
                GameObject go = new GameObject ("Version Tester");
                versionTesterInstance = go.AddComponent<VersionTester>();

                DontDestroyOnLoad(versionTesterInstance.gameObject);
            }
        }
    }
}
