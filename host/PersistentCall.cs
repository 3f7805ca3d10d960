// What a Unity scene or prefab keeps in a button's click list: a method, by name, of the panel the button is on
// (with a panel as its argument, if set). It is wired on Awake, so a popup's copy calls its own copy.
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public class PersistentCall : MonoBehaviour
{
    public string method;
    public MenuPanel argument;

    void Awake()
    {
        GetComponent<Button>().onClick.AddListener(Click);
    }

    void Click()
    {
        MenuPanel panel = GetComponentInParent<MenuPanel>();
        object[] args = argument != null ? new object[] { argument } : new object[0];
        MethodInfo m = panel.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance, null,
            argument != null ? new[] { typeof(MenuPanel) } : new System.Type[0], null);
        m.Invoke(panel, args);
    }
}
