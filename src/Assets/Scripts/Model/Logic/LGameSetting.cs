/*
 * Static game-settings logic over two singletons: key bindings and the controller plan live in
 * OtherStatusManager's model, while volume, resolution, quality and language live in
 * GameSettingManager's. Each setter changes the shared in-memory model and then calls that
 * manager's Save, so later getters see the change without reloading. SaveSetting stores values and
 * then calls ReadSetting, which pushes them into Unity's Screen, QualitySettings, the listener's
 * audio source and camera effects. InheritGamePassGate rebuilds a role's equipment and props from
 * a stored role and recomputes its fight attributes.
 */
using System.Linq;
using Assets.Scripts.Model.DAL;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.InstanceModel;
using Lemon;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using UnityEngine;

namespace Assets.Scripts.Model.Logic
{
    public class LGameSetting
    {
        /// <summary>
        /// Digit-only names get a "Keypad" prefix before being stored, e.g. "5" becomes "Keypad5",
        /// which GetInputKey strips again. Only the first settable item of the first mapping with
        /// this code is changed; if either is missing, nothing is saved.
        /// </summary>
        public static void SetInputKey(InputCode inputCode, string newKeyCode)
        {
            string oldKeyCode = newKeyCode;
            Regex regex = new Regex(@"^\d+$");
            if (regex.IsMatch(oldKeyCode))
            {
                newKeyCode = "Keypad" + newKeyCode;
            }
            var keyMapping = SingletonBase<OtherStatusManager>.Instance.OtherStatus.KeyCodeList.FirstOrDefault(c => c.Code == inputCode);
            if (keyMapping == null)
            {
                return;
            }
            var inputItem = keyMapping.InputList.FirstOrDefault(c => c.CanSet == true);
            if (inputItem == null)
            {
                return;
            }

            inputItem.Name = newKeyCode;
            SingletonBase<OtherStatusManager>.Instance.Save();
        }

        /// <summary>
        /// Same rule as the manager's constructor: plan 0 reaches OtherStatus.SetHandlePlan as 1,
        /// while HandlePlan records the plan as passed, which GetCurrentInputKey then reads to
        /// choose keyboard (0) or controller items.
        /// </summary>
        public static void SetHandlePlan(int plan)
        {
            if (plan == 0)
            {
                SingletonBase<OtherStatusManager>.Instance.OtherStatus.SetHandlePlan(1);
            }
            else
            {
                SingletonBase<OtherStatusManager>.Instance.OtherStatus.SetHandlePlan(plan);
            }
            SingletonBase<OtherStatusManager>.Instance.OtherStatus.HandlePlan = plan;
            SingletonBase<OtherStatusManager>.Instance.Save();
        }

        /// <summary>
        /// Returns the first settable item's name with every "Keypad" removed, so "Keypad5" shows
        /// as "5"; null when no mapping or no settable item exists.
        /// </summary>
        public static string GetInputKey(InputCode inputCode)
        {
            var keyMapping = SingletonBase<OtherStatusManager>.Instance.OtherStatus.KeyCodeList.FirstOrDefault(c => c.Code == inputCode);
            if (keyMapping == null)
            {
                return null;
            }
            var inputItem = keyMapping.InputList.FirstOrDefault(c => c.CanSet == true);
            if (inputItem == null)
            {
                return null;
            }
            if (inputItem.Name.Contains("Keypad"))
            {
                return inputItem.Name.Replace("Keypad", string.Empty);
            }
            return inputItem.Name;
        }

