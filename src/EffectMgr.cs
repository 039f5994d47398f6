/*
 * Drives two full-screen colour effects on the gate camera and keeps registered effects animating
 * in real time while the game's time scale is changed. Effects are registered as PlayingEffInfo
 * entries. Each frame, Update handles pause, advances the colour-correction and negative timers,
 * then calls TimeScale, which hand-advances every entry not flagged IsScale using unscaled delta
 * time. While LGame.IsStop is set, Update returns early, so the timers, fades and real-time
 * advancing all freeze. Particle systems registered separately are replayed by GameResumeWithPlay.
 */
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.Logic;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Colorful;

public class EffectMgr: MonoBehaviour
{
    private int IDCount;

    /// <summary>
    /// Seconds left in the colour-correction hold. It is kept at or above -1, and at or below zero
    /// the effect fades out.
    /// </summary>
    private float m_ColorCorrectEffLastTime;

    /// <summary>
    /// Looked up lazily on the gate camera and fetched again whenever the cached reference reads as
    /// null. Returns null, with a log line, when the camera has no such component.
    /// </summary>
    private UnityStandardAssets.ImageEffects.ColorCorrectionCurves ColorCompenent
    {
        get
        {
            if (m_colorcompenent == null || m_colorcompenent.ToString() == "null")
            {
                m_colorcompenent = LWeather.GetGateCamera().GetComponent<UnityStandardAssets.ImageEffects.ColorCorrectionCurves>();
            }
            if (m_colorcompenent == null)
            {
                Debug.Log("No ColorCorrectionCurves Compenent in Main Camera");
                return null;
            }
            return m_colorcompenent;
        }
    }

    private Colorful.Negative NegativeCompenent
    {
        get
        {
            if (_NegativeCompenent == null || _NegativeCompenent.ToString() == "null")
            {
                _NegativeCompenent = LWeather.GetGateCamera().GetComponent<Colorful.Negative>();
            }
            if (_NegativeCompenent == null)
            {
                Debug.Log("No Negative Compenent in Main Camera");
                return null;
            }
            return _NegativeCompenent;
        }
    }

    /// <summary>
    /// Selects unscaled instead of scaled frame time for the colour-correction timer and fade.
    /// </summary>
    private bool IsRealTime;
    private UnityStandardAssets.ImageEffects.ColorCorrectionCurves m_colorcompenent;
    private Colorful.Negative _NegativeCompenent;

    private ArrayList m_PlayingEffList = new ArrayList();
    private ArrayList ParticleList = new ArrayList ();
    private ArrayList m_PausedScaleList = new ArrayList();
    void Start()
    {
        TimeScale();
    }

    void Update()
    {
        if (LGame.IsStop)
        {
            // While stopped, every registered effect is flagged IsScale, so TimeScale skips it
            // until resume. Effects that were on unscaled time are cleared again on resume.
            for (int i = 0; i < m_PlayingEffList.Count; i++)
            {
                PlayingEffInfo info = m_PlayingEffList[i] as PlayingEffInfo;
                // This check records each entry only once, even though this branch runs every
                // paused frame. Entries already on scaled time are never recorded, so resume
                // leaves them scaled.
                if (!info.IsScale)
                {
                    m_PausedScaleList.Add(info);
                }
                info.IsScale = true;
            }
            return;
        }
        for (int i = 0; i < m_PausedScaleList.Count; i++)
        {
            (m_PausedScaleList[i] as PlayingEffInfo).IsScale = false;
        }
        m_PausedScaleList.Clear();
        float deltaTime = Time.deltaTime;
        if (IsRealTime)
        {
            deltaTime = Time.unscaledDeltaTime; ;
        }
        // The timer and the fade both use this frame's delta. A 2 second PlayColorCorrectEff
        // raises saturation from 0 to 1 in the first second and holds it until 2 s. It then lowers
        // it to 0 and disables the component at about 3 s.
        m_ColorCorrectEffLastTime -= deltaTime;
        m_ColorCorrectEffLastTime = Mathf.Max(m_ColorCorrectEffLastTime, -1);
        if (ColorCompenent != null)
            
        {
           
            if (m_ColorCorrectEffLastTime <= 0)
            {
                // Fading only runs while the component is enabled, so after StopColorCorrectEff or
                // a finished fade nothing more is written.
                if (ColorCompenent.enabled)
                {
                    ColorCompenent.saturation -= deltaTime;
                    if (ColorCompenent.saturation <= 0)
                    {
                        ColorCompenent.saturation = 0;
                        ColorCompenent.enabled = false;
                    }
                }
            }
            else
            {
                if (!ColorCompenent.enabled)
                {
                    ColorCompenent.enabled = true;
                }
                if (ColorCompenent.saturation < 1)
                {
                    ColorCompenent.saturation += deltaTime;
                    if (ColorCompenent.saturation > 1)
                    {
                        ColorCompenent.saturation = 1;
                    }
                }
            }
        }

        NegativeColorUpdate();
        TimeScale();


    }

