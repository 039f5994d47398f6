/*
 * Runs a tutorial stage around the player's saved role status. OpenTeachGate records the return
 * gate and status ID and picks the next tutorial index. TeachBegin swaps the current role status
 * for a deep copy with high mastery, opened masteries and bound skills. TeachEnd puts the saved
 * original back, stores progress and warps to the recorded gate. State passes between these calls
 * through the singleton's fields, so TeachEnd depends on BeforeEnterTeach having been set by
 * TeachBegin.
 */
using Lemon;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Assets.Scripts.Model.DAL;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.InstanceModel;

namespace Assets.Scripts.Model.Logic
{
    public class LTeachGate
    {
        /// <summary>
        /// Valid tutorial indices, 1 through 20, filled by the constructor.
        /// </summary>
        List<int> _IndexList = new List<int>();

        #region Singleton
        static LTeachGate _Instance;
        public LTeachGate()
        {
            for (int i = 1; i < 21; i++)
            {
                _IndexList.Add(i);
            }
        }
        /// <summary>
        /// Lazily created on first access; the constructor is public, so separate instances can
        /// also exist.
        /// </summary>
        public static LTeachGate Instance
        {
            get
            {
                if(_Instance == null)
                {
                    _Instance = new LTeachGate();
                }
                return _Instance;
            }
        }
        #endregion

        bool _InTeach;

        public bool InTeach { 
            get 
            { 
                return _InTeach; 
            }
        }

        int _CurrentTeachIndex;

        public int CurrentTeachIndex
        {
            get { return _CurrentTeachIndex; }
        }

        int _TaskID;

        string _StatusID;
        public string StatusID { get { return _StatusID; } }
        public int AfterTeachToGate;
        public IMRole BeforeEnterTeach;

        /// <summary>
        /// stageName is always overwritten with "Teach01". The index is the saved TeachGateIndex
        /// plus one when that is in 1–20, else 20: saved 5 gives 6, saved 0 gives 1, saved 20 gives
        /// 20.
        /// </summary>
        public void OpenTeachGate(ref string stageName, int afterTeachToGate,string statusid)
        {
            _StatusID = statusid;
            _InTeach = true;

            stageName = "Teach01";
            AfterTeachToGate = afterTeachToGate;
            var teachIndex = StatusManager.Instance.GStatus.TeachGateIndex;
            if (!_IndexList.Any(c => c == teachIndex + 1))
            {
                _CurrentTeachIndex = _IndexList.Last(); 
            }
            else
            {
                _CurrentTeachIndex = teachIndex + 1; 
            }
            
        }

        public void TeachBegin(int masteryNum,string skillIds,int taskId)
        {
            _TaskID = taskId;
            BeforeEnterTeach = LPlayerStatus.GetCurrentPlayerStatus();
            // The JSON round trip makes a separate object, so the edits below leave
            // BeforeEnterTeach untouched for TeachEnd to restore.
            IMRole AfterEnterTeach = JsonConvert.DeserializeObject<IMRole>(JsonConvert.SerializeObject(BeforeEnterTeach));
            AfterEnterTeach.MasteryNum = 1000000;
            AfterEnterTeach.CanExcutorQE = true;
            // The copy replaces the original both in the shared status list and on the player's
            // component, so both refer to the same object.
            StatusManager.Instance.GStatus.RoleStatusList.Remove(BeforeEnterTeach);
            StatusManager.Instance.GStatus.RoleStatusList.Add(AfterEnterTeach);
            LPlayerStatus.GetCurrentPlayer().GetComponent<CharInstanceModel>().RoleStatus = AfterEnterTeach;

            var taskEntity = LBase.Get<ETask>(_TaskID);
            if(taskEntity!=null)
                LPlayerTaskStatus.AddTaskTemplate(taskEntity);

            var roleEntity = LBase.Get<ERole>(AfterEnterTeach.RoleID);

            // Masteries are opened in Location order for this role at level masteryNum.
            var masteryList = LBase.Query<ESkillMastery>(c => c.RoleName == roleEntity.RoleName && c.MasteryNum == masteryNum).OrderBy(c=>c.Location).ToList();
            foreach (var item in masteryList)
            {
                var selected = 0;
                if(!string.IsNullOrEmpty(item.ChoosablePassivity))
                {
                    // The last pipe-separated option is chosen, e.g. "3|7" selects 7; a
                    // non-numeric entry makes int.Parse throw.
                    selected = int.Parse(item.ChoosablePassivity.Split('|').LastOrDefault());
                }
                LSkillMastery.OpenMastery(AfterEnterTeach, item.ID, selected);
            }
            // skillIds has the form "id*InputCodeName|..."; a repeated id makes Dictionary.Add
            // throw, as does an unknown enum name in Enum.Parse.
            var dicSkillIds = new Dictionary<int, InputCode>();
            if(!string.IsNullOrEmpty(skillIds))
            {
                foreach (var item in skillIds.Split('|'))
                {
                    var kv = item.Split('*');
                    dicSkillIds.Add(int.Parse(kv[0]), (InputCode)Enum.Parse(typeof(InputCode), kv[1]));
                }
            }


            foreach (var item in dicSkillIds)
            {
                var skill = LBase.Get<ESkills>(item.Key);
                if (skill == null)
                    continue;
                // Any existing cast entry for this skill is removed first, so the skill ends up
                // listed once with the new command.
                var skillCast = AfterEnterTeach.SkillCastList.FirstOrDefault(c => c.SkillID == skill.ID);
                if (skillCast != null)
                {
                    AfterEnterTeach.SkillCastList.Remove(skillCast);
                }
                AfterEnterTeach.SkillCastList.Add(new IMRoleSkillCast()
                {
                    EmphasisID = 0,
                    Index = 0,
                    ComboType = (skill.CastingRange.ToString()+":"+skill.ID),
                    CommandID = (int)item.Value,
                    SkillID = skill.ID,
                    SkillCode = skill.GetSkillCode(),
                    CastRange = skill.CastingRange,
                    CurrentCoolingTime = 0,
                    DisplayGroup = skill.ID,
                    IsEnable = true
                });
            }

            MiniMapCtr.Close();

            // Added only when absent; TeachEnd destroys it.
            if (LPlayerStatus.GetCurrentPlayer().GetComponent<CharHPLock>() == null)
            {
                LPlayerStatus.GetCurrentPlayer().AddComponent<CharHPLock>();
            }

          
        }

        public void TeachEnd()
        {
            _InTeach = false;
            MiniMapCtr.Open(false);

            // Saving the index makes the next OpenTeachGate move on to the following tutorial.
            StatusManager.Instance.GStatus.TeachGateIndex = _CurrentTeachIndex;
            // Removes the tutorial copy, which is the current status, and reinstates the
            // pre-tutorial object.
            StatusManager.Instance.GStatus.RoleStatusList.Remove(LPlayerStatus.GetCurrentPlayerStatus());
            StatusManager.Instance.GStatus.RoleStatusList.Add(BeforeEnterTeach);
            LPlayerStatus.GetCurrentPlayer().GetComponent<CharInstanceModel>().RoleStatus = BeforeEnterTeach;

            LMapStatus.WarpGateStart(AfterTeachToGate, Vector3.zero, true, false,_StatusID);
            GameObject.Destroy(LPlayerStatus.GetCurrentPlayer().GetComponent<CharHPLock>());
            // Cleared so a later TeachEnd without a new TeachBegin has no stale status to restore.
            AfterTeachToGate = 0;
            BeforeEnterTeach = null;
        }
    }
}
