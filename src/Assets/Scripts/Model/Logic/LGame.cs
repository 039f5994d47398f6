/*
 * Holds the game's global state in static fields and provides pausing, stopping, cutscene camera
 * switching, level-switch cleanup and the resolution and language option lists. Pause disables
 * every AI and player controller and records their GameObjects in charList, and Resume re-enables
 * whatever charList holds. Only the caller that paused can resume, unless the resume is forced.
 * Stop and Run work separately from pausing, through the shared battle controller's time scale.
 * The language code is read once from the game settings, or from LConfig when the setting is
 * empty, and then cached.
 */
using Assets.Scripts.Model.DAL;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Lemon;

namespace Assets.Scripts.Model.Logic
{
    /// <summary>
    /// 游戏辅助类
    /// </summary>
    public class LGame
    {
        /// <summary>
        /// 游戏是否停止，默认为否
        /// </summary>
        public static bool IsStop = false;

        /// <summary>
        /// 游戏是否暂停，默认为否
        /// </summary>
        public static bool IsPaused = false;

        /// <summary>
        /// 游戏对话时全局视角控制是否开启，默认为否
        /// </summary>
        public static bool InDrama = false;

        /// <summary>
        /// 游戏剧情对话激活时全局视角控制是否开启，默认为否
        /// </summary>
        public static bool InStory = false;

        /// <summary>
        /// 当前剧情的ID，一次剧情对话默认为0
        /// </summary>
        public static int StoryID = 0;

        /// <summary>
        /// 当前对话的对象，默认为null
        /// </summary>
        public static GameObject CurrentTipsObj = null;

        /// <summary>
        /// 剧情对话的目标对象，默认为null
        /// </summary>
        public static GameObject CurrentTargetObj = null;

        /// <summary>
        /// 暂停按键sender
        /// </summary>
        public static GameObject PauseSender = null;

        /// <summary>
        /// 进入挑战关卡中
        /// </summary>
        public static bool InChallengeGate = false;

        /// <summary>
        /// 进入挑战关卡前的关卡ID
        /// </summary>
        public static int EnterChallengeGateBeforeGateID = 0;

        /// <summary>
        /// 进入挑战关卡前的人物坐标
        /// </summary>
        public static Vector3 EnterChallengeGateBeforePlayerPosition = Vector3.zero;

        /// <summary>
        /// 进入挑战关卡前的关卡任务
        /// </summary>
        public static string EnterChallengeGateTasks = string.Empty;

        /// <summary>
        /// GameObjects stopped by the most recent Pause. Pause clears it before refilling it, but
        /// Resume only reads it, so its entries stay until the next Pause.
        /// </summary>
        private static List<Object> charList = new List<Object>();

        /// <summary>
        /// 记录上次显示血量变化的时间（默认没显示过为-18000）
        /// </summary>
        public static int LastHpChangeShowDialogTime = -18000;

        /// <summary>
        /// 挑战关卡挑成功切换职业后是否继承背包装备
        /// </summary>
        public static bool InheritEquipment = false;


        /// <summary>
        /// 当前语言
        /// </summary>
        public static string CurrentLanguage
        {
            get
            {
                // Any code starting with "CH" maps to "CH", which covers "CH" and "CH_ENSound".
                // Every other code, including "EN_CHSound", maps to "EN".
                if (CurrentRealLanguage.StartsWith("CH"))
                    return "CH";
                else
                    return "EN";

            }
        }

        /// <summary>
        /// Width and height pairs in ascending order. GetResolution returns this same list, so any
        /// change a caller makes to it is shared.
        /// </summary>
        private static List<KeyValuePair<int, int>> resolutionList = new List<KeyValuePair<int, int>>();

        static LGame()
        {
            // Static field initializers run before this body, so languageList already exists here
            // even though it is declared further down.
            resolutionList.Add(new KeyValuePair<int, int>(854, 480));
            resolutionList.Add(new KeyValuePair<int, int>(1280, 720));
            resolutionList.Add(new KeyValuePair<int, int>(1366, 768));
            resolutionList.Add(new KeyValuePair<int, int>(1600, 900));
            resolutionList.Add(new KeyValuePair<int, int>(1920, 1080));
            resolutionList.Add(new KeyValuePair<int, int>(2560, 1440));
            resolutionList.Add(new KeyValuePair<int, int>(3840, 2160));

            // Key is the lookup key for the option's display text, and Value is the language code
            // stored in the settings.
            languageList.Add(new KeyValuePair<string, string>("LanguageEN", "EN"));
            languageList.Add(new KeyValuePair<string, string>("LanguageCH", "CH"));
            languageList.Add(new KeyValuePair<string, string>("LanguageCH_ENSound", "CH_ENSound"));
            languageList.Add(new KeyValuePair<string, string>("LanguageEN_CHSound", "EN_CHSound"));
        }

