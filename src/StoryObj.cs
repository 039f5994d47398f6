using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Model;
using Assets.Scripts.Model.Logic;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.DAL;
using UnityEngine;
using Lemon;
using DG.Tweening;
using Assets.Scripts;

public class StoryObj : MonoBehaviour {
    private int m_StoryID;
    private bool m_CanSkip;
    private float MaxLiftTime;

    //记录最后一帧执行的帧
    private int LastFrameExcuted;

    private float CurrentLifeTime;

    private bool IsInSkip = false;

    void Start() {
        MiniMapCtr.Close();//关闭小地图显示
        StorySayUICtr.PlayStorySay(null, null, null);
        LGame.InStory = true;
        GameObject CurrentPlayer = LPlayerStatus.GetCurrentPlayer();
        if (CurrentPlayer != null)
            CurrentPlayer.GetComponent<Rigidbody>().velocity = Vector3.zero;
        LGame.StoryID = m_StoryID;

        if (CurrentPlayer != null) {
            List<EffectInfo> effects = CurrentPlayer.GetComponent<CharCtr>().GetEffectList(2);
            for (int i = 0; i < effects.Count; i++) {
                if (effects[i].effObj.activeInHierarchy)
                    effects[i].effObj.SetActive(false);
            }
        }

        //关闭正在打开的弹出框
        GameObject dialogCrt = GameObject.Find("DialogCrt(Clone)");
        if (dialogCrt != null) {
            DestroyImmediate(dialogCrt);
            UIGlobCtr.Dialog = null;
        }

        //在打开的对话窗口
        GameObject dialogBox = GameObject.Find("DialogBox(Clone)");
        if (dialogBox != null) {
            DestroyImmediate(dialogBox);
        }
    }

    void Update() {
        if (LGame.IsStop)
            return;

        // Pause is asserted again on every unpaused update, so anything that resumes play
        // mid-scene is paused again on the next frame.
        LGame.Pause(gameObject, true);
        CurrentLifeTime += Time.deltaTime;


        //为避免极端情况下出现卡剧情的奇葩情况，处理逻辑变更为计算值向下取整为0.01666
        int Lastnum = LastFrameExcuted;
        // Frames are counted by flooring elapsed time over the standard frame time, and every
        // frame since the last one run is fired, so a slow update never drops events. With a 1/60
        // s frame, 0.05 s elapsed gives frame 3, and frames 1 to 3 all fire.
        int Currentnum = (int)Mathf.Floor(CurrentLifeTime / Utility.GetStandardFrameTime());
        // Frame 0 is never reached here because the loop starts above LastFrameExcuted, which
        // begins at 0; frame 0 events run from OnDestroy instead.
        for (int i = Lastnum + 1; i <= Currentnum; i++) {
            LastFrameExcuted = i;
            ExcuteEvent(i);
        }

        // The scene ends by destroying its own object, and OnDestroy then restores play.
        if (CurrentLifeTime > MaxLiftTime) {
            Destroy(gameObject);
        }

        // IsInSkip makes the skip setup run once, however many times the key is pressed.
        if (!IsInSkip && m_CanSkip && InputManager.HaveInput(InputCode.UIEnter, KeyPressType.Down)) {
            IsInSkip = true;
            //关闭声音
            AudioListener.volume = 0;
            // 关闭“按Y跳过提示UI”
            UIGlobCtr.Instance.HideSkipTip();
            ShowBlackScreen();

            // 隐藏主摄像机
            LWeather.GetGateCamera().GetComponent<Camera>().cullingMask = 0;

            // Skipping speeds time up by MaxLiftTime / 1.5 rounded up, so the rest of the scene
            // runs out in about 1.5 real seconds before Update destroys this object.
            SharedBattleCtr.GetSharedBattleCtr().TimeScaleChange(Mathf.Ceil(MaxLiftTime / 1.5f), float.MaxValue, false, false);
        }
    }

    public void SetStory(int storyid, bool canSkip) {
        m_StoryID = storyid;
        m_CanSkip = canSkip;
        IsInSkip = false;
        if (m_CanSkip) {
            UIGlobCtr.Instance.ShowSkipTip();
        }

        EStory currentStory = null;
        // Mixed voice modes load text from the voice language's table; any other language value
        // leaves MaxLiftTime at 0, so the scene ends on its first update.
        if (LGame.CurrentRealLanguage == "CH" || LGame.CurrentRealLanguage == "EN") {
            currentStory = LBase.Get<EStory>(m_StoryID);
        } else if (LGame.CurrentRealLanguage == "CH_ENSound") {
            currentStory = DBase.Get<EStory>(m_StoryID, "EN");
        } else if (LGame.CurrentRealLanguage == "EN_CHSound") {
            currentStory = DBase.Get<EStory>(m_StoryID, "CH");
        }
        if (currentStory != null) {
            MaxLiftTime = Utility.GetStandardFrameTime() * currentStory.MaxLiftFrame;
        }

        // 取消角色位移
        LPlayerStatus.GetCurrentPlayer().GetComponent<CharCtr>().CancelForceMove(true, true);
        LPlayerStatus.GetCurrentPlayer().GetComponent<CharCtr>().GetCharStateParams().m_GravityLastTime = 0f;
        LPlayerStatus.ClearReplisome();
    }

