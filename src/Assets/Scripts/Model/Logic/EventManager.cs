/*
 * Dispatches game events by type. A static constructor fills one table that maps each
 * GameEventType to an EventProcessor handler and a second table that maps a few types to
 * EventCheck predicates. Callers turn EGameEvent records into OneEvent objects sorted by IndexID
 * and run them in order through ExcuteEvent, which looks up the handler and logs any exception
 * instead of rethrowing it. CheckEvent and CkeckAllEvent consult only the check table, so a list
 * can be tested without running any handler.
 */
namespace Assets.Scripts.Model.Logic
{
    using Assets.Scripts.Model.Entity;
    using Assets.Scripts.Model.Logic.Event;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;

    public class EventManager
    {
        /// <summary>
        /// Handler table keyed by event type. ExcuteEvent consults only this table, so an event
        /// type with no entry here is dropped without any log message.
        /// </summary>
        private static Dictionary<GameEventType, Action<OneEvent>> _EventPool;
        /// <summary>
        /// Optional pre-checks keyed by event type, consulted only by CheckEvent. A type without an
        /// entry counts as passing.
        /// </summary>
        private static Dictionary<GameEventType, Func<OneEvent, bool>> _EventCheckPool;
        /// <summary>
        /// Runs once, before the first use of any EventManager member. Dictionary.Add throws
        /// ArgumentException on a key that is already present. A second registration of one
        /// GameEventType would therefore make this constructor fail, and every later access to
        /// EventManager would throw TypeInitializationException. Registration order has no effect
        /// on lookup.
        /// </summary>
        static EventManager()
        {
            _EventPool = new Dictionary<GameEventType, Action<OneEvent>>();
            // Each entry binds a handler method to a delegate. The handler receives the whole
            // OneEvent and reads its own parameters from Params, OtherPars and Sender.
            _EventPool.Add(GameEventType.GetGold, new Action<OneEvent>(EventProcessor.GetGold));
            _EventPool.Add(GameEventType.ChoosableRewards, null);
            _EventPool.Add(GameEventType.ReceiveTasks, new Action<OneEvent>(EventProcessor.ReceiveTasks));   ///接收任务事件
            _EventPool.Add(GameEventType.TasksFailed, new Action<OneEvent>(EventProcessor.TasksFailed));   ///任务失败事件
            _EventPool.Add(GameEventType.TipsEventSay, new Action<OneEvent>(EventProcessor.TipsEventSay));   ///提示框说话事件
            _EventPool.Add(GameEventType.PickProps, new Action<OneEvent>(EventProcessor.PickProps));   ///拾取物品事件
            _EventPool.Add(GameEventType.GetProps, new Action<OneEvent>(EventProcessor.GetProps));   ///获得物品事件
            _EventPool.Add(GameEventType.DeductionProps, new Action<OneEvent>(EventProcessor.DeductionProps));   ///扣除物品事件
            _EventPool.Add(GameEventType.OpenTheSwitch, new Action<OneEvent>(EventProcessor.OpenTheSwitch));   ///开关打开事件
            _EventPool.Add(GameEventType.EscPlot, new Action<OneEvent>(EventProcessor.EscPlot));       ///退出剧情事件
            _EventPool.Add(GameEventType.PlayAnimator, new Action<OneEvent>(EventProcessor.PlayAnimator));   ///播放指定动画事件   
            _EventPool.Add(GameEventType.OpenTheDoor, new Action<OneEvent>(EventProcessor.OpenTheDoor));   ///开门事件
            _EventPool.Add(GameEventType.StoryAction, new Action<OneEvent>(EventProcessor.StoryAction));   ///剧情中动作事件
            _EventPool.Add(GameEventType.StorySay, new Action<OneEvent>(EventProcessor.StorySay));   ///剧情中说话事件
            _EventPool.Add(GameEventType.CameraFocus, new Action<OneEvent>(EventProcessor.CameraFocus));   ///镜头对焦
            _EventPool.Add(GameEventType.HandoverTask, new Action<OneEvent>(EventProcessor.HandoverTask));   ///交任务 
            _EventPool.Add(GameEventType.BeginStory, new Action<OneEvent>(EventProcessor.BeginStory));   ///开始剧情
            _EventPool.Add(GameEventType.ChangeSide, new Action<OneEvent>(EventProcessor.ChangeSide));   ///改变角色朝向
            _EventPool.Add(GameEventType.ChangeHP, new Action<OneEvent>(EventProcessor.ChangeHP));   ///改变生命值
            _EventPool.Add(GameEventType.PlayEffectBindObj, new Action<OneEvent>(EventProcessor.PlayEffectBindObj));///绑定物体的特效
            _EventPool.Add(GameEventType.PlaySoundEffect, new Action<OneEvent>(EventProcessor.PlaySoundEffect));///播放音效
            _EventPool.Add(GameEventType.CameraFocusObj, new Action<OneEvent>(EventProcessor.CameraFocusObj));///镜头对焦物体
            _EventPool.Add(GameEventType.ObjectExplode, new Action<OneEvent>(EventProcessor.ObjectExplode));///物体爆炸
            _EventPool.Add(GameEventType.ObjectMove, new Action<OneEvent>(EventProcessor.ObjectMove));///物体移动逻辑

            _EventPool.Add(GameEventType.FinishTask, new Action<OneEvent>(EventProcessor.FinishTask));///完成任务
            _EventPool.Add(GameEventType.SetWeather, new Action<OneEvent>(EventProcessor.SetWeather));///设置天气
            _EventPool.Add(GameEventType.OpenStore, new Action<OneEvent>(EventProcessor.OpenStore));///打开商城
            _EventPool.Add(GameEventType.ForcePlayMotion, new Action<OneEvent>(EventProcessor.ForcePlayMotion));///强制播放动作
            _EventPool.Add(GameEventType.ObjectPosition, new Action<OneEvent>(EventProcessor.ObjectPosition));///修改物体位置
            _EventPool.Add(GameEventType.PlayerBack, new Action<OneEvent>(EventProcessor.PlayerBack));///修改角色返回点
            _EventPool.Add(GameEventType.OpenLock, new Action<OneEvent>(EventProcessor.OpenLock));///打开锁

            _EventPool.Add(GameEventType.SelfChangeHP, new Action<OneEvent>(EventProcessor.SelfChangeHP));///自己改变HP
            _EventPool.Add(GameEventType.AddStatus, new Action<OneEvent>(EventProcessor.AddStatus));///给角色添加状态
            _EventPool.Add(GameEventType.LaunchMissile, new Action<OneEvent>(EventProcessor.LaunchMissile));///发射导弹
            _EventPool.Add(GameEventType.SelfChangeMP, new Action<OneEvent>(EventProcessor.SelfChangeMP));///自己改变MP
            _EventPool.Add(GameEventType.ChangePlayerMoveType, new Action<OneEvent>(EventProcessor.ChangePlayerMoveType));///修改移动方式
            _EventPool.Add(GameEventType.CancelAllHandControl, new Action<OneEvent>(EventProcessor.CancelAllHandControl));///取消所有手动控制
            _EventPool.Add(GameEventType.ScreenShake, new Action<OneEvent>(EventProcessor.ScreenShake));///摄像机抖动
            _EventPool.Add(GameEventType.RadialBlur, new Action<OneEvent>(EventProcessor.RadialBlur));///径向模糊
            _EventPool.Add(GameEventType.ObstacleTrigger, new Action<OneEvent>(EventProcessor.ObstacleTrigger));///障碍物触发
            _EventPool.Add(GameEventType.SkillEventTrigger, new Action<OneEvent>(EventProcessor.SkillEventTrigger));///技能事件触发
            _EventPool.Add(GameEventType.BeginStoryAfterMove, new Action<OneEvent>(EventProcessor.BeginStoryAfterMove));///到达指定地点进行剧情

            _EventPool.Add(GameEventType.CameraPlay, new Action<OneEvent>(EventProcessor.CameraPlay));///剧情镜头移动
            _EventPool.Add(GameEventType.TreasureBox, new Action<OneEvent>(EventProcessor.TreasureBox));///宝箱开启
            _EventPool.Add(GameEventType.QESwitch, new Action<OneEvent>(EventProcessor.QESwitch));///Q E开关

            _EventPool.Add(GameEventType.BuyBuffer, new Action<OneEvent>(EventProcessor.BuyBuffer));///购买BUFFER
            _EventPool.Add(GameEventType.PlayRobotBallAnimation, new Action<OneEvent>(EventProcessor.PlayRobotBallAnimation));///播放小球动画
            _EventPool.Add(GameEventType.OpenSaveGame, new Action<OneEvent>(EventProcessor.OpenSaveGame));///打开存档界面
            _EventPool.Add(GameEventType.WarpGate, new Action<OneEvent>(EventProcessor.WarpGate));///穿梭门
            _EventPool.Add(GameEventType.PlayBackGroundMusic, new Action<OneEvent>(EventProcessor.PlayBackGroundMusic));///播放背景音乐
            _EventPool.Add(GameEventType.CameraMiddleOffset, new Action<OneEvent>(EventProcessor.CameraMiddleOffset));///镜头偏移
            _EventPool.Add(GameEventType.BlackScreen, new Action<OneEvent>(EventProcessor.BlackScreen));///黑屏内剧情

            _EventPool.Add(GameEventType.PlayerTeachData, new Action<OneEvent>(EventProcessor.PlayerTeachData));///播放数据样本使用动作
            _EventPool.Add(GameEventType.PlayerBeforeTeachData, new Action<OneEvent>(EventProcessor.PlayerBeforeTeachData));///在播放数据样本使用动作前

            _EventPool.Add(GameEventType.TurnOffLight, new Action<OneEvent>(EventProcessor.TurnOffLight));///关掉平行光源
            _EventPool.Add(GameEventType.TurnOnLight, new Action<OneEvent>(EventProcessor.TurnOnLight));///打开平行光源

            _EventPool.Add(GameEventType.ShowRobot, new Action<OneEvent>(EventProcessor.ShowRobot));///展示启动机器人动画
            _EventPool.Add(GameEventType.CloseRobot, new Action<OneEvent>(EventProcessor.CloseRobot));///关闭机器人

            _EventPool.Add(GameEventType.OpenFormulaStore, new Action<OneEvent>(EventProcessor.OpenFormulaStore));///打开配方商店
            _EventPool.Add(GameEventType.ClearStatus, new Action<OneEvent>(EventProcessor.ClearStatus));///清除状态

            _EventPool.Add(GameEventType.PlayEffectOnPosition, new Action<OneEvent>(EventProcessor.PlayEffectOnPosition));///在指定位置播放特效
            _EventPool.Add(GameEventType.ChangeMastery, new Action<OneEvent>(EventProcessor.ChangeMastery));///改变技能熟练度
            _EventPool.Add(GameEventType.SetInteractionCooling, new Action<OneEvent>(EventProcessor.SetInteractionCooling));///设置指定物体冷却时间
            _EventPool.Add(GameEventType.BuyItem, new Action<OneEvent>(EventProcessor.BuyItem));/// 买物品
            _EventPool.Add(GameEventType.ErrorTips, new Action<OneEvent>(EventProcessor.ErrorTips));///错误提示
            _EventPool.Add(GameEventType.PlayerAddStatus, new Action<OneEvent>(EventProcessor.PlayerAddStatus)); ///玩家添加状态
            _EventPool.Add(GameEventType.ClearSkillCoolingTime, new Action<OneEvent>(EventProcessor.ClearSkillCoolingTime)); ///清除技能冷却
            _EventPool.Add(GameEventType.EnterChallengeGate, new Action<OneEvent>(EventProcessor.EnterChallengeGate));///进入挑战关卡
            _EventPool.Add(GameEventType.ExitChallengeGate, new Action<OneEvent>(EventProcessor.ExitChallengeGate));///退出挑战关卡
            _EventPool.Add(GameEventType.ShowChallengeGateResult, new Action<OneEvent>(EventProcessor.ShowChallengeGateResult));///显示挑战结果
            _EventPool.Add(GameEventType.LookAtSomeOneTalk, new Action<OneEvent>(EventProcessor.LookAtSomeOneTalk));///去找专用的人说话
            _EventPool.Add(GameEventType.ThanksTrial, new Action<OneEvent>(EventProcessor.ThanksTrial));///完成试炼体验
            _EventPool.Add(GameEventType.OpenSkill, new Action<OneEvent>(EventProcessor.OpenSkill));///解锁技能
            _EventPool.Add(GameEventType.StatusHpChange, new Action<OneEvent>(EventProcessor.StatusHpChange));///状态血量变化
            _EventPool.Add(GameEventType.LockCharHP, new Action<OneEvent>(EventProcessor.LockCharHP));///锁定角色血量
            _EventPool.Add(GameEventType.AutoSaveGame, new Action<OneEvent>(EventProcessor.AutoSaveGame));///自动保存游戏
            _EventPool.Add(GameEventType.TriggerCharDead, new Action<OneEvent>(EventProcessor.TriggerCharDead));///触发角色死亡
            _EventPool.Add(GameEventType.ClearDebufferStatus, new Action<OneEvent>(EventProcessor.ClearDebufferStatus));///清除所有减益状态
            _EventPool.Add(GameEventType.OpenTheSwitchTo, new Action<OneEvent>(EventProcessor.OpenTheSwitchTo));///开关打开到
            _EventPool.Add(GameEventType.GamePassAllGate, new Action<OneEvent>(EventProcessor.GamePassAllGate));///通关所有关卡
            _EventPool.Add(GameEventType.CreateChar, new Action<OneEvent>(EventProcessor.CreateChar));///生成角色
            _EventPool.Add(GameEventType.DestroyObject, new Action<OneEvent>(EventProcessor.DestroyObject));///销毁物体
            _EventPool.Add(GameEventType.NpcSay, new Action<OneEvent>(EventProcessor.NpcSay));///NPC说话
            _EventPool.Add(GameEventType.OpenBook, new Action<OneEvent>(EventProcessor.OpenBook));///打开教学书
            _EventPool.Add(GameEventType.CloseBook, new Action<OneEvent>(EventProcessor.CloseBook));///关闭教学书
            _EventPool.Add(GameEventType.ChangeMoveBoxParent, new Action<OneEvent>(EventProcessor.ChangeMoveBoxParent));///修改绑定物体位置的父物体(MoveBox)
            _EventPool.Add(GameEventType.ShowPrompt, new Action<OneEvent>(EventProcessor.ShowPrompt));///展示提示框
            _EventPool.Add(GameEventType.CancelForcePlayMotion, new Action<OneEvent>(EventProcessor.CancelForcePlayMotion));///取消强制播放动作
            _EventPool.Add(GameEventType.ChangeNPCActionModel, new Action<OneEvent>(EventProcessor.ChangeNPCActionModel));///改变NPC动作模式
            _EventPool.Add(GameEventType.ShowBoss, new Action<OneEvent>(EventProcessor.ShowBoss));///展示BOSS
            _EventPool.Add(GameEventType.ShowImageBox, new Action<OneEvent>(EventProcessor.ShowImageBox));///播放规则图
            _EventPool.Add(GameEventType.ShowGifBox, new Action<OneEvent>(EventProcessor.ShowGifBox));///播放规则gif
            _EventPool.Add(GameEventType.HideImageBox, new Action<OneEvent>(EventProcessor.HideImageBox));///关闭规则图
            _EventPool.Add(GameEventType.HideGifBox, new Action<OneEvent>(EventProcessor.HideGifBox));///关闭规则gif
            _EventPool.Add(GameEventType.OpenCodeLock, new Action<OneEvent>(EventProcessor.OpenCodeLock));///密码锁
            _EventPool.Add(GameEventType.HideUI, new Action<OneEvent>(EventProcessor.HideUI));///隐藏UI
            _EventPool.Add(GameEventType.StopHideUI, new Action<OneEvent>(EventProcessor.StopHideUI));///停止隐藏UI
            _EventPool.Add(GameEventType.OpenStrengthenUI, new Action<OneEvent>(EventProcessor.OpenStrengthenUI));///打开强化界面
            _EventPool.Add(GameEventType.AddPicture, new Action<OneEvent>(EventProcessor.AddPicture));///添加图鉴   
            _EventPool.Add(GameEventType.CharDead, new Action<OneEvent>(EventProcessor.CharDead));///角色死亡   
            _EventPool.Add(GameEventType.KillCharStatusTrigger, new Action<OneEvent>(EventProcessor.KillCharStatusTrigger));///击杀角色状态触发器   
            _EventPool.Add(GameEventType.ShowCharAttribute, new Action<OneEvent>(EventProcessor.ShowCharAttribute));///展示角色属性   
            _EventPool.Add(GameEventType.ShowCharDropInfo, new Action<OneEvent>(EventProcessor.ShowCharDropInfo));///展示角色掉落信息   
            _EventPool.Add(GameEventType.TimeChange, new Action<OneEvent>(EventProcessor.TimeChange));///时间切换   
            _EventPool.Add(GameEventType.OpenBlackMiniMap, new Action<OneEvent>(EventProcessor.OpenBlackMiniMap));///打开黑色小地图   
            _EventPool.Add(GameEventType.CloseBlackMiniMap, new Action<OneEvent>(EventProcessor.CloseBlackMiniMap));///关闭黑色小地图

            
            _EventPool.Add(GameEventType.GameEndScene, new Action<OneEvent>(EventProcessor.GameEndScene));///游戏终幕
            _EventPool.Add(GameEventType.CharStop, new Action<OneEvent>(EventProcessor.CharStop));///角色停止
            _EventPool.Add(GameEventType.ColorCorrectionEff, new Action<OneEvent>(EventProcessor.ColorCorrectionEff));///镜头颜色校正效果
            _EventPool.Add(GameEventType.ShowCommunication, new Action<OneEvent>(EventProcessor.ShowCommunication));///打开通讯
            _EventPool.Add(GameEventType.AddPassiveSkill, new Action<OneEvent>(EventProcessor.AddPassiveSkill));///增加被动技能
            _EventPool.Add(GameEventType.BeginEvents, new Action<OneEvent>(EventProcessor.BeginEvents));///执行指定ID的Event
            _EventPool.Add(GameEventType.GamePause, new Action<OneEvent>(EventProcessor.GamePause));///游戏暂停
            _EventPool.Add(GameEventType.GameResume, new Action<OneEvent>(EventProcessor.GameResume));///游戏恢复

            _EventPool.Add(GameEventType.DLCGameEnd, new Action<OneEvent>(EventProcessor.DLCGameEnd));///DLC游戏结束
            _EventPool.Add(GameEventType.SetDLCTime, new Action<OneEvent>(EventProcessor.SetDLCTime));///设置DLC时间
            _EventPool.Add(GameEventType.AddPlayerExp, new Action<OneEvent>(EventProcessor.AddPlayerExp));///增加角色经验
            _EventPool.Add(GameEventType.OpenDismantleUI, new Action<OneEvent>(EventProcessor.OpenDismantleUI));///打开玩家物品拆解UI
            _EventPool.Add(GameEventType.EnablePlayerController, new Action<OneEvent>(EventProcessor.EnablePlayerController));///开启玩家控制器
            
            _EventPool.Add(GameEventType.ReclaimAllMastery, new Action<OneEvent>(EventProcessor.ReclaimAllMastery));///还原所有熟练度
            _EventPool.Add(GameEventType.ReclaimOneMastery, new Action<OneEvent>(EventProcessor.ReclaimOneMastery));///还原单个熟练度
            
            
            // Checks live apart from handlers, so evaluating a check never runs the matching
            // handler.
            _EventCheckPool = new Dictionary<GameEventType, Func<OneEvent, bool>>();
            // DeductionProps is the only type with a check, and it also has a handler registered
            // above under the same key.
            _EventCheckPool.Add(GameEventType.DeductionProps, new Func<OneEvent, bool>(EventCheck.DeductionProps));   ///扣除物品事件
        }

