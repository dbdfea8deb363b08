// Stand-in for NGUI's tweens (UITweener, TweenAlpha, TweenScale, TweenPosition, TweenColor,
// TweenRotation): linear, on unscaled time, over duration from -> to (or back when reversed).
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An enabled tween advances each Update, after waiting delay seconds each time it becomes enabled;
/// playing enables it. Reaching either end sets the end value, disables the tween and calls every
/// delegate of onFinished.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public float delay;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    private float mFactor;
    private float mDir = 1f;
    private float mWait;

    protected abstract void OnUpdate(float factor);

    protected void OnEnable()
    {
        mWait = delay;
    }

    protected void Update()
    {
        if (mWait > 1e-4f)
        {
            mWait -= Time.unscaledDeltaTime;
            return;
        }
        mFactor += (duration > 0f ? Time.unscaledDeltaTime / duration : 1f) * mDir;
        if (mFactor > 0f && mFactor < 1f)
        {
            OnUpdate(mFactor);
            return;
        }
        mFactor = Mathf.Clamp01(mFactor);
        OnUpdate(mFactor);
        enabled = false;
        EventDelegate.Execute(onFinished);
    }

    public void Play(bool forward)
    {
        mDir = forward ? 1f : -1f;
        enabled = true;
    }

    public void PlayForward()
    {
        Play(true);
    }

    public void PlayReverse()
    {
        Play(false);
    }

    /// <summary>Turns round: back towards from unless it is at from or already going back.</summary>
    public void Toggle()
    {
        Play(mDir < 0f || mFactor <= 0f);
    }

    /// <summary>Back to the start of the current direction (from when forward), target set.</summary>
    public void ResetToBeginning()
    {
        mFactor = mDir > 0f ? 0f : 1f;
        OnUpdate(mFactor);
    }

    public void AddOnFinished(EventDelegate.Callback callback)
    {
        EventDelegate.Add(onFinished, callback);
    }
}

/// <summary>Fades the UIWidget or UIPanel on the same object.</summary>
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void OnUpdate(float factor)
    {
        UIRect r = GetComponent<UIRect>();
        if (r != null)
        {
            r.alpha = Mathf.Lerp(from, to, factor);
        }
    }
}

/// <summary>Colours the UIWidget on the same object.</summary>
public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    protected override void OnUpdate(float factor)
    {
        UIWidget w = GetComponent<UIWidget>();
        if (w != null)
        {
            w.color = Color.Lerp(from, to, factor);
        }
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void OnUpdate(float factor)
    {
        transform.localScale = Vector3.Lerp(from, to, factor);
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor)
    {
        transform.localPosition = Vector3.Lerp(from, to, factor);
    }
}

/// <summary>from and to are Euler angles in degrees.</summary>
public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor)
    {
        transform.localEulerAngles = Vector3.Lerp(from, to, factor);
    }
}
