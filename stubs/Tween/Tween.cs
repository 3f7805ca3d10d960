/*
 * Stands in for the tween library's GameObject.ScaleTo extension and its EaseType (sharebuttonscript):
 * a ScaleTween component added to the object eases its localScale to the target over the given time
 * after the given delay, then removes itself.
 */
using UnityEngine;

public enum EaseType
{
    easeInBack,
}

public static class TweenExtensions
{
    public static void ScaleTo(this GameObject target, Vector3 scale, float time, float delay, EaseType ease)
    {
        ScaleTween tween = target.AddComponent<ScaleTween>();
        tween.to = scale;
        tween.time = time;
        tween.delay = delay;
    }
}

public class ScaleTween : MonoBehaviour
{
    public Vector3 to;
    public float time;
    public float delay;

    private Vector3 from;
    private float elapsed = -1f;

    void Update()
    {
        if (delay > 0f)
        {
            delay -= Time.deltaTime;
            return;
        }
        if (elapsed < 0f)
        {
            from = transform.localScale;
            elapsed = 0f;
        }
        elapsed += Time.deltaTime;
        float t = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
        transform.localScale = from + (to - from) * Ease(t);
        if (t >= 1f)
        {
            Destroy(this);
        }
    }

    private float Ease(float t)
    {
        // easeInBack, the one EaseType.
        const float s = 1.70158f;
        return t * t * ((s + 1f) * t - s);
    }
}
