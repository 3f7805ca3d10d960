using UnityEngine;
using SmartLocalization;

public class ServerInfo : MonoBehaviour {
  
    void Awake () {
      
        if (InteractiveManager.Instance.GetChannelID() == "xiaomi")
        {
            gameObject.SetActive(false);
        }
    }

}
