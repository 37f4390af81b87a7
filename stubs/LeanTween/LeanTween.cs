// Stand-in for the LeanTween tween library: text alpha tweens with a delay, advanced in the Update of
// the library's own hidden object.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class LTDescr
{
    internal GameObject target;
    internal Text text;
    internal float from, to, time, delay, created, started = -1;

    public LTDescr setDelay(float delay)
    {
        this.delay = delay;
        return this;
    }
}

public class LeanTween : MonoBehaviour
{
    static LeanTween runner;
    internal static readonly List<LTDescr> tweens = new List<LTDescr>();

    /// <summary>Tweens the Text's alpha to the value from the alpha it has when the tween starts.</summary>
    public static LTDescr alphaText(RectTransform rectTransform, float to, float time)
    {
        if (!runner)
        {
            tweens.Clear();
            runner = new GameObject("~LeanTween").AddComponent<LeanTween>();
        }
        LTDescr tween = new LTDescr { target = rectTransform.gameObject, text = rectTransform.GetComponent<Text>(), to = to, time = time, created = Time.time };
        tweens.Add(tween);
        return tween;
    }

    void Update()
    {
        foreach (LTDescr tween in tweens.Where(t => Time.time >= t.created + t.delay).ToList())
        {
            if (tween.started < 0)
            {
                tween.started = Time.time;
                tween.from = tween.text.color.a;
            }
            float done = Mathf.Min(1, (Time.time - tween.started) / tween.time);
            Color color = tween.text.color;
            color.a = tween.from + (tween.to - tween.from) * done;
            tween.text.color = color;
            if (done >= 1)
                tweens.Remove(tween);
        }
    }
}

public static class LeanTweenExt
{
    public static bool LeanIsTweening(this GameObject gameObject)
    {
        return LeanTween.tweens.Any(t => t.target == gameObject);
    }

    public static void LeanCancel(this GameObject gameObject)
    {
        LeanTween.tweens.RemoveAll(t => t.target == gameObject);
    }
}
