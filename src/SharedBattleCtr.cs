/*
 * Persistent battle controller that owns the temporary game-speed change and the radial blur
 * pulse. It also exposes the shared object through which other code reaches this component and the
 * EffectMgr beside it. Awake publishes the object. Each unpaused frame, Update re-applies the
 * stored time scale, scales the fixed step, and counts the speed change down in real seconds,
 * restoring everything when it ends. It then advances the blur phase machine and pushes its values
 * to the gate camera's blur component.
 */
using Assets.Scripts.Model.DAL;
using Assets.Scripts.Model.Logic;
using Lemon;
using UnityEngine;
using System.Collections;
using Assets.Scripts.Model.Entity;
using System;
using System.Linq;
using Assets.Scripts.Model;

public class SharedBattleCtr : MonoBehaviour
{

    /// <summary>
    /// Real seconds of settling time after the fixed step changes. It starts as the gap between the
    /// base and scaled fixed step and counts down to 0.
    /// </summary>
    public static float FixWaitTime = 0;
    private float CurTimeScale = 1;
    private float CurTimeChangeLastTime = 0;
    private bool IsCurTimeScaleExclusive = false;

    /// <summary>
    /// Base fixed timestep, captured once from Time.fixedDeltaTime the first time a time-scale
    /// period is seen. 0 means not yet captured.
    /// </summary>
    private float OldFixTime = 0;

    private float m_CurRadialBlurLastTime = 0;
    private float m_RadialBlurChangeTime = 0.1f;
    /// <summary>
    /// 0 idle, 1 ramping up, 2 holding, 3 ramping down.
    /// </summary>
    private int m_RadialBlurChangePhase = 0;
    private float m_RadialBlurMaxStrench = 1;
    private float m_CurRadialBlurStrench;
    private float m_CurRadialBlurSpread = 1.5f;
    private Vector2 m_CenterOffset = Vector2.zero;

    private static GameObject SharedSingleton;

    private ArrayList m_IgloreTimeScaleAnimators = new ArrayList();

    void Awake()
    {
        SharedSingleton = gameObject;
    }

    // Use this for initialization
    void Start()
    {
        DontDestroyOnLoad(gameObject);
    }

