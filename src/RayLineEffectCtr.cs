/*
 * Draws a beam that runs from StartPoint along this object's local X axis and stops at the first
 * physics hit, capped at RawLineLength. Its width grows over StartLastTime, then holds for
 * RunLastTime, then shrinks over StopLastTime, after which the parent is switched off. Start
 * caches the child transforms and calls Init. Init resets the timers, so the effect can play again
 * once the parent is reactivated. Every Update also scrolls the material texture, moves the effect
 * point and the particle emitter, and stretches each AreaDetectionCtr under the parent to the
 * current beam length.
 */
using UnityEngine;
using Assets.Scripts.Model.Logic;

public class RayLineEffectCtr : MonoBehaviour
{
    public float RawLineLength;
    public float TextureOffsetIntervalX;
    public float TextureOffsetIntervalY;
    public float TextureOffsetIntervalFrame;
    public float StartLastTime;
    public float RunLastTime;
    public float StopLastTime;
    public float RawStartWidth;
    public float RawEndWidth;
    public Material Material;
    /// <summary>
    /// LeftLength and RightLength are measured from the authored layout on the first Update only,
    /// then reused on every later frame.
    /// </summary>
    bool IsFirstSetArea = true;
    float PreFrame;
    float CurOffsetX = 0;
    float CurOffsetY = 0;
    LineRenderer LineRenderer;
    Transform StartPoint;
    Transform EndPoint;
    Transform EffectPoint;
    Transform ParticleEmitter;   
    float CurStartLastTime = 0;
    float CurRunLastTime = 0;
    float CurStopLastTime = 0;
    public bool IsNegativeRealTime;

    void Start()
    {
        LineRenderer = GetComponent<LineRenderer>();
        // A zero width keeps the beam invisible until the start phase grows it.
        LineRenderer.SetWidth(0, 0);
        StartPoint = transform.Find("StartPoint");
        EndPoint = transform.Find("EndPoint");
        EffectPoint = transform.Find("EffectPoint");
        // ParticleEmitter is a sibling found through the parent, not a child of this object.
        ParticleEmitter = transform.parent.Find("ParticleEmitter");
        Init();
    }

    /// <summary>
    /// Resets the phase timers, the scroll state and the width, and reactivates the parent that the
    /// stop phase turns off. The null check covers calls made before Start has cached the
    /// LineRenderer.
    /// </summary>
    public void Init()
    {
        CurStartLastTime = 0;
        CurRunLastTime = 0;
        CurStopLastTime = 0;
        if (LineRenderer != null)
        {
            LineRenderer.SetWidth(0, 0);
        }
        PreFrame = 0;
        CurOffsetX = 0;
        CurOffsetY = 0;
        transform.parent.gameObject.SetActive(true);
    }

