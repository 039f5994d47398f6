/*
 * Plays sounds listed per animation frame while an animator state runs. Normalized time is
 * converted to standard-length frames, and each frame passed since the last update plays its
 * events. Looping sounds are tracked so they can be destroyed on entry, on exit, when the state
 * starts a new cycle and when a non-looping state ends.
 */
using Assets.Scripts;
using Assets.Scripts.Model.Logic;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// One sound cue: the animation frame it plays on, the clip name, a position offset, loop, volume
/// and follow flags, and a distance passed to the sound player.
/// </summary>
[Serializable]
public class OneSoundEvent {
    public int Frame;
    public string Name;
    public float OffsetX;
    public float OffsetY;
    public float OffsetZ;
    public bool IsLoop;
    public float Volume;
    public bool IsFollow;
    public float MaxDistance;
}
public class AnimatorSoundEventTrigger : StateMachineBehaviour {
    public List<OneSoundEvent> SoundEvents = new List<OneSoundEvent>();
    int PreFrame;
    bool IsEnd;
    float PreNormalizedTime;
    /// <summary>
    /// Only looping sound objects are kept here; one-shot sounds are not tracked.
    /// </summary>
    List<GameObject> LoopSoundObjList = new List<GameObject>();

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        if (LGame.IsStop) {
            return;
        }
        IsEnd = false;
        PreFrame = 0;
        PreNormalizedTime = 0;
        DestroyAllSoundObj();
        OnStateUpdate(animator, stateInfo, layerIndex);
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        if (LGame.IsStop) {
            return;
        }
        if (LWeather.GetGateCamera() == null) {
            return;
        }
        if (stateInfo.normalizedTime > 1 && !stateInfo.loop && IsEnd) {
            return;
        }

        if (stateInfo.length == 0) {
            return;
        }
        if (stateInfo.length == float.PositiveInfinity) {
            return;
        }

        int preInt = Mathf.FloorToInt(PreNormalizedTime);
        int curInt = Mathf.FloorToInt(stateInfo.normalizedTime);
        // A change in the whole part of normalized time means a new cycle: loop sounds are
        // stopped, and looping states restart from frame 0 so their cues play again.
        if (preInt != curInt) {
            DestroyAllSoundObj();
            if (stateInfo.loop) {
                PreFrame = 0;
            }
        }
        PreNormalizedTime = stateInfo.normalizedTime;

        float totalMvFrame = stateInfo.length * animator.speed / Utility.GetStandardFrameTime();
        int curMvFrame = (int)((stateInfo.normalizedTime % 1) * totalMvFrame);
        if (stateInfo.normalizedTime > 1 && !stateInfo.loop) {
            curMvFrame = (int)totalMvFrame;
            IsEnd = true;
            //只有最后一帧才可能需要删除循环特效和音效
            DestroyAllSoundObj();
        } else if (stateInfo.normalizedTime > 0 && stateInfo.normalizedTime % 1 == 0) {
            curMvFrame = (int)totalMvFrame;
        }

        //取出所有应该播放的音效和特效
        for (int i = 1; i <= curMvFrame - PreFrame; i++) {
            int frame = PreFrame + i;
            // Frames more than 10 behind the current one are skipped, so a catch-up only plays the
            // latest cues; going from PreFrame 0 to frame 25, only frames 15 to 25 play.
            if (curMvFrame - frame > 10) {
                //TargetEffect(动作在播放中时才播放特效) 被打断时需要
                continue;
            }
            List<OneSoundEvent> items = SoundEvents.Where(c => c.Frame == frame).ToList();
            if (items == null || items.Count == 0) {
                continue;
            }
            foreach (OneSoundEvent item in items) {
                GameObject soundObj = Sound.PlaySoundEffect(item.Name,
                    animator.gameObject,
                    true,
                    "SoundClips/Scene/",
                    item.OffsetX,
                    item.OffsetY,
                    item.OffsetZ,
                    item.Volume,
                    false,
                    item.IsLoop,
                    item.MaxDistance);
                if (soundObj == null) {
                    continue;
                }
                if (item.IsLoop) {
                    LoopSoundObjList.Add(soundObj);
                }

                // Following sounds are parented to the character and then shifted by the offset in
                // local space.
                if (item.IsFollow) {
                    //跟随骨骼动画播放
                    soundObj.transform.parent = animator.gameObject.transform;
                    soundObj.transform.localPosition += new Vector3(
                        item.OffsetX,
                        item.OffsetY,
                        item.OffsetZ);
                }
            }
        }
        PreFrame = curMvFrame;
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        if (LGame.IsStop) {
            return;
        }
        DestroyAllSoundObj();
    }
    void DestroyAllSoundObj() {
        for (int i = 0; i < LoopSoundObjList.Count; i++) {
            GameObject item = LoopSoundObjList[i];
            // Entries already destroyed elsewhere compare equal to null and are skipped; the list
            // is cleared either way.
            if (item == null) {
                continue;
            }
            GameObject.Destroy(item);
        }
        LoopSoundObjList.Clear();
    }
}
