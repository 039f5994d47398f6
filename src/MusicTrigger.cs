/*
 * Swaps the background music while the player is inside this trigger volume. On entry, MusicName
 * plays once the object named LifeObjName is found. Each stay event records the frame and returns
 * to the level's background music if that object has gone inactive. Update also returns to that
 * music when no stay event has arrived for more than 10 frames, and this is how leaving the volume
 * is detected.
 */
using System;
using UnityEngine;

using Assets.Scripts.Model.Logic;
using Lemon;
using Assets.Scripts.Model.DAL;

public class MusicTrigger : MonoBehaviour
{
    public string MusicName = string.Empty;
    public float ExcessiveTime = 0.5f;

    /// <summary>
    /// 检测列表对象，检测对象激活时才允许播放音乐
    /// </summary>
    public string LifeObjName = string.Empty;

    private GameObject LifeObj = null;

    /// <summary>
    /// 如果在多帧内无碰撞体交集发生，则恢复播放背景音乐。
    /// </summary>
    private float LastTriggerStayFrame = 0f;

    private bool IsEnter = false;

    // Use this for initialization
    void Start()
    {
        var box = this.GetComponent<BoxCollider>();
        if (box == null)
        {
            box = this.gameObject.AddComponent<BoxCollider>();
        }
        box.isTrigger = true;
        
        this.gameObject.layer = (int)GameLevel.ObstacleTrigger;
    }

    void Update()
    {
        if (LGame.IsStop)
        {
            return;
        }

        // The nonzero check keeps this from firing before the first stay event. For example, if
        // the last stay was at frame 100, the music reverts at frame 111.
        if (IsEnter && LastTriggerStayFrame != 0 && Time.frameCount - LastTriggerStayFrame > 10)
        {
            IsEnter = false;
            Sound.PlayBackGroundMusic(SingletonBase<StatusManager>.Instance.GStatus.BackGroundMusic, ExcessiveTime, true);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (LGame.IsStop)
        {
            return;
        }

        if (other.gameObject.tag == "Player" && !other.name.Contains("_Goust"))
        {
            IsEnter = true;

            // The lookup result is cached. If nothing is found, IsEnter is still set and the
            // lookup is retried on the next entry.
            if (LifeObj == null)
            {
                LifeObj = GameObject.Find(this.LifeObjName);
            }

            if (LifeObj != null)
            {
                Sound.PlayBackGroundMusic(this.MusicName, ExcessiveTime, false);
            }
        }
    }

    void OnTriggerStay(Collider other)
    {
        if (LGame.IsStop)
        {
            return;
        }

        if (other.gameObject.tag == "Player" && !other.gameObject.name.Contains("_Goust"))
        {
            LastTriggerStayFrame = Time.frameCount;

            if (LifeObj != null && !LifeObj.activeSelf)
            {
                IsEnter = false;
                Sound.PlayBackGroundMusic(SingletonBase<StatusManager>.Instance.GStatus.BackGroundMusic, ExcessiveTime, true);
            }
        }
    }
}
