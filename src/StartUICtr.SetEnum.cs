/*
 * Declares an enum private to StartUICtr that names its settings entries: audio volumes, display
 * and rendering options, control bindings, language and controller shaking.
 */
using UnityEngine;
using XInputDotNetPure;
using Lemon;
using Assets.Scripts;
using DG.Tweening;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.InstanceModel;



public partial class StartUICtr : MonoBehaviour
{
    private enum SetEnum
    {
        /// <summary>
        /// Common is the first member, so it has value 0 and is the default of any unassigned
        /// SetEnum field.
        /// </summary>
        Common,
        MasterVolumeEnum,
        EffectVolumeEnum,
        MusicVolumeEnum,
        ResolutionRatioEnum,
        SSAOEnum,
        MotionBlurEnum,
        RendererEnum,
        FullScreenEnum,
        SetVBlank,
        SettingUpEnum,
        SettingDownEnum,
        SettingLiftEnum,
        SettingRightEnum,

        SettingCloseCombatEnum,
        SettingRemoteAttackEnum,
        SettingJumpEnum,
        SettingQBlinkEnum,
        SettingEBlinkEnum,
        SettingSkill01Enum,
        SettingSkill02Enum,
        SettingSkill03Enum,
        SettingSkill04Enum,
        SettingSure,
        SettingUseProp,
        SetLanguage,
        SetControllerShaking
    }
}
