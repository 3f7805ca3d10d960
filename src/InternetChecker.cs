/*
 * Checks internet access by resolving a host name through DNS and passing the outcome to a
 * caller's callback before IsConnected returns. The host comes from the INTERNET_CHECK_HOST
 * environment variable, or "example.com" when it is unset. The lookup blocks the calling thread.
 * Instance returns the component set in Awake, or finds one in the scene if Awake has not run yet.
 */
using System;
using UnityEngine;
using System.Net;


public class InternetChecker : MonoBehaviour {

    static InternetChecker instance;
    public static InternetChecker Instance {
        get {
            if (instance == null)
                instance = GameObject.FindObjectOfType<InternetChecker>();
            return instance;
        }
    }

    void Awake() {
        instance = this;
    }

    public void IsConnected(Action<bool> result) {
        connectionResult = result;
        IPAddress[] addresslist = null;
        try {
            // A thrown lookup reports false here, leaving addresslist null; execution then falls
            // through to the second block.
            addresslist = Dns.GetHostAddresses(Environment.GetEnvironmentVariable("INTERNET_CHECK_HOST") ?? "example.com");
        } catch (Exception e) {
            connectionResult(false);
            // Replacing the stored callback with a no-op after each report means the fall-through
            // branch's false call reaches nobody, so a failed lookup is not reported twice.
            connectionResult = (a) => {};
            Logger.LogException(e);
        }
        try {
            // Success needs at least one resolved address; an empty array counts as disconnected.
            if (addresslist != null && addresslist.Length > 0) {
                connectionResult(true);
                connectionResult = (a) => {};
            }
            else {
                connectionResult(false);
                connectionResult = (a) => {};
            }
        } catch (Exception e) {
            connectionResult(false);
            connectionResult = (a) => {};
            Logger.LogException(e);
        }
    }

    Action<bool> connectionResult = (a) => {};
}
