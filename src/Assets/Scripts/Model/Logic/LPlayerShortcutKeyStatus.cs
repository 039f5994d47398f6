/*
 * Moves items between the current player's inventory stacks and three hotbar slots, spends one
 * item from a slot, and totals an item across the inventory. Binding a slot takes items out of
 * PropsList, and any item the slot already held goes back into PropsList. Using a slot fires the
 * item's events and lowers the slot count.
 */
using Assets.Scripts.Model.DAL;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.InstanceModel;
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Model;
namespace Assets.Scripts.Model.Logic
{
    public class LPlayerShortcutKeyStatus
    {
        /// <summary>
        /// 给热键绑定道具
        /// </summary>
        /// <param name="key">热键键位</param>
        /// <param name="rolePropsID">道具ID</param>
        public static void SetShortcutKey(string key, string rolePropsID, int position)
        {
            // Only slots 1 to 3 exist; any other position is ignored.
            if (position > 3 || position < 1)
                return;

            // The chosen inventory stack and any slot already at this position are looked up
            // before anything changes, so the old slot can be emptied back into the inventory
            // later.
            IMRole player = LPlayerStatus.FindPlayerStatus(LPlayerStatus.CurrentPlayer);
            IMRoleProps rolepProps = player.PropsList.FirstOrDefault(a => a.ID == rolePropsID);
            IMRoleShortcutKey shortcutKey = player.ShortcutKeyList.FirstOrDefault(a => a.Position == position);
            EProps ep = LBase.Get<EProps>(rolepProps.PropID);
            if (ep.Type == PropsType.Equipment)
                return;
            if (rolepProps.Num <= 0)
                return;
            // Each slot holds at most 99 of an item, or 101 while the player has the AddHotBarNum
            // status.
            ep.ShortcutMaxNum = 99;
            IMRoleShortcutKey newShortcutKey = new IMRoleShortcutKey()
            {
                Key = key,
                PropsID = rolepProps.PropID,
                IsSelected = false,
                Position = position
            };
            int hotBarBonus = 0;
            if (LPlayerStatus.GetCurrentPlayer().GetComponent<CharInstanceModel>().IsHaveCurrentStatus(StatusFuncType.AddHotBarNum))
                hotBarBonus = 2;
            // Example: a stack of 150 with no bonus puts 99 in the slot and leaves 51 in the
            // inventory. A stack of 80 is removed from the list and all 80 go to the slot.
            if (rolepProps.Num > ep.ShortcutMaxNum + hotBarBonus)
            {
                rolepProps.Num = rolepProps.Num - (ep.ShortcutMaxNum + hotBarBonus);
                newShortcutKey.Num = ep.ShortcutMaxNum + hotBarBonus;
            }
            else
            {
                player.PropsList.Remove(rolepProps);
                newShortcutKey.Num = rolepProps.Num;
            }

            if (shortcutKey == null)
            {

                player.ShortcutKeyList.Add(newShortcutKey);
            }
            else
            {
                // The old slot's items go back first into stacks of the same item that are below
                // PropsMaxNum.
                EProps keyProps = LBase.Get<EProps>(shortcutKey.PropsID);
                List<IMRoleProps> propsList = player.PropsList.Where(a => a.PropID == keyProps.ID && a.Num < keyProps.PropsMaxNum).ToList();
                foreach (var item in propsList)
                {
                    // Example: PropsMaxNum 20, a stack of 15 and 12 in the slot gives spaceLeft 5,
                    // so the stack becomes 20 and the slot drops to 7 for the next stack.
                    int spaceLeft = keyProps.PropsMaxNum - item.Num;
                    if (spaceLeft < shortcutKey.Num)
                    {
                        shortcutKey.Num -= spaceLeft;
                        item.Num = item.Num + spaceLeft;
                    }
                    else
                    {
                        item.Num += shortcutKey.Num;
                        shortcutKey.Num = 0;
                        break;
                    }
                }
                // Whatever no existing stack could take becomes a new stack at the front of the
                // inventory.
                if (shortcutKey.Num > 0)
                {
                    IMRoleProps data = new IMRoleProps()
                    {
                        PropID = shortcutKey.PropsID,
                        Num = shortcutKey.Num,
                        GetTime = DateTime.Now
                    };
                    player.PropsList.Insert(0, data);
                }
                // The old slot entry is replaced, not merged, so each position keeps one entry.
                player.ShortcutKeyList.Remove(shortcutKey);
                player.ShortcutKeyList.Add(newShortcutKey);
            }
        }

        /// <summary>
        /// 使用道具
        /// </summary>
        /// <param name="position"></param>
        public static void UseShortcutKey(int position)
        {
            // -1 is taken as no slot and does nothing.
            if (position == -1)
                return;
            IMRole player = LPlayerStatus.FindPlayerStatus(LPlayerStatus.CurrentPlayer);

            IMRoleShortcutKey key = player.ShortcutKeyList.FirstOrDefault(a => a.Position == position);
            if (key == null || key.Num <= 0)
                return;
            EProps p = LBase.Get<EProps>(key.PropsID);
            if (p == null)
                return;
            // The item is used only if every one of its conditions passes; otherwise nothing is
            // spent.
            bool result = ConditionsManager.AllConditionsAgreedEx(p.ConditionList);
            if (!result)
                return;
            // Each event on the item is fired in list order, with the player as sender and the
            // item ID as MasterID.
            foreach (var item in p.EventList)
            {
                OneEvent oe = new OneEvent();
                oe.Name = item.EventName;
                oe.Params = item.GetAllParamet();
                oe.Sender = LPlayerStatus.GetCurrentPlayer();
                oe.isPropEvent = true;
                oe.MasterID = key.PropsID;
                EventManager.ExcuteEvent(oe);
            }
            // The count stops at zero, and the empty slot stays in the list.
            key.Num -= 1;
            if (key.Num <= 0)
                key.Num = 0;
            Status.TriggerUseShortcutKey(LPlayerStatus.GetCurrentPlayer());
            // Using one of these items adds one to a per-game-status counter in the achievement
            // data, which is then saved.
            if(p.ID == 207 || p.ID==208 || p.ID == 209 || p.ID==210 || p.ID==203 || p.ID==204 || p.ID==205 || p.ID==206)
            {
                if (!AchievementManager.Instance.AchievementData.GameUsedProps.ContainsKey(StatusManager.Instance.GStatus.ID))
                    AchievementManager.Instance.AchievementData.GameUsedProps.Add(StatusManager.Instance.GStatus.ID, 1);
                else
                    AchievementManager.Instance.AchievementData.GameUsedProps[StatusManager.Instance.GStatus.ID]++;
                AchievementManager.Instance.Save();
            }
        }

        /// <summary>
        /// 获取玩家背包中指定道具的总数量
        /// </summary>
        /// <param name="propsID"></param>
        /// <returns></returns>
        public static int GetShortcutKeyPropsCount(int propsID)
        {
            IMRole player = LPlayerStatus.FindPlayerStatus(LPlayerStatus.CurrentPlayer);
            // Adds up Num over every inventory stack of this item, so split stacks are counted
            // together. Items in hotbar slots are not counted.
            return player.PropsList.Where(a => a.PropID == propsID).MySum(c => c.Num);
        }
    }
}