    void ExcuteEvent(int frame) {
        List<EStoryEvent> currentEvents = new List<EStoryEvent>();

        if (LGame.CurrentRealLanguage == "CH" || LGame.CurrentRealLanguage == "EN") {
            currentEvents = LObjectIndex.ListStoryEventByOwnerIDAndFrame(m_StoryID, frame);
        } else {
            //配音混搭模式就不使用索引了，直接查表全部筛选一遍找出数据
            if (LGame.CurrentRealLanguage == "CH_ENSound") {
                // Events for this frame come from the voice language, and StorySay text (Paramet1)
                // is then taken from the other language by matching ID.
                currentEvents = DBase.ListAll<EStoryEvent>("EN").Where(c => c.OwnerID == m_StoryID && c.Frame == frame).ToList();
                var textEvents = DBase.ListAll<EStoryEvent>("CH").Where(c => c.OwnerID == m_StoryID).ToList();

                foreach (var e in currentEvents) {
                    if (e.EventName == GameEventType.StorySay) {
                        var textEvent = textEvents.FirstOrDefault(c => c.ID == e.ID);
                        if (textEvent != null) {
                            // This writes into the loaded record, so the swapped text stays on it
                            // after the call.
                            e.Paramet1 = textEvent.Paramet1;
                        }
                    }
                }
            } else if(LGame.CurrentRealLanguage == "EN_CHSound") {
                currentEvents = DBase.ListAll<EStoryEvent>("CH").Where(c => c.OwnerID == m_StoryID && c.Frame == frame).ToList();
                var textEvents = DBase.ListAll<EStoryEvent>("EN").Where(c => c.OwnerID == m_StoryID).ToList();

                foreach (var e in currentEvents) {
                    if (e.EventName == GameEventType.StorySay) {
                        var textEvent = textEvents.FirstOrDefault(c => c.ID == e.ID);
                        if (textEvent != null) {
                            e.Paramet1 = textEvent.Paramet1;
                        }
                    }
                }
            }
        }
        

        // Frames with no events skip the event manager call.
        if (currentEvents.Count == 0)
            return;

        EventManager.ExcuteAllEvent(currentEvents, gameObject);
    }

    void OnDestroy() {
        IsInSkip = false;

        // Skip cleanup only runs when skipping was allowed, which puts the time scale back to 1
        // and hides the black screen.
        if (m_CanSkip) {
            ShowBossUI showBossUI = FindObjectOfType<ShowBossUI>();
            if (showBossUI != null)
                showBossUI.EscChange();
            UIGlobCtr.Instance.ssu = null;
            UIGlobCtr.Instance.HideSkipTip();
            HideBlackScreen();
            SkillEventsAct.BlackScreenClose(false, 1, null);
            SharedBattleCtr.GetSharedBattleCtr().TimeScaleChange(1, float.MaxValue, false, false);
        }

        //结束最后讲话
        StorySayUICtr.DestoryStory();

        // Without the gate camera, the steps below that unpause play and reopen the minimap are
        // skipped.
        if (LWeather.GetGateCamera() == null)
            return;

        // 开启主摄像机
        LWeather.GetGateCamera().GetComponent<Camera>().cullingMask = -33;//所有层除去第5层

        GamePlayCameraCtr cameraCtr = LWeather.GetGateCamera().GetComponent<GamePlayCameraCtr>();
        if (cameraCtr != null)
            cameraCtr.ClearState();

        // 放开暂停
        if (!LGame.IsPaused)
            LGame.Pause(gameObject, true);
        LGame.InDrama = false;
        LGame.Resume(gameObject, true);
        CharCtr playerCtr = LPlayerStatus.GetCurrentPlayer().GetComponent<CharCtr>();
        if (playerCtr != null) {
            playerCtr.CancelLookAtSomeOne();
            List<EffectInfo> effects = playerCtr.GetEffectList(2);
            for (int i = 0; i < effects.Count; i++) {
                if (!effects[i].effObj.activeInHierarchy)
                    effects[i].effObj.SetActive(true);
            }
        }

        MiniMapCtr.Open(false);//小地图重新开启显示
        // 执行0帧事件
        ExcuteEvent(0);

        // 清楚剧情信息
        LGame.InStory = false;

        // StoryID is kept during a gate change.
        if (!LMapStatus.InGateChange)
            LGame.StoryID = 0;
    }

    private void ShowBlackScreen() {
        GameObject blackPrefab = RENNETIXResource.Load("Prefabs/UI/BlackScreen") as GameObject;
        if (blackPrefab == null) {
            Debug.Log("Load BlackScreen Failed!");
            return;
        }
        GameObject blackgo = GameObject.Instantiate(blackPrefab) as GameObject;
        // The name is what HideBlackScreen searches for with GameObject.Find, so the two must
        // match.
        blackgo.name = "BlackScreen";
        blackgo.transform.position = new Vector3(0, 0, 0);
        blackgo.transform.localScale = Vector3.one;
        blackgo.transform.localRotation = Quaternion.identity;
    }

    private void HideBlackScreen() {
        GameObject blackgo = GameObject.Find("BlackScreen");
        if (blackgo != null) {
            blackgo.GetComponent<BlackScreenCtr>().Hide();
        }
    }
}
