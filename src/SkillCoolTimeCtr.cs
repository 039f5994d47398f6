/*
 * Drives four skill cooldown slots every frame from the current player's skill cast list. It picks
 * the cast entries with `CommandID` 3, 4, 9 and 12 and maps them to children 0 to 3 of
 * `SkillCool`. For each slot it sets the icon, a low-energy overlay, a cooldown fill and
 * countdown, and a key label with two extra sprites. `time_1` to `time_4` hold the cooldown length
 * captured when a slot is refreshed, and they act as the denominator of the fill. While a capture
 * is non-zero, the icon and energy overlay are not refreshed again. `IsHaveEnergy` compares the
 * role's MP with the skill's cost after any reductions.
 */
using System;
using System.Linq;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.InstanceModel;
using Assets.Scripts.Model.Logic;
using UnityEngine;
using Lemon;
using Assets.Scripts.Model.DAL;

public class SkillCoolTimeCtr : MonoBehaviour
{
    GameObject Player;
    IMRole RoleStatus;
    public GameObject SkillCool;
    IMRoleSkillCast skill_L;
    IMRoleSkillCast skill_U;
    IMRoleSkillCast skill_I;
    IMRoleSkillCast skill_O;

    /// <summary>
    /// A captured cooldown length for slot 1. A value of 0 means nothing is captured, which lets
    /// the icon and energy refresh run on the next active frame.
    /// </summary>
    public float time_1=0;
    public float time_2=0;
    public float time_3=0;
    public float time_4=0;

    GameObject child_1;
    GameObject child_2;
    GameObject child_3;
    GameObject child_4;

    private void Start()
    {
         // This reads `CharInstanceModel` without a null check. `Update` replaces both fields
         // every frame from `LPlayerStatus`.
         Player = GameObject.FindGameObjectWithTag("Player");
         RoleStatus = Player.GetComponent<CharInstanceModel>().RoleStatus;
    }