    /// <summary>
    /// isScale = true means the effect follows normal time scale and TimeScale ignores it. false keeps it
    /// on unscaled time. IDs only increase and are never reused.
    /// </summary>
    public void AddEffToManager(GameObject obj,bool isScale)
    {
        PlayingEffInfo info = new PlayingEffInfo();
        info.obj = obj;
        info.ID = IDCount;
        info.IsScale = isScale;
        IDCount++;
        m_PlayingEffList.Add(info);
    }

    /// <summary>
    /// Entries are collected first and removed afterwards so the list is not changed while being
    /// walked. Every entry for the object is removed, since AddEffToManager does not reject
    /// duplicates.
    /// </summary>
    public void RemoveEffFromManager(GameObject obj)
    {
        ArrayList RemoveList = new ArrayList();
        for (int i = 0; i < m_PlayingEffList.Count; i++)
        {
            PlayingEffInfo info = m_PlayingEffList[i] as PlayingEffInfo;
            if (info.obj == obj)
            {
                RemoveList.Add(info);
            }
        }
        for (int i = 0; i < RemoveList.Count; i++)
        {
            m_PlayingEffList.Remove(RemoveList[i]);
        }
    }

    /// <summary>
    /// Returns the live list itself, so changes made by callers act on the manager's registrations.
    /// </summary>
    public ArrayList GetPlayingEffList()
    {
        return m_PlayingEffList;
    }

    /// <summary>
    /// Restarts the effect from saturation 0. LastTime is the hold in seconds before the fade-out
    /// begins, measured on unscaled time when isRealTime is set.
    /// </summary>
    public void PlayColorCorrectEff(float LastTime,bool isRealTime)
    {
        if (ColorCompenent!= null)
        {
            ColorCompenent.saturation = 0;
            ColorCompenent.enabled = true;
        }
        m_ColorCorrectEffLastTime = LastTime;
        IsRealTime = isRealTime;
    }

    /// <summary>
    /// Turns the effect off at once. With the timer at zero and the component disabled, Update
    /// leaves it off.
    /// </summary>
    public void StopColorCorrectEff()
    {
        if (ColorCompenent != null)
        {
            ColorCompenent.saturation = 0;
            ColorCompenent.enabled = false;
        }
        m_ColorCorrectEffLastTime = 0;
    }

    /// <summary>
    /// Hold timer and clock choice for the negative effect, mirroring the colour-correction pair.
    /// </summary>
    private float NegativeLastTime;
    private bool IsNegativeRealTime;

    public void PlayNegativeColor(float LastTime, bool isRealTime)
    {
        if (NegativeCompenent != null)
        {
            NegativeCompenent.Amount = 0;
            NegativeCompenent.enabled = true;
        }
        NegativeLastTime = LastTime;
        IsNegativeRealTime = isRealTime;
    }

    public void StopNegativeColor()
    {
        if (NegativeCompenent != null)
        {
            NegativeCompenent.Amount = 0;
            NegativeCompenent.enabled = false;
        }
        NegativeLastTime = 0;
    }

    /// <summary>
    /// The timer is decremented before the component check, so it keeps running down even when the
    /// camera lacks the component. Amount rises at 5 per second and falls at 2 per second, so a
    /// full fade-in takes 0.2 s and a full fade-out 0.5 s.
    /// </summary>
    void NegativeColorUpdate()
    {
        float deltaTime = Time.deltaTime;
        if (IsNegativeRealTime)
        {
            deltaTime = Time.unscaledDeltaTime;
        }
       
        NegativeLastTime -= deltaTime;
        NegativeLastTime = Mathf.Max(NegativeLastTime, -1);

        if (NegativeCompenent == null)
        {
            return;
        }
        if (NegativeLastTime <= 0)
        {
            if (NegativeCompenent.enabled)
            {
                NegativeCompenent.Amount -= deltaTime *2;
                if (NegativeCompenent.Amount <= 0)
                {
                    NegativeCompenent.Amount = 0;
                    NegativeCompenent.enabled = false;
                }
            }
        }
        else
        {
            if (!NegativeCompenent.enabled)
            {
                NegativeCompenent.Amount = 0;
                NegativeCompenent.enabled = true;
            }
            if (NegativeCompenent.Amount < 1)
            {
                NegativeCompenent.Amount += deltaTime*5;
                if (NegativeCompenent.Amount > 1)
                {
                    NegativeCompenent.Amount = 1;
                }
            }
        }

    }
    private bool useone = false;

