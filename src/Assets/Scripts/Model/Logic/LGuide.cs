/*
 * Shows one-time guide prompts through the global image dialog box and records each shown sign in
 * the shared GuideAlreadyList, so each of these methods shows a given sign at most once. Guide
 * checks both the NotNeedGuide flag and the drama state, AddGuide skips the flag check, and
 * OtherGuide skips the drama check. MeetGuide ties a prompt to the player standing near an object.
 * When guides are switched off, it still records the sign and can open a dialog group the first
 * time.
 */
using System;
using System.Linq;
using UnityEngine;
using Assets.Scripts.Model;
using Assets.Scripts.Model.DAL;
using Lemon;

namespace Assets.Scripts.Model.Logic
{
    public class LGuide
    {
        public LGuide()
        {
        }

        //提示
        /// <summary>
        /// 自定义引导 sign/Name/延迟
        /// </summary>
        public static void Guide(string sign, string Name, float lazytime = 0)
        {
            if (StatusManager.Instance.GStatus.NotNeedGuide)
            {
                return;
            }
            if (LGame.InDrama == true)
            {
                return;
            }
            //避免重复引导
            if (StatusManager.Instance.GStatus.GuideAlreadyList.Contains(sign) == true)
            {
                return;
            }
            // The sign is recorded before the dialog is shown, so a repeat call with the same sign
            // returns early even while the first dialog is still waiting out its delay.
            StatusManager.Instance.GStatus.GuideAlreadyList.Add(sign);
            UIGlobCtr.Instance.ImageDialogBox.Show(Name, sign, lazytime);

        }

        #region //不检查是否需要引导的提示
        public static void AddGuide(string sign, string Name, float lazytime = 0)
        {
            if (LGame.InDrama == true)
            {
                return;
            }
            //避免重复引导
            if (StatusManager.Instance.GStatus.GuideAlreadyList.Contains(sign) == true)
            {
                return;
            }
            StatusManager.Instance.GStatus.GuideAlreadyList.Add(sign);
            UIGlobCtr.Instance.ImageDialogBox.Show(Name, sign, lazytime);

        }
        #endregion

        #region//不检查剧情状态的提示
        /// <summary>
        /// 自定义引导 sign/Name/延迟
        /// </summary>
        public static void OtherGuide(string sign, string Name, float lazytime = 0)
        {
            if (StatusManager.Instance.GStatus.NotNeedGuide)
            {
                return;
            }
            //避免重复引导
            if (StatusManager.Instance.GStatus.GuideAlreadyList.Contains(sign) == true)
            {
                return;
            }
            StatusManager.Instance.GStatus.GuideAlreadyList.Add(sign);
            UIGlobCtr.Instance.ImageDialogBox.Show(Name, sign, lazytime);

        }

        public static bool IsGuide(string sign)
        {
            // True once any of the prompt methods has recorded the sign, whether or not its dialog
            // was actually seen.
            return StatusManager.Instance.GStatus.GuideAlreadyList.Contains(sign);
        }
        #endregion

        /// <summary>
        /// 遭遇引导 物体GameObject/sign
        /// </summary>
        public static bool MeetGuide(GameObject obj, string sign, string Name)
        {
            //检查是否在剧情中
            if (LGame.InDrama == true)
            {
                return false;
            }
            if (LPlayerStatus.GetCurrentPlayer() == null)
            {
                return false;
            }
            //X轴距离小于n
            float dx = Mathf.Abs(obj.transform.position.x - LPlayerStatus.GetCurrentPlayer().transform.position.x);
            //Y轴距离小于n
            float dy = Mathf.Abs(obj.transform.position.y - LPlayerStatus.GetCurrentPlayer().transform.position.y);
            // A box test rather than a circular distance: dx 2.5 with dy 1.9 passes, but dx of
            // exactly 3 does not.
            if (dx < 3 && dy < 2)
            {
                if (StatusManager.Instance.GStatus.NotNeedGuide)
                {
                    //是否曾经引导过
                    bool alreadyGuided = IsGuide(sign);
                    // With guides off, the sign is still marked using an empty name; the IsGuide
                    // result read just before this call is what tells a first meeting apart.
                    AddGuide(sign, string.Empty);
                    //密码门,触发立马引导剧情对话
                    if (!alreadyGuided && sign == "FirstMeetPasswordDoor")
                    {
                        UIGlobCtr.Instance.DialogGroupName = "Umor_TK25";
                        UIGlobCtr.Instance.ShowDialog();
                    }
                    return false;
                }
                else
                {
                    //是否曾经引导过
                    Guide(sign, Name);
                    // Returns true whenever the player is in range and guides are on, even when
                    // the sign was already shown and Guide displays nothing.
                    return true;
                }
            }
            else
            {
                return false;
            }
        }
    }
}