    // Update is called once per frame
    void Update()
    {
       // Both keys must go down in the same frame to toggle the command line.
       if (Input.GetKeyDown(KeyCode.F1) && Input.GetKeyDown(KeyCode.RightAlt) && !LGame.InDrama && !LGame.InStory && !LGame.IsStop)
        {
            CommandLineCtr.Togge();
        }
        if (CommandLineCtr._CommandLineCtr != null)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                CommandLineCtr.Togge();
            }
        }


       if (LGame.IsStop)
       {
           return;
       }

        // Re-applied every frame, so any other write to Time.timeScale lasts at most until the
        // next Update.
        Cursor.visible = false;
        Time.timeScale = CurTimeScale;

        if (CharCtr.GetInTimeScale())
        {
            if (OldFixTime == 0)
            {
                OldFixTime = Time.fixedDeltaTime;
            }
            // Keeps physics steps in proportion to the slowed clock. For example, a base of 0.02
            // at scale 0.25 gives 0.005.
            Time.fixedDeltaTime = OldFixTime * CurTimeScale;
        }
       
        CurTimeChangeLastTime -= Time.unscaledDeltaTime;
        CurTimeChangeLastTime = Mathf.Max(CurTimeChangeLastTime, -1);

        // Once the countdown ends, this reset runs every frame. It puts the scale, the fixed step
        // and the registered animators back to normal.
        if (CurTimeChangeLastTime <= 0)
        {
            IsCurTimeScaleExclusive = false;
            CurTimeScale = 1;
            if (OldFixTime >0)
            {
                Time.fixedDeltaTime = OldFixTime;
            }

            for (int i = 0; i < m_IgloreTimeScaleAnimators.Count; i++)
            {
                Animator ani = m_IgloreTimeScaleAnimators[i] as Animator;
                if (ani != null)
                {
                    ani.updateMode = AnimatorUpdateMode.Normal;
                }
            }
            m_IgloreTimeScaleAnimators.Clear();
        }

        if (CharCtr.GetInTimeScale() && FixWaitTime == 0)
        {
            // Example: a base of 0.02 scaled to 0.005 gives 0.015, which then drains in real
            // seconds below.
            FixWaitTime = Mathf.Abs(OldFixTime - Time.fixedDeltaTime);
        }

        if (FixWaitTime>0)
        {
            FixWaitTime -= Time.unscaledDeltaTime;
            FixWaitTime = Mathf.Max(0, FixWaitTime);
        }

        switch (m_RadialBlurChangePhase)
        {
            case 0:
                break;
            case 1:
                // The step assumes 60 frames per second, so changetime 0.1 spreads the ramp over 6
                // frames whatever the real frame rate.
                m_CurRadialBlurStrench += m_RadialBlurMaxStrench / (m_RadialBlurChangeTime * 60);
                if (m_CurRadialBlurStrench >= m_RadialBlurMaxStrench)
                {
                    m_CurRadialBlurStrench = m_RadialBlurMaxStrench;
                    m_RadialBlurChangePhase = 2;
                }
                break;
            case 2:
                // The hold uses scaled time, so it stretches under slow motion.
                m_CurRadialBlurLastTime -= Time.deltaTime;
                m_CurRadialBlurLastTime = Mathf.Max(m_CurRadialBlurLastTime, -1);
                if (m_CurRadialBlurLastTime <= 0)
                {
                    m_RadialBlurChangePhase = 3;
                }
                break;
            case 3:
                m_CurRadialBlurStrench -= m_RadialBlurMaxStrench / (m_RadialBlurChangeTime * 60);
                if (m_CurRadialBlurStrench <= 0)
                {
                    m_CurRadialBlurStrench = 0;
                    m_RadialBlurChangePhase = 0;
                }
                break;
        }

        GameObject gateCamera = LWeather.GetGateCamera();
        ImageEffect_RadialBlur m_RadialBlur = null;
        if (gateCamera != null)
        {
            m_RadialBlur = gateCamera.GetComponent<ImageEffect_RadialBlur>();
        }

        if (m_RadialBlur != null)
        {
            m_RadialBlur.SampleDist = m_CurRadialBlurStrench;
            m_RadialBlur.SampleStrength = m_CurRadialBlurSpread;
            m_RadialBlur.CenterOffsetX = m_CenterOffset.x;
            m_RadialBlur.CenterOffsetY = m_CenterOffset.y;
            if (m_RadialBlurChangePhase < 1 || m_RadialBlurChangePhase > 3)
            {
                m_RadialBlur.enabled = false;
            }
            else
            {
                // With this setting off, the component is not enabled during a pulse, but its
                // enabled state is otherwise left unchanged.
                if (Lemon.SingletonBase<GameSettingManager>.Instance.GameSetting.DynamicFuzzy)
                {
                    m_RadialBlur.enabled = true;
                }
            }
        }
        LGameObjectManager.ActiveObjs();
    }

    /// <summary>
    /// 改变游戏速度
    /// </summary>
    /// <param name="ChangeScale">速度比</param>
    /// <param name="lasttime">持续时间</param>
    /// <param name="IgloreSelf">不包括自身</param>
    /// <param name="isTimeScaleExclusive">TimeScale效果被独占,不允许主动替换</param>
    public void TimeScaleChange(float ChangeScale,float lasttime,bool IgloreSelf = false, bool isTimeScaleExclusive = false)
    {
        // An exclusive change blocks every call until its own countdown ends. A non-exclusive one
        // is simply replaced, including its duration, and the new scale applies at once, before
        // the next Update.
        if (IsCurTimeScaleExclusive && CurTimeChangeLastTime > 0)
        {
            return;
        }
        
        IsCurTimeScaleExclusive = isTimeScaleExclusive;
        Time.timeScale = ChangeScale;
        CurTimeScale = ChangeScale;
        CurTimeChangeLastTime = lasttime;
        
    }

    /// <summary>
    /// Animators listed here are put back to Normal update mode only when the current speed change
    /// expires. This method does not change their mode.
    /// </summary>
    public void AddAnimatorToIgloreTimeList(Animator ani)
    {
        if (m_IgloreTimeScaleAnimators.Contains(ani))
        {
            return;
        }
        m_IgloreTimeScaleAnimators.Add(ani);
    }


    /// <summary>
    /// Sets only state for Update, and restarts phase 1 from the current strength even mid-pulse.
    /// </summary>
    public void RadialBlur(float MaxBlurStrenth = 1, float Spread = 1.2f, float lasttime = 0, float changetime = 0.03f,float centerOffsetX = 0, float centerOffsetY = 0)
    {
        m_RadialBlurMaxStrench = MaxBlurStrenth;
        m_CurRadialBlurSpread = Spread;
        m_CurRadialBlurLastTime = lasttime;
        m_RadialBlurChangeTime = changetime;
        m_RadialBlurChangePhase = 1;

        m_CenterOffset = new Vector2(centerOffsetX,centerOffsetY);
    }

    public static GameObject GetSharedGameObject()
    {
        return SharedSingleton;
    }

    /// <summary>
    /// Both lookups return null before any instance has woken.
    /// </summary>
    public static SharedBattleCtr GetSharedBattleCtr()
    {
        if (SharedSingleton == null)
        {
            return null;
        }
        return SharedSingleton.GetComponent<SharedBattleCtr>();
    }

    public static EffectMgr GetSharedEffectMgr()
    {
        if (SharedSingleton == null)
        {
            return null;
        }
        return SharedSingleton.GetComponent<EffectMgr>();
    }

    /// <summary>
    /// Records total play time as a stat only when a game status exists.
    /// </summary>
    void OnApplicationQuit()
    {
        if (SingletonBase<StatusManager>.Instance.GStatus != null)
        {
            StatManager.SetFloatStat("quitgame", SingletonBase<AchievementManager>.Instance.AchievementData.TotalGameTime, string.Empty);
        }
    }
}
