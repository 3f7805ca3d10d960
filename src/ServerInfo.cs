/*
 * Hides its own GameObject on Awake when the channel ID matches one literal.
 */
using UnityEngine;
using SmartLocalization;

public class ServerInfo : MonoBehaviour {
  
    void Awake () {
      
        if (Plugin_Miririo.Instance.GetChannelID() == "xiaomi")
        {
            gameObject.SetActive(false);
        }
    }

}
