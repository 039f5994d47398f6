// Stand-in for NGUI's UITweener: the base of the tweens. While enabled it moves its factor 0..1 over duration
// (after delay) in Update, on the stand-in's time (unscaled when ignoreTimeScale), applies it, and when a Once tween
// ends it disables itself and calls onFinished.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Style
    {
        Once,
        Loop,
        PingPong,
    }

    /// <summary>The tween whose onFinished is running.</summary>
    public static UITweener current;

    public Style style = Style.Once;

    public float delay;

    public float duration = 1f;

    public bool ignoreTimeScale = true;

    public List<EventDelegate> onFinished = new List<EventDelegate>();

    bool mStarted;
    float mDelayLeft;
    float mFactor;
    int mDirection = 1;

    protected void Update()
    {
        float delta = ignoreTimeScale ? RealTime.deltaTime : Time.deltaTime;
        if (!mStarted)
        {
            mStarted = true;
            mDelayLeft = delay;
        }
        if (mDelayLeft > 0f)
        {
            mDelayLeft -= delta;
            if (mDelayLeft > 0f)
            {
                return;
            }
            delta = -mDelayLeft;
            mDelayLeft = 0f;
        }

        mFactor += (duration > 0f ? delta / duration : 1000f) * mDirection;
        if (style == Style.Loop)
        {
            mFactor -= (float)System.Math.Floor(mFactor);
        }
        else if (style == Style.PingPong && (mFactor > 1f || mFactor < 0f))
        {
            mFactor = mFactor > 1f ? 2f - mFactor : -mFactor;
            mFactor = Mathf.Clamp01(mFactor);
            mDirection = -mDirection;
        }

        if (style == Style.Once && (mDirection > 0 ? mFactor >= 1f : mFactor <= 0f))
        {
            mFactor = Mathf.Clamp01(mFactor);
            OnUpdate(mFactor, true);
            enabled = false;
            UITweener previous = current;
            current = this;
            EventDelegate.Execute(onFinished);
            current = previous;
        }
        else
        {
            OnUpdate(mFactor, false);
        }
    }

    /// <summary>Plays forward (or in reverse) from the current factor.</summary>
    public void Play(bool forward = true)
    {
        mDirection = forward ? 1 : -1;
        enabled = true;
    }

    public void PlayForward()
    {
        Play(true);
    }

    /// <summary>Back to the start of the current direction (with the delay again), applied at once.</summary>
    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = mDirection < 0 ? 1f : 0f;
        OnUpdate(mFactor, false);
    }

    /// <summary>Applies the factor (0 = from, 1 = to) to the target.</summary>
    protected abstract void OnUpdate(float factor, bool isFinished);
}
