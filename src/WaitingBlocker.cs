/*
 * Blocks the screen while the game waits for an answer (a purchase, a connection check). Showing
 * it twice and hiding it once hides it: it is on or off, not counted.
 */
using System;
using UnityEngine;

public class WaitingBlocker : MonoBehaviour
{
    public GameObject blocker;

    public Action onWaitingBlockerShow = () => { };
    public Action onWaitingBlockerHide = () => { };

    bool isWaiting;

    static WaitingBlocker instance;

    public static WaitingBlocker Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<WaitingBlocker>();
            }
            return instance;
        }
    }

    public bool IsWaiting
    {
        get { return isWaiting; }
    }

    void Awake()
    {
        instance = this;
    }

    public void ShowWaitingBlocker()
    {
        if (isWaiting)
        {
            return;
        }
        isWaiting = true;
        blocker.SetActive(true);
        onWaitingBlockerShow();
    }

    public void HideWaitingBlocker()
    {
        if (!isWaiting)
        {
            return;
        }
        isWaiting = false;
        blocker.SetActive(false);
        onWaitingBlockerHide();
    }
}
