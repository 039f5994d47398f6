/*
 * Persistent controller for background music played through the sound listener's AudioSource, plus
 * a list of sound objects. PlayBackGroundMusic sets a crossfade duration and target clip, and
 * Update counts it down. The current clip fades out over the first half and the new one fades in
 * over the second, scaled by main and music volume settings. While the gate is missing or still
 * loading, only this object's own AudioSource is muted and the countdown does not advance.
 */
using System.Collections;
using Assets.Scripts.Model.DAL;
using Assets.Scripts.Model.Logic;
using UnityEngine;
using System;
using System.Linq;
using Lemon;

public class GlobalSoundSettings : MonoBehaviour
{
    public float StereoPan;
    public float Pitch = 1.0f;
    public bool SoundSwitch = true;

    /// <summary>
    /// Holds each sound object once; destroyed entries are pruned only when GetPlayingSounds is
    /// called.
    /// </summary>
    private ArrayList m_PlayingSounds = new ArrayList();
    public AudioClip CurrentBackGroundMusicClip;
    private float RawMusicExcessiveTime;

    private float MusicExcessiveTime;

    // Use this for initialization
    void Start()
    {
        DontDestroyOnLoad(gameObject);
    }

    // Update is called once per frame
    void Update()
    {
        if (LMapStatus.GetCurrentGateController() == null || !LMapStatus.GetCurrentGateController().IsAllLoadComplated)
        {
            if (GetComponent<AudioSource>() != null)
            {
                GetComponent<AudioSource>().volume = 0;
            }
            return;
        }

        MusicExcessiveTime -= Time.deltaTime;
        MusicExcessiveTime = Mathf.Max(0, MusicExcessiveTime);

        var listenerSource = LWeather.GetSoundListener().GetComponent<AudioSource>();

        if (MusicExcessiveTime > 0)
        {
            // Example with a 2 s fade: at 1.5 s left the else branch gives (1.5-1)/1 = 0.5 of the
            // old clip; at 0.5 s left this branch has switched clips and gives (1-0.5)/1 = 0.5 of
            // the new one. At exactly half, the else branch gives 0.
            if (MusicExcessiveTime > 0 && MusicExcessiveTime < RawMusicExcessiveTime * 0.5f)
            {
                // Comparing clip names makes the switch and restart happen once, on the first
                // frame of the fade-in half.
                if (listenerSource.clip == null || listenerSource.clip.name != CurrentBackGroundMusicClip.name)
                {
                    listenerSource.volume = 0;
                    listenerSource.clip = CurrentBackGroundMusicClip;
                    listenerSource.Play();
                }
                var volRatio = (RawMusicExcessiveTime * 0.5f - MusicExcessiveTime)/ (RawMusicExcessiveTime * 0.5f);
                listenerSource.volume = (float) SingletonBase<GameSettingManager>.Instance.GameSetting.MainVolume*
                                        (float) SingletonBase<GameSettingManager>.Instance.GameSetting.MusicVolume*
                                        volRatio;
            }
            else
            {
                var volRatio = (MusicExcessiveTime - RawMusicExcessiveTime*0.5f)/(RawMusicExcessiveTime*0.5f);
                listenerSource.volume = (float)SingletonBase<GameSettingManager>.Instance.GameSetting.MainVolume *
                                        (float)SingletonBase<GameSettingManager>.Instance.GameSetting.MusicVolume *
                                        volRatio;
            }
        }
        else
        {
            // Steady state, also reached after a zero-length PlayBackGroundMusic, replacing its
            // volume of 1 with the settings.
            if (listenerSource != null)
            {
                listenerSource.volume = (float) SingletonBase<GameSettingManager>.Instance.GameSetting.MainVolume*
                                        (float) SingletonBase<GameSettingManager>.Instance.GameSetting.MusicVolume;
            }
        }
    }

    public void AddSoundToMgrList(GameObject obj)
    {
        if (!m_PlayingSounds.Contains(obj))
        {
            m_PlayingSounds.Add(obj);
        }
    }

    public ArrayList GetPlayingSounds()
    {
        var RemoveList = new ArrayList();
        foreach (GameObject soundObj in m_PlayingSounds)
        {
            if (soundObj == null)
            {
                // Destroyed objects compare equal to null; removal waits until after the scan
                // because changing the list inside foreach would throw.
                RemoveList.Add(soundObj);
            }
        }
        foreach (GameObject rmvItem in RemoveList)
        {
            m_PlayingSounds.Remove(rmvItem);
        }
        return m_PlayingSounds;
    }

    public void PlayBackGroundMusic(float musicExcessiveTime, AudioClip clip)
    {
        MusicExcessiveTime = musicExcessiveTime;
        RawMusicExcessiveTime = musicExcessiveTime;
        CurrentBackGroundMusicClip = clip;
        // A zero duration skips the fade: the clip starts at once unless it is already loaded.
        if (MusicExcessiveTime == 0)
        {
            AudioSource listenerSource = LWeather.GetSoundListener().GetComponent<AudioSource>();
            if (listenerSource.clip == null || listenerSource.clip.name != CurrentBackGroundMusicClip.name)
            {
                listenerSource.volume = 1;
                listenerSource.clip = CurrentBackGroundMusicClip;
                listenerSource.Play();
            }
        }
    }
}
