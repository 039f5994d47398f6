/*
 * Checks for events whether the current player holds the prop whose ID is the event's first
 * parameter; it returns true only when that prop exists with a count above zero.
 */
using Assets.Scripts.Model.InstanceModel;
using Lemon;
using Assets.Scripts.Model.DAL;
using Newtonsoft.Json;
using Assets.Scripts.Model.Entity;
using System.Linq;
using UnityEngine;
namespace Assets.Scripts.Model.Logic.Event
{
    public class EventCheck
    {
        public EventCheck()
        {
        }


        /// <summary>
        /// 检查当前玩家是否持有该道具且数量大于0
        /// </summary>
        public static bool DeductionProps(OneEvent oneEvent)
        {
            IMRole player=LPlayerStatus.FindPlayerStatus(LPlayerStatus.CurrentPlayer);

            IMRoleProps props= player.PropsList.FirstOrDefault(c => c.PropID == oneEvent.GetParamsValue<int>(0));
            // A missing prop and a zero or negative count both fail.
            if (props==null||props.Num<=0)
            {
                return false;
            }

            return true;
        }

    }
}
