// Stand-in for NGUI's tweens: playing one sets its end value at once, then runs onFinished.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    bool forward;

    public void PlayForward() => Play(true);
    public void PlayReverse() => Play(false);
    public void Toggle() => Play(!forward);

    void Play(bool f)
    {
        forward = f;
        Apply(f);
        EventDelegate.Execute(onFinished);
    }

    protected abstract void Apply(bool f);
}

public class TweenAlpha : UITweener
{
    public float from, to = 1;

    protected override void Apply(bool f)
    {
        UIWidget w = GetComponent<UIWidget>();
        if (w != null)
        {
            w.alpha = f ? to : from;
        }
    }
}

public class TweenScale : UITweener
{
    public Vector3 from, to;

    protected override void Apply(bool f) => transform.localScale = f ? to : from;
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;

    protected override void Apply(bool f) => transform.localPosition = f ? to : from;
}