    void Update()
    {
        float deltaTime = Time.deltaTime;
        // With IsNegativeRealTime set, the phases advance in unscaled time, so they keep running
        // when the time scale is lowered or zero.
        if (IsNegativeRealTime)
        {
            deltaTime = Time.unscaledDeltaTime;
        }
        CurStartLastTime = CurStartLastTime + deltaTime;      
        // The scroll is counted in frames, not seconds. With TextureOffsetIntervalFrame at 2, the
        // offset steps only when more than 2 frames have passed, which is every third frame.
        float OffetFrame = Time.frameCount - PreFrame;
        if (OffetFrame > TextureOffsetIntervalFrame)
        {
            PreFrame = Time.frameCount;
            CurOffsetX = CurOffsetX + TextureOffsetIntervalX;
            CurOffsetY = CurOffsetY + TextureOffsetIntervalY;
            if (CurOffsetX >= float.MaxValue)
            {
                CurOffsetX = 0;
            }
            if(CurOffsetY >= float.MaxValue)
            {
                CurOffsetY = 0;
            }
            Material.SetTextureOffset("_MainTex", new Vector2(CurOffsetX, CurOffsetY));
        }        
        GameObject camera = LWeather.GetGateCamera();
        RaycastHit raycastHit;        
        // The forward cast shortens the beam to the hit distance. With no hit the beam stays
        // RawLineLength long, even if EndPoint is nearer.
        bool IsHit = RaycastHit(StartPoint.position , EndPoint.position, out raycastHit);
        float distance = RawLineLength;
        Vector3 point = EndPoint.position;
        if (IsHit)
        {
            float Distance = Vector3.Distance(StartPoint.position, raycastHit.point);
            if(Distance < distance)
            {
                distance = Distance;
            }
            point = raycastHit.point;
        }      
        RaycastHit reverseRaycastHit;
        // The reverse cast runs from the far point back to StartPoint. It can report surfaces the
        // forward cast misses, such as the far face of a collider the forward ray started inside,
        // and the nearer of the two distances wins.
        bool IsReverseHit = RaycastHit(point, StartPoint.position, out reverseRaycastHit);
        if (IsReverseHit)
        {            
            float Distance = Vector3.Distance(StartPoint.position, reverseRaycastHit.point);
            if (Distance < distance)
            {
                distance = Distance;
            }
        }
        LineRenderer.SetPosition(1, new Vector3(distance , 0, 0));
        EffectPoint.transform.localPosition = new Vector3(distance, 0, 0);
        // The emitter is stretched to the beam length and centred at half of it, so its particles
        // span the whole beam.
        ParticleEmitter.localScale = new Vector3(distance, 1, 1);
        ParticleEmitter.localPosition = new Vector3(distance * 0.5f, 0, 0);               
		// The width ramps up linearly during the start phase. With StartLastTime 0.5 and
		// RawStartWidth 1, the start width is 0.5 at 0.25 s. During the run phase the width is not
		// touched and keeps the last value set.
		if (CurStartLastTime < StartLastTime)
        {
            LineRenderer.SetWidth((CurStartLastTime * RawStartWidth / StartLastTime),
                (CurStartLastTime * RawEndWidth / StartLastTime));
        }
        else
        {
            CurRunLastTime = CurRunLastTime + deltaTime;
        }
        // With RunLastTime at 0, this is true from the first frame, so the stop timer runs
        // alongside the start phase.
        if (CurRunLastTime >= RunLastTime)
        {
            CurStopLastTime = CurStopLastTime + deltaTime;
        }
        // The width falls linearly to zero over StopLastTime. When the stop time is over, the
        // width is set to 0 and the parent is deactivated, which also stops this Update until Init
        // runs.
        if (CurStopLastTime > 0 && CurStopLastTime < StopLastTime)
        {
            LineRenderer.SetWidth((StopLastTime - CurStopLastTime) * RawStartWidth /StopLastTime ,
                (StopLastTime - CurStopLastTime) * RawEndWidth / StopLastTime);
        }
        else if(CurStopLastTime >= StopLastTime)
        {
            LineRenderer.SetWidth(0, 0);
            transform.parent.gameObject.SetActive(false);
        }

        AreaDetectionCtr[] AreaDetectionCtrs = transform.parent.GetComponentsInChildren<AreaDetectionCtr>();
        for (int i = 0; i < AreaDetectionCtrs.Length; i++)
        {
            Transform AreaDetectionCtr = AreaDetectionCtrs[i].transform;
            Vector3 localPosition = AreaDetectionCtr.transform.localPosition;
            if (IsFirstSetArea)
            {
                // With x 5, scale 10 and RawLineLength 10, both lengths are 0. A later beam
                // distance of 6 then gives scale 6 and x 3.
                AreaDetectionCtrs[i].LeftLength = Mathf.Abs(localPosition.x - AreaDetectionCtr.localScale.x * 0.5f);
                AreaDetectionCtrs[i].RightLength = Mathf.Abs(localPosition.x + AreaDetectionCtr.localScale.x * 0.5f - RawLineLength);
            }
            AreaDetectionCtr.localScale = new Vector3(distance + AreaDetectionCtrs[i].LeftLength + AreaDetectionCtrs[i].RightLength, AreaDetectionCtr.localScale.y, AreaDetectionCtr.localScale.z);
            AreaDetectionCtr.localPosition = new Vector3(distance * 0.5f - AreaDetectionCtrs[i].LeftLength + AreaDetectionCtrs[i].RightLength, AreaDetectionCtr.localPosition.y, AreaDetectionCtr.localPosition.z);
            // The flag is cleared only after the last detector has been measured. If there are no
            // detectors, it stays true.
            if (i == AreaDetectionCtrs.Length - 1)
            {
                IsFirstSetArea = false;
            }
        }
    }

    /// <summary>
    /// Casts from startpos toward endPos, limited to their distance, against a fixed layer mask. It
    /// also draws the segment as a debug line.
    /// </summary>
    private bool RaycastHit(Vector3 startpos ,Vector3 endPos , out RaycastHit raycastHit)
    {
        Vector3 dir = Vector3.Normalize(endPos - startpos);
        float m_Distance = Vector3.Distance(endPos, startpos);
        Ray ray = new Ray();
        ray.origin = startpos;
        ray.direction = dir;
        Debug.DrawLine(startpos, endPos);
        return Physics.Raycast(ray, out raycastHit, m_Distance, 104898561);

    }
}
