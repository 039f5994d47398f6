/*
 * Static predicates that each decide whether one task step's condition has been met, given the
 * event context, the role's task and the step's template. Most compare the template's TargetValue,
 * ignoring case, against a value the event put into the context. Progress is kept in the role's
 * IMRoleTaskExcute record whose TaskTemplateStepID equals the template's ID. The counting methods
 * add one to that record on every matching call, so the same event passed in twice is counted
 * twice. Others read the role's saved data or the live scene and change nothing.
 */
using UnityEngine;
using System.Globalization;
using Assets.Scripts.Model.InstanceModel;
using Assets.Scripts.Model.Entity;
using System.Linq;

namespace Assets.Scripts.Model.Logic
{
    public class TaskExcuteProcesser
    {
        /// <summary>
        /// Counts deaths of the NPC type named in TargetValue. It returns true once the stored
        /// count reaches the template's TargetNum; for example, with a target of 3 and a stored
        /// count of 2, the third matching death returns true.
        /// </summary>
        public static bool DeathNpc(TaskContext context, IMRoleTask task, ETaskExcute excute)
        {
            if (excute.TargetValue.ToLower() != context.GetParamsValue<string>("DeathNpcType").ToLower())
                {
                return false;
            }
            // Assumes the role task holds a record for every template step, since the result is
            // used without a null check. The increment below persists on that record between
            // events.
            IMRoleTaskExcute targetTaskEx = task.ExcuteList.FirstOrDefault(c => c.TaskTemplateStepID == excute.ID);
            targetTaskEx.TargetNum += 1;
            // Uses >= so that events after the target is reached still report the step as done.
            if (targetTaskEx.TargetNum >= excute.TargetNum)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Overwrites the record with the current level rather than counting, so the stored value
        /// always mirrors the latest event. It then compares numerically: level 12 against a target
        /// of "10" returns true.
        /// </summary>
        public static bool PlayerLevel(TaskContext context, IMRoleTask task, ETaskExcute excute)
        {
            IMRoleTaskExcute targetTaskEx = task.ExcuteList.FirstOrDefault(c => c.TaskTemplateStepID == excute.ID);
            targetTaskEx.TargetValue = context.GetParamsValue<int>("PlayerLevel").ToString();
            if (System.Convert.ToInt32(targetTaskEx.TargetValue) >= System.Convert.ToInt32(excute.TargetValue))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Works the same way as PlayerLevel, using the "Money" parameter as the amount stored and
        /// compared.
        /// </summary>
        public static bool Money(TaskContext context, IMRoleTask task, ETaskExcute excute)
        {
            IMRoleTaskExcute targetTaskEx = task.ExcuteList.FirstOrDefault(c => c.TaskTemplateStepID == excute.ID);
            targetTaskEx.TargetValue = context.GetParamsValue<int>("Money").ToString();
            if (System.Convert.ToInt32(targetTaskEx.TargetValue) >= System.Convert.ToInt32(excute.TargetValue))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Succeeds on the first event whose trigger name matches. It stores the name as the
        /// context gave it, not lowercased.
        /// </summary>
        public static bool Trigger(TaskContext context, IMRoleTask task, ETaskExcute excute)
        {
            if (excute.TargetValue.ToLower() != context.GetParamsValue<string>("TriggerName").ToLower())
            {
                return false;
            }
            IMRoleTaskExcute targetTaskEx = task.ExcuteList.FirstOrDefault(c => c.TaskTemplateStepID == excute.ID);
            targetTaskEx.TargetValue = context.GetParamsValue<string>("TriggerName");
            return true;
        }

        /// <summary>
        /// Counts uses of the item named in TargetValue, in the same way as DeathNpc.
        /// </summary>
        public static bool Props(TaskContext context, IMRoleTask task, ETaskExcute excute)
        {
            if (excute.TargetValue.ToLower() != context.GetParamsValue<string>("UsePropsName").ToLower())
            {
                return false;
            }
            IMRoleTaskExcute targetTaskEx = task.ExcuteList.FirstOrDefault(c => c.TaskTemplateStepID == excute.ID);
            targetTaskEx.TargetNum += 1;
            if (targetTaskEx.TargetNum >= excute.TargetNum)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// TargetValue must be an integer string holding a task template ID. The step passes only
        /// if the role has that task in the Completed state, and a task the role lacks yields
        /// false.
        /// </summary>
        public static bool FinishTask(TaskContext context, IMRoleTask task, ETaskExcute excute)
        {
            IMRoleTask targetTask = context.RoleData.TaskList.FirstOrDefault(c => c.TaskTemplateID == int.Parse(excute.TargetValue));
            if (targetTask != null && targetTask.State == IMRoleTaskState.Completed)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Adds up Num over every inventory entry with the given PropID, because an item can be
        /// split across several entries. No entries gives 0. Nothing is written to the task record.
        /// </summary>
        public static bool GetProps(TaskContext context, IMRoleTask task, ETaskExcute excute)
        {
            var props = context.RoleData.PropsList.Where(c => c.PropID == int.Parse(excute.TargetValue)).ToList();
            int curNum = props.Count != 0 ? props.MySum(c => c.Num) : 0;
            if (curNum >= excute.TargetNum)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The monster parameter is read under the enum member's name. If OtherInfo is set, it
        /// holds "center|radius", and kills farther than the radius from the center are rejected
        /// before counting.
        /// </summary>
        public static bool KillMonster(TaskContext context, IMRoleTask task, ETaskExcute excute)
        {
            if (excute.TargetValue.ToLower() != context.GetParamsValue<string>(TaskExcuteType.KillMonster.ToString()).ToLower())
            {
                return false;
            }
            if (!string.IsNullOrEmpty(excute.OtherInfo))
            {
                GameObject killedObj = context.GetParamsValue<GameObject>("bekilled");
                string[] args = excute.OtherInfo.Split('|');
                // The radius is parsed with the invariant culture, so it must use '.' as its
                // decimal separator. For example, with a radius of 5, a kill 6 units away returns
                // false and leaves the counter unchanged.
                Vector3 center = (Vector3)OneParamet.GetParametValue(args[0], "vector3", Vector3.zero);
                if (Vector3.Distance(killedObj.transform.position, center) > float.Parse(args[1], CultureInfo.InvariantCulture))
                {
                    return false;
                }
            }
            IMRoleTaskExcute targetTaskEx = task.ExcuteList.FirstOrDefault(c => c.TaskTemplateStepID == excute.ID);
            targetTaskEx.TargetNum += 1;
            if (targetTaskEx.TargetNum >= excute.TargetNum)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Passes when the drama name in the context matches TargetValue, with no counting.
        /// </summary>
        public static bool DramaHappened(TaskContext context, IMRoleTask task, ETaskExcute excute)
        {
            if (excute.TargetValue.ToLower() != context.GetParamsValue<string>(TaskExcuteType.DramaHappened.ToString()).ToLower())
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// TargetValue holds "position|range", and the range defaults to 3 units when it is absent.
        /// </summary>
        public static bool ArriveAtAPlace(TaskContext context, IMRoleTask task, ETaskExcute excute)
        {
            // With no current player there is no position to test, so the step fails.
            if (LPlayerStatus.GetCurrentPlayer() == null)
            {
                return false;
            }
            Vector3 curPos = LPlayerStatus.GetCurrentPlayer().transform.position;
            string[] args = excute.TargetValue.Split('|');
            Vector3 toPos = (Vector3)OneParamet.GetParametValue(args[0], "vector3", Vector3.zero);
            float range = 3f;
            if (args.Length > 1)
            {
                try
                {
                    // Convert.ToInt32 accepts only whole numbers, so a text such as "2.5" throws.
                    // The error is then logged and the default of 3 is kept.
                    range = System.Convert.ToInt32(args[1]);
                }
                catch (System.Exception ex)
                {
                    Debug.Log("Task ArriveAtAPlace JL error:" + ex.StackTrace);
                }
            }
            float dis = Vector3.Distance(curPos, toPos);
            // The test is strictly less than: a distance of 2.9 with a range of 3 passes, but
            // exactly 3 fails.
            if (dis < range)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Both the door name and the integer in OtherInfo must match the event, so a door event
        /// with the wrong OtherInfo value does not count.
        /// </summary>
        public static bool DoorIsOpen(TaskContext context, IMRoleTask task, ETaskExcute excute)
        {
            if (excute.TargetValue.ToLower() != context.GetParamsValue<string>(TaskExcuteType.DoorIsOpen.ToString()).ToLower())
            {
                return false;
            }
            if (int.Parse(excute.OtherInfo) != context.GetParamsValue<int>("OtherInfo"))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// A plain name match on the tips parameter.
        /// </summary>
        public static bool TipsHappened(TaskContext context, IMRoleTask task, ETaskExcute excute)
        {
            if (excute.TargetValue.ToLower() != context.GetParamsValue<string>(TaskExcuteType.TipsHappened.ToString()).ToLower())
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Like KillMonster, except that the optional radius is measured from the current player's
        /// position instead of a killed object's.
        /// </summary>
        public static bool UseProps(TaskContext context, IMRoleTask task, ETaskExcute excute)
        {
            if (excute.TargetValue.ToLower() != context.GetParamsValue<string>(TaskExcuteType.UseProps.ToString()).ToLower())
            {
                return false;
            }
            if (!string.IsNullOrEmpty(excute.OtherInfo))
            {
                string[] args = excute.OtherInfo.Split('|');
                Vector3 center = (Vector3)OneParamet.GetParametValue(args[0], "vector3", Vector3.zero);
                if (Vector3.Distance(LPlayerStatus.GetCurrentPlayer().transform.position, center) > float.Parse(args[1], CultureInfo.InvariantCulture))
                {
                    return false;
                }
            }
            IMRoleTaskExcute targetTaskEx = task.ExcuteList.FirstOrDefault(c => c.TaskTemplateStepID == excute.ID);
            targetTaskEx.TargetNum += 1;
            if (targetTaskEx.TargetNum >= excute.TargetNum)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// TargetValue is the skill ID as an integer string. Any use of that skill passes.
        /// </summary>
        public static bool PlayerUseSkill(TaskContext context, IMRoleTask task, ETaskExcute excute)
        {
            int skillID = context.GetParamsValue<int>("skillid");
            if (int.Parse(excute.TargetValue) != skillID)
            {
                return false;
            }
            return true;
        }


        /// <summary>
        /// OtherInfo holds "statusID|count". Besides the skill match, the player must currently
        /// carry a status with that MoldeID and exactly that m_AddBufferCount, so 3 stacks do not
        /// satisfy a count of 2.
        /// </summary>
        public static bool PlayerUseSkillWithState(TaskContext context, IMRoleTask task, ETaskExcute excute)
        {
            int skillID = context.GetParamsValue<int>("skillid");
            if (int.Parse(excute.TargetValue) != skillID)
            {
                return false;
            }
            int statusID = int.Parse(excute.OtherInfo.Split('|')[0]);
            int addBuffCount = int.Parse(excute.OtherInfo.Split('|')[1]);

            bool isHave = false;
            CharInstanceModel model = LPlayerStatus.GetCurrentPlayer().GetComponent<CharInstanceModel>();
            for (int i = 0; i < model.m_CharStatusResList.Count; i++)
            {
                CharStatusRes res = model.m_CharStatusResList[i];
                if (res.MoldeID == statusID && res.m_AddBufferCount == addBuffCount)
                {
                    isHave = true;
                    break;
                }
            }
            if (!isHave)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Applies the same test as PlayerUseSkill: only the skill ID is compared.
        /// </summary>
        public static bool PlayerUseSkillHit(TaskContext context, IMRoleTask task, ETaskExcute excute)
        {
            int skillID = context.GetParamsValue<int>("skillid");
            if (int.Parse(excute.TargetValue) != skillID)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Here OtherInfo is a single status ID. Any stack count of that status on the hit enemy is
        /// accepted.
        /// </summary>
        public static bool PlayerUseSkillHitWithTargetState(TaskContext context, IMRoleTask task, ETaskExcute excute)
        {
            int skillID = context.GetParamsValue<int>("skillid");
            CharInstanceModel targetModel = context.GetParamsValue<CharInstanceModel>("enemyModel");
            if (int.Parse(excute.TargetValue) != skillID)
            {
                return false;
            }
            int statusID = int.Parse(excute.OtherInfo);
            bool isHave = false;
            for (int i = 0; i < targetModel.m_CharStatusResList.Count; i++)
            {
                CharStatusRes res = targetModel.m_CharStatusResList[i];
                if (res.MoldeID == statusID)
                {
                    isHave = true;
                    break;
                }
            }
            if (!isHave)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads the enemy's Animator base layer (index 0) and passes only while its current state
        /// is named "Knockdown".
        /// </summary>
        public static bool PlayerUseSkillHitWithTargetDown(TaskContext context, IMRoleTask task, ETaskExcute excute)
        {
            int skillID = context.GetParamsValue<int>("skillid");
            CharCtr targetCharCtr = context.GetParamsValue<CharCtr>("enemyChar");
            if (int.Parse(excute.TargetValue) != skillID)
            {
                return false;
            }
            if (!targetCharCtr.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Knockdown"))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Makes no skill check. It passes when the enemy model in the context carries the status
        /// from OtherInfo with exactly the given stack count.
        /// </summary>
        public static bool PlayerKillWithTargetState(TaskContext context, IMRoleTask task, ETaskExcute excute)
        {
            int statusID = int.Parse(excute.OtherInfo.Split('|')[0]);
            int addBuffCount = int.Parse(excute.OtherInfo.Split('|')[1]);
            CharInstanceModel targetModel = context.GetParamsValue<CharInstanceModel>("enemyModel");
            bool isHave = false;
            for (int i = 0; i < targetModel.m_CharStatusResList.Count; i++)
            {
                CharStatusRes res = targetModel.m_CharStatusResList[i];
                if (res.MoldeID == statusID && res.m_AddBufferCount == addBuffCount)
                {
                    isHave = true;
                    break;
                }
            }
            if (!isHave)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// A plain counter: each call adds one, and the method returns true once the stored count
        /// reaches TargetNum.
        /// </summary>
        public static bool PlayerKillWithTimeAndNum(TaskContext context, IMRoleTask task, ETaskExcute excute)
        {
            IMRoleTaskExcute targetTaskEx = task.ExcuteList.FirstOrDefault(c => c.TaskTemplateStepID == excute.ID);
            targetTaskEx.TargetNum += 1;
            if (targetTaskEx.TargetNum < excute.TargetNum)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// The template's TargetNum is the total and the record's TargetNum is the count so far.
        /// The record is incremented only while the next value stays below the total. For example,
        /// with a total of 5 and 3 stored, the call stores 4 and returns false; the next call sees
        /// 5 and returns true without storing, so the record stops at the total minus one.
        /// </summary>
        public static bool PlayerNotHurtWithTime(TaskContext context, IMRoleTask task, ETaskExcute excute)
        {
            IMRoleTaskExcute targetTaskEx = task.ExcuteList.FirstOrDefault(c => c.TaskTemplateStepID == excute.ID);

            int totlaTime = excute.TargetNum;
            int costTime = targetTaskEx.TargetNum + 1;
            if (costTime < totlaTime)
            {
                targetTaskEx.TargetNum += 1;
                return false;
            }
            return true;
        }
    }
}
