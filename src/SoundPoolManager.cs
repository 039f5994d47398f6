/*
 * Provides a lazily created singleton that survives scene loads, plus a coroutine that preloads
 * sound clips. LoadPools takes the preload entries typed "Sound", loads each from Resources into
 * CacheAudioClips, and reports whole-number percent progress.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using Assets.Scripts.Model.DAL;
using Assets.Scripts.Model.Entity;

public class SoundPoolManager : MonoBehaviour
{
    private static SoundPoolManager _Instance;
    public static SoundPoolManager Instance
    {
        get
        {
            if (_Instance == null)
            {
                GameObject go = new GameObject();
                go.name = "RENNETIX_SoundPoolManager";
                _Instance = go.AddComponent<SoundPoolManager>();
                DontDestroyOnLoad(go);
            }
            return _Instance;
        }
    }

    public List<AudioClip> CacheAudioClips = new List<AudioClip>();

    public IEnumerator LoadPools(Action<int> onProcessed)
    {
        List<EPreloadEffect> list = DBase.ListAllFromFile<EPreloadEffect>().Where(c => c.Type == "Sound").ToList();

        // The coroutine yields about every one percent of entries, at least every entry, e.g. 250
        // entries give 2.
        int pauseInterval = list.Count / 100;
        if (pauseInterval < 1)
            pauseInterval = 1;

        // With no entries the loop never runs, so completion is reported here.
        if (list.Count == 0)
            onProcessed(100);

        for (int i = 0; i < list.Count; i++)
        {
            AudioClip effect = Resources.Load<AudioClip>(list[i].Name);
            if (effect != null)
            {
                CacheAudioClips.Add(effect);
            }
            
            // Clips that fail to load still advance progress, e.g. the first of 250 reports 0 and
            // the last reports 100.
            int joindu = (int)((i + 1) * 100.0f / list.Count);
            onProcessed(joindu);

            if (i % pauseInterval == 0)
                yield return new WaitForSeconds(0.016f);
        }
    }
}
