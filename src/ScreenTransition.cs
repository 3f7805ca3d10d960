/*
 * The cover laid over the whole screen while scenes change. Cover fades it in over transitionTime
 * (callers wait that long, then load), UnCover fades it out, PrepareForUncover puts it in place at
 * once so that a later UnCover reveals the new scene. The number picks the cover: 0 the usual one,
 * 1 the one of the game's first start.
 */
using System.Collections;
using UnityEngine;

public class ScreenTransition : MonoBehaviour
{
    public float transitionTime = 0.5f;
    public CanvasGroup[] covers;

    static ScreenTransition instance;

    public static ScreenTransition Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<ScreenTransition>();
            }
            return instance;
        }
    }

    void Awake()
    {
        instance = this;
    }

    public void Cover(int type)
    {
        StopAllCoroutines();
        StartCoroutine(Fade(covers[type], 1f));
    }

    public void UnCover(int type)
    {
        StopAllCoroutines();
        StartCoroutine(Fade(covers[type], 0f));
    }

    public void PrepareForUncover(int type)
    {
        StopAllCoroutines();
        covers[type].gameObject.SetActive(true);
        covers[type].alpha = 1f;
    }

    IEnumerator Fade(CanvasGroup cover, float to)
    {
        cover.gameObject.SetActive(true);
        float from = cover.alpha;
        float startTime = Time.unscaledTime;
        while (Time.unscaledTime < startTime + transitionTime)
        {
            cover.alpha = Mathf.Lerp(from, to, (Time.unscaledTime - startTime) / transitionTime);
            yield return null;
        }
        cover.alpha = to;
        cover.gameObject.SetActive(to > 0f);
    }
}
