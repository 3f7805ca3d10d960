/*
 * One layer of menu panels: the screens, or the popups above them. It opens a panel (a copy under
 * this layer when the panel passed lives elsewhere, e.g. a prefab), keeps the ones below for going
 * back, and closes them. Screens: one is shown, the one it covered is hidden and kept. Popups
 * (InitPopupLayer): they stack, the one below stays open. Panels that are not open are inactive.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PanelManager : MonoBehaviour
{
    public GameObject ImShow;

    public Action<MenuPanel> panelOpened = (a) => { };
    public Action<MenuPanel> panelWillClose = (a) => { };

    MenuSystem menuSystem;
    bool isPopupLayer;
    MenuPanel current;
    Hashtable currentData;
    readonly List<MenuPanel> below = new List<MenuPanel>();
    readonly List<Hashtable> belowData = new List<Hashtable>();
    readonly List<MenuPanel> copies = new List<MenuPanel>();

    public MenuPanel CurrentlyOpen
    {
        get { return current; }
    }

    public void Init(MenuSystem menuSystem)
    {
        this.menuSystem = menuSystem;
    }

    public void InitPopupLayer()
    {
        isPopupLayer = true;
    }

    void Start()
    {
        // The panel the scene leaves active under this layer (the game's in-game panel) is open from the start.
        for (int i = 0; current == null && i < transform.childCount; i++)
        {
            MenuPanel panel = transform.GetChild(i).GetComponent<MenuPanel>();
            if (panel != null && panel.gameObject.activeSelf)
            {
                OpenPanel(panel);
            }
        }
    }

    public void OpenPanel(MenuPanel panel, Hashtable data = null)
    {
        if (!IsInLayer(panel))
        {
            panel = Instantiate(panel);
            panel.transform.SetParent(transform);
            panel.transform.localPosition = Vector3.zero;
            panel.transform.localScale = Vector3.one;
            copies.Add(panel);
        }

        if (current == panel)
        {
            WillClose(current);
        }
        else if (current != null)
        {
            if (!isPopupLayer)
            {
                WillClose(current);
                current.gameObject.SetActive(false);
            }
            below.Add(current);
            belowData.Add(currentData);
        }

        Show(panel, data);
    }

    public void CloseCurrent()
    {
        if (current == null)
        {
            return;
        }
        WillClose(current);
        Remove(current);
        current = null;
        currentData = null;

        if (isPopupLayer && below.Count > 0)
        {
            // The popup below was never closed: it is the top one again.
            current = below[below.Count - 1];
            currentData = belowData[belowData.Count - 1];
            below.RemoveAt(below.Count - 1);
            belowData.RemoveAt(belowData.Count - 1);
        }
    }

    public void OpenPreviousPanel()
    {
        if (isPopupLayer || below.Count == 0)
        {
            CloseCurrent();
            return;
        }
        if (current != null)
        {
            WillClose(current);
            Remove(current);
        }
        MenuPanel previous = below[below.Count - 1];
        Hashtable data = belowData[belowData.Count - 1];
        below.RemoveAt(below.Count - 1);
        belowData.RemoveAt(belowData.Count - 1);
        Show(previous, data);
    }

    void Show(MenuPanel panel, Hashtable data)
    {
        current = panel;
        currentData = data;
        panel.gameObject.SetActive(true);
        panel.MenuSystem = menuSystem;
        panel.OnOpened(data);

        // OnOpened may have opened another panel over this one already.
        if (current == panel)
        {
            panelOpened(panel);
        }
    }

    void WillClose(MenuPanel panel)
    {
        panelWillClose(panel);
        panel.OnWillClose();
    }

    void Remove(MenuPanel panel)
    {
        if (copies.Remove(panel))
        {
            Destroy(panel.gameObject);
        }
        else
        {
            panel.gameObject.SetActive(false);
        }
    }

    bool IsInLayer(MenuPanel panel)
    {
        for (Transform t = panel.transform; t != null; t = t.parent)
        {
            if (t == transform)
            {
                return true;
            }
        }
        return false;
    }
}
