// Stand-in for NGUI's TweenTransform: tweens position, rotation and scale from one transform to another
// (from the object's own starting values when from is not set).
using UnityEngine;

public class TweenTransform : UITweener
{
    public Transform from;

    public Transform to;

    bool mHasStart;
    Vector3 mPos;
    Vector3 mRot;
    Vector3 mScale;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        if (to == null)
        {
            return;
        }
        if (!mHasStart)
        {
            mHasStart = true;
            mPos = transform.position;
            mRot = transform.eulerAngles;
            mScale = transform.localScale;
        }
        Vector3 pos = from != null ? from.position : mPos;
        Vector3 rot = from != null ? from.eulerAngles : mRot;
        Vector3 scale = from != null ? from.localScale : mScale;
        transform.position = Vector3.Lerp(pos, to.position, factor);
        transform.rotation = Quaternion.Euler(Vector3.Lerp(rot, to.eulerAngles, factor));
        transform.localScale = Vector3.Lerp(scale, to.localScale, factor);
    }
}
