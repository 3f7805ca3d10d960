using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class SuperSecret : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    const float longTreshold = 0.4f;

    float downStartedTime;

    List<bool> list;

    List<bool> skip;

    public SuperSecret()
    {
        list = new List<bool>();
        List<bool> pattern = new List<bool>();
        pattern.Add(false);
        pattern.Add(false);
        pattern.Add(false);
        pattern.Add(true);
        pattern.Add(false);
        pattern.Add(true);
        pattern.Add(false);
        pattern.Add(false);
        pattern.Add(false);
        pattern.Add(true);
        pattern.Add(true);
        pattern.Add(false);
        skip = pattern;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        Debug.Log("Down");
        downStartedTime = Time.time;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        Debug.Log("Up " + (Time.time - downStartedTime));
        list.Add((Time.time - downStartedTime > longTreshold));
        Check();
    }

    private void Check()
    {
        if (IsTailing(list, skip))
        {
            // Skip tutorial
            SaveManager.Instance.RegisterTutorialCompleted();

            // Show MainMenu
            Hashtable data = new Hashtable();
            data["initialStart"] = true;
            SceneLoader.LoadLevel((int)Scenes.MainMenu, false, data);
        }
    }

    private bool IsTailing(List<bool> list, List<bool> skip)
    {
        int size = list.Count;
        int sizeOfSkip = skip.Count;
        if (size < sizeOfSkip)
        {
            return false;
        }
        for (int i = 1; i <= skip.Count; i++)
        {
            if (skip[sizeOfSkip - i] != list[size - i])
            {
                return false;
            }
        }
        return true;
    }
}