    private void Update()
    {
        // The player is looked up again every frame so a change of current player shows at once.
        Player = LPlayerStatus.GetCurrentPlayer();
        if (Player == null || Player.GetComponent<CharInstanceModel>() == null)
        {
            return;
        }
        RoleStatus = Player.GetComponent<CharInstanceModel>().RoleStatus;

        // An empty list returns before any slot is written, so all four slots keep their previous
        // display.
        if (RoleStatus.SkillCastList.Count == 0) { return; }

        // `FirstOrDefault` yields null when no entry has this `CommandID` and the first match when
        // several do.
        skill_L = RoleStatus.SkillCastList.FirstOrDefault(c => c.CommandID == 3);
        skill_U = RoleStatus.SkillCastList.FirstOrDefault(c => c.CommandID == 4);
        skill_I = RoleStatus.SkillCastList.FirstOrDefault(c => c.CommandID == 9);
        skill_O = RoleStatus.SkillCastList.FirstOrDefault(c => c.CommandID == 12);

        // Each slot's children are used as follows: 0 is the fill sprite, 1 the energy overlay, 2
        // the countdown label, 3 the key label, and 4 and 5 extra sprites.
        child_1 = SkillCool.transform.GetChild(0).gameObject;
        child_2 = SkillCool.transform.GetChild(1).gameObject;
        child_3 = SkillCool.transform.GetChild(2).gameObject;
        child_4 = SkillCool.transform.GetChild(3).gameObject;

        if (skill_L != null)
        {
            // The refresh runs only while nothing is captured. Example: the skill is cast with 8
            // seconds of cooldown and this runs, setting `time_1` to 8. At 6 seconds left the fill
            // is 6/8 = 0.75. When the cooldown reaches 0, `time_1` resets and the next frame
            // refreshes again.
            if (child_1.activeInHierarchy && time_1 == 0f) {
                // If `SkillID` has no `ESkills` record, `CommandID` is set to 0. From the next
                // frame the lookup for 3 no longer finds this entry, and the slot falls into the
                // empty branch below.
                ESkills skill = LBase.Get<ESkills>(skill_L.SkillID);
                if (skill != null)
                {
                    child_1.GetComponent<UISprite>().spriteName = skill.Icon;
                    // The overlay is enabled when the role lacks the MP this skill needs.
                    if (!IsHaveEnergy(skill))
                    {
                        child_1.transform.GetChild(1).gameObject.GetComponent<UISprite>().enabled = true;
                    }
                    else
                    {
                        child_1.transform.GetChild(1).gameObject.GetComponent<UISprite>().enabled = false;
                    }
                    // Captured while the cooldown is 0, this stays 0, so the refresh repeats on
                    // each idle frame.
                    time_1 = float.Parse(skill_L.CurrentCoolingTime.ToString());
                }
                else
                {
                    skill_L.CommandID = 0;
                }
            }
            // With `HandlePlan` 0 the key label shows the uppercase bound key and both extra
            // sprites are hidden. Otherwise the label is cleared and child 5 is shown. Child 4
            // stays at alpha 0 in every case.
            if (SingletonBase<OtherStatusManager>.Instance.OtherStatus.HandlePlan == 0)
            {
                child_1.transform.GetChild(3).GetComponent<UILabel>().text = LGameSetting.GetInputKey(InputCode.Skill1).ToUpper();
                child_1.transform.GetChild(4).GetComponent<UISprite>().alpha = 0;
                child_1.transform.GetChild(5).GetComponent<UISprite>().alpha = 0;
            }
            else
            {
                child_1.transform.GetChild(3).GetComponent<UILabel>().text = string.Empty;
                child_1.transform.GetChild(4).GetComponent<UISprite>().alpha = 0;
                child_1.transform.GetChild(5).GetComponent<UISprite>().alpha = 1;
            }
        }
        else
        {
            // With no cast entry, the slot shows the `SkillCoolSuo` sprite and clears its capture,
            // label and extra sprites. The fill and countdown are not written, because the block
            // below needs a non-null entry.
            child_1.GetComponent<UISprite>().spriteName = "SkillCoolSuo";
            time_1 = 0;
            child_1.transform.GetChild(3).GetComponent<UILabel>().text = string.Empty;
            child_1.transform.GetChild(4).GetComponent<UISprite>().alpha = 0;
            child_1.transform.GetChild(5).GetComponent<UISprite>().alpha = 0;
        }
        
        //冷却时间判断
        //冷却进度条
        //冷却时间
        if (skill_L != null && skill_L.CurrentCoolingTime > 0)
        {
            // The fill is the remaining time over the captured total, so it runs down from 1
            // toward 0.
            child_1.transform.GetChild(0).GetComponent<UISprite>().fillAmount = float.Parse(skill_L.CurrentCoolingTime.ToString()) / time_1;
            // The countdown is floored to whole seconds. For example, 2.7 seconds left shows "2".
            child_1.transform.GetChild(2).GetComponent<UILabel>().text = Mathf.FloorToInt( float.Parse(skill_L.CurrentCoolingTime.ToString())).ToString();
        } 
        else if (skill_L !=null && skill_L.CurrentCoolingTime == 0)
        {
            // Only an exact 0 clears the fill and countdown and releases the capture. A negative
            // value matches neither branch.
            child_1.transform.GetChild(0).GetComponent<UISprite>().fillAmount = 0f;
            child_1.transform.GetChild(2).GetComponent<UILabel>().text = string.Empty;
            time_1 = 0; 
        }

        // Slot 2 follows the same steps as slot 1, for `CommandID` 4 and the `Skill2` key.
        if (skill_U != null)
        {
            if (child_2.activeInHierarchy && time_2 == 0f) {
                ESkills skill = LBase.Get<ESkills>(skill_U.SkillID);
                if (skill != null)
                {
                    child_2.GetComponent<UISprite>().spriteName = skill.Icon;
                    if (!IsHaveEnergy(skill))
                    {
                        child_2.transform.GetChild(1).gameObject.GetComponent<UISprite>().enabled=true;
                    }
                    else
                    {
                        child_2.transform.GetChild(1).gameObject.GetComponent<UISprite>().enabled = false;
                    }
                    time_2 = float.Parse(skill_U.CurrentCoolingTime.ToString());
                }
                else
                {
                    // This drops the entry from the `CommandID` 4 lookup on later frames, leaving
                    // slot 2 in the empty branch.
                    skill_U.CommandID = 0;
                }
            }
            if (SingletonBase<OtherStatusManager>.Instance.OtherStatus.HandlePlan == 0)
            {
                child_2.transform.GetChild(3).GetComponent<UILabel>().text = LGameSetting.GetInputKey(InputCode.Skill2).ToUpper();
                child_2.transform.GetChild(4).GetComponent<UISprite>().alpha = 0;
                child_2.transform.GetChild(5).GetComponent<UISprite>().alpha = 0;
            }
            else
            {
                child_2.transform.GetChild(3).GetComponent<UILabel>().text = string.Empty;
                child_2.transform.GetChild(4).GetComponent<UISprite>().alpha = 0;
                child_2.transform.GetChild(5).GetComponent<UISprite>().alpha = 1;
            }
        }
        else
        {
            child_2.GetComponent<UISprite>().spriteName = "SkillCoolSuo";
            time_2 = 0;
            child_2.transform.GetChild(3).GetComponent<UILabel>().text = string.Empty;
            child_2.transform.GetChild(4).GetComponent<UISprite>().alpha = 0;
            child_2.transform.GetChild(5).GetComponent<UISprite>().alpha = 0;
        }

        //冷却时间判断
        //冷却进度条
        //冷却时间
        if (skill_U != null && skill_U.CurrentCoolingTime > 0)
        {
            // Worked like slot 1: 3 seconds left of a captured 12 gives a fill of 0.25.
            child_2.transform.GetChild(0).GetComponent<UISprite>().fillAmount = float.Parse(skill_U.CurrentCoolingTime.ToString()) / time_2;
            child_2.transform.GetChild(2).GetComponent<UILabel>().text = Mathf.FloorToInt(float.Parse(skill_U.CurrentCoolingTime.ToString())).ToString();
            
        }
        else if (skill_U !=null && skill_U.CurrentCoolingTime == 0)
        {
            child_2.transform.GetChild(0).GetComponent<UISprite>().fillAmount = 0f;
            child_2.transform.GetChild(2).GetComponent<UILabel>().text = string.Empty;
            time_2 = 0;
        }
        // Slot 3 follows the same steps for `CommandID` 9 and the `Skill3` key.
        if (skill_I != null)
        {
            if (child_3.activeInHierarchy && time_3 == 0f) {
                ESkills skill = LBase.Get<ESkills>(skill_I.SkillID);
                if (skill != null)
                {

                    child_3.GetComponent<UISprite>().spriteName = skill.Icon;
                    if (!IsHaveEnergy(skill))
                    {
                        child_3.transform.GetChild(1).gameObject.GetComponent<UISprite>().enabled = true;
                    }
                    else
                    {
                        child_3.transform.GetChild(1).gameObject.GetComponent<UISprite>().enabled = false;
                    }
                    time_3 = float.Parse(skill_I.CurrentCoolingTime.ToString());
                }
                else
                {
                    skill_I.CommandID = 0;
                }
            }
            // The same key-label choice as slot 1, applied to slot 3.
            if (SingletonBase<OtherStatusManager>.Instance.OtherStatus.HandlePlan == 0)
            {
                child_3.transform.GetChild(3).GetComponent<UILabel>().text = LGameSetting.GetInputKey(InputCode.Skill3).ToUpper();
                child_3.transform.GetChild(4).GetComponent<UISprite>().alpha = 0;
                child_3.transform.GetChild(5).GetComponent<UISprite>().alpha = 0;
            }
            else
            {
                child_3.transform.GetChild(3).GetComponent<UILabel>().text = string.Empty;
                child_3.transform.GetChild(4).GetComponent<UISprite>().alpha = 0;
                child_3.transform.GetChild(5).GetComponent<UISprite>().alpha = 1;
            }
        }
        else
        {
            child_3.GetComponent<UISprite>().spriteName = "SkillCoolSuo";
            time_3 = 0;
            child_3.transform.GetChild(3).GetComponent<UILabel>().text = string.Empty;
            child_3.transform.GetChild(4).GetComponent<UISprite>().alpha = 0;
            child_3.transform.GetChild(5).GetComponent<UISprite>().alpha = 0;
        }

        //冷却时间判断
        //冷却进度条
        //冷却时间
        if (skill_I != null && skill_I.CurrentCoolingTime > 0)
        {
            child_3.transform.GetChild(0).GetComponent<UISprite>().fillAmount = float.Parse(skill_I.CurrentCoolingTime.ToString()) / time_3;
            child_3.transform.GetChild(2).GetComponent<UILabel>().text = Mathf.FloorToInt(float.Parse(skill_I.CurrentCoolingTime.ToString())).ToString();
        }
        else if (skill_I !=null && skill_I.CurrentCoolingTime == 0)
        {
            child_3.transform.GetChild(0).GetComponent<UISprite>().fillAmount = 0f;
            child_3.transform.GetChild(2).GetComponent<UILabel>().text = string.Empty;
            time_3 = 0;
        }
        // Slot 4 follows the same steps for `CommandID` 12 and the `Skill4` key.
        if (skill_O != null)
        {
            if (child_4.activeInHierarchy && time_4 == 0f) {
                ESkills skill = LBase.Get<ESkills>(skill_O.SkillID);
                if (skill != null)
                {
                    child_4.GetComponent<UISprite>().spriteName = skill.Icon;
                    if (!IsHaveEnergy(skill))
                    {
                        child_4.transform.GetChild(1).gameObject.GetComponent<UISprite>().enabled = true; ;
                    }
                    else
                    {
                        child_4.transform.GetChild(1).gameObject.GetComponent<UISprite>().enabled = false; ;
                    }
                    time_4 = float.Parse(skill_O.CurrentCoolingTime.ToString());
                }
                else
                {
                    skill_O.CommandID = 0;
                }
            }
            // The same key-label choice as slot 1, applied to slot 4.
            if (SingletonBase<OtherStatusManager>.Instance.OtherStatus.HandlePlan == 0)
            {
                child_4.transform.GetChild(3).GetComponent<UILabel>().text = LGameSetting.GetInputKey(InputCode.Skill4).ToUpper();
                
                child_4.transform.GetChild(4).GetComponent<UISprite>().alpha = 0;
                child_4.transform.GetChild(5).GetComponent<UISprite>().alpha = 0;
            }
            else
            {
                child_4.transform.GetChild(3).GetComponent<UILabel>().text = string.Empty;
                child_4.transform.GetChild(4).GetComponent<UISprite>().alpha = 0;
                child_4.transform.GetChild(5).GetComponent<UISprite>().alpha = 1;
            }
        }
        else
        {
            child_4.GetComponent<UISprite>().spriteName = "SkillCoolSuo";
            time_4 = 0;
            child_4.transform.GetChild(3).GetComponent<UILabel>().text = string.Empty;
            child_4.transform.GetChild(4).GetComponent<UISprite>().alpha = 0;
            child_4.transform.GetChild(5).GetComponent<UISprite>().alpha = 0;
        }

        //冷却时间判断
        //冷却进度条
        //冷却时间
        if (skill_O != null && skill_O.CurrentCoolingTime > 0)
        {
            // The slot 4 fill and countdown are computed as in slot 1 from `time_4`.
            child_4.transform.GetChild(0).GetComponent<UISprite>().fillAmount = float.Parse(skill_O.CurrentCoolingTime.ToString()) / time_4;
            child_4.transform.GetChild(2).GetComponent<UILabel>().text = Mathf.FloorToInt(float.Parse(skill_O.CurrentCoolingTime.ToString())).ToString();
        }
        else if (skill_O !=null && skill_O.CurrentCoolingTime == 0)
        {
            child_4.transform.GetChild(0).GetComponent<UISprite>().fillAmount = 0f;
            child_4.transform.GetChild(2).GetComponent<UILabel>().text = string.Empty;
            time_4 = 0;
        }
        
    }