        /// <summary>
        /// Builds a display label for the binding active under HandlePlan: plan 0 uses the first
        /// settable non-controller item, any other plan the first controller item. Null means no
        /// mapping for the code; an empty string means no matching item.
        /// </summary>
        public static string GetCurrentInputKey(InputCode inputCode)
        {
            var keyMapping = SingletonBase<OtherStatusManager>.Instance.OtherStatus.KeyCodeList.FirstOrDefault(c => c.Code == inputCode);
            if (keyMapping == null)
            {
                return null;
            }
            InputItem inputItem = null;
            if (SingletonBase<OtherStatusManager>.Instance.OtherStatus.HandlePlan == 0)
            {
                inputItem = keyMapping.InputList.FirstOrDefault(c => c.CanSet == true && c.IsHandle == false);
            }
            else
            {
                inputItem = keyMapping.InputList.FirstOrDefault(c => c.IsHandle == true);
                if (inputItem == null)
                {
                    // Under plan 1, dodge codes with no controller item get fixed combination
                    // labels; under any other nonzero plan they fall through and return an empty
                    // string.
                    if (inputCode == InputCode.LeftDodge || inputCode == InputCode.RightDodge)
                    {
                        if (SingletonBase<OtherStatusManager>.Instance.OtherStatus.HandlePlan == 1)
                        {
                            if (inputCode == InputCode.LeftDodge)
                            {
                                return "B+←";
                            }
                            else if (inputCode == InputCode.RightDodge)
                            {
                                return "B+→";
                            }
                        }
                    }
                }
            }

            if (inputItem == null)
            {
                return string.Empty;
            }
            if (inputItem.Name.Contains("Keypad"))
            {
                return inputItem.Name.Replace("Keypad", string.Empty);
            }
            
            // Names are matched in lower case, so case does not matter; names with no case below,
            // such as keyboard keys, are returned unchanged, e.g. "JoystickButton1" gives "B" and
            // "Space" stays "Space".
            string name = inputItem.Name;
            string lowerName = inputItem.Name.ToLower();
            switch (lowerName)
            {
                case "joystickbutton0":
                    name = "A";
                    break;
                case "joystickbutton1":
                    name = "B";
                    break;
                case "joystickbutton2":
                    name = "X";
                    break;
                case "joystickbutton3":
                    name = "Y";
                    break;
                case "joystickbutton4":
                    name = "LB";
                    break;
                case "joystickbutton5":
                    name = "RB";
                    break;
                case "3rdaxis":
                    name = "LT/RT";
                    break;
                // Labels for axisy, axisx and axis5 depend on the item's own Code; an axisy or
                // axisx item whose Code is not one of the two checked keeps its raw name.
                case "axisy":
                    if (inputItem.Code == InputCode.Up)
                    {
                        name = "↑";
                    }
                    else if (inputItem.Code == InputCode.Down)
                    {
                        name = "↓";
                    }
                    break;
                case "axis3":
                    name = "RT";
                    break;
                // This case tests the requested inputCode rather than the item's Code, so every
                // code other than LeftDodge is labeled RS→.
                case "axis4":
                    if (inputCode == InputCode.LeftDodge)
                    {
                        name = "RS←";
                    }
                    else
                    {
                        name = "RS→";
                    }
                    break;
                case "axisx":
                    if (inputItem.Code == InputCode.Left)
                    {
                        name = "Left";
                    }
                    else if (inputItem.Code == InputCode.Right)
                    {
                        name = "Right";
                    }
                    break;
                // Any item Code other than GameInteraction is labeled RS↓.
                case "axis5":
                    if (inputItem.Code == InputCode.GameInteraction)
                    {
                        name = "RS↑";
                    }
                    else
                    {
                        name = "RS↓";
                    }
                    break;
            }
            return name;
        }

        /// <summary>
        /// Writes every parameter into the shared GameSetting, saves, then calls ReadSetting so the
        /// values take effect at once. The ambientOcclusion argument is stored in the SSHO flag
        /// that ReadSetting uses for the SSAOPro component; isVBlank is not a parameter and keeps
        /// its current value.
        /// </summary>
        public static void SaveSetting(float mainVolume, float musicVolume, float effetVolume, int resolutionRatioW, int resolutionRatioH, bool fullScreen,bool ambientOcclusion,bool dynamicFuzzy, QualityLevel graphicsQuality)
        {
            SingletonBase<GameSettingManager>.Instance.GameSetting.MainVolume = mainVolume;
            SingletonBase<GameSettingManager>.Instance.GameSetting.MusicVolume = musicVolume;
            SingletonBase<GameSettingManager>.Instance.GameSetting.EffetVolume = effetVolume;
            SingletonBase<GameSettingManager>.Instance.GameSetting.ResolutionRatioW = resolutionRatioW;
            SingletonBase<GameSettingManager>.Instance.GameSetting.ResolutionRatioH = resolutionRatioH;
            SingletonBase<GameSettingManager>.Instance.GameSetting.FullScreen = fullScreen;
            SingletonBase<GameSettingManager>.Instance.GameSetting.SSHO = ambientOcclusion;
            SingletonBase<GameSettingManager>.Instance.GameSetting.DynamicFuzzy = dynamicFuzzy;
            SingletonBase<GameSettingManager>.Instance.GameSetting.GraphicsQuality = graphicsQuality;
            SingletonBase<GameSettingManager>.Instance.Save();

            LGameSetting.ReadSetting();
        }