        private static List<KeyValuePair<string, string>> languageList = new List<KeyValuePair<string, string>>();

        private static string _CurrentRealLanguage;

        public static string CurrentRealLanguage
        {
            get
            {
                // An empty cached value counts as not loaded yet. If both sources are empty, the
                // lookup runs again on every read.
                if (string.IsNullOrEmpty(_CurrentRealLanguage))
                {
                    // An empty setting counts as unset. After the first successful read, later
                    // changes to GameSetting.Language do not reach this property.
                    if (!string.IsNullOrEmpty(SingletonBase<GameSettingManager>.Instance.GameSetting.Language))
                    {
                        _CurrentRealLanguage = SingletonBase<GameSettingManager>.Instance.GameSetting.Language;
                    }
                    else
                    {
                        // Writes the configured default back into the settings, so the next read
                        // finds it there.
                        _CurrentRealLanguage = LConfig.Language;
                        SingletonBase<GameSettingManager>.Instance.GameSetting.Language = _CurrentRealLanguage;
                    }
                }

                return _CurrentRealLanguage;
            }
        }

        /// <summary>
        /// 游戏暂停
        /// </summary>
        public static void Pause(GameObject sender, bool effectFightUI = true, bool needStopStoryNPC = true, List<GameObject> stopObjs = null)
        {
            // Repeated pauses are ignored, so the first sender owns the pause until Resume is
            // called with it or forced.
            if (IsPaused) return;
            PauseSender = sender;
            IsPaused = true;

            GameObject uiRoot;
            GameObject uiCamera;

            if (effectFightUI)
            {
                uiRoot = GameObject.Find("UI Root");
                if (uiRoot != null)
                {
                    // Assumes the UI camera sits on the first child of the first child of "UI
                    // Root". Disabling it hides the fight UI while paused.
                    uiCamera = uiRoot.transform.GetChild(0).gameObject;
                    uiCamera.transform.GetChild(0).GetComponent<Camera>().enabled = false;
                }
            }

            Object[] aicmlist = Object.FindObjectsOfType(typeof(AIContorller));
            Object[] playercmlist = Object.FindObjectsOfType(typeof(PlayerController));

            charList.Clear();

            foreach (Object cmd in aicmlist) //停止AI
            {
                AIContorller obj = (AIContorller)cmd;

                // Characters playing a death skill keep running and are not added to charList, so
                // Resume never touches them.
                if (obj.GetComponent<CharCtr>().GetCharStateParams().m_IsInDeadSkill) continue; //在死亡技能过程中的人物

                if (obj.DisableAI) continue;

                // When story NPCs should keep running, static characters are skipped unless
                // stopObjs lists them.
                if (!needStopStoryNPC && obj.GetComponent<CharCtr>().IsStatic) //剧情中不暂停NPC
                {
                    if (!(stopObjs != null && (stopObjs != null && stopObjs.Contains(obj.gameObject)))) continue;
                }
                obj.enabled = false;
                obj.GetComponent<Rigidbody>().velocity = Vector3.zero;
                // Ends the current skill before the character is frozen, so no skill is left
                // mid-cast during the pause.
                obj.GetComponent<CharSkillCtr>().OnSkillEnds(null); //先停止当前的技能
                obj.GetComponent<CharCtr>().CancelForceMove();
                obj.GetComponent<CharCtr>().GetCharStateParams().m_IsMoving = false;
                // Resume sets TimeOut and m_IsDisable back to false for every character in
                // charList.
                obj.GetComponent<CharCtr>().GetCharStateParams().TimeOut = true;
                obj.GetComponent<CharCtr>().GetCharStateParams().m_IsDisable = true;

                obj.Stop();
                charList.Add(obj.gameObject);
            }

            // Players are stopped without the death-skill or DisableAI checks, so every
            // PlayerController found is disabled.
            foreach (Object cmd in playercmlist) //停止玩家
            {
                PlayerController obj = (PlayerController)cmd;
                CharCtr charCtr = obj.GetComponent<CharCtr>();

                obj.enabled = false;

                Animator anim = charCtr.GetComponent<Animator>();
                // Zeroes the animator's Moving parameter and the move state, so the walk animation
                // does not keep playing while frozen.
                anim.SetInteger("Moving", 0);
                charCtr.GetCharStateParams().SetMoving(MoveType.None);
                charCtr.CancelForceMove();

                charCtr.GetCharStateParams().TimeOut = true;
                obj.GetComponent<Rigidbody>().velocity = Vector3.zero;
                obj.GetComponent<CharSkillCtr>().OnSkillEnds(null);

                //禁用角色
                charCtr.GetCharStateParams().m_IsDisable = true;
                charCtr.GetCharStateParams().m_DisableLastTime = 0;
                charList.Add(charCtr.gameObject);
            }
        }