    /// <summary>
    /// Returns whether the role's current MP covers the skill's energy cost. The cost is 0 when
    /// `TriggerEnergyConservation` succeeds. Otherwise it is scaled by one minus the derate
    /// fraction. Example: `EnergyValue` 40 with a derate of 0.25 gives a cost of 30, so `CurMP` 29
    /// returns false and 30 returns true. It reads the `Player` and `RoleStatus` set by the latest
    /// `Update`.
    /// </summary>
    private bool IsHaveEnergy(ESkills skill)
    {
        float needMp = skill.EnergyValue;
        if (Status.TriggerEnergyConservation(Player, skill.ID, true))
        {
            needMp = 0;
        }
        else
        {
            float count = 0;
            // The derate fraction is fetched only when the player has the `SkillEnergyDerate`
            // status. Without it, `count` stays 0 and the cost is unchanged.
            if (Player.GetComponent<CharInstanceModel>().IsHaveCurrentStatus(StatusFuncType.SkillEnergyDerate))
            {
                count = Status.GetSkillEnergyDeratePerent(Player, skill.ID);
            }
            needMp *= (1 - count);
        }

        // An MP value equal to the cost counts as enough.
        if (RoleStatus.CurMP < needMp)
        {
            return false;
        }
        else
        {
            return true;
        };
    }
}
