// Stand-in for NGUI's RealTime: the frame's delta that ignores the time scale.
using UnityEngine;

public static class RealTime
{
    /// <summary>The last frame's unscaled delta (the stand-in's Time.unscaledDeltaTime).</summary>
    public static float deltaTime
    {
        get { return Time.unscaledDeltaTime; }
    }
}