        /// <summary>
        /// 游戏恢复
        /// </summary>
        public static void Resume(GameObject sender, bool effectFightUI = true, bool forceResume = false)
        {
            // Ignored unless the caller is the one that paused, or forceResume is true.
            if (!IsPaused) return;
            if (PauseSender != sender && !forceResume) return;
            PauseSender = null;
            IsPaused = false;

            GameObject uiRoot;

            if (effectFightUI)
            {
                uiRoot = GameObject.Find("UI Root");
                if (uiRoot != null)
                {
                    GameObject uiCamera = uiRoot.transform.GetChild(0).gameObject;
                    uiCamera.transform.GetChild(0).GetComponent<Camera>().enabled = true;
                }
            }


            // Destroyed GameObjects compare equal to null under Unity's overloaded equality, so
            // they are skipped here.
            foreach (Object obj in charList) //特效和角色有可能被删除了
            {
                GameObject go = obj as GameObject;
                if (go == null) continue; //是特效

                if (go.GetComponent<AIContorller>() != null)
                    go.GetComponent<AIContorller>().enabled = true;

                if (go.GetComponent<PlayerController>() != null)
                    go.GetComponent<PlayerController>().enabled = true;

                // Velocity is zeroed again so nothing stored during the pause jumps the character
                // on resume.
                if (go.GetComponent<Rigidbody>() != null)
                    go.GetComponent<Rigidbody>().velocity = Vector3.zero;

                if (go.GetComponent<CharCtr>() != null)
                {
                    go.GetComponent<CharCtr>().GetCharStateParams().TimeOut = false;
                    //启用角色
                    go.GetComponent<CharCtr>().GetCharStateParams().m_IsDisable = false;
                    // Called after the disable flag is cleared so the character's starting
                    // movement power is restored.
                    go.GetComponent<CharCtr>().RecoverInitMovePower();
                }
            }
        }

        /// <summary>
        /// 清除游戏物理内存，用于关卡切换
        /// </summary>
        public static void DestorySomething()
        {
            // Drops the player reference first, before the pooled characters are destroyed.
            LPlayerStatus.player = null;

            CharPoolManager.DestroyAll(); //实体武器释放，人物重置，过关的话特效消失

            // The controllers are looked up before the weather and status clears and destroyed
            // after them.
            GameObject sceneCtr = GameObject.Find("SceneCtr");
            GameObject musicBgm = GameObject.Find("SoundCtr");
            GameObject sharedBattleCtr = SharedBattleCtr.GetSharedGameObject();

            LWeather.UnLoadGateWeatherObj(); //清除天气

            SingletonBase<StatusManager>.Instance.ClearMemoryAllStatus(); //清除插件中的全局变量

            // The resource cache has been cleared, so this flag makes the next level load its
            // resources again.
            LMapStatus.IsGameFirstOpened = true; //缓存开始问题，每次都加载资源。手动清除资源后要设置为true

            if (sceneCtr != null) Object.Destroy(sceneCtr);
            if (musicBgm != null) Object.Destroy(musicBgm);
            if (sharedBattleCtr != null) Object.Destroy(sharedBattleCtr);

            // Runs last, after the destroy calls, so the assets those objects used can be
            // released.
            Resources.UnloadUnusedAssets();
        }

