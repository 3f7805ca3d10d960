/*
 * Base class for menu screens, driven by a MenuSystem assigned from outside. Its button helpers
 * forward to that system's screen layer or popup layer. OnOpened raises a static sound event with
 * the panel's button animation settings, and OnWillClose raises a static close event. Both events
 * start as empty lambdas, so raising them with no subscriber does nothing.
 */
using System;
using System.Collections;
using UnityEngine;

public class MenuPanel : MonoBehaviour
{
    public GameObject[] initiallySelected;

    public int buttonAnimatonNumber = 3;

    public float buttonAnimatonDelay = 0.25f;

    public bool buttonAnimationFirst = true;

    /// <summary>
    /// Static, so it is shared by every panel. The empty default lets it be called without a null
    /// check.
    /// </summary>
    public static Action<int,float,bool> OnOpenedEventForSound = (int a, float b, bool c) => { };

    public static Action OnClosedEvent = () => { };

    Animator animator;

    protected MenuSystem menuSystem;

    /// <summary>
    /// Returns the first listed object that is active in the hierarchy, or null when none is, or
    /// when the array is null or empty.
    /// </summary>
    public GameObject InitiallySelected
    {
        get
        {
            if (initiallySelected == null || initiallySelected.Length == 0)
            {
                return null; 
            }
            for(int i = 0; i < initiallySelected.Length; i++)
            {
                if (initiallySelected[i].activeInHierarchy)
                {
                    return initiallySelected[i];
                }
            }
            return null;
        }
    }

    /// <summary>
    /// The first Animator in the children is found on first access and cached after that.
    /// </summary>
    public Animator Animator
    {
        get 
        {
            if (animator == null)
            {
                animator = GetComponentInChildren<Animator>();
            }
            return animator; 
        }
    }

    /// <summary>
    /// Must be assigned before any Button method runs, because they all go through it.
    /// </summary>
    public MenuSystem MenuSystem
    {
        get { return menuSystem; }
        set { menuSystem = value; }
    }

    public void ButtonOpenScreen(MenuPanel panel)
    {
        menuSystem.guiLayer.OpenPanel(panel, null);
    }

    public void ButtonCloseCurrentScreen()
    {
        menuSystem.guiLayer.CloseCurrent();
    }

    public void ButtonOpenPopup(MenuPanel panel)
    {
        menuSystem.popupLayer.OpenPanel(panel, null);
    }

    public void ButtonCloseCurrentPopup()
    {
        menuSystem.popupLayer.CloseCurrent();
    }

    public void ButtonBackToPreviousScreen()
    {
        menuSystem.guiLayer.OpenPreviousPanel();
    }

    public virtual void OnOpened(Hashtable data)
    {
        OnOpenedEventForSound(buttonAnimatonNumber, buttonAnimatonDelay, buttonAnimationFirst);
    }

    public virtual void OnWillClose()
    {
        OnClosedEvent();
    }
}
