// Stand-in for NGUI's tweens (UITweener, TweenAlpha, TweenScale, TweenPosition, TweenColor,
// TweenRotation): linear, on unscaled time, over duration from -> to (or back when reversed).
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An enabled tween advances each Update, after waiting delay seconds each time it becomes enabled;
/// playing enables it. Once: reaching either end sets the end value, disables the tween and calls
/// every delegate of onFinished. Loop starts again from the beginning, PingPong turns round; neither
/// of them finishes.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    public enum Style { Once, Loop, PingPong }

    public Style style = Style.Once;
    public float duration = 1f;
    public float delay;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    private float mFactor;
    private float mDir = 1f;
    private float mWait;

    /// <summary>0 = from, 1 = to; setting it samples the target.</summary>
    public float tweenFactor
    {
        get { return mFactor; }
        set
        {
            mFactor = Mathf.Clamp01(value);
            OnUpdate(mFactor);
        }
    }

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
        if (style == Style.Loop && (mFactor > 1f || mFactor < 0f))
        {
            mFactor -= Mathf.Floor(mFactor);
        }
        else if (style == Style.PingPong && (mFactor > 1f || mFactor < 0f))
        {
            mFactor = mFactor > 1f ? 2f - mFactor : -mFactor;
            mDir = -mDir;
        }
        if (style != Style.Once || (mFactor > 0f && mFactor < 1f))
        {
            OnUpdate(mFactor);
            return;
        }
        mFactor = Mathf.Clamp01(mFactor);
        OnUpdate(mFactor);
        enabled = false;
        // A copy: callbacks may remove themselves or add others.
        foreach (EventDelegate d in new List<EventDelegate>(onFinished))
        {
            d.Execute();
        }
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
        tweenFactor = mDir > 0f ? 0f : 1f;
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
    private float mValue = 1f;

    public float value
    {
        get
        {
            UIRect r = GetComponent<UIRect>();
            return r != null ? r.alpha : mValue;
        }
        set
        {
            mValue = value;
            UIRect r = GetComponent<UIRect>();
            if (r != null)
            {
                r.alpha = value;
            }
        }
    }

    protected override void OnUpdate(float factor)
    {
        value = Mathf.Lerp(from, to, factor);
    }
}

/// <summary>Colours the UIWidget on the same object.</summary>
public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;
    private Color mValue = Color.white;

    public Color value
    {
        get
        {
            UIWidget w = GetComponent<UIWidget>();
            return w != null ? w.color : mValue;
        }
        set
        {
            mValue = value;
            UIWidget w = GetComponent<UIWidget>();
            if (w != null)
            {
                w.color = value;
            }
        }
    }

    protected override void OnUpdate(float factor)
    {
        value = Color.Lerp(from, to, factor);
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    public Vector3 value
    {
        get { return transform.localScale; }
        set { transform.localScale = value; }
    }

    protected override void OnUpdate(float factor)
    {
        value = Vector3.Lerp(from, to, factor);
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    public Vector3 value
    {
        get { return transform.localPosition; }
        set { transform.localPosition = value; }
    }

    protected override void OnUpdate(float factor)
    {
        value = Vector3.Lerp(from, to, factor);
    }
}

/// <summary>from and to are Euler angles in degrees.</summary>
public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    public Vector3 value
    {
        get { return transform.localEulerAngles; }
        set { transform.localEulerAngles = value; }
    }

    protected override void OnUpdate(float factor)
    {
        value = Vector3.Lerp(from, to, factor);
    }
}
