/*
 * Keeps one shared set of gate scene objects behind a lazily created singleton and switches them
 * on or off. OpenGate only activates whichever of them are assigned. CloseGate tears down: it
 * resets time scale and effects, resumes the game, clears statuses and pools, resets static gate
 * state, deactivates or destroys the objects, and finally unloads unused assets.
 */
using Assets.Scripts.Model.DAL;
using System;
using UnityEngine;

namespace Assets.Scripts.Model.Logic {
    public class LGateShare {

        #region 单例

        /// <summary>
        /// Created by Instance on its first read and reused after that.
        /// </summary>
        private static LGateShare _Instance;
        public LGateShare() {}

        public static LGateShare Instance {
            get {
                if (_Instance == null) { _Instance = new LGateShare(); }
                return _Instance;
            }
        }

        #endregion

        /// <summary>
        /// Assigned from outside; each toggle below checks for null, so any of these may be left
        /// unset.
        /// </summary>
        public GameObject Player;
        public GameObject Weather;
        public GameObject ShareSound;
        public GameObject SharedBattle;
        public GameObject BattleUI;
        public GameObject MainUI;
        public GameObject ShareTask;
        public GameObject MiniMap;

        public void OpenGate() {
            if (Player != null) { Player.SetActive(true); }
            if (Weather != null) { Weather.SetActive(true); }
            if (ShareSound != null) { ShareSound.SetActive(true); }
            if (SharedBattle != null) { SharedBattle.SetActive(true); }
            if (BattleUI != null) { BattleUI.SetActive(true); }
            if (ShareTask != null) { ShareTask.SetActive(true); }

        }


        public void CloseGate() {
            SharedBattleCtr.GetSharedBattleCtr().TimeScaleChange(1, 3.5f, false, false);
            SharedBattleCtr.GetSharedEffectMgr().StopColorCorrectEff();
            if (Sound.GetSoundMgr() != null) {
                Sound.GetSoundMgr().CurrentBackGroundMusicClip = null;
            }
            LGame.Resume(null, true, true);
            StatusManager.Instance.ClearMemoryAllStatus();
            EffectPoolManager.DestroyAllEffect();
            CharPoolManager.DestroyAll();
            SkillAreaPoolManager.DestroyAll();

            // Clearing this static reference, along with the pools above, drops links to gate
            // objects before the unload at the end.
            LPlayerStatus.player = null;
            LWeather.UnLoadGateWeatherObj();
            LMapStatus.IsGameFirstOpened = true;

            if (Player != null) { Player.SetActive(false); }
            if (Weather != null) { Weather.SetActive(false); }
            if (ShareSound != null) { ShareSound.SetActive(false); }
            if (SharedBattle != null) { SharedBattle.SetActive(false); }
            if (MainUI != null) { MainUI.SetActive(false); }
            if (ShareTask != null) { ShareTask.SetActive(false); }
            if (MiniMap != null) { MiniMap.SetActive(false); }
            // Nulled after destroying so that a later OpenGate skips BattleUI instead of touching
            // a destroyed object.
            if (BattleUI != null) { UnityEngine.Object.DestroyObject(BattleUI); BattleUI = null; }
            UnityEngine.Object.DestroyObject(LMapStatus.Gate_BodyLight);
            LMapStatus.Gate_BodyLight = null;
            // Runs last because Unity frees only assets that nothing references any more.
            Resources.UnloadUnusedAssets();
        }
    }
}
