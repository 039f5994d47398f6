/*
 * Turns a character's key presses into skill combos and skill casts, and hands the result to the
 * Animator. AddSkillCommand appends key numbers to a comma-separated command string.
 * GetValidCommand matches that string against the role's enabled IMRoleSkillCast entries, grouped
 * by ComboType, and checks air or ground state, cooldown, silence, energy and target area; if
 * nothing matches, it may fall back to SkillBreak to interrupt the current clip. Update ticks
 * cooldowns and clears stale input. LateUpdate then writes ComboCount, NextCommand, InSkill and
 * SkillID into the Animator every frame. OnSkillEnds resets the combo state, carries a pending
 * break command into the next skill, and removes leftover areas, obstacle effects and skill
 * effects.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts;
using Assets.Scripts.Model;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.Logic;
using Assets.Scripts.Model.InstanceModel;

//此类主要是生成技能连招的指令，包括技能组合指令
public class CharSkillCtr : MonoBehaviour
{

    /// <summary>
    /// Index of the next entry of m_CurCommandList to feed to the Animator. AddComboCount advances
    /// it and OnSkillEnds resets it to 0.
    /// </summary>
    private int m_CurComboCount = 0;
    /// <summary>
    /// Key numbers entered so far, comma separated, for example "3,5". Update clears it when
    /// neither preparing nor in a skill, and OnSkillEnds clears or replaces it.
    /// </summary>
    private string m_CurCommandList = string.Empty;
    /// <summary>
    /// Changed only through SetInSkill, which copies the value into m_InSkill of the character's
    /// state params.
    /// </summary>
    private bool InSkill = false;
    /// <summary>
    /// Seconds spent in the current skill; Update adds deltaTime while InSkill and zeroes it
    /// otherwise.
    /// </summary>
    public float InSkillLastTime=0;
    private CharCtr m_cctr;
    /// <summary>
    /// Read and written only through GetIsInAirSkillEnd and SetIsInAirSkillEnd.
    /// </summary>
    private bool m_InAirSkillEnd = false;
    /// <summary>
    /// True once a first input has matched outside a skill. It keeps m_CurCommandList alive until
    /// the state params report that the skill has started or ended.
    /// </summary>
    private bool m_SkillPrepare = false;
    /// <summary>
    /// Holds a CommandID as text, written by SkillBreak for Player-tagged objects. OnSkillEnds
    /// turns it into the new command list so the breaking input keeps driving the combo.
    /// </summary>
    private string BreakComboSkillCommand = string.Empty;
    private string PreEndSkillName = null;
    /// <summary>
    /// Reset to false by AddSkillCommand before it calls GetValidCommand, and set true there when
    /// the fallback break succeeds.
    /// </summary>
    private bool IsBreakSkill = false;
    /// <summary>
    /// Starts as an empty list. Update then assigns the role's own SkillCastList reference, so
    /// cooldown changes made here act on the role's entries.
    /// </summary>
    public List<IMRoleSkillCast> SkillCastList = new List<IMRoleSkillCast>();

    /// <summary>
    /// Caches CharCtr. Without it the component disables itself, so Unity stops calling Update and
    /// LateUpdate.
    /// </summary>
    void Start()
    {
        m_cctr = gameObject.GetComponent<CharCtr>();

        if (m_cctr == null)
        {
            Debug.Log("Find CharCtr faild in gameObject:" + gameObject.name);
            enabled = false;
            return;
        }
    }

    void Update()
    {
        // This timer sits before the LGame.IsStop check, so it keeps counting while the game is
        // stopped.
        if (InSkill)
        {
            InSkillLastTime += Time.deltaTime;
        }
        else
        {
            InSkillLastTime = 0;
        }

        if (LGame.IsStop)
        {
            return;
        }

        Animator ani = gameObject.GetComponent<Animator>();

        if (ani == null)
        {
            return;
        }

        // A missing model or RoleStatus skips the rest of the frame, so cooldowns do not tick.
        if (GetComponent<CharInstanceModel>() == null || GetComponent<CharInstanceModel>().RoleStatus == null)
        {
            return;
        }

        // Objects whose name contains "_Caster" get no cooldown, input clearing or jump-skill
        // handling.
        if (name.Contains("_Caster"))
        {
            return;
        }

        // Refreshed every frame so the list follows any change to RoleStatus.
        SkillCastList = GetComponent<CharInstanceModel>().RoleStatus.SkillCastList;

        if (SkillCastList.Count == 0)
        {
            return;
        }

        //处理技能冷却 遍历技能组合CD,逐渐递减CD值
        foreach (IMRoleSkillCast c in SkillCastList)
        {
            // Counts down and clamps at zero. For example, 0.3 with a deltaTime of 0.5 becomes
            // -0.2 and then 0.
            c.CurrentCoolingTime -= Time.deltaTime;//技能CD
            c.CurrentCoolingTime = Mathf.Max(0, (float)c.CurrentCoolingTime);
        }

         // Checked only on every fifth frame: a pending prepare is dropped once the state params
         // say the character is not in a skill.
         if (Time.frameCount % 5 == 0 && m_SkillPrepare && !m_cctr.GetCharStateParams().m_InSkill)
         {
              m_SkillPrepare = false;
         }

        // Stale input is dropped as soon as no skill is pending or playing.
        if (!m_SkillPrepare && !InSkill)
            m_CurCommandList = string.Empty;

        // JumpOneSkill is true only while airborne (m_FloatPara > 0) after OnSkillEnds has flagged
        // JumpOneSkillChr at the end of an air skill.
        if (m_cctr.GetCharStateParams().m_FloatPara > 0 && m_cctr.GetCharStateParams().JumpOneSkillChr)
        {
            m_cctr.GetCharStateParams().JumpOneSkill = true;
        }
        else 
        {
            m_cctr.GetCharStateParams().JumpOneSkill = false;
        }

        // Landing consumes the flag, so the next airborne phase starts without it.
        if (m_cctr.GetCharStateParams().m_LandingTriggerState && m_cctr.GetCharStateParams().JumpOneSkillChr) 
        {
            m_cctr.GetCharStateParams().JumpOneSkillChr = false;
        }
     }


    /// <summary>
    /// Ending the skill on disable also resets combo input and Animator flags, but only when an
    /// Animator is present.
    /// </summary>
    void OnDisable()
    {
        Animator ani = gameObject.GetComponent<Animator>();

        if (ani == null)
        {
            return;
        }

        OnSkillEnds();

    }

    /// <summary>
    /// Runs after Update, so it sees the SkillCastList that Update refreshed.
    /// </summary>
    void LateUpdate()
    {
        if (LGame.IsStop)
        {
            return;
        }

        // The initial list is empty, so no Animator parameters are written until Update has
        // assigned a non-empty role list.
        if (SkillCastList.Count == 0)
        {
            return;
        }

        if (name.Contains("_Caster"))
        {
            return;
        }

        Animator ani = gameObject.GetComponent<Animator>();

        if (ani == null)
        {
            return;
        }

        // For example, with "3,5,2" and m_CurComboCount 1, NextCommand becomes 5.
        string[] comm = m_CurCommandList.Split(',');
        int NextCommand = 0;

        if (InSkill || ani.GetBool("SkillPrepare"))
        {
            // Splitting an empty string gives one empty entry, so the empty check keeps int.Parse
            // from reading "". Once the count reaches the entry count, NextCommand stays 0.
            if (m_CurComboCount < comm.Length && m_CurCommandList != string.Empty)
                NextCommand = int.Parse(comm[m_CurComboCount]);
        }

        // Written every frame so the Animator's transitions always see the current combo step and
        // skill state.
        ani.SetInteger("ComboCount", m_CurComboCount);
        ani.SetInteger("NextCommand", NextCommand);
        ani.SetBool("InSkill", InSkill);

        // Runs the full match each frame with isTriggerSkill set. A match can itself cast an "SC"
        // clip, play a clip or start a fallback break, so this call has side effects.
        IMRoleSkillCast skillCastInfo = GetValidCommand(m_CurCommandList,true);
        int SkillID = 0;

        // SkillID stays 0 unless there is a next command and the whole sequence still resolves to
        // a cast entry.
        if (NextCommand != 0 && skillCastInfo != null)
        {
            SkillID = skillCastInfo.SkillCode;
        }

        gameObject.GetComponent<Animator>().SetInteger("SkillID", SkillID);

    }

    //由NormalAttack 调用此方法
    public void AddComboCount()
    {
        // For example, with "3,5" the count goes 0, 1, 2 and then stops, so it never passes the
        // number of entered commands.
        string[] comm = m_CurCommandList.Split(',');
        if (m_CurComboCount < comm.Length)
            m_CurComboCount++;
    }

    /// <summary>
    /// KeyNum 为一组command
    /// 比方说A,A
    /// </summary>
    /// <param name="KeyNum"></param>
    public void AddSkillCommand(int[] KeyNum)
    {
        // Joins the keys, so {3,5} becomes "3,5" once the trailing comma is trimmed.
        string commnds = string.Empty;
        for (int i = 0; i < KeyNum.Length; i++)
        {
            commnds += KeyNum[i] + ",";
        }
        commnds = commnds.TrimEnd(',');

        // Number of entries already entered; an empty list still counts as 1 because Split returns
        // one element.
        int curCommList = m_CurCommandList.Split(',').Length;

        // Once a combo has started, new input is ignored until the Animator has consumed every
        // entered step. For example, with list "3,5" and count 1, 1 - 2 < 0, so the method
        // returns.
        if (m_CurComboCount > 0 && (m_CurComboCount - curCommList) < 0)
        {
            return;
        }

        CharStatesParams cparams = m_cctr.GetCharStateParams();

        // During a skill, the new keys are tried as a continuation of the existing sequence.
        if (InSkill)
        {
            string fullCommand = m_CurCommandList;
            if (m_CurCommandList == string.Empty)
                fullCommand += commnds;
            else
                fullCommand = m_CurCommandList + ',' + commnds;

            // Cleared so that only GetValidCommand's fallback break can set it for this input.
            IsBreakSkill = false;

            //取得当前最匹配的技能
            IMRoleSkillCast skillCastInfo = GetValidCommand(fullCommand);

            //如果技能不为空，这string最后增加对应的输入值
            if (skillCastInfo != null)
            {
                //打断当前技能，且重置连技按键列表
                if (IsBreakSkill)
                {
                    // A fallback break has already started the breaking skill through SkillBreak,
                    // so the sequence restarts with just the new keys.
                    m_CurCommandList = commnds;
                }
                else
                    m_CurCommandList = fullCommand;
            }

        }
        else
        {
            // Outside a skill, the new keys alone must match the start of a combo group.
            string fullCommand = commnds;
            IMRoleSkillCast skillCastInfo = GetValidCommand(fullCommand);

            //如果技能不为空，这string最后增加对应的输入值
            if (skillCastInfo != null)
            {
                // The list is extended only when the keys resolve to a skill. Input that matches
                // nothing is dropped.
                m_CurCommandList += (m_CurCommandList == string.Empty ? string.Empty : ",") + commnds;

                // Only the first match raises SkillPrepare and seeds SkillID and NextCommand;
                // later appends rely on LateUpdate.
                if (!m_SkillPrepare)
                {
                    m_SkillPrepare = true;
                    gameObject.GetComponent<Animator>().SetBool("SkillPrepare", true);
                    gameObject.GetComponent<Animator>().SetInteger("SkillID",skillCastInfo.SkillCode);
                    gameObject.GetComponent<Animator>().SetInteger("NextCommand", skillCastInfo.CommandID);
                }

            }

        } 


    }

    //根据按键次序 获取当前的技能
    public IMRoleSkillCast GetValidCommand(string fullcommand,bool isTriggerSkill = false)
    {
        // Null or empty input and input starting with a comma never match. Fear and turning states
        // also block every skill.
        if (string.IsNullOrEmpty(fullcommand))
            return null;

        if (fullcommand.StartsWith(","))
            return null;

        if (m_cctr.GetCharStateParams().m_bLastFreamFear)
        {
            return null;
        }

        if (m_cctr.isPlayRurnTurn())
        {
            return null;
        }

        CharInstanceModel charModel = gameObject.GetComponent<CharInstanceModel>();

        CharStatesParams cparams = m_cctr.GetCharStateParams();

        IMRoleSkillCast castedSkill = null;

        // Trailing commas are removed, so "3,5," gives ["3","5"]. int.Parse below throws on any
        // non-numeric token.
        string[] keyComms = fullcommand.TrimEnd(',').Split(',');  //组合技的命令

        //取得有效的技能组合 CommandID为0的为非连技技能
        //按照类型Ground,Air,Anywhere分类,即某一段技能组合里面不能出现Air和Anywhere
        var casts = SkillCastList.Where(c => c.CommandID!=0 && c.IsEnable == true).GroupBy(c => c.ComboType);

        //遍历技能组
        foreach (var castGroup in casts)
        {

            // Sorting by Index puts the i-th combo step at position i.
            var combineGroup = castGroup.Select(c => c).OrderBy(c => c.Index).ToList();

            // Airborne characters only consider groups whose key starts with "Air:", and grounded
            // ones only "Ground:". A group with any other prefix is never matched here.
            if (cparams.m_InJumpping || cparams.m_FloatPara > 0)
            {
                if (!castGroup.Key.StartsWith("Air:"))
                {
                    continue;
                }
            }
            else
            {
                if (!castGroup.Key.StartsWith("Ground:"))
                {
                    continue;
                }
            }

            //当输入的命令列表大于对应技能包的命令列表(长度越界),则该技能包无效;
            if (keyComms.Length > combineGroup.Count)
            {
                continue;
            }

            bool IsMatch = true;
            // Each entered key must equal the CommandID at the same step. Cooldown is checked only
            // on the step the input would cast (position max - 1), not on earlier steps.
            for (int i = 0, max = keyComms.Length; i < max; i++)
            {

                //当技能包对应的命令按照顺序匹配失败 或者  当前技能包中与当前所按命令相匹配的技能CD大于0 则该组技能无效
                if (int.Parse(keyComms[i]) != combineGroup[i].CommandID || combineGroup[max - 1].CurrentCoolingTime > 0)
                {
                    IsMatch = false;
                    break;
                }
            }

            if (IsMatch)
            {
                // For example, keys "3,5" against a group with CommandIDs [3,5,7] select the entry
                // at position 1.
                IMRoleSkillCast currSkillCast = combineGroup[keyComms.Length - 1];

                // ESkills is looked up by the entry's SkillID and supplies energy, clip and area
                // rules.
                ESkills skill = LBase.Get<ESkills>(currSkillCast.SkillID);

                // A nonzero IsCheckJumpState limits the entry to a jump count: the group is
                // skipped unless m_JumpTimes equals its hash code value.
                if (currSkillCast.IsCheckJumpState != 0)
                {
                    if (cparams.m_JumpTimes != currSkillCast.IsCheckJumpState.GetHashCode())
                    {
                        continue;
                    }
                }


                // A silenced current player may use only CommandIDs 1, 2 and 20. Any other match
                // returns null at once, without trying the fallback break.
                if (gameObject.name == LPlayerStatus.CurrentPlayer && charModel.IsHaveCurrentStatus(Assets.Scripts.Model.Entity.StatusFuncType.Silence)
                    && currSkillCast.CommandID != 1 && currSkillCast.CommandID != 2 && currSkillCast.CommandID != 20)
                {
                    return null;
                }

                //判断是否是断招
                bool IsComBoSkill = false;
                //当按下输入长度大于对应技能包输入长度表示断招
                if (keyComms.Length > 0)
                {
                    // keyComms always has at least one entry here, so this is true unless the next
                    // check finds the input at the last step.
                    IsComBoSkill = true;
                }
                //如果当前输入序列所匹配的技能为当前技能组的最后一个技能,则不是连技
                if (keyComms.Length == combineGroup.Count)
                {
                    IsComBoSkill = false;
                }

                // Skill replacement applies only to the current player when not silenced. The
                // replacement is returned without the energy, area or Ukemi checks below.
                if (gameObject.name == LPlayerStatus.CurrentPlayer && !charModel.IsHaveCurrentStatus(StatusFuncType.Silence))
                {
                    int skillNew = Status.ReplaceSkill(gameObject, skill.ID, IsComBoSkill, isTriggerSkill); //获取替换技能ID

                    if (skillNew != skill.ID)//如果替换技能ID存在,则返回替换技能进行释放,否则生成一个技能连招
                    {
                        // Reuses the role's entry for the replacement skill if one exists.
                        // Otherwise AddSkillCasteInfo creates one with the same CommandID as the
                        // matched step.
                        IMRoleSkillCast skillInfo = charModel.RoleStatus.SkillCastList.FirstOrDefault(c => c.SkillID == skillNew);//从该角色的技能连段LIST中(RoleStatus.SkillCastList )查找对应的替换技能

                        if (skillInfo == null)//如果替换ID不存在,则生成一个技能连招
                        {
                            skillInfo = AddSkillCasteInfo(charModel, skillNew, currSkillCast.CommandID);
                        }
                        return skillInfo;
                    }
                }

                string curPlayClipName = gameObject.GetComponent<CharCtr>().GetCurrentPlayingAnimationClip();

                // While the character is in the Ukemi clip, a skill that can break it is played
                // directly. Returning null leaves nothing for the caller to queue.
                if (curPlayClipName == "Ukemi" && skill.IsCanBreakUkmei)
                {
                    SetInSkill(true);
                    gameObject.GetComponent<Animator>().Play(skill.ClipName, 0);
                    return null;
                }

                //判断MP是否足够释放该技能,如果足够则返回该技能
                //判断能量是否足够
                float energyCost = 0;
                // Energy cost is either zero, when conservation triggers, or EnergyValue scaled by
                // the derate fraction. For example, 40 with a derate of 0.25 gives 30.
                if (skill != null)
                {
                    energyCost = skill.EnergyValue;

                    if (Status.TriggerEnergyConservation(gameObject, skill.ID, true))
                    {
                        energyCost = 0;
                    }
                    else
                    {
                        float energyDerate = 0;
                        if (charModel.IsHaveCurrentStatus(StatusFuncType.SkillEnergyDerate))
                        {
                            energyDerate = Status.GetSkillEnergyDeratePerent(gameObject, skill.ID);
                        }

                        energyCost = energyCost * (1 - energyDerate);
                    }

                }


                // The match is usable only if current MP covers the cost and, for skills that
                // pre-check an area, at least one suitable target is in range.
                if (charModel.RoleStatus.CurMP >= energyCost)
                {
                    if (!skill.IsPreCheckArea || (skill.IsPreCheckArea && IsCheckAreaEnemy(skill.IsPreCheckFriendlyObj, skill.IsPreCheckKnockDownObj, skill.PreCheckAreaX, skill.PreCheckAreaY)))
                    {
                        // Clips whose name starts with "SC" are executed right here and
                        // castedSkill stays null. Any other clip is returned for the caller and
                        // the Animator to play.
                        if (skill.ClipName.StartsWith("SC"))
                        {
                            charModel.RoleStatus.CurMP -= energyCost;

                            GameObject labelMp = GameObject.Find("LoseMpLabe");
                            // The MP loss label is refreshed only for costs above 2.
                            if (labelMp != null && energyCost > 2)
                            {
                                labelMp.gameObject.GetComponent<UILabel>().text = "-" + energyCost.ToString("f0");
                                labelMp.GetComponent<LoseMpLabeCtr>().ShowTime = 0;
                                GameObject go = UIGlobCtr.Instance.gameObject.transform.GetChild(1).GetChild(10).GetChild(0).gameObject;
                                go.GetComponent<TweenColor>().ResetToBeginning();
                                go.GetComponent<TweenColor>().enabled = true;
                                go.GetComponent<TweenAlpha>().ResetToBeginning();
                                go.GetComponent<TweenAlpha>().enabled = true;
                            }


                            Status.TriggerSkillSpecialEvent(gameObject, skill.ID);

                            castedSkill = null;
                            LCharSkillExecutor.Executor(gameObject.GetComponent<CharActionCallBacks>(), gameObject.GetComponent<CharCtr>().m_RoleName, skill.ClipName, 0, 1);//生成本身能量的技能
                            // skillInfoList keeps the latest energy cost for each skill ID,
                            // overwriting any earlier value.
                            if (charModel.skillInfoList.ContainsKey(skill.ID))
                            {
                                charModel.skillInfoList[skill.ID] = energyCost;
                            }
                            else
                            {
                                charModel.skillInfoList.Add(skill.ID, energyCost);
                            }

                            Status.TriggerMoreEnergyConsume(gameObject, (int)energyCost, false, (int)energyCost);

                        }
                        else
                        {
                            castedSkill = currSkillCast;
                        }
                    }
                }
                else
                {
                    // Not enough MP only flashes the MP display; castedSkill stays null.
                    MpUIChange.MpLight();
                }

                // The search stops at the first matching group, even when energy or area checks
                // made it fail. Later groups are not tried.
                break;

            }

        }

        // The last entered key drives the fallback. For example, "3,5" gives 5.
        int LastComm = int.Parse(keyComms[keyComms.Length - 1]);

        // When no combo step resolves, any enabled skill bound to that key may still break the
        // current clip.
        if (castedSkill == null)
        {
            //起空技能过后无法使用地面技能
            string castedRange = cparams.m_FloatPara != 0 ? "Air:" : "Ground:";

            // The range here comes only from m_FloatPara, while the group filter above also treats
            // m_InJumpping as air.
            List<IMRoleSkillCast> castSkilsCurrcommand = SkillCastList.Where(s => s.IsEnable == true && s.CommandID == LastComm && s.ComboType.StartsWith(castedRange)).ToList();
            for (int i = 0; i < castSkilsCurrcommand.Count; i++)
            {
                IMRoleSkillCast tmpCast = castSkilsCurrcommand[i];

                // Same jump-count rule as for combo groups.
                if (tmpCast.IsCheckJumpState != 0)
                {
                    if (cparams.m_JumpTimes != tmpCast.IsCheckJumpState.GetHashCode())
                    {
                        continue;
                    }
                }

                //IsBreakOther标识： 技能能否被断招  IsReplaceSkill 标识：该技能是否可以被替换
                ESkills tmpSkill = tmpCast.GetSkillInfo();

                // Only entries whose skill can break others and is not a replacement skill are
                // tried.
                if (tmpSkill.IsBreakOther && !tmpSkill.IsReplaceSkill)
                {
                    //根据当前角度和技能CD判断当前技能是否能打断当前播放技能
                    bool isbreak = SkillBreak(tmpCast.SkillID, cparams.IsCharForword,disableTime:0,isCasted: true, isQESkill: false, isSetKeyCode: true, CommandID: LastComm);
                    // SkillBreak already plays the clip. For Player-tagged objects it also stores
                    // LastComm in BreakComboSkillCommand, which OnSkillEnds later turns into the
                    // command list.
                    if (isbreak)
                    {
                        castedSkill = tmpCast;
                        // This flag tells AddSkillCommand to restart the sequence from the new
                        // keys.
                        IsBreakSkill = true;
                        break;
                    }
                }
            }

            // IsBreakSkill is reset only in AddSkillCommand. When called from LateUpdate, this
            // test reads the value the last AddSkillCommand left.
            if (!IsBreakSkill)
                BreakComboSkillCommand = string.Empty;
        }

        return castedSkill;
    }

    /// <summary>
    /// 设置当前技能输入指令序列,并将标志置为正在释放技能（已播出）
    /// </summary>
    /// <param name="commands"></param>
    public void SetSkillCommand(string commands)
    {
        // Replaces the whole sequence, marks the character as in a skill, and leaves
        // m_CurComboCount unchanged.
        m_CurCommandList = commands;
        SetInSkill(true);
    }

    /// <summary>
    /// Returns the first controller clip whose name equals the current layer-0 state name, or an
    /// empty string if none does. The state must therefore be named exactly like its clip.
    /// </summary>
    public string GetCurrentPlayingAnimationClip()
    {
        GameObject character = gameObject; //the game object on which the animation is playing
        if (character == null)
        {
            return string.Empty;
        }

        Animator anim = character.GetComponent<Animator>(); //actually gets the animator component of the 		character


        if (anim == null)
        {
            Debug.Log("Faild to find Animator Component in GameObject: " + gameObject.name);
            return string.Empty;
        }

        AnimationClip[] clips = anim.runtimeAnimatorController.animationClips; //gets all the animationclips from the animator component, anim.

        foreach (AnimationClip clip in clips)
        {
            if (anim.GetCurrentAnimatorStateInfo(0).IsName(clip.name))
            {
                return clip.name;
            }
        }
        return string.Empty;
    }

    //Animator Layer Index=0
    public void OnSkillEnds(string ClipName = null, bool isDestory = false,bool isRealSkillEnd = false)
    {
        // Ending the dead skill's "_End" clip clears the stored dead skill.
        if (!string.IsNullOrEmpty(ClipName) && ClipName == m_cctr.GetCharStateParams().m_DeadSkill+"_End")
        {
            m_cctr.GetCharStateParams().m_DeadSkill = null;
        }

        // Resets the combo index and InSkill before anything else, so later steps see the skill as
        // over.
        m_CurComboCount = 0;
        SetInSkill(false);

        if (m_cctr != null)
        {
            // "_End" is removed and the role name is appended. For example, "Atk1_End" for role
            // "R1" looks up "Atk1_R1".
            string curPlayingClipName = m_cctr.GetCurrentPlayingAnimationClip();
            curPlayingClipName = curPlayingClipName.Replace("_End", string.Empty);
            string keyName = curPlayingClipName + "_" + m_cctr.m_RoleName;

            if (LSkills.AllMotionList(false).ContainsKey(keyName))
            {

                ESkills skill = LSkills.AllMotionList(false)[keyName];

                if (gameObject.GetComponent<CharInstanceModel>() != null && gameObject.GetComponent<CharInstanceModel>().RoleStatus != null)
                {
                    IMRoleSkillCast skillCast = gameObject.GetComponent<CharInstanceModel>().RoleStatus.SkillCastList.FirstOrDefault(c => c.SkillID == skill.ID);

                    // An air skill that ended without a pending break command sets
                    // JumpOneSkillChr, which Update turns into JumpOneSkill while airborne.
                    if (skillCast != null &&  skillCast.CastRange == SpaceRange.Air && string.IsNullOrEmpty(BreakComboSkillCommand))
                    {
                        m_cctr.GetCharStateParams().JumpOneSkillChr = true;
                    }
                    // Blade skills pass 100 and gun skills pass 200 to SetStandbyState.
                    if (skill.WeaponType == WeaponType.Blade)
                    {
                        gameObject.GetComponent<CharCtr>().SetStandbyState(100, 0);
                    }
                    else if (skill.WeaponType == WeaponType.Gun)
                    {
                        gameObject.GetComponent<CharCtr>().SetStandbyState(200, 0);
                    }

                    // A pending break command is dropped once the ending skill has that same
                    // CommandID.
                    if (
                        !string.IsNullOrEmpty(BreakComboSkillCommand) && 
                        skillCast != null && 
                        skillCast.CommandID == int.Parse(BreakComboSkillCommand) 
                        )
                    {
                        BreakComboSkillCommand = string.Empty;
                    }

                        

                }
            }
        }

        // The current player's input samples are cleared at every skill end.
        if (gameObject.name == LPlayerStatus.CurrentPlayer)
        {
            gameObject.GetComponent<PlayerController>().nowSample.Clear();
        }


        // Cleared first, then possibly replaced below by the pending break command.
        m_CurCommandList = string.Empty;
        Animator ani = gameObject.GetComponent<Animator>();

        // Animator parameters are set only on an enabled, initialized Animator, so on any other
        // Animator a pending break command is not restored.
        if (ani != null && ani.enabled && ani.isInitialized)
        {
            ani.SetBool("CanCombo", false);
            ani.SetBool("SkillPrepare", false);
            // Restoring the break command with m_SkillPrepare set keeps Update from clearing it.
            // With the count reset to 0, LateUpdate sends that command as NextCommand.
            if (!string.IsNullOrEmpty(BreakComboSkillCommand))
            {
                m_CurCommandList = BreakComboSkillCommand;
                m_SkillPrepare = true;
                ani.SetBool("SkillPrepare", true);
            }
        }
        

        // Destroys child detection areas except those whose name contains "JN" and those flagged
        // as friendly events.
        AreaDetectionCtr[] areas = gameObject.GetComponentsInChildren<AreaDetectionCtr>();
        for (int i = 0; i < areas.Length; i++)
        {
            if (!areas[i].name.Contains("JN") && !areas[i].m_IsFriendlyEvent)
            {
                areas[i].DestoryArea();
            }

        }

        //外加逻辑，主要用于释放慢弓的技能后，上弓箭不能马上释放技能问题
        if (gameObject.GetComponent<CharInstanceModel>() != null)
        {
            // Obstacle effects under the character are returned to the pool unless the
            // ReboundKnife status is active.
            if (!gameObject.GetComponent<CharInstanceModel>().IsHaveCurrentStatus(StatusFuncType.ReboundKnife))
            {
                TriggerObstacleEffectCtr[] obstacleEffects = gameObject.GetComponentsInChildren<TriggerObstacleEffectCtr>();
                for (int i = 0; i < obstacleEffects.Length; i++)
                {
                    SkillAreaPoolManager.Destroy(obstacleEffects[i].transform);
                }
            }
        }

        // Runs after the command state is reset; the skill ID is taken from the given clip name or
        // the current state.
        RemoveSkillEffect(ClipName, isDestory, isRealSkillEnd);
        // For the player object, when not interrupted, the disable time is zeroed.
        if (gameObject == LPlayerStatus.player&&(!gameObject.GetComponent<CharCtr>().IsInterrupt()))
        {
            base.GetComponent<CharCtr>().GetCharStateParams().m_DisableLastTime=0f;
        }

    }

    public string GetCurCommandList()
    {
        return m_CurCommandList;
    }

    public bool GetIsInSkill()
    {
        return InSkill;
    }

    /// <summary>
    /// Setting the same value does nothing. Leaving a skill also zeroes InSkillLastTime, and the
    /// value is copied into the state params whenever CharCtr is present.
    /// </summary>
    public void SetInSkill(bool b)
    {
        if (InSkill == b)
            return;

        InSkill = b;
        if (!InSkill)
        {
            InSkillLastTime = 0;
        }
        if (GetComponent<CharCtr>() != null)
        {
            GetComponent<CharCtr>().GetCharStateParams().m_InSkill = InSkill;
        }
    }

    public bool GetIsInAirSkillEnd()
    {
        return m_InAirSkillEnd;
    }

    public void SetIsInAirSkillEnd(bool b)
    {
        m_InAirSkillEnd = b;
    }

    public void SetSkillPrepare(bool b)
    {
        m_SkillPrepare = b;
    }

    /// <summary>
    /// 获取当前技能释放剩余CD时间
    /// </summary>
    /// <returns></returns>
    public double GetCurrentSkillCastCoolingTime(string roleName, int skillID, int emphasisID)
    {
        // Returns the configured cooling time, not an entry's remaining CurrentCoolingTime. A
        // related role name, if any, replaces roleName for the lookup. emphasisID 0 reads the base
        // skill; any other value reads the emphasis record. Either lookup gives 0 when nothing is
        // found.
        double returnValue = 0;

        string curRoleName = roleName;
        string relatedRoleName = LPlayerStatus.GetSkillRelatedRoleName(roleName);
        if (!string.IsNullOrEmpty(relatedRoleName))
        {
            curRoleName = relatedRoleName;
        }

        List<ESkills> skills = LObjectIndex.ListSkillByCharName(curRoleName);

        if (emphasisID == 0)
        {
            ESkills skill = skills.FirstOrDefault(s => s.ID == skillID);

            if (skill != null)
            {
                returnValue = skill.SkillCoolingTime;
            }
        }
        else
        {
            ESkillEmphasis Emphasis = LBase.Get<ESkillEmphasis>(emphasisID);

            if (Emphasis != null)
            {
                returnValue = Emphasis.NewSkillCoolingTime;
            }
        }

        return returnValue;
    }

    /// <summary>
    /// Tries to interrupt the current clip at once and play skillid's clip, returning true only
    /// when every check passes and the clip was started.
    /// </summary>
    public bool SkillBreak(int skillid, bool charForword, float disableTime = 0, bool isCasted = true, bool isQESkill = false, bool isSetKeyCode = false, int CommandID = 0,bool isCombo = false, bool isReplaceSkill = false)
    {
        CharInstanceModel charModel = GetComponent<CharInstanceModel>();
        CharCtr charCtr = GetComponent<CharCtr>();

        // With isCasted true, the skill must already have an entry in the role's list; otherwise
        // the method returns false.
        IMRoleSkillCast skillCast = charModel.RoleStatus.SkillCastList.FirstOrDefault(c => c.SkillID == skillid);

        if ( !isCasted && skillCast == null)
        {
            skillCast = new IMRoleSkillCast();
        }

        if (skillCast == null)
            return false;

        ESkills skill = LBase.Get<ESkills>(skillid);

        // A new entry is filled the same way AddSkillCasteInfo fills one and is added to the
        // role's list.
        if (!isCasted && skillCast.SkillID == 0)
        {
            skillCast.EmphasisID = 0;
            skillCast.Index = 0;
            skillCast.ComboType = skill.CastingRange.ToString() + ":" + skill.ID;
            skillCast.CommandID = CommandID;
            skillCast.SkillID = skill.ID;
            skillCast.SkillCode = skill.GetSkillCode();
            skillCast.CastRange = skill.CastingRange;
            skillCast.CurrentCoolingTime = 0;
            skillCast.IsEnable = true;
            charModel.RoleStatus.SkillCastList.Add(skillCast);
        }

        // This reads as (isQESkill && !IsEnable) || isReplaceSkill.
        if (isQESkill && !skillCast.IsEnable || isReplaceSkill)
        {
            skillCast.IsEnable = true;
        }

        // Same cost rule as in GetValidCommand: zero on conservation, otherwise EnergyValue times
        // (1 - derate).
        float energyCost = skill.EnergyValue;
        if (Status.TriggerEnergyConservation(gameObject, skill.ID, true))
        {
            energyCost = 0;
        }
        else
        {
            float energyDerate = 0;
            if (charModel.IsHaveCurrentStatus(StatusFuncType.SkillEnergyDerate))
            {
                energyDerate = Status.GetSkillEnergyDeratePerent(gameObject, skill.ID);
            }

            energyCost = energyCost * (1 - energyDerate);
        }

        if (skill!=null&& skillCast.IsEnable)
        {
            // Breaking is allowed for IsBreakOther skills, or while in Ukemi for skills that can
            // break Ukemi.
            if(skill.IsBreakOther||(!skill.IsBreakOther && gameObject.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Ukemi") && skill.IsCanBreakUkmei))
            {
                // Needs enough MP, zero cooldown, no UIEnter press, m_JumpCrushWall not equal to
                // 1, and no sleep status.
                if ((charModel.RoleStatus.CurMP >= energyCost && skillCast.CurrentCoolingTime <= 0 && !InputManager.HaveInput(InputCode.UIEnter, KeyPressType.Press) &&
                    charCtr.GetCharStateParams().m_JumpCrushWall != 1) && 
                    !charCtr.GetCharStateParams().m_bSleepStatus)
                {
                    Animator ani = gameObject.GetComponent<Animator>();

                    // Lists are split on "|". For example, "A|B" refuses the break while the
                    // current state is A or B.
                    if (!string.IsNullOrEmpty(skill.CanNotBreakSkills))
                    {
                        if (skill.CanNotBreakSkills.Split('|').Any(c => ani.GetCurrentAnimatorStateInfo(0).IsName(c)))
                        {
                            return false;
                        }
                    }


                    // When given, CanBreakSkills is a whitelist: the current state must be one of
                    // its names.
                    if (!string.IsNullOrEmpty(skill.CanBreakSkills))
                    {
                        if (!skill.CanBreakSkills.Split('|').Any(c => ani.GetCurrentAnimatorStateInfo(0).IsName(c)))
                        {
                            return false;
                        }
                    }

                    // The facing before the turn is kept in BreakSkillForward.
                    charCtr.GetCharStateParams().BreakSkillForward = charCtr.GetCharStateParams().IsCharForword;
                    bool turned = charCtr.SetCharForword(charForword,true, isQESkill, true);
                    // Fails when the turn was refused and the role entity requires turning.
                    if (!turned && charCtr.roleEntity.NeedTurn)
                    {
                        Debug.Log("改变方向失败！" + charCtr.GetCharStateParams().m_ForbidChangeForwardTime);
                        return false;
                    }


                    // The inner IsPreCheckArea test is always true here, so this rejects the break
                    // only when no suitable target is in range.
                    if (skill.IsPreCheckArea)
                    {
                        if (!skill.IsPreCheckArea || !IsCheckAreaEnemy(skill.IsPreCheckFriendlyObj, skill.IsPreCheckKnockDownObj, skill.PreCheckAreaX, skill.PreCheckAreaY))
                        {
                            Debug.Log("预判范围内无对象,无法执行技能！" + skill.IsPreCheckArea);
                            return false;
                        }
                    }

                    //需要转身的主动调用转身逻辑
                    if (gameObject.tag == "NPC")
                    {
                        // NPCs complete their turn at once, and the resulting facing replaces
                        // charForword.
                        charCtr.FinishRunTurn(false);
                        charForword = charCtr.GetCharStateParams().IsCharForword;
                    }

                    // Captured before CancelForceMove and OnSkillEnds change the animation state,
                    // so BreakSkillName below refers to the clip being broken.
                    string PreClipName = charCtr.GetCurrentPlayingAnimationClip();

                    //清除动态对象技能残留效果
                    charCtr.CancelForceMove(true,true);

                    if (gameObject.tag == "NPC")
                    {
                        // NPCs record that a break is in progress and which clip it plays.
                        charCtr.GetCharStateParams().m_InSkillBreak = true;
                        charCtr.GetCharStateParams().m_SkillBreakName = skill.ClipName;
                    }

                    //若被击或眩晕则重置
                    if (ani.GetCurrentAnimatorStateInfo(0).IsName("Interupt0")
                        || ani.GetCurrentAnimatorStateInfo(0).IsName("Interupt1")
                        || ani.GetCurrentAnimatorStateInfo(0).IsName("Knockback0")
                        || ani.GetCurrentAnimatorStateInfo(0).IsName("Knockback1")
                        || ani.GetCurrentAnimatorStateInfo(0).IsName("KnockbackEnd0")
                        || ani.GetCurrentAnimatorStateInfo(0).IsName("KnockbackEnd1")
                        )
                        ani.Play("StandBy");

                    // Set before OnSkillEnds below, which copies it into m_CurCommandList and
                    // raises SkillPrepare. If the ending skill has the same CommandID, OnSkillEnds
                    // clears it instead. For example, CommandID 5 is stored as "5".
                    if (CommandID > 0 && gameObject.tag == "Player")
                    {
                        BreakComboSkillCommand = string.Empty + CommandID;
                    }

                    // When isCombo is true, the current skill is not ended, so its areas, effects
                    // and command state stay.
                    if (!isCombo)
                    { 
                        OnSkillEnds(isDestory: true);
                    }

                    charCtr.GetCharStateParams().m_DisableLastTime = disableTime;

                    //无论如何搓技能都要 搜索或者更新目标
                    if (isSetKeyCode && skillCast.CommandID > 0 && GetComponent<PlayerController>() != null)
                    {
                        GetComponent<PlayerController>().SetCurrentKeyCode(skillCast.CommandID);
                    }

                    // Must come after OnSkillEnds, which sets InSkill to false.
                    SetInSkill(true);
                    
                    //如果是QE技能顺滑，那么我们强制把转身设为0，已经是朝向主角了
                    if (isQESkill)
                    {
                        charCtr.GetCharStateParams().m_ForbidChangeForwardTime = 0.1f;
                    }

                    //之前一旦播放CS技能，断招不会再变化了，我们找不到最后播放的普攻技能
                    if (!PreClipName.Contains("CS"))
                    {

                        // If the broken clip's name does not contain "CS", BreakSkillName comes
                        // from m_PreSkillName, or is empty when that is null; otherwise it is the
                        // broken clip itself.
                        if (charCtr.GetCharStateParams().m_PreSkillName != null)
                        {
                            charCtr.GetCharStateParams().BreakSkillName = charCtr.GetCharStateParams().m_PreSkillName;
                        }
                        else
                        {
                            charCtr.GetCharStateParams().BreakSkillName = string.Empty;
                        }

                    }
                    else
                    {
                        charCtr.GetCharStateParams().BreakSkillName = PreClipName;
                    }

                    // Normalized time of the layer-0 state, read before the new clip is played.
                    charCtr.GetCharStateParams().BreakSkillFrame = gameObject.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime;

                    // Shakes the gate camera at every successful break.
                    LWeather.GetGateCamera().GetComponent<GamePlayCameraCtr>().SetCameraShake(0, 0, 0, 0.5f); //震屏

                    // Starts the skill clip from its beginning on layer 0.
                    ani.Play(skill.ClipName, 0, 0f);


                    if (isQESkill)
                    {
                        UIGlobCtr.Instance.QEInfoObj.UseQE();
                    }


                    return true;
                }
            }

        }

        return false;
    }

    /// <summary>
    /// 获取当前技能id，ClipName为空的时候自动获取，否则用它获取
    /// </summary>
    /// <returns></returns>
    public int GetCurrentSkillID(string ClipName = null, bool isEnd = false)
    {
        // Returns 0 when the model, the Animator or a matching motion entry is missing.
        int skillID = 0;

        CharInstanceModel charModel = gameObject.GetComponent<CharInstanceModel>();

        if (charModel== null)
        {
            return skillID;
        }


        // The lookup key is the clip name plus "_" plus the real role name.
        string roleName = gameObject.GetComponent<CharCtr>().GetRealRoleName();

        string realName = ClipName;
        Animator ani = gameObject.GetComponent<Animator>();

        if (ani == null)
        {
            return skillID;
        }

        // Without a clip name, the current layer-0 state name is used.
        if (string.IsNullOrEmpty(ClipName))
        {
            realName = Utility.GetAnimatorCurrentStateName(ani, ani.GetCurrentAnimatorStateInfo(0));
        }

        //本身技能的特殊处理
        if (realName.Contains("CS"))
        {
            string tempName = realName;
            // For names containing "CS", "_End" is removed unless isEnd is set. For example,
            // "CS1_End" becomes "CS1".
            if (realName.Contains("End") && !isEnd)
            {
                realName = tempName.Replace("_End", string.Empty);
            }
        }

        ESkills skill = null;

        //根据技能名获得技能
        if (LSkills.AllMotionList(false).ContainsKey(realName + "_" + roleName))
        {
            skill = LSkills.AllMotionList(false)[realName + "_" + roleName];
        }

        if (skill != null)
        {
            skillID = skill.ID;
        }

        return skillID;

    }

    //根据技能动画名包括的特效和声音资源包名
    public void RemoveSkillEffect(string ClipName = null, bool IsInterrupt = false, bool isRealSkillEnd = false)
    {
        // Without a CharCtr, skillID stays 0 and the method returns before charCtr is used.
        int skillID = 0;

        CharCtr charCtr = gameObject.GetComponent<CharCtr>();

        if (charCtr != null)
        {
            //获得当前技能
            skillID = GetCurrentSkillID(ClipName);

        }


        if (skillID == 0)
            return;

        //移除技能对应的特效
        charCtr.RemoveEffect(skillID, IsInterrupt);

        //移除技能对应的声音
        charCtr.RemoveSoundEffect(skillID, IsInterrupt, isRealSkillEnd);

        // With an explicit clip name, a second lookup with isEnd set also clears the unstripped
        // "_End" skill's effects. For names without "CS", both lookups resolve the same ID.
        if (!string.IsNullOrEmpty(ClipName))
        {
            skillID = GetCurrentSkillID(ClipName, true);

            //移除技能对应的特效
            charCtr.RemoveEffect(skillID, IsInterrupt);

            //移除技能对应的声音
            charCtr.RemoveSoundEffect(skillID, IsInterrupt, isRealSkillEnd);
        }

    }

    /// <summary>
    /// 检查技能预判范围内是否有敌对对象
    /// </summary>
    /// <param name="isFriendly">是否是检查友方对象</param>
    /// <param name="disX">检查范围X</param>
    /// <param name="disY">检查范围Y</param>
    /// <returns></returns>
    public bool IsCheckAreaEnemy(bool isFriendly,bool isKnockDown, float disX, float disY)
    {
        // Candidates are all Player- and NPC-tagged objects, minus any whose name contains
        // "Caster".
        GameObject[] Players = GameObject.FindGameObjectsWithTag("Player");
        GameObject[] NPCs = GameObject.FindGameObjectsWithTag("NPC");

        List<GameObject> objs = new List<GameObject>(Players);
        objs.AddRange(NPCs);
        objs.RemoveAll(c => c.name.Contains("Caster"));

        // A zero horizontal range falls back to 8.5.
        if (disX == 0)
        {
            disX = 8.5f;
        }

        List<GameObject> returnObjs = new List<GameObject>();

        CharInstanceModel charModel = gameObject.GetComponent<CharInstanceModel>();

        for (int i = 0; i < objs.Count; i++)
        {
            CharInstanceModel targetModel = objs[i].GetComponent<CharInstanceModel>();
            if (targetModel != null && charModel != null)
            {
                // Objects of the NonStandPoint camp, on either side, are never counted.
                if (charModel.RoleStatus.SideNum == CampType.NonStandPoint || targetModel.RoleStatus.SideNum == CampType.NonStandPoint)
                    continue;

                // isFriendly selects same-camp targets; otherwise only other camps count.
                if (
                    !isFriendly && charModel.RoleStatus.SideNum != targetModel.RoleStatus.SideNum ||
                    isFriendly && charModel.RoleStatus.SideNum == targetModel.RoleStatus.SideNum
                    )
                {
                    if (objs[i].GetComponent<CharCtr>() != null && objs[i].GetComponent<CharCtr>().roleEntity != null)
                    {
                        if (objs[i].GetComponent<CharCtr>().roleEntity.Type == CharType.Boss)
                        {
                            if (objs[i].GetComponent<CharCtr>().roleEntity.MainBodyCanBeHit == false)
                            {
                                // Bosses whose main body cannot be hit are measured by their
                                // visible parts (CurrentScale > 0), and the owning character is
                                // counted.
                                CharPartCtr[] charParts = objs[i].GetComponentsInChildren<CharPartCtr>();

                                for (int j = 0; j < charParts.Length; j++)
                                {
                                    if (charParts[j].CurrentScale > 0)
                                    {
                                        // Only x coordinates are compared, so this is |dx|. For
                                        // example, x 2 and 9 give 7, which is inside the default
                                        // 8.5.
                                        float PerDistance = Vector3.Distance(new Vector3(charParts[j].transform.position.x, 0, 0), new Vector3(gameObject.transform.position.x, 0, 0));
                                        float PerDistanceY = Vector3.Distance(new Vector3(charParts[j].transform.position.y, 0, 0), new Vector3(gameObject.transform.position.y, 0, 0));

                                        if (PerDistance < disX)
                                        {
                                            if (disY == 0 || (disY > 0 && PerDistanceY < disY))
                                            {
                                                if (!returnObjs.Contains(charParts[j].CharObj))
                                                {
                                                    returnObjs.Add(charParts[j].CharObj);
                                                    // One part in range is enough for a boss, so the
                                                    // part loop stops at the first new owner.
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }

                            }
                            else
                            {
                                float PerDistance = Vector3.Distance(new Vector3(objs[i].transform.position.x, 0, 0), new Vector3(gameObject.transform.position.x, 0, 0));
                                float PerDistanceY = Vector3.Distance(new Vector3(objs[i].transform.position.y, 0, 0), new Vector3(gameObject.transform.position.y, 0, 0));

                                if (PerDistance < disX)
                                {
                                    if (disY == 0 || (disY > 0 && PerDistanceY < disY))
                                    {
                                        if (!returnObjs.Contains(objs[i]))
                                        {
                                            returnObjs.Add(objs[i]);
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Non-boss targets whose main body cannot be hit are skipped.
                            if (objs[i].GetComponent<CharCtr>().roleEntity.MainBodyCanBeHit == false)
                            {
                                continue;
                            }

                            float PerDistance = Vector3.Distance(new Vector3(objs[i].transform.position.x, 0, 0), new Vector3(gameObject.transform.position.x, 0, 0));
                            float PerDistanceY = Vector3.Distance(new Vector3(objs[i].transform.position.y, 0, 0), new Vector3(gameObject.transform.position.y, 0, 0));

                            if (PerDistance < disX)
                            {
                                if (disY == 0 || (disY > 0 && PerDistanceY < disY))
                                {
                                    if (!returnObjs.Contains(objs[i]))
                                    {
                                        returnObjs.Add(objs[i]);
                                    }
                                }
                            }
                        }

                    }
                }
            }
        }

        // With isKnockDown, only targets in the Knockdown or FloatKnockdownEnd state remain.
        // Walking backward keeps the indexes not yet visited valid while removing.
        if (isKnockDown)
        {
            List<GameObject> tmp = returnObjs;
            for (int i = returnObjs.Count - 1; i >= 0; i--)
            {
                AnimatorStateInfo asi = returnObjs[i].GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
                if (!asi.IsName("Knockdown")&&!asi.IsName("FloatKnockdownEnd"))
                {
                    tmp.Remove(returnObjs[i]);
                }
            }
            returnObjs = tmp;
        }

            // True when at least one target remains after the filters.
            if (returnObjs.Count > 0)
        {
            return true;
        }

        return false;
    }

    //在SkillCastList中增加skillid相应的技能信息
    public IMRoleSkillCast AddSkillCasteInfo(CharInstanceModel charModel,int skillid,int CommandID)
    {
        // Builds a standalone entry with Index 0, zero cooldown and IsEnable true, appends it to
        // the role's list, and returns it. ComboType is the casting range name plus ":" plus the
        // skill ID, for example "Air:12" when the range name is Air and the ID is 12.
        IMRoleSkillCast skillCast = new IMRoleSkillCast();

        ESkills skill = LBase.Get<ESkills>(skillid);

        if (skillCast.SkillID == 0)
        {
            skillCast.EmphasisID = 0;
            skillCast.Index = 0;
            skillCast.ComboType = skill.CastingRange.ToString() + ":" + skill.ID;
            skillCast.CommandID = CommandID;
            skillCast.SkillID = skill.ID;
            skillCast.SkillCode = skill.GetSkillCode();
            skillCast.CastRange = skill.CastingRange;
            skillCast.CurrentCoolingTime = 0;
            skillCast.IsEnable = true;
            charModel.RoleStatus.SkillCastList.Add(skillCast);

        }

        return skillCast;
    }

}
