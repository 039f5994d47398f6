/*
 * Declares the EnumOperation enumeration nested inside the partial NewUICtr MonoBehaviour. It is a
 * flat list of named cases whose names cover tasks, story, pictures, save and load grids,
 * settings, key bindings, the notebook and confirmation prompts. The file holds no methods or
 * state.
 */
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.InstanceModel;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Assets.Scripts.Model.Logic;
using Assets.Scripts.Model;
public partial class NewUICtr : MonoBehaviour
{
    /// <summary>
    /// No case has an explicit value, so each case takes its position counting from zero: Common is
    /// 0, PropGrid is 1 and TaskUnderway is 2. Inserting or moving a case renumbers every case
    /// after it.
    /// </summary>
    public enum EnumOperation
    {
        /// <summary>
        /// Common is 0, so it is the value of any EnumOperation field that has not been assigned.
        /// </summary>
        Common,

        PropGrid,

        TaskUnderway,

        TaskUnfinished,

        TaskFinish,

        TaskALL,

        StoryTask,

        StoryMaster,

        StorySkills,

        StoryRoutine,

        NPCPicture,

        MasterPicture,

        PropPicture,

        PropDiscard,

        EqumentFilterGrid,

        SkillsWhiteStripGrid,

        Line,

        BuildPicure,

        TaskTrackUnderwayFunction,

        TaskTrackFinshFunction,

        LoadGameGrid,

        SaveGameGrid,

        SkillDetailedGrid,

        DNA,

        DNAPassivitySkill,

        enumSkillsConfiguration,

        SkillsOption,

        Map,

        CSEffectPropDiscardUI,

        CSEffectPropNum0UI,

        EqumentUIPassiveSkills,

        TJRoleGrid,

        TJMasterGrid,

        Illustrated,

        Setting,

        MasterVolume,

        EffectVolume,

        MusicVolume,

        ResolutionRatio,

        SSAO,

        MotionBlur,

        Renderer,

        FullScreen,
        
        /// <summary>
        /// The cases from SettingUp through SettingSkill04 are thirteen consecutive cases, so their
        /// integer values form one contiguous run.
        /// </summary>
        SettingUp,

        SettingDown,

        SettingLift,

        SettingRight,

        SettingCloseCombat,

        SettingRemoteAttack,

        SettingJump,

        SettingQBlink,

        SettingEBlink,

        SettingSkill01,

        SettingSkill02,

        SettingSkill03,

        SettingSkill04,

        SkillGridding,

        SkillGriddingConfiguration,

        BodySkills,

        NoBodySkills,

        NoteBook,


        NoteBookInputKey,


        NoteBookOperation,


        NoteBookSkill,


        NoteBookIteam,


        NoteBookSaveLoad,


        SettingSure,
        
        PropCYD,
        LoadSure,
        EscSure,
        SettingUseProp,
        
        VBlank,
        Language,

        SetControllerShaking,

        /// <summary>
        /// Hero is the last case, so its value is one less than the total number of cases.
        /// </summary>
        Hero
    }
}
