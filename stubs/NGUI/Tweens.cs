// Stands in for NGUI in the headless build: UITweener and TweenRotation, TweenScale, TweenAlpha, TweenPosition.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves a value from `from` to `to` over `duration` seconds, advancing by Time.deltaTime on each
/// Update while enabled. Once ends exactly on `to` (or on `from` when played in reverse), disables
/// itself and runs onFinished; Loop starts over; PingPong turns around at each end. Linear; the
/// animationCurve is kept but not applied.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    public enum Style { Once, Loop, PingPong }

    public Style style = Style.Once;
    public float duration = 1f;
    public AnimationCurve animationCurve;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    private float mFactor;
    private float mDirection = 1f;

    public void Play(bool forward)
    {
        mDirection = forward ? 1f : -1f;
        enabled = true;
    }

    public void PlayForward() { Play(true); }

    /// <summary>Back to the start: factor 0 for a forward play.</summary>
    public void ResetToBeginning()
    {
        mFactor = 0f;
        mDirection = 1f;
        OnUpdate(0f, true);
    }

    public void AddOnFinished(EventDelegate.Callback callback)
    {
        onFinished.Add(new EventDelegate(callback));
    }

    protected void Update()
    {
        mFactor += duration > 0f ? mDirection * Time.deltaTime / duration : mDirection;
        if (mFactor >= 0f && mFactor <= 1f)
        {
            OnUpdate(mFactor, false);
            return;
        }
        if (style == Style.Loop)
        {
            mFactor -= Mathf.Floor(mFactor);
            OnUpdate(mFactor, false);
        }
        else if (style == Style.PingPong)
        {
            mFactor = mFactor > 1f ? 2f - mFactor : -mFactor;
            mFactor = Mathf.Clamp01(mFactor);
            mDirection = -mDirection;
            OnUpdate(mFactor, false);
        }
        else
        {
            mFactor = Mathf.Clamp01(mFactor);
            OnUpdate(mFactor, true);
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
    }

    /// <summary>Sets the tweened value for factor f (0 = from, 1 = to); at an end, exactly that end's value.</summary>
    protected abstract void OnUpdate(float f, bool atEnd);
}

public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float f, bool atEnd)
    {
        transform.localEulerAngles = atEnd ? (f >= 1f ? to : from) : Vector3.Lerp(from, to, f);
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void OnUpdate(float f, bool atEnd)
    {
        transform.localScale = atEnd ? (f >= 1f ? to : from) : Vector3.Lerp(from, to, f);
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float f, bool atEnd)
    {
        transform.localPosition = atEnd ? (f >= 1f ? to : from) : Vector3.Lerp(from, to, f);
    }
}

/// <summary>Fades the widget on its object, or else its panel.</summary>
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void OnUpdate(float f, bool atEnd)
    {
        float a = atEnd ? (f >= 1f ? to : from) : Mathf.Lerp(from, to, f);
        UIWidget[] widgets = GetComponents<UIWidget>();
        if (widgets.Length > 0) { widgets[0].alpha = a; return; }
        UIPanel[] panels = GetComponents<UIPanel>();
        if (panels.Length > 0) panels[0].alpha = a;
    }
}
