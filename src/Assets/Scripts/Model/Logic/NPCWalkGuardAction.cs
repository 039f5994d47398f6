/*
 * Patrol behaviour for an NPC. It keeps a working copy of the waypoints plus the NPC's born
 * position, and picks the next target either in list order or at random among points not yet
 * reached. It then moves there with MoveType until IsMoveTo reports the point as reached, and ends
 * the action. Vector3.zero means "no target", both as FindNextPoint's result and as the value
 * EndAction resets CurrentPoint to, so CanAction and Action start a fresh search after each leg.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts;
using UnityEngine;

namespace Assets.Scripts.Model.Logic
{
    public class NPCWalkGuardAction : NPCAction
    {
        public List<Vector3> PointList = new List<Vector3>();

        public bool InOrderOf;

        public MoveType MoveType = MoveType.Walk;

        /// <summary>
        /// Working queue, refilled as a copy of PointList whenever it is empty. In ordered mode,
        /// points are removed from it as they are handed out.
        /// </summary>
        private List<Vector3> CurrentPointList = new List<Vector3>();

        public Vector3 CurrentPoint;

        public NPCWalkGuardAction(GameObject self) : base(self)
        {
            Type = NPCActionType.WalkGuard;

            ExcuteLevel = NPCActionExcuteLevel.Normal;
        }

        public override void Init()
        {
            base.Init();
        }

        public override bool CanAction()
        {
            // In ordered mode this call consumes a point, so the point found here is stored for
            // Action to use.
            var nextPoint = FindNextPoint();
            if (nextPoint == Vector3.zero)
            {
                return false;
            }
            CurrentPoint = nextPoint;
            return true;
        }

        public override void Action(IMNPC npcModel)
        {
            if (CurrentPoint == Vector3.zero)
            {
                CurrentPoint = FindNextPoint();
            }
            base.Action(npcModel);
            // MoveTo is issued again on each call until the target counts as reached; EndAction
            // then clears the target.
            if(!IsMoveTo(CurrentPoint))
            {
                MoveTo(CurrentPoint, MoveType);
            }
            else
            {
                EndAction();
            }
        }

        /// <summary>
        /// 查找下一个点
        /// </summary>
        /// <returns>The next point.</returns>
        private Vector3 FindNextPoint()
        {
            
            if (CurrentPointList.Count == 0)
            {
                CurrentPointList = new List<Vector3>(PointList); // 不要去引用预设，不然会改变预设
                //出生位也需要在列表中
                var bornPosition = SelfAICtrNPCData.BornPosition;
                // The born position is appended at the end, and only if it is not already among
                // the waypoints.
                if (!CurrentPointList.Any(c => c == bornPosition))
                {
                    CurrentPointList.Add(bornPosition);
                }
            }
            //有顺序走位
            if (InOrderOf)
            {
                // Leading points that already count as reached are dropped before the next one is
                // taken.
                while (CurrentPointList.Count > 0)
                {
                    //走到顺序的已到的点，需要把它在列表中移除
                    if (IsMoveTo(CurrentPointList[0]))
                    {
                        CurrentPointList.RemoveAt(0);
                    }
                    else
                    {
                        break;
                    }
                }
                //没有可走位置
                if (CurrentPointList.Count == 0)
                {
                    return Vector3.zero;
                }
                var current = CurrentPointList[0];
                CurrentPointList.Remove(current);
                return current;
            }
            //无顺序走位
            var unreachedPoints = new List<Vector3>();
            foreach (var point in CurrentPointList)
            {
                if (!IsMoveTo(point))
                {
                    unreachedPoints.Add(point);
                }
            }
            //没有可走位置
            if (unreachedPoints.Count == 0)
            {
                return Vector3.zero;
            }
            var currentRandomIndex = Random.Range(0, unreachedPoints.Count);
            return unreachedPoints[currentRandomIndex];
        }

        public override void EndAction()
        {
            CurrentPoint = Vector3.zero;
            SelfAICtrNPCData.CurrentLookAt = null;
            base.EndAction();
        }
    }

}
