/*
 * Manages the lifetime of a spawned effect object. Update counts lasttime down and calls
 * DestoryThisEff when it reaches zero, while FixedUpdate counts SoundPlayTime down and plays the
 * optional sound once. Awake records the authored values of both timers so that Begin and
 * DestoryThisEff can put them back, which lets a pooled object run again. Particle emission rates
 * are rewritten from LayerRateList entries of the form layer#rate|rate, which are parsed into
 * LayerToRateList and applied through SetLayer. While isFadeOut is set, child particle start
 * alphas drop each frame, and they are restored on destruction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts;
using Assets.Scripts.Model;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.Logic;
using UnityEngine;

public class EffectCtr : MonoBehaviour {

    /// <summary>
    /// Remaining lifetime in seconds; Update lowers it and clamps it at -1.
    /// </summary>
    public float lasttime = 0;
    public bool IsStatusEff = false;
    public float SoundPlayTime = 0;
    public string SoundPath;
    public bool IsLoopSound = false;
    public Vector3 SoundOffsetPosition = Vector3.zero;
    private bool SoundIsPlayed = false;
    public string EffectName;
    public int CasterId;
    public string BoneEffectEmissionCount;
    public Action OnDestory;

    /// <summary>
    /// Authored timer values captured in Awake before any countdown, restored by Begin and
    /// DestoryThisEff.
    /// </summary>
    private float RawLasttime;
    private float RawSoundPlayTime;

    public float ParticleSpeedScale = 1;
    public List<string> LayerRateList = new List<string>();
    /// <summary>
    /// Layer number mapped to its pipe-separated rate string; rebuilt from LayerRateList by
    /// SetLayerRateCount.
    /// </summary>
    private Dictionary<int,string> LayerToRateList = new Dictionary<int, string>();
    private Hashtable OldDelayTime = new Hashtable();
    public float RanMin = 1;
    public float RanMax = 1;
    public float ParticleScale = 1;
    private bool isPlayerEffect = false;
    private bool isDestory = false;

    private int currentLayer;
    public bool isFadeOut = false;
    /// <summary>
    /// Filled lazily on the first fade frame; StartAList holds each system's original start alpha
    /// and CopyStartAList its current faded alpha, index-aligned with this array.
    /// </summary>
    private ParticleSystem[] Particals;
    private List<float> StartAList;
    private List<float> CopyStartAList;
    private float startTime;
    private GameObject soundObj;
    public bool GameResumeWithPlay = false;
    /// <summary>
    /// Awake runs once per instance, so the raw values stay the authored ones even after the object
    /// is reused from a pool.
    /// </summary>
    void Awake()
    {
        RawLasttime = lasttime;
        RawSoundPlayTime = SoundPlayTime;
    }

    public void Begin()
    {
        lasttime = RawLasttime;
        SoundPlayTime = RawSoundPlayTime;
    }

    /// <summary>
    /// A pooled object is re-enabled rather than recreated, so the destroyed flag and the layer map
    /// are reset here.
    /// </summary>
    void OnEnable()
    {
        isDestory = false;
        SetLayerRateCount();
        startTime = Time.realtimeSinceStartup;
    }

    // Use this for initialization
	void Start () {
        if (GameResumeWithPlay)
        {
            // Passing true includes inactive children, so systems that are switched on later are
            // registered too.
            ParticleSystem[] particles = gameObject.GetComponentsInChildren<ParticleSystem>(true);
            foreach (var item in particles)
            {
                SharedBattleCtr.GetSharedEffectMgr().AddGameResumeWithPlay(item);
            }
        }
        startTime = Time.realtimeSinceStartup;
        isDestory = false;
	    if(this.gameObject.transform.parent != null)
	    {
            // Under a Player or NPC parent, each child ParticleScaler is set to this object's
            // local Y scale, and a scaler is added where one is missing.
            if (this.gameObject.transform.parent.gameObject.tag == "Player" || this.gameObject.transform.parent.gameObject.tag == "NPC")
	        {
                ParticleSystem[] ParticleArray = this.gameObject.GetComponentsInChildren<ParticleSystem>();
                foreach (ParticleSystem Partical in ParticleArray)
                {
                    if (Partical.gameObject.GetComponent<ParticleScaler>() == null)
                    {
                        ParticleScaler comp = Partical.gameObject.AddComponent<ParticleScaler>();
                        comp.alsoScaleGameobject = true;
                    }

                    Partical.gameObject.GetComponent<ParticleScaler>().particleScale = this.gameObject.transform.localScale.y;
                }
	        }
	    }
        SetLayerRateCount();
	}

    /// <summary>
    /// Stores the layer and immediately reapplies the emission rates for it.
    /// </summary>
    public void SetLayer(int count)
    {
        currentLayer = count;
        UpdateLayerRateCount(currentLayer);
    }

    public void SetParticleSpeedScale(GameObject parent)
    {
    }

    public void SetPlayerEffect(bool isPlayerEff)
    {
        isPlayerEffect = isPlayerEff;
    }
  
    /// <summary>
    /// Entries without '#' are ignored. For example, "3#10|20" maps layer 3 to "10|20". int.Parse
    /// throws on a non-numeric layer, and Dictionary.Add throws on a repeated layer.
    /// </summary>
    public void SetLayerRateCount()
    {
        LayerToRateList.Clear();
        for (int i = 0; i < LayerRateList.Count; i++)
        {
            if (LayerRateList[i].Contains("#"))
            {
                string[] SubLayer_RateList = LayerRateList[i].Split('#');
                int sublayer = int.Parse(SubLayer_RateList[0]);
                LayerToRateList.Add(sublayer, SubLayer_RateList[1]);
            }
        }
    }

    /// <summary>
    /// 更新发射数量
    /// </summary>
    /// <param name="layer"></param>
    public void UpdateLayerRateCount(int layer)
    {
        if (LayerToRateList.Count == 0) 
            return;

        int rateLayer = layer;
        string cur_rates = string.Empty;
        // Walks down from the requested layer to the nearest defined one. With layers 1 and 3
        // defined, layer 5 checks 5 and 4, then uses 3. Below 1, or with no defined layer at or
        // under the request, nothing is changed.
        while (string.IsNullOrEmpty(cur_rates))
        {
            if (rateLayer < 1)
                break;

            if (LayerToRateList.ContainsKey(rateLayer))
            {
                cur_rates = LayerToRateList[rateLayer];

            }
            else
            {
                rateLayer--;
            }
        }

        if (!string.IsNullOrEmpty(cur_rates))
        {
            // Rates are assigned in order to child systems whose emission is enabled; disabled
            // systems do not consume a rate. count advances only on a non-empty entry.
            string[] subcur_rates = cur_rates.Split('|');
            ParticleSystem[] Particals = this.gameObject.GetComponentsInChildren<ParticleSystem>();
            int count = 0;
            for (int i = 0; i < Particals.Length; i++)
            {
                ParticleSystem particle = Particals[i];
                if (particle.emission.enabled == false)
                    continue;

                if (!string.IsNullOrEmpty(subcur_rates[count]))
                {
                    int rate = int.Parse(subcur_rates[count]);
                    count++;
                    ParticleSystem.EmissionModule emission = particle.emission;
                    // Example: entry "10" with ParticleScale 0.5 gives a rate of 5.
                    emission.rate = rate * ParticleScale;
                }
            }
        }
    }

    /// <summary>
    /// Same in-order assignment as UpdateLayerRateCount, but the rates come from
    /// BoneEffectEmissionCount and are scaled by per.
    /// </summary>
    public void UpdateLayerRateCountOnBone(float per)
    {
        if (!string.IsNullOrEmpty(BoneEffectEmissionCount))
        {
            string[] subcur_rates = BoneEffectEmissionCount.Split('|');
            ParticleSystem[] Particals = this.gameObject.GetComponentsInChildren<ParticleSystem>();
            int count = 0;
            for (int i = 0; i < Particals.Length; i++)
            {
                ParticleSystem particle = Particals[i];
                if (particle.emission.enabled == false)
                    continue;
                if (!string.IsNullOrEmpty(subcur_rates[count]))
                {
                    int rate = int.Parse(subcur_rates[count]);
                    count++;
                    ParticleSystem.EmissionModule emission = particle.emission;
                    emission.rate = rate * per;
                }
            }
        }
    }

    private bool IsPlayerEffect()
    {
        if (this.gameObject.transform.parent.name == "Lachesis_Player")
        {
            return true;
        }
        return false;
    }

    void Update()
    {
        // While the game is stopped, neither the fade nor the lifetime advances.
        if(Assets.Scripts.Model.Logic.LGame.IsStop)
        {
            return;
        }
        if(isFadeOut)
        {
            if (Particals == null)
            {
                Particals = this.gameObject.GetComponentsInChildren<ParticleSystem>();
                StartAList = new List<float>();
                for (int a = 0; a < Particals.Length; a++)
                {
                    StartAList.Add(Particals[a].startColor.a);
                }
                CopyStartAList = new List<float>();
                CopyStartAList.AddRange(StartAList);
            }
            if (Particals != null)
            {
                for (int i = 0; i < Particals.Length; i++)
                {
                    // Each frame removes 0.4 of the original alpha, so an alpha of 1 becomes 0.6,
                    // then 0.2, then 0 (clamped) by the third frame; Play restarts each system
                    // with the new start colour.
                    CopyStartAList[i] -= StartAList[i] / 2.5f;
                    CopyStartAList[i] = Mathf.Max(0, CopyStartAList[i]);
                    Particals[i].startColor = new Color(Particals[i].startColor.r, Particals[i].startColor.g, Particals[i].startColor.b, CopyStartAList[i]);
                    Particals[i].Play();
                }
            }
        }
        float deltatime = Time.deltaTime;
        var player = LPlayerStatus.GetCurrentPlayer();
        // A player effect keeps counting in real time while the current player has a TimeStop
        // status, so it still expires when scaled time is frozen.
        if (isPlayerEffect && player != null && player.GetComponent<CharInstanceModel>() != null && player.GetComponent<CharInstanceModel>().IsHaveCurrentStatus(StatusFuncType.TimeStop))
        { 
            deltatime = Time.unscaledDeltaTime;
        }
        lasttime -= deltatime;
        // The clamp keeps lasttime from sinking further once it is below zero; at zero or below
        // the effect is torn down.
        lasttime = Mathf.Max(-1, lasttime);
        if(lasttime <= 0)
        {
            DestoryThisEff();
        }
        startTime = Time.realtimeSinceStartup;
    }
    /// <summary>
    /// Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so the sound delay counts in
    /// physics steps.
    /// </summary>
    void FixedUpdate()
    {
        if (Assets.Scripts.Model.Logic.LGame.IsStop)
        {
            return;
        }
        //如果固定时间处理，如果被子弹打断，就直接跳到固定时间位置
        if (SharedBattleCtr.FixWaitTime > 0)
            return;

        SoundPlayTime -= Time.deltaTime;
        if (!string.IsNullOrEmpty(SoundPath) && !SoundIsPlayed && SoundPlayTime <= 0)
        {
            SoundIsPlayed = true;
            float randPitch = 1;
            // Equal bounds skip the random draw; otherwise the pitch is a float drawn from RanMin
            // to RanMax.
            if (RanMin == RanMax)
            {
                randPitch = RanMin;
            }
            else
            {
                randPitch = UnityEngine.Random.Range(RanMin, RanMax);
            }
            // A looping sound is requested as not one-shot, and vice versa. The returned object is
            // placed at this effect's position plus SoundOffsetPosition.
            soundObj = Sound.PlaySoundEffect(SoundPath, gameObject, IsLoopSound ? false : true, "SoundClips/Effect/", 0, 0, 0, randPitch, false, IsLoopSound, 0, -1);
            if (soundObj != null)
            {
                soundObj.transform.position = gameObject.transform.position + SoundOffsetPosition;
            }
        }
    }

    /// <summary>
    /// 销毁效果
    /// </summary>
    public void DestoryThisEff()
    {
        // Without the shared EffectMgr, the method only logs and returns, leaving timers and state
        // untouched.
        EffectMgr EffMgr = SharedBattleCtr.GetSharedEffectMgr();
        if (EffMgr == null)
        {
            Debug.Log("Find EffectMgr in SharedBattleCtr failed!");
            return;
        }

        // Timers and the sound flag go back to their authored values so that a pooled instance
        // replays from the start.
        lasttime = RawLasttime;
        SoundPlayTime = RawSoundPlayTime;
        SoundIsPlayed = false;
        isDestory = true;
        // Restores the original alphas and turns the fade off, so a reused instance starts fully
        // visible.
        if (Particals != null && Particals.Length > 0 && isFadeOut)
        {
            for (int i = 0; i < Particals.Length; i++)
            {
                Particals[i].startColor = new Color(Particals[i].startColor.r, Particals[i].startColor.g, Particals[i].startColor.b, StartAList[i]);
            }
            CopyStartAList.Clear();
            CopyStartAList.AddRange(StartAList);
            isFadeOut = false;
        }

        // A looping sound is given half a second to finish rather than being cut off at once.
        if(soundObj != null && IsLoopSound && soundObj.GetComponent<SoundCtr>()!= null)
        {
            soundObj.GetComponent<SoundCtr>().lasttime = 0.5f;
        }
        AreaDetectionCtr[] areas = gameObject.GetComponentsInChildren<AreaDetectionCtr>();
        foreach (AreaDetectionCtr area in areas)
        {
            area.DestoryArea();
        }
        // The true argument finds inactive Delay children too; they are reactivated before the
        // object is pooled.
        Delay[] delayArray = gameObject.GetComponentsInChildren<Delay>(true);
        foreach (Delay delay in delayArray)
        {
            if (!delay.gameObject.activeInHierarchy)
            {
                delay.gameObject.SetActive(true);
            }
            
        }
        // The effect leaves the manager first; Destroy is used only when EffectPoolManager does
        // not take the object back.
        EffMgr.RemoveEffFromManager(gameObject);
        if (!EffectPoolManager.DestroyEffect(gameObject.transform))
            Destroy(gameObject);
    }

    public bool IsDestory()
    {
        return isDestory;
    }

    void OnDestroy()
    {
        DestroySound();
    }

    /// <summary>
    /// Also called from OnDestroy; it shortens a looping sound's remaining life to 0.01 seconds,
    /// far shorter than the 0.5 used in DestoryThisEff.
    /// </summary>
    public void DestroySound()
    {
        if (soundObj != null && IsLoopSound && soundObj.GetComponent<SoundCtr>() != null)
        {
            soundObj.GetComponent<SoundCtr>().lasttime = 0.01f;
        }
    }

}