    /// <summary>
    /// Only entries with IsScale false and an active object are touched. Their animators switch to
    /// unscaled update mode, and each particle system is stepped by this frame's real time without
    /// stepping its children, which are in the array themselves. Legacy Animation clips are
    /// positioned by hand from a per-entry clock.
    /// </summary>
    public void TimeScale()
    {
        for (int i = 0; i < m_PlayingEffList.Count; i++)
        {
            PlayingEffInfo info = m_PlayingEffList[i] as PlayingEffInfo;
            if (info.IsScale)
            {
                continue;
            }

            if(info.obj == null || !info.obj.activeSelf)
            {
                continue;
            }

            Animator[] animators = info.obj.gameObject.GetComponentsInChildren<Animator>();
            ParticleSystem[] particles = info.obj.gameObject.GetComponentsInChildren<ParticleSystem>();
            for (int j = 0; j < animators.Length;j++ )
            {
                animators[j].updateMode = AnimatorUpdateMode.UnscaledTime;
            }
           
            for (int j = 0; j < particles.Length; j++)
            {
                particles[j].Simulate(Time.unscaledDeltaTime, false, false);
            }
            foreach (var rayLine in info.obj.gameObject.GetComponentsInChildren<RayLineEffectCtr>())
            {
                rayLine.IsNegativeRealTime = true;
            }

            var aniList = info.obj.gameObject.GetComponentsInChildren<Animation>();
            bool progressed = false;

            foreach (var ani in aniList)
            {
                if (ani.clip == null)
                {
                    continue;
                }
                var state = ani[ani.clip.name];
                if(state == null)
                {
                    continue;
                }

                // At normal speed the clip plays on its own and no sampling is done.
                if (Time.timeScale == 1)
                {
                    continue;
                }
                // ProgressTime 0 means the clock has not started, so it is seeded from the clip's
                // current position plus 0.0001 to keep it non-zero. Example: normalizedTime 0.25
                // on a 2 s clip gives 0.5001, and a later frame of 0.016 s real time gives 0.5161,
                // which is normalized 0.258.
                if (info.ProgressTime == 0)
                {
                    info.ProgressTime = (state.normalizedTime * state.length)+0.0001f;
                }
                else if (!progressed)
                {
                    info.ProgressTime += Time.unscaledDeltaTime;
                }
                // progressed makes the clock advance once per entry per call. Several Animation
                // components under one effect therefore share the same time instead of multiplying
                // the step.
                progressed = true;
                state.normalizedTime = info.ProgressTime / state.length;
            
                ani.Sample();
            }
        }
    }

    public void AddGameResumeWithPlay(ParticleSystem particleSystem)
    {
        if (particleSystem == null) 
        {
            return;
        }
        if (ParticleList.Contains (particleSystem)) 
        {
            return;
        }
        ParticleList.Add (particleSystem);
    }

    /// <summary>
    /// Plays each registered system whose object is active. Destroyed ones are dropped from the
    /// list afterwards, while inactive ones stay registered and are skipped.
    /// </summary>
    public void GameResumeWithPlay()
    {
        ArrayList RemoveList = new ArrayList ();
        for (int i = 0; i < ParticleList.Count; i++) 
        {
            ParticleSystem particleSystem = (ParticleSystem)ParticleList [i];
            if (particleSystem == null) 
            {
                RemoveList.Add(particleSystem);
                continue;
            }
            if (particleSystem.gameObject == null) 
            {
                RemoveList.Add(particleSystem);
                continue;
            }
            if (!particleSystem.gameObject.activeSelf) 
            {
                continue;
            }
            particleSystem.Play ();
        }

        for (int i = 0; i < RemoveList.Count; i++) 
        {
            ParticleList.Remove(RemoveList[i]);
        }
    }
}