        /// <summary>
        /// 设置对话时全局视角控制
        /// </summary>
        public static void SetDrama(bool isDrama)
        {
            InDrama = isDrama;



            if (InDrama)
            {
                //主角设置静止
                MiniMapCtr.Close();
                // CurrentTargetObj is dereferenced with no null check, so it must be set before
                // SetDrama(true) is called.
                LPlayerStatus.GetCurrentPlayer().GetComponent<CharCtr>().IsStatic = true;
                // The target character takes the drama controller and the player is made static.
                // The minimap is closed for the scene.
                CurrentTargetObj.GetComponent<CharCtr>().ChangeToDramaController(isAlwaysBlend: true);
                LPlayerStatus.ClearReplisome();
            }
            else
            {
                MiniMapCtr.Open(false);
                LPlayerStatus.GetCurrentPlayer().GetComponent<CharCtr>().IsStatic = false;
                LPlayerStatus.GetCurrentPlayer().GetComponent<CharCtr>().ChangeToSelfController(isAlwaysBlend: true);
            }


            // Characters only turn to face each other when a dialogue object is set.
            if (CurrentTipsObj != null)
            {
                if (InDrama)
                {
                    if (CurrentTipsObj.GetComponent<CharCtr>() != null)
                    {
                        // The dialogue object faces the target. The target faces back, with false
                        // passed as the second argument, only when it also has a CharCtr.
                        CurrentTipsObj.GetComponent<CharCtr>().LookAtSomeOneTalk(CurrentTargetObj);
                        if (CurrentTargetObj.GetComponent<CharCtr>() != null)
                        {
                            CurrentTargetObj.GetComponent<CharCtr>().LookAtSomeOneTalk(CurrentTipsObj, false);
                        }
                    }
                }
                else
                {
                    // When the scene ends, whichever side is tagged Player gets its own controller
                    // back. The current player then stops looking at anyone.
                    if (CurrentTargetObj.tag == "Player")
                    {
                        CurrentTargetObj.GetComponent<CharCtr>().ChangeToSelfController(isAlwaysBlend: true);
                    }
                    if (CurrentTipsObj.tag == "Player")
                    {
                        CurrentTipsObj.GetComponent<CharCtr>().ChangeToSelfController(isAlwaysBlend: true);
                    }

                    CharCtr cc = LPlayerStatus.GetCurrentPlayer().GetComponent<CharCtr>();

                    cc.CancelLookAtSomeOne();
                }

            }
        }

        /// <summary>
        /// 游戏停止
        /// </summary>
        public static void Stop()
        {
            // Separate from IsPaused. This sets the shared battle time scale to 0, with
            // float.MaxValue as the second argument.
            IsStop = true;

            if (SharedBattleCtr.GetSharedBattleCtr() != null)
            {
                SharedBattleCtr.GetSharedBattleCtr().TimeScaleChange(0.0f, float.MaxValue);
            }
        }

        /// <summary>
        /// 游戏继续
        /// </summary>
        public static void Run()
        {
            // Reverses Stop by setting the time scale back to 1. It also restarts effect playback
            // through the shared effect manager.
            IsStop = false;

            if (SharedBattleCtr.GetSharedBattleCtr() != null)
            {
                SharedBattleCtr.GetSharedBattleCtr().TimeScaleChange(1.0f, float.MaxValue);
            }

            if (SharedBattleCtr.GetSharedEffectMgr() != null)
            {
                SharedBattleCtr.GetSharedEffectMgr().GameResumeWithPlay(); //游戏重新开始播放
            }

        }

        /// <summary>
        /// 得到分辨率列表
        /// </summary>
        public static List<KeyValuePair<int, int>> GetResolution()
        {
            return resolutionList;
        }

        /// <summary>
        /// 得到语言选项列表
        /// </summary>
        public static List<KeyValuePair<string, string>> GetLanguageList()
        {
            return languageList;
        }

        /// <summary>
        /// 查询语言文本
        /// </summary>
        public static string GetLanguageText(string val, string defText)
        {
            try
            {
                // Finds the option by its code. For example, "CH_ENSound" gives
                // "LanguageCH_ENSound", which is then turned into display text. With no match,
                // FirstOrDefault returns a pair with a null Key.
                KeyValuePair<string, string> item = languageList.FirstOrDefault(c => c.Value == val);

                return LOtherLanguageInfo.GetValue(item.Key);
            }
            catch
            {
                // Any exception from the lookup returns defText instead.
                return defText;
            }
        }

        /// <summary>
        /// 查询语言值
        /// </summary>
        public static string GetLanguageValue(string text, string defValue)
        {
            try
            {
                // This is the reverse lookup: each option's display text is compared with the
                // given text. With no match, the default pair's null Value is returned, not
                // defValue.
                KeyValuePair<string, string> item = languageList.FirstOrDefault(c => LOtherLanguageInfo.GetValue(c.Key) == text);
                return item.Value;
            }
            catch
            {
                // defValue is returned only when the lookup throws.
                return defValue;
            }
        }

    }
}