        /// <summary>
        /// Applies stored settings to Unity: resolution and fullscreen, quality level by the enum's
        /// integer value, and vSyncCount 1 when isVBlank is set, else 0. Audio and camera effects
        /// are applied only when LWeather returns a sound listener; otherwise the method stops
        /// after the graphics steps.
        /// </summary>
        public static void ReadSetting()
        {
            Screen.SetResolution(SingletonBase<GameSettingManager>.Instance.GameSetting.ResolutionRatioW, SingletonBase<GameSettingManager>.Instance.GameSetting.ResolutionRatioH,
                SingletonBase<GameSettingManager>.Instance.GameSetting.FullScreen);
            QualitySettings.SetQualityLevel((int)SingletonBase<GameSettingManager>.Instance.GameSetting.GraphicsQuality);
            if (SingletonBase<GameSettingManager>.Instance.GameSetting.isVBlank)
            {
                QualitySettings.vSyncCount = 1;
            }
            else
            {
                QualitySettings.vSyncCount = 0;
            }
            if (LWeather.GetSoundListener() == null)
            {
                return;
            }
            AudioSource audio = LWeather.GetSoundListener().GetComponent<AudioSource>();
            if (audio != null)
            {
                // Music volume is scaled by the main volume, e.g. main 0.5 and music 0.8 give 0.4.
                audio.volume = (float)SingletonBase<GameSettingManager>.Instance.GameSetting.MainVolume * (float)SingletonBase<GameSettingManager>.Instance.GameSetting.MusicVolume;
            }

            // These steps run only past the listener check, so without a listener both camera
            // effects keep their current state.
            if (SingletonBase<GameSettingManager>.Instance.GameSetting.SSHO)
            {
                LWeather.GetGateCamera().GetComponent<SSAOPro>().enabled = true;
            }
            else
            {
                LWeather.GetGateCamera().GetComponent<SSAOPro>().enabled = false;
            }

            if (SingletonBase<GameSettingManager>.Instance.GameSetting.DynamicFuzzy)
            {
                LWeather.GetGateCamera().GetComponent<ImageEffect_RadialBlur>().enabled = true;
            }
            else
            {
                LWeather.GetGateCamera().GetComponent<ImageEffect_RadialBlur>().enabled = false;
            }            
        }

        /// <summary>
        /// Only a changed platform language is written; it also overwrites Language and saves, so
        /// calling again with the same value keeps any Language chosen since.
        /// </summary>
        public static void SetPlatformLanguage(string platformLanguage)
        {
            if (platformLanguage != SingletonBase<GameSettingManager>.Instance.GameSetting.PlatformLanguage)
            {
                SingletonBase<GameSettingManager>.Instance.GameSetting.PlatformLanguage = platformLanguage;
                SingletonBase<GameSettingManager>.Instance.GameSetting.Language = platformLanguage;
                SingletonBase<GameSettingManager>.Instance.Save();
            }
        }

        /// <summary>
        /// Does nothing when no pass-gate role is stored. Otherwise the target's equipment and
        /// props lists are cleared and refilled from that stored role, so their earlier contents
        /// are lost.
        /// </summary>
        public static void InheritGamePassGate(IMRole imRole, CharInstanceModel charInstanceModel)
        {
            if (SingletonBase<OtherStatusManager>.Instance.OtherStatus.PassGateIMRole == null)
            {
                return;
            }
            imRole.EquipmentList.Clear();
            imRole.PropsList.Clear();

            // Each equipment's prop SkillIDs is a '|'-separated list of integers, e.g. "12|40"
            // adds passive skills 12 and 40; int.Parse throws on a non-numeric entry.
            foreach (IMRoleEquipment roleEquipment in SingletonBase<OtherStatusManager>.Instance.OtherStatus.PassGateIMRole.EquipmentList)
            {
                imRole.EquipmentList.Add(roleEquipment);
                EProps eProps = LBase.Get<EProps>(roleEquipment.PropsID);
                if (!string.IsNullOrEmpty(eProps.SkillIDs))
                {
                    string[] skillIDs = eProps.SkillIDs.Split('|');
                    foreach (string skillID in skillIDs)
                    {
                        LPlayerStatus.AddPassiveSkills(int.Parse(skillID), true);
                    }
                }
            }

            // Only props whose definition has type Equipment are carried over; all other props are
            // dropped.
            foreach (IMRoleProps roleProps in SingletonBase<OtherStatusManager>.Instance.OtherStatus.PassGateIMRole.PropsList)
            {
                EProps eProps = LBase.Get<EProps>(roleProps.PropID);
                if (eProps.Type != PropsType.Equipment)
                {
                    continue;
                }
                imRole.PropsList.Add(roleProps);
            }
            // Recomputed last so the attributes reflect the inherited equipment and props.
            imRole.FightAttribute = LPlayerStatus.RecalculateRoleAttribute(imRole, charInstanceModel, 0);
        }
    }
}