        /// <summary>
        /// Runs a single event through its registered handler, or does nothing when its type has no
        /// entry.
        /// </summary>
        public static void ExcuteEvent(OneEvent oneEvent)
        {
            // The lookup key is the event's Name, its GameEventType. A null oneEvent throws
            // NullReferenceException here, before the try block, so that exception reaches the
            // caller.
            if (!_EventPool.ContainsKey(oneEvent.Name))
            {
                return;
            }
            // Exceptions from a handler are logged with the event name, message and stack trace
            // and then swallowed. Within ExcuteAllEvent, a failing event therefore does not stop
            // the events after it, and the caller gets no signal of the failure.
            try
            {
                _EventPool[oneEvent.Name](oneEvent);
            }
            catch (Exception ex)
            {
                Debug.Log("执行事件出错:" + oneEvent.Name + " " + ex.Message + " " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Turns stored event records into OneEvent objects that all share one sender, then runs
        /// them in ascending IndexID order.
        /// </summary>
        public static void ExcuteAllEvent(List<EGameEvent> eventList, GameObject sender)
        {
            // OrderBy is a stable sort that builds a new list, so the caller's list keeps its
            // order and entries with equal IndexID keep their relative order. Example: entries
            // with IndexIDs 3, 1, 1 run as the second, then the third, then the first. A null
            // eventList makes OrderBy throw ArgumentNullException.
            List<EGameEvent> list = eventList.OrderBy(c => c.IndexID).ToList<EGameEvent>();
            List<OneEvent> events = new List<OneEvent>();
            list.ForEach(delegate (EGameEvent e)
            {
                // In this overload OtherPars stays empty, MasterID stays 0 and IsLoopEvent stays
                // false.
                events.Add(new OneEvent
                {
                    Name = e.EventName,
                    Params = e.GetAllParamet(),
                    Sender = sender
                });
            });
            // Resolves to the List<OneEvent> overload, which returns at once when nothing was
            // built.
            ExcuteAllEvent(events);
        }

        /// <summary>
        /// Like the overload above, but it also appends the extra pars to every event and fills
        /// status fields for EStatusEvent records.
        /// </summary>
        public static void ExcuteAllEvent<T>(List<T> eventList, GameObject sender, params object[] pars)
        {
            // Every item must be an EGameEvent or a subclass of it. The as cast yields null for
            // any other item, and reading IndexID on that null during sorting throws
            // NullReferenceException.
            List<EGameEvent> list = (from c in eventList select c as EGameEvent).ToList<EGameEvent>();

            List<OneEvent> events = new List<OneEvent>();
            // Declared outside the lambda but assigned a new instance on each call, and each
            // instance is added to events before the next call replaces it, so every list entry is
            // a distinct OneEvent.
            OneEvent one;
            list.OrderBy(c => c.IndexID).ToList<EGameEvent>().ForEach(delegate (EGameEvent e)
            {
                one = new OneEvent
                {
                    Name = e.EventName,
                    Params = e.GetAllParamet(),
                    Sender = sender,
                };
                // The same pars objects are appended, in order, to every event in the batch. An
                // event and its neighbours therefore see the same instances at the same OtherPars
                // index, readable with GetOtherParamsValue.
                foreach (object par in pars)
                {
                    one.OtherPars.Add(par);
                }

                // This is an exact type match, so a subclass of EStatusEvent does not take this
                // branch and keeps MasterID 0 and IsLoopEvent false.
                if (e.GetType() == typeof(EStatusEvent))
                {
                    one.MasterID = e.OwnerID;
                    // String == is an ordinal, case-sensitive comparison. Example: a Type of
                    // "StatusLoopEvent" gives true, while "statusloopevent" or a null Type gives
                    // false.
                    one.IsLoopEvent = ((EStatusEvent)e).Type == "StatusLoopEvent";
                }
                events.Add(one);
            });

            // Execution follows the sorted order built above, and ExcuteEvent catches each
            // handler's errors separately.
            ExcuteAllEvent(events);
        }


        /// <summary>
        /// Checks the events in list order, not IndexID order, and returns true for an empty list.
        /// </summary>
        public static bool CkeckAllEvent(List<EGameEvent> eventList, GameObject sender)
        {
            foreach (EGameEvent e in eventList)
            {
                // Stops at the first failing check, so later checks are not evaluated. Example:
                // with three events where only the second is a DeductionProps that fails, the
                // first passes because it has no check, the second returns false, and the third is
                // never examined.
                if (!(CheckEvent(e, sender)))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns true for any type without a registered check. Otherwise it builds a temporary
        /// OneEvent and returns the predicate's answer.
        /// </summary>
        public static bool CheckEvent(EGameEvent e, GameObject sender)
        {
            if (!_EventCheckPool.ContainsKey(e.EventName))
            {
                return true;
            }

            // The temporary event gets its own GUID, no OtherPars and default MasterID, so a check
            // sees only the record's parameters and the sender.
            OneEvent one = new OneEvent { Name = e.EventName, Params = e.GetAllParamet(), Sender = sender };
            // Unlike ExcuteEvent, this call has no try block, so an exception thrown by a check
            // propagates to the caller of CheckEvent or CkeckAllEvent.
            return _EventCheckPool[e.EventName](one);
        }

        /// <summary>
        /// Runs already-built events in the order given, without sorting, so callers that need
        /// IndexID order sort before calling it.
        /// </summary>
        public static void ExcuteAllEvent(List<OneEvent> eventList)
        {
            // A null or empty list is accepted and simply runs nothing.
            if (eventList == null || eventList.Count == 0)
            {
                return;
            }
            // Each event goes through ExcuteEvent, so an unknown type is skipped and a failing
            // handler is logged without ending the loop.
            foreach (OneEvent e in eventList)
            {
                ExcuteEvent(e);
            }
        }
    }
}
