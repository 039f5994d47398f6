/*
 * Turns one configured skill event into its in-game effect. ExecuteEvent switches on the event
 * name, reads that event's settings by position from info.EventParams through GetEventParams, and
 * calls the matching helper of SkillEventsAct or of the status, sound, effect, map and player
 * classes. Most events have an area form, which walks ReceiveChar and acts on each receiver, and a
 * self form, which acts on ActChar; info.BaseOnArea chooses between them. Many area forms first
 * handle objects that the caster's status forces to be interrupted, then skip those in the main
 * receiver loop. Most area forms also stop at the first receiver that is invincible when the
 * caster lacks InvalidInvincible. ExecuteEvent holds no fields of its own; anything that persists
 * is written onto components of the objects passed in.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public partial class SkillEventsAct
{

    /// <summary>
    /// Runs one configured skill event. When info.BaseOnArea is true the event acts on the
    /// characters in ReceiveChar; otherwise it acts on ActChar itself. ActChar is required for
    /// every event. behaviour is used by only a few events: as a fallback owner, to start
    /// coroutines, or as the area object. skillCaster, when given, supplies the camp and the bind
    /// points for events that spawn objects.
    /// </summary>
    public static void ExecuteEvent(SkillEventAnalysisInfo info, List<GameObject> ReceiveChar = null, GameObject ActChar = null, MonoBehaviour behaviour = null, GameObject skillCaster = null)
    {
        // A null ActChar, or one on layer 10, ends the call before any event runs. Everything
        // below can therefore dereference ActChar.
        if (ActChar == null || ActChar.layer == 10)
            return;

        var IsEvent = info.BaseOnArea;
        var EventName = info.EventName;

        if (ActChar == null)
        {
            Debug.Log("All event must have a ActChar");
            return;
        }

        // Each case reads its parameters by position, checks a minimum count where it has a guard,
        // and then picks the area form or the self form from info.BaseOnArea. An event name that
        // matches no case falls through the switch and the call does nothing, since no code
        // follows the switch.
        switch (info.EventName)
        {
            case "HPChange":
                {
                    // A call with no parameters logs the caster's name and does nothing. The
                    // parameter count then selects one of four forms, each passing more settings
                    // to HPChange than the last.
                    if (info.EventParams.Count < 1)
                    {
                        Debug.Log("Invaild HPChange Params in GameObject: " + ActChar.name);
                        break;
                    }
                    // Parameter 0 is read once as an integer and shared by every form. floatvalue
                    // starts at 0 and stays 0 in the one-parameter forms.
                    var value = info.GetEventParams<int>(0);
                    var floatvalue = 0f;
                    if (info.BaseOnArea)
                    {
                        // Only ActChar and its descendants are searched for area detectors. If no
                        // detector's name matches info.AreaParams.m_AreaName, AreaObj stays null
                        // and every HPChange call below receives null as the area object.
                        var AreaGroup = ActChar.GetComponentsInChildren<AreaDetectionCtr>();
                        GameObject AreaObj = null;
                        for (int i = 0; i < AreaGroup.Length; i++)
                        {
                            // The area is matched by exact name or by substring. When several
                            // match, the last one found wins.
                            if (info.AreaParams.m_AreaName == AreaGroup[i].gameObject.name || AreaGroup[i].gameObject.name.Contains(info.AreaParams.m_AreaName))
                            {
                                AreaObj = AreaGroup[i].gameObject;
                            }
                        }

                        // 此处使用了一个优化， 如果是基于区域的事件，那么，我们为了避免计算浮点数，就没有执行floatvalue的获取
                        if (info.EventParams.Count == 1)
                        {
                                // With only a value, the hit uses a multiplier of 1, a "Blade"
                                // voice and the default effect.
                                for (int i = 0; i < ReceiveChar.Count; i++)
                                {
                                    // A null entry ends the whole loop, so receivers after it are
                                    // not hit.
                                    if (ReceiveChar[i] == null)
                                    {
                                        break;
                                    }
                                    // p is used without a null test in the check below, so in this
                                    // form every receiver must resolve to a CharInstanceModel. The
                                    // four-parameter form, by contrast, skips receivers that do
                                    // not.
                                    var p = CharCtr.GetCharInstanceModel(ReceiveChar[i]);
                                    // An invincible receiver ends the loop for the rest of the
                                    // list. This does not happen when the event is a knockdown
                                    // event or the caster has InvalidInvincible.
                                    if (!info.AreaParams.m_IsKnockDownEvent && !ActChar.GetComponent<CharInstanceModel>().IsHaveCurrentStatus(Assets.Scripts.Model.Entity.StatusFuncType.InvalidInvincible) && p.IsHaveCurrentStatus(Assets.Scripts.Model.Entity.StatusFuncType.Invincible))
                                    {
                                        break;
                                    }

                                    // The last-target flag is true only for the final receiver, so
                                    // work done once per hit runs a single time.
                                    HPChange(ActChar, ReceiveChar[i], i == ReceiveChar.Count - 1, value, floatvalue, info.SkillID, 1, "Blade"
                                        , "Default#Default", AreaObj, ReceiveChar);
                                }
                        }
                        else if (info.EventParams.Count == 2)
                        {
                            // From two parameters on, parameter 1 adds a float part to the HP
                            // change.
                            floatvalue = info.GetEventParams<float>(1);
                            // Same loop as the one-parameter form: a null entry ends it, an
                            // invincible receiver ends it, and only the final index gets the
                            // last-target flag.
                            for (int i = 0; i < ReceiveChar.Count; i++)
                            {
                                if (ReceiveChar[i] == null)
                                {
                                    break;
                                }
                                var p = CharCtr.GetCharInstanceModel(ReceiveChar[i]);
                                if (!info.AreaParams.m_IsKnockDownEvent && !ActChar.GetComponent<CharInstanceModel>().IsHaveCurrentStatus(Assets.Scripts.Model.Entity.StatusFuncType.InvalidInvincible) && p.IsHaveCurrentStatus(Assets.Scripts.Model.Entity.StatusFuncType.Invincible))
                                {
                                    break;
                                }

                                HPChange(ActChar, ReceiveChar[i], i == ReceiveChar.Count - 1, value, floatvalue, info.SkillID, 1, "Blade"
                                , "Default#Default", AreaObj, ReceiveChar);
                            }
                        }
                        else if (info.EventParams.Count == 3)
                        {
                            // floatvalue is read as in the two-parameter form; the only addition
                            // is the voice name from parameter 2.
                            floatvalue = info.GetEventParams<float>(1);
                            // Parameter 2 is the voice name, passed as text.
                            var voices = info.EventParams[2].ToString();
                            for (int i = 0; i < ReceiveChar.Count; i++)
                            {
                                if (ReceiveChar[i] == null)
                                {
                                    break;
                                }
                                var p = CharCtr.GetCharInstanceModel(ReceiveChar[i]);
                                if (!info.AreaParams.m_IsKnockDownEvent && !ActChar.GetComponent<CharInstanceModel>().IsHaveCurrentStatus(Assets.Scripts.Model.Entity.StatusFuncType.InvalidInvincible) && p.IsHaveCurrentStatus(Assets.Scripts.Model.Entity.StatusFuncType.Invincible))
                                {
                                    break;
                                }

                                // The configured voice replaces the fixed "Blade" voice, while the
                                // multiplier stays 1 and the effect stays "Default#Default".
                                HPChange(ActChar, ReceiveChar[i], i == ReceiveChar.Count - 1, value, floatvalue, info.SkillID, 1, voices
                                , "Default#Default", AreaObj, ReceiveChar);
                            }
                        }
                        else if (info.EventParams.Count >= 4)
                        {
                            floatvalue = info.GetEventParams<float>(1);
                            var voices = info.EventParams[2].ToString();
                            // Parameter 3 is the effect name, taken with ToString like the voice.
                            var effectName = info.EventParams[3].ToString();
                            // An empty effect name falls back to "Default#Default".
                            if (string.IsNullOrEmpty(effectName))
                            {
                                effectName = "Default#Default";
                            }

                            // range1 and range2 bound a random multiplier drawn per receiver. Both
                            // default to 1, which means no randomness.
                            float range1 = 1.0f;
                            if (info.EventParams.Count > 4)
                            {
                                range1 = info.GetEventParams<float>(4);
                            }

                            // If only range1 is configured, range2 stays 1, so range1 0.8 gives
                            // multipliers between 0.8 and 1 for each receiver.
                            float range2 = 1.0f;
                            if (info.EventParams.Count > 5)
                            {
                                range2 = info.GetEventParams<float>(5);
                            }

                            // Optional parameters 6 to 11 are read by position. Each one counts
                            // only if every earlier parameter is present.
                            float effectTime = 0f;
                            if (info.EventParams.Count > 6)
                            {
                                effectTime = info.GetEventParams<float>(6);
                            }

                            // attackNum, lastTime, isDot, isTimeRatio and effectDelay are not
                            // acted on here; they are only forwarded to every HPChange call of
                            // this form, including the combo hits.
                            int attackNum = 0;
                            if (info.EventParams.Count > 7)
                            {
                                attackNum = info.GetEventParams<int>(7);
                            }

                            float lastTime = 0.0f;
                            if (info.EventParams.Count > 8)
                            {
                                lastTime = info.GetEventParams<float>(8);
                            }
                            bool isDot = false;
                            if (info.EventParams.Count > 9)
                            {
                                isDot = info.GetEventParams<bool>(9);
                            }
                            bool isTimeRatio = false;
                            if (info.EventParams.Count > 10)
                            {
                                isTimeRatio = info.GetEventParams<bool>(10);
                            }
                            float effectDelay = 0f;
                            if (info.EventParams.Count > 11)
                            {
                                effectDelay = info.GetEventParams<float>(11);
                            }
                            // Each receiver takes its main hit and all of its extra combo hits
                            // before the loop moves to the next receiver.
                            for (int i = 0; i < ReceiveChar.Count; i++)
                            {
                                if (ReceiveChar[i] == null)
                                {
                                    break;
                                }
                                var p = CharCtr.GetCharInstanceModel(ReceiveChar[i]);
                                // Receivers with no instance model are skipped, but the loop
                                // carries on.
                                if (p ==null )
                                {
                                    continue;
                                }

                                // This branch also tolerates a missing AreaParams, unlike the
                                // shorter parameter forms above.
                                if (info.AreaParams != null && !info.AreaParams.m_IsKnockDownEvent && !ActChar.GetComponent<CharInstanceModel>().IsHaveCurrentStatus(Assets.Scripts.Model.Entity.StatusFuncType.InvalidInvincible) && p.IsHaveCurrentStatus(Assets.Scripts.Model.Entity.StatusFuncType.Invincible))
                                {
                                    break;
                                }

                                // playHitEffect depends only on the area name, so every receiver
                                // of one call gets the same value.
                                bool playHitEffect = true;
                                // 水晶不播放受击特效，临时硬代码 20180516
                                if (info.AreaParams != null && info.AreaParams.m_AreaName == "JN_SPLT")
                                {
                                    playHitEffect = false;
                                }

                                // With float arguments Random.Range includes both ends, so range1
                                // 0.9 and range2 1.1 give a multiplier anywhere in [0.9, 1.1];
                                // with both defaults the multiplier is exactly 1.
                                HPChange(ActChar, ReceiveChar[i], i == ReceiveChar.Count - 1, value, floatvalue, info.SkillID, UnityEngine.Random.Range(range1, range2)
                                    , voices, effectName, AreaObj, ReceiveChar, 0f, effectTime, attackNum, lastTime, isDot, isTimeRatio, effectDelay, playHitEffect);

                                // 添加连续攻击
                                var skillExtraComboCount = Assets.Scripts.Model.Logic.Status.GetSkillExtraComboCount(ActChar, info.SkillID);
                                // Extra combo hits repeat the HP change on the same receiver. Each
                                // combo string is "float#int", for example "0.5#100", which gives
                                // a float value of 0.5 and a value of 100 for that hit.
                                for (int j = 0; j < skillExtraComboCount; j++)
                                {
                                    // 格式为    浮点数#整数
                                    var extraComboInfo = Assets.Scripts.Model.Logic.Status.GetSkillExtraComboAttack(ActChar, info.SkillID, j);
                                    // Each combo string needs at least one '#', because
                                    // comboParts[1] is read whatever the string holds.
                                    var comboParts = extraComboInfo.Split('#');
                                    // A part that fails to parse leaves its variable at 0.
                                    float comboFloatValue;
                                    int comboValue;
                                    float.TryParse(comboParts[0], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out comboFloatValue);
                                    int.TryParse(comboParts[1], out comboValue);

                                    // A combo hit keeps the main hit's voice, effect, area object
                                    // and later options but draws a fresh multiplier and uses the
                                    // parsed value and float value. It passes the same last-target
                                    // flag as the main hit for this receiver.
                                    HPChange(ActChar, ReceiveChar[i], i == ReceiveChar.Count - 1, comboValue, comboFloatValue, info.SkillID, UnityEngine.Random.Range(range1, range2)
                                   , voices, effectName, AreaObj, ReceiveChar, 0f, effectTime, attackNum, lastTime, isDot, isTimeRatio, effectDelay, playHitEffect);
                                }
                            }


                        }
                    }
                    else
                    {
                        // The self form hits ActChar with ActChar as both source and target, and
                        // always passes true as the last-target flag.
                        var c = ActChar.GetComponent<CharInstanceModel>();
                        // A missing model on ActChar falls back to the skill caster's model. c
                        // must not be null for the checks below.
                        if (c == null && skillCaster!=null)
                        {
                            c = skillCaster.GetComponent<CharInstanceModel>();
                        }

                        // As in the area form the parameter count picks the form, but no self form
                        // reads any parameter after index 5.
                        if (info.EventParams.Count == 1)
                        {
                            // A self HP change still applies to an invincible character when
                            // either value is positive, or when the character also has
                            // InvalidInvincible.
                            if (!c.IsHaveCurrentStatus(Assets.Scripts.Model.Entity.StatusFuncType.Invincible) || value > 0 || floatvalue > 0 || (c.IsHaveCurrentStatus(Assets.Scripts.Model.Entity.StatusFuncType.Invincible) && c.IsHaveCurrentStatus(Assets.Scripts.Model.Entity.StatusFuncType.InvalidInvincible)))
                                HPChange(ActChar, ActChar, true, value, floatvalue, info.SkillID);
                        }
                        else if (info.EventParams.Count==2)
                        {
                            // From two parameters on, a positive floatvalue alone is enough for an
                            // invincible character to receive the change.
                            floatvalue = info.GetEventParams<float>(1);
                            if (!c.IsHaveCurrentStatus(Assets.Scripts.Model.Entity.StatusFuncType.Invincible) || value > 0 || floatvalue > 0 || (c.IsHaveCurrentStatus(Assets.Scripts.Model.Entity.StatusFuncType.Invincible) && c.IsHaveCurrentStatus(Assets.Scripts.Model.Entity.StatusFuncType.InvalidInvincible)))
                                HPChange(ActChar, ActChar, true, value, floatvalue, info.SkillID);
                        }
                        else if (info.EventParams.Count==3)
                        {
                            floatvalue = info.GetEventParams<float>(1);
                            // Parameter 2 is the voice; the multiplier stays 1 in this form.
                            var voices = info.EventParams[2].ToString();
                            if (!c.IsHaveCurrentStatus(Assets.Scripts.Model.Entity.StatusFuncType.Invincible) || value > 0 || floatvalue > 0 || (c.IsHaveCurrentStatus(Assets.Scripts.Model.Entity.StatusFuncType.Invincible) && c.IsHaveCurrentStatus(Assets.Scripts.Model.Entity.StatusFuncType.InvalidInvincible)))
                                HPChange(ActChar, ActChar, true, value, floatvalue, info.SkillID, 1, voices);
                        }
                        else if (info.EventParams.Count >= 4)
                        {
                            floatvalue = info.GetEventParams<float>(1);
                            var voices = info.EventParams[2].ToString();
                            var effectName = info.EventParams[3].ToString();
                            if (string.IsNullOrEmpty(effectName))
                            {
                                effectName = "Default#Default";
                            }


                            // The multiplier is drawn once between range1 and range2, both 1 by
                            // default, since only ActChar is hit.
                            float range1 = 1.0f;
                            if (info.EventParams.Count > 4)
                            {
                                range1 = info.GetEventParams<float>(4);
                            }

                            float range2 = 1.0f;
                            if (info.EventParams.Count > 5)
                            {
                                range2 = info.GetEventParams<float>(5);
                            }

                            if (!c.IsHaveCurrentStatus(Assets.Scripts.Model.Entity.StatusFuncType.Invincible) || value > 0 || floatvalue > 0 || (c.IsHaveCurrentStatus(Assets.Scripts.Model.Entity.StatusFuncType.Invincible) && c.IsHaveCurrentStatus(Assets.Scripts.Model.Entity.StatusFuncType.InvalidInvincible)))
                                HPChange(ActChar, ActChar, true, value, floatvalue, info.SkillID, Random.Range(range1, range2), voices, effectName);
                        }
                    }

                    break;
                }
            case "EnergyChange":
                {
                    if (info.EventParams.Count < 1)
                    {
                        Debug.Log("Invaild EnergyChange Params");
                        break;
                    }
                    var value = info.GetEventParams<int>(0);
                    if (!info.BaseOnArea)
                    {
                        // Without an area the energy change goes to ActChar itself.
                        EnergyChange(ActChar, ActChar, value);
                    }
                    else
                    {
                        // The area form passes every entry of ReceiveChar as is, with no null or
                        // invincibility test, so ReceiveChar must be set here.
                        for (int i = 0; i < ReceiveChar.Count; i++)
                        {
                            EnergyChange(ActChar, ReceiveChar[i], value);
                        }
                    }
                    break;
                }
            case "HitAddEnergy":
                {
                    if (info.EventParams.Count < 1)
                    {
                        Debug.Log("Invaild HitAddEnergy Params");
                        break;
                    }
                    var value = info.GetEventParams<int>(0);
                    // Energy is added to the caster only when the event is area-based, that is
                    // once per area hit. Nothing happens otherwise.
                    if (info.BaseOnArea)
                    {
                        // Source and target are both ActChar, so the caster gains value once per
                        // call however many receivers there are.
                        EnergyChange(ActChar, ActChar, value);
                    }

                    break;
                }
            case "ScreenShake":
                {
                    // Magnitude and roughness, parameters 0 and 1, are required; the interval,
                    // fade delay and doShake flag are optional and read by position.
                    if (info.EventParams.Count < 2)
                    {
                        Debug.Log("Invaild ScreenShake Params");
                        break;
                    }

                    // Objects named "_Goust" never shake the screen.
                    if (ActChar.name.Contains("_Goust"))
                    {
                        break;
                    }
                    // An area shake needs at least one receiver.
                    if (info.BaseOnArea)
                    {
                        if (ReceiveChar == null || ReceiveChar.Count == 0)
                            break;
                    }

                    var magnitude = info.GetEventParams<float>(0);
                    var roughness = info.GetEventParams<float>(1);
                    // timeInterval stays 0 when parameter 2 is missing.
                    var timeInterval = 0f;
                    if (info.EventParams.Count > 2)
                    {
                        timeInterval = info.GetEventParams<float>(2);
                    }

                    // The fade delay defaults to 0.5 when not configured.
                    float delayFade = 0.5f;
                    if (info.EventParams.Count > 3)
                    {
                        delayFade = info.GetEventParams<float>(3);
                    }

                    bool doShake = false;
                    if (info.EventParams.Count > 4)
                    {
                        doShake = info.GetEventParams<bool>(4);
                    }

                    // Without doShake, the screen shakes only when the caster is within 12 units
                    // of the gate camera.
                    if (doShake || Vector3.Distance(ActChar.transform.position, Assets.Scripts.Model.Logic.LWeather.GetGateCamera().transform.position) < 12f)
                    {
                        ScreenShake(magnitude, roughness, timeInterval, delayFade);
                    }
                        
                    break;
                }
            case "TimeScaleChange":
                {
                    // TimeScaleChange needs the scale value, its duration and the ignore option as
                    // an integer.
                    if (info.EventParams.Count < 3)
                    {
                        Debug.Log("Invaild TimeScaleChange Params");
                        break;
                    }

                    var fValue = info.GetEventParams<float>(0);
                    var fTime = info.GetEventParams<float>(1);
                    // Parameter 2 is read as an int; any value above 0 turns the ignore option on,
                    // and 0 or less leaves it off.
                    var ignoreSharedBattleCtrSpeed = info.GetEventParams<int>(2);

                    // Objects with a ReplisomeObj never change time scale.
                    var replisome = ActChar.GetComponent<ReplisomeObj>();

                    if (replisome == null)
                    {
                        if (!info.BaseOnArea)
                        {

                            // A positive third parameter puts the caster's Animator on unscaled
                            // time and registers it with SharedBattleCtr, so the caster keeps
                            // normal speed during the slowdown.
                            if (ignoreSharedBattleCtrSpeed > 0)
                            {
                                // ActChar must have an Animator on this path, since its update
                                // mode is changed directly.
                                var caster = ActChar.GetComponent<Animator>();
                                caster.updateMode = AnimatorUpdateMode.UnscaledTime;
                                
                                var ctr = SharedBattleCtr.GetSharedBattleCtr();
                                if(ctr == null)
                                {
                                    Debug.Log("Can not find SharedBattleCtr Compenent!");
                                    // A missing SharedBattleCtr returns from ExecuteEvent, so
                                    // TimeChange is skipped too.
                                    return;
                                }
                                ctr.AddAnimatorToIgloreTimeList(caster);
                            }

                            // In the self form the time change follows whether or not the ignore
                            // option ran.
                            TimeChange(fValue, fTime);
                        }
                        else
                        {
                            // ReceiveChar must be set in the area form. An empty list skips the
                            // whole block, so no time change happens.
                            if (ReceiveChar.Count > 0)
                            {
                                // 有玩家、npc时效果才触发
                                bool isFind = false;
                                // Layer 12 receivers are resolved through CharPartCtr to their
                                // owner. Layer 8 receivers are read directly.
                                for (int i = 0; i < ReceiveChar.Count; i++)
                                {
                                    // Receivers on neither the CharacterPart nor the Character
                                    // layer are not tested and cannot block the time change. A
                                    // CharacterPart receiver must carry a CharPartCtr whose
                                    // CharObj is set.
                                    if (ReceiveChar[i].layer == (int)Assets.Scripts.Model.Entity.ModelLayer.CharacterPart)
                                    {
                                        var entityModel = ReceiveChar[i].GetComponent<CharPartCtr>().CharObj.GetComponent<CharInstanceModel>();
                                        // The time change is blocked if any receiver is
                                        // invincible, unless the caster has InvalidInvincible.
                                        if (entityModel != null && !ActChar.GetComponent<CharInstanceModel>().IsHaveCurrentStatus(Assets.Scripts.Model.Entity.StatusFuncType.InvalidInvincible) && entityModel.IsHaveCurrentStatus(Assets.Scripts.Model.Entity.StatusFuncType.Invincible))
                                        {
                                            isFind = true;
                                        }
                                    }
                                    else if (ReceiveChar[i].layer == (int)Assets.Scripts.Model.Entity.ModelLayer.Character)
                                    {
                                        var entityModel = ReceiveChar[i].GetComponent<CharInstanceModel>();
                                        if (entityModel != null && !ActChar.GetComponent<CharInstanceModel>().IsHaveCurrentStatus(Assets.Scripts.Model.Entity.StatusFuncType.InvalidInvincible) && entityModel.IsHaveCurrentStatus(Assets.Scripts.Model.Entity.StatusFuncType.Invincible))
                                        {
                                            isFind = true;
                                        }
                                    }

                                    // The scan stops at the first blocking receiver; later
                                    // receivers are not examined.
                                    if (isFind)
                                        break;
                                }
                                
                                if (!isFind)
                                {
                                    // In the area form the ignore option replaces the time change;
                                    // it does not add to it.
                                    if (ignoreSharedBattleCtrSpeed > 0)
                                    {
                                        // ActChar needs an Animator on this path too.
                                        var caster = ActChar.GetComponent<Animator>();
                                        caster.updateMode = AnimatorUpdateMode.UnscaledTime;

                                        var sharedBattleCtr = SharedBattleCtr.GetSharedBattleCtr();
                                        if (sharedBattleCtr == null)
                                        {
                                            Debug.Log("Can not find SharedBattleCtr Compenent!");
                                            return;
                                        }
                                        sharedBattleCtr.AddAnimatorToIgloreTimeList(caster);
                                    }
                                    else
                                    {
                                        TimeChange(fValue, fTime);
                                    }
                                }
                            }



                        }
                    }
                    

                    break;
                }
            case "Interupt":
                {
                    // Interupt needs a power and a time and acts only in the area form; the self
                    // form logs and does nothing.
                    if (info.EventParams.Count < 2)
                    {
                        Debug.Log("Invaild Interupt Params");
                        break;
                    }
                    if (!info.BaseOnArea)
                    {
                        Debug.Log("Interupt must base on area");
                        break;
                    }
                    if (ReceiveChar == null || ReceiveChar.Count == 0)
                        break;

                    // Power is read as an int and time as a float, and both go unchanged to every
                    // Interuption call below.
                    var interuptPower = info.GetEventParams<int>(0);
                    var interuptTime = info.GetEventParams<float>(1);
                    bool knockDown = false;
                    // An empty string counts as unset, so the value is tested as text before the
                    // typed read.
                    if (info.EventParams.Count > 2 && !string.IsNullOrEmpty(info.GetEventParams<string>(2)))
                    {
                        knockDown = info.GetEventParams<bool>(2);
                    }
                    bool isForward = false;
                    if (info.EventParams.Count > 3 && !string.IsNullOrEmpty(info.GetEventParams<string>(3)))
                    {
                        isForward = info.GetEventParams<bool>(3);
                    }

                    // Both enforce counts default to 0 when missing or empty and are forwarded to
                    // Interuption as they are.
                    int EnforeInterruptCount = 0;
                    int EnforeExceptCount = 0;

                    if (info.EventParams.Count > 4 && !string.IsNullOrEmpty(info.GetEventParams<string>(4)))
                    {
                        EnforeInterruptCount = info.GetEventParams<int>(4);
                    }

                    if (info.EventParams.Count > 5 && !string.IsNullOrEmpty(info.GetEventParams<string>(5)))
                    {
                        EnforeExceptCount = info.GetEventParams<int>(5);
                    }

                    // SuperSkillObj starts empty, so the skip test in the main loop matches
                    // nothing unless the status lookup below fills it.
                    var SuperSkillObj = new List<GameObject>();
                    // Objects forced by tolerance are handled first with the area flag false. The
                    // main loop then skips them, so no target is interrupted twice.
                    if (Assets.Scripts.Model.Logic.Status.IsEnforeInterruptOnTorlence( ActChar))
                    {
                        SuperSkillObj = Assets.Scripts.Model.Logic.Status.GetEnforeInterruptObjsOnTorlence(ActChar, ReceiveChar);
                        for (int i = 0; i < SuperSkillObj.Count; i++)
                        {
                            // p is used without a null test, so every forced object must resolve
                            // to a model. An invincible forced object ends only this first loop;
                            // the main loop still runs.
                            var p = CharCtr.GetCharInstanceModel(SuperSkillObj[i]);
                            if (!ActChar.GetComponent<CharInstanceModel>().IsHaveCurrentStatus(Assets.Scripts.Model.Entity.StatusFuncType.InvalidInvincible) && p.IsHaveCurrentStatus(Assets.Scripts.Model.Entity.StatusFuncType.Invincible))
                            {
                                break;
                            }
                            Interuption(ActChar, SuperSkillObj[i], interuptPower, interuptTime, knockDown, false, isForward, EnforeInterruptCount, EnforeExceptCount);
                        }
                    }

                    // ReceiveChar is non-empty here, because the guard above ends the event for a
                    // null or empty list.
                    for (int i = 0; i < ReceiveChar.Count; i++)
                    {
                        if (SuperSkillObj.Count > 0 && SuperSkillObj.Contains(ReceiveChar[i]))
                        {
                            continue;
                        }
                        // Inactive receivers are skipped.
                        if (!ReceiveChar[i].activeInHierarchy)
                        {
                            continue;
                        }
                        // p is used without a null test, so each active receiver that is not
                        // forced must resolve to a model.
                        var p = CharCtr.GetCharInstanceModel(ReceiveChar[i]);
                        // An invincible receiver ends the loop for the rest of the list, unless
                        // the caster has InvalidInvincible.
                        if (!ActChar.GetComponent<CharInstanceModel>().IsHaveCurrentStatus(Assets.Scripts.Model.Entity.StatusFuncType.InvalidInvincible) && p.IsHaveCurrentStatus(Assets.Scripts.Model.Entity.StatusFuncType.Invincible))
                        {
                            break;
                        }

                        // Regular receivers pass true as the area flag, unlike the forced objects
                        // above, which pass false.
                        Interuption(ActChar, ReceiveChar[i], interuptPower, interuptTime, knockDown, true, isForward, EnforeInterruptCount, EnforeExceptCount);
                    }
                    
                    break;
                }
            case "AddForce":
                {
                    // AddForce reads a force vector from parameters 0 to 2, a force mode from
                    // parameter 3 and a voice from parameter 4.
                    if (info.EventParams.Count < 1)
                    {
                        Debug.Log("Invaild AddForceOnHit Params");
                        break;
                    }
                    // The self form needs parameters 0 to 4 even though the guard checks only one.
                    if (!info.BaseOnArea)
                    {
                        var px = info.GetEventParams<float>(0);
                        var py = info.GetEventParams<float>(1);
                        var pz = info.GetEventParams<float>(2);
                        var forceMode = info.GetEventParams<int>(3);
                        var voices = info.EventParams[4].ToString();

                        Vector3 force = new Vector3(px, py, pz);
                        // The self form passes null as the second object to AddForceToSelf.
                        AddForceToSelf(ActChar, null, force, forceMode, voices);
                    }
                    else
                    {
                        if (ReceiveChar == null || ReceiveChar.Count == 0)
                            break;
                        // The force is rebuilt for each receiver from the same parameters. An
                        // invincible receiver ends the loop.
                        for (int i = 0; i < ReceiveChar.Count; i++)
                        {
                            // The parameters are re-read for each receiver and give the same
                            // values every time.
                            var px = info.GetEventParams<float>(0);
                            var py = info.GetEventParams<float>(1);
                            var pz = info.GetEventParams<float>(2);
                            var forceMode = info.GetEventParams<int>(3);
                            var voices = info.EventParams[4].ToString();
                            Vector3 force = new Vector3(px, py, pz);
                            // p is used without a null test, so each receiver must resolve to a
                            // model.
                            var p = CharCtr.GetCharInstanceModel(ReceiveChar[i]);
                            if (!ActChar.GetComponent<CharInstanceModel>().IsHaveCurrentStatus(Assets.Scripts.Model.Entity.StatusFuncType.InvalidInvincible) && p.IsHaveCurrentStatus(Assets.Scripts.Model.Entity.StatusFuncType.Invincible))
                            {
                                break;
                            }
                            // Every receiver gets the same force vector and mode.
                            AddForceToTargets(ActChar, ReceiveChar[i], force, forceMode, voices);
                        }
                    }

                    break;
                }
            case "PlaySoundEffect":
                {
                    // The guard checks only parameter 0, yet parameters 2 to 4 are read without a
                    // count test, so at least five parameters are needed in practice.
                    if (info.EventParams.Count < 1)
                    {
                        Debug.Log("Invaild Sound Params: ");
                        break;
                    }

                    // Parameter 0 is the sound name, taken with ToString.
                    var sname = info.EventParams[0].ToString();
                    // Parameter 1 is never read. Parameters 2 to 4 are a world position.
                    var wx = info.GetEventParams<float>(2);
                    var wy = info.GetEventParams<float>(3);
                    var wz = info.GetEventParams<float>(4);
                    // volumeScale is drawn between aScale and bScale; with both at 1 it is exactly
                    // 1, and aScale 0.8 with bScale 1.2 gives a value between those two.
                    var aScale = 1.0f;
                    if (info.EventParams.Count > 5 && !string.IsNullOrEmpty(info.GetEventParams<string>(5)))
                    {
                        aScale = info.GetEventParams<float>(5);
                    }
                    var bScale = 1.0f;
                    if (info.EventParams.Count > 6 && !string.IsNullOrEmpty(info.GetEventParams<string>(6)))
                    {
                        bScale = info.GetEventParams<float>(6);
                    }
                    // Sounds loop by default.
                    var loop = true;
                    if (info.EventParams.Count > 7 && !string.IsNullOrEmpty(info.GetEventParams<string>(7)))
                    {
                        loop = info.GetEventParams<bool>(7);
                    }
                    // is3D defaults to false, so the sound is handed to an owner only when the
                    // flag is set.
                    var is3D = false;
                    if (info.EventParams.Count > 8 && !string.IsNullOrEmpty(info.GetEventParams<string>(8)))
                    {
                        is3D = info.GetEventParams<bool>(8);
                    }
                    // delay is used only when is3D hands the sound to an owner below.
                    var delay = 0f;
                    if (info.EventParams.Count > 9 && !string.IsNullOrEmpty(info.GetEventParams<string>(9)))
                    {
                        delay = info.GetEventParams<float>(9);
                    }

                    // The defaults are a 25 unit maximum distance and a rolloff of 3.
                    var maxDistance = 25.0f;
                    if (info.EventParams.Count > 10 && !string.IsNullOrEmpty(info.GetEventParams<string>(10)))
                    {
                        maxDistance = info.GetEventParams<float>(10);
                    }

                    var volumeRolloff = 3.0f;
                    if(info.EventParams.Count > 11 && !string.IsNullOrEmpty(info.GetEventParams<string>(11)))
                    {
                        volumeRolloff = info.GetEventParams<float>(11);
                    }

                    // obj keeps the object returned by Sound.PlaySoundEffect for the is3D hand-off
                    // below.
                    GameObject obj = null;

                    var volumeScale = Random.Range(aScale, bScale);
                    // Replica objects always play at volume 0.1, whatever range is configured.
                    if (ActChar.GetComponent<ReplisomeObj>() != null)
                    {
                        volumeScale = 0.1f;
                    }

                    // A world position of all zeros means the sound is attached to ActChar. Any
                    // other value plays it at that fixed point.
                    if (wx==0 && wy==0 && wz==0)
                    {
                        // The attached form passes ActChar as the owner, three zeros, the scaled
                        // volume, the loop flag and the distance settings read above.
                        obj = Sound.PlaySoundEffect(sname, ActChar, true, "SoundClips/Motion/", 0, 0, 0, volumeScale, loop,false,maxDistance, volumeRolloff);
                        
                    }
                    else
                    {
                        var worldPos = new Vector3(wx, wy, wz);
                        // The fixed-point call takes no loop argument, so loop affects only the
                        // attached form.
                        obj = Sound.PlaySoundEffect(sname, worldPos,true,"SoundClips/Motion/", volumeScale, maxDistance, volumeRolloff);
                    }

                    // is3D hands the sound to its owner with the delay, either a GameObjectBase or
                    // else the CharCtr keyed by skill id, so its lifetime follows that owner.
                    if (is3D)
                    {
                        // A GameObjectBase owner takes precedence over a CharCtr. If ActChar has
                        // neither component, the sound is not handed to any owner.
                        if(ActChar.GetComponent<GameObjectBase>() != null)
                            ActChar.GetComponent<GameObjectBase>().AddSoundObj(obj, delay);
                        else
                        {
                            var charCtr = ActChar.GetComponent<CharCtr>();
                            if(charCtr != null)
                            {
                                charCtr.AddSoundEffect(info.SkillID, delay, obj);
                            }
                        }

                    }

                    break;
                }
            case "PlayEffectByPos":
                {
                    // PlayEffectByPos needs six parameters: position type, effect name, x, y, z
                    // and an integer flag.
                    if (info.EventParams.Count < 6)
                    {
                        Debug.Log("Invaild PlayEffectByPos Params");
                        break;
                    }

                    // Only "ScreenPos" and "WorldPos" play anything; any other position type reads
                    // the parameters and does nothing.
                    var posType = info.EventParams[0].ToString();
                    var effectName = info.EventParams[1].ToString();
                    var px = info.GetEventParams<float>(2);
                    var py = info.GetEventParams<float>(3);
                    var pz = info.GetEventParams<float>(4);
                    var iValue = info.GetEventParams<int>(5);
                    bool bValue;
                    // Any positive int means true.
                    if (iValue > 0)
                    {
                        bValue = true;
                    }
                    else
                    {
                        bValue = false;
                    }
                    // This event always plays with no delay.
                    var delay = 0f;

                    if (!info.BaseOnArea)
                    {
                        // Layer 8 casters may have the effect name replaced by one of their
                        // statuses.
                        if (ActChar.layer == (int)Assets.Scripts.Model.Entity.ModelLayer.Character)
                        {
                            effectName = Assets.Scripts.Model.Logic.Status.GetNewEffectName(ActChar, effectName);
                        }

                        // effectObj stays null unless the world-position call returns an object.
                        GameObject effectObj = null;
                        if (posType == "ScreenPos")
                        {
                            Effect.PlayEffectByScreenPos(effectName, new Vector3(px, py, pz), ActChar, bValue, info.SkillID, delay);
                        }
                        else if (posType == "WorldPos")
                        {
                            effectObj = Effect.PlayEffectByWorldPos(effectName, new Vector3(px, py, pz), ActChar, bValue, true, info.SkillID, delay, false);
                        }

                        // Effects spawned here are registered with a GameObjectBase owner so that
                        // owner manages them. Screen-position effects return nothing and are not
                        // registered.
                        if (ActChar.GetComponent<GameObjectBase>() != null && effectObj != null)
                        {
                            ActChar.GetComponent<GameObjectBase>().EffectObjManager.Add(effectObj);
                        }
                    }
                    else
                    {
                        // The area form plays once, with no owner, and only when something was
                        // hit.
                        if (ReceiveChar.Count > 0)
                        {
                            if (posType == "ScreenPos")
                            {
                                Effect.PlayEffectByScreenPos(effectName, new Vector3(px, py, pz), null, bValue, info.SkillID, delay);
                            }
                            else if (posType == "WorldPos")
                            {
                                Effect.PlayEffectByWorldPos(effectName, new Vector3(px, py, pz), null, bValue, true, info.SkillID, delay, false);
                            }
                        }
                    }

                    break;
                }
            case "PlayEffectBindObj":
                {
                    // PlayEffectBindObj needs seven parameters: bind type, effect name, bind point
                    // name, three floats and an integer flag.
                    if (info.EventParams.Count < 7)
                    {
                        Debug.Log("Invaild PlayEffectByPos Params");
                        break;
                    }

                    var bindType = info.EventParams[0].ToString();
                    var effectName = info.EventParams[1].ToString();
                    var bindPointName = info.EventParams[2].ToString();
                    var px = info.GetEventParams<float>(3);
                    var py = info.GetEventParams<float>(4);
                    var pz = info.GetEventParams<float>(5);
                    // iValue is turned into a bool with IntToBool before each call below.
                    var iValue = info.GetEventParams<int>(6);
                    var delay = 0f;
                    // Parameters 7 and 8 are optional; without them the delay is 0 and the flag is
                    // false.
                    if (info.EventParams.Count > 7)
                    {
                        delay = info.GetEventParams<float>(7);
                    }
                    bool bValue = false;
                    if (info.EventParams.Count > 8)
                    {
                        bValue = info.GetEventParams<bool>(8);
                    }

                    if (!info.BaseOnArea)
                    {
                        // As in PlayEffectByPos, a caster on the Character layer may have its
                        // effect name replaced by GetNewEffectName.
                        if (ActChar.layer == (int)Assets.Scripts.Model.Entity.ModelLayer.Character)
                        {
                            effectName = Assets.Scripts.Model.Logic.Status.GetNewEffectName(ActChar, effectName);
                        }

                        GameObject effectObj = null;
                        // "Stay" and "Follow" differ in the follow flag and the mode value 0 or 1.
                        // Any other bind type plays nothing.
                        if (bindType == "Stay")
                        {
                            effectObj = Effect.PlayEffectByBindObj(effectName, ActChar, false, IntToBool(iValue), bindPointName, 0, info.SkillID, delay, bValue);
                        }
                        else if (bindType == "Follow")
                        {
                            effectObj = Effect.PlayEffectByBindObj(effectName, ActChar, true, IntToBool(iValue), bindPointName, 1, info.SkillID, delay, bValue);
                        }

                        // Only an effect returned for a caster with a GameObjectBase is added to
                        // that owner's EffectObjManager.
                        if (ActChar.GetComponent<GameObjectBase>() != null && effectObj != null)
                        {
                            ActChar.GetComponent<GameObjectBase>().EffectObjManager.Add(effectObj);
                        }
                    }
                    else
                    {
                        // The area form plays one effect per receiver and does not register them.
                        if (bindType == "Stay")
                        {
                            for (int i = 0; i < ReceiveChar.Count; i++)
                            {
                                Effect.PlayEffectByBindObj(effectName, ReceiveChar[i], false, IntToBool(iValue), bindPointName, 0, info.SkillID, delay, bValue);
                            }
                        }
                        else if (bindType == "Follow")
                        {
                            for (int i = 0; i < ReceiveChar.Count; i++)
                            {
                                Effect.PlayEffectByBindObj(effectName, ReceiveChar[i], true, IntToBool(iValue), bindPointName, 1, info.SkillID, delay, bValue);
                            }
                        }
                    }

                    break;
                }
            case "Knockback":
                {
                    // Knockback needs power, fx and fy and acts only in the area form.
                    if (info.EventParams.Count < 3)
                    {
                        Debug.Log("Invaild Knockback Params");
                        break;
                    }
                    if (!info.BaseOnArea)
                    {
                        Debug.Log("Knockback must base on area");
                        break;
                    }

                    // Knockback needs at least three parameters; fz defaults to 0 and the time to
                    // 0.1.
                    var power = info.GetEventParams<int>(0);
                    var fx = info.GetEventParams<float>(1);
                    var fy = info.GetEventParams<float>(2);
                    var fz = 0f;
                    if (info.EventParams.Count > 3)
                    {
                        fz = info.GetEventParams<float>(3);
                    }
                    var fTime = 0.1f;
                    if (info.EventParams.Count > 4)
                    {
                        fTime = info.GetEventParams<float>(4);
                    }
                    // Parameter 5 is read without an empty-text test, unlike parameters 6 to 9.
                    bool bValue1 = false;
                    if (info.EventParams.Count > 5)
                    {
                        bValue1 = info.GetEventParams<bool>(5);
                    }
                    bool bValue2 = false;
                    if (info.EventParams.Count > 6 && !string.IsNullOrEmpty(info.GetEventParams<string>(6)))
                    {
                        bValue2 = info.GetEventParams<bool>(6);
                    }
                    int iValue1 = 0;
                    if (info.EventParams.Count > 7 && !string.IsNullOrEmpty(info.GetEventParams<string>(7)))
                    {
                        iValue1 = info.GetEventParams<int>(7);
                    }
                    int iValue2 = 0;
                    if (info.EventParams.Count > 8 && !string.IsNullOrEmpty(info.GetEventParams<string>(8)))
                    {
                        iValue2 = info.GetEventParams<int>(8);
                    }
                    // sName defaults to the text "None" when parameter 9 is missing or empty.
                    var sName = "None";
                    if (info.EventParams.Count > 9 && !string.IsNullOrEmpty(info.GetEventParams<string>(9)))
                    {
                        sName = info.GetEventParams<string>(9);
                    }

                    // Objects forced by tolerance get their knockback first with the area flag
                    // false; the main loop then skips them.
                    var SuperSkillObj = new List<GameObject>();
                    if (Assets.Scripts.Model.Logic.Status.IsEnforeInterruptOnTorlence(ActChar))
                    {
                        SuperSkillObj = Assets.Scripts.Model.Logic.Status.GetEnforeInterruptObjsOnTorlence(ActChar, ReceiveChar);
                        for (int i = 0; i < SuperSkillObj.Count; i++)
                        {
                            // A forced object without a model is skipped instead of being
                            // dereferenced, and an invincible one ends only this first loop.
                            var p = SuperSkillObj[i].GetComponent<CharInstanceModel>();
                            if (p == null)
                            {
                                continue;
                            }
                            if (!ActChar.GetComponent<CharInstanceModel>().IsHaveCurrentStatus(Assets.Scripts.Model.Entity.StatusFuncType.InvalidInvincible) && p.IsHaveCurrentStatus(Assets.Scripts.Model.Entity.StatusFuncType.Invincible))
                            {
                                break;
                            }
                            // The x force is always made negative, so a configured 3 or -3 both
                            // become -3. Direction is left to Knockback.
                            Knockback(ActChar, SuperSkillObj[i], power, -Mathf.Abs(fx), fy, fTime, bValue1, fz, false, bValue2, iValue1, iValue2, sName);
                        }
                    }

                    // ReceiveChar must be set here, and its entries are read without a null test.
                    for (int i = 0; i < ReceiveChar.Count; i++)
                    {
                        // Receivers without a model are skipped.
                        var p = ReceiveChar[i].GetComponent<CharInstanceModel>();
                        if (p == null)
                        {
                            continue;
                        }
                        if (SuperSkillObj.Count > 0 && SuperSkillObj.Contains(ReceiveChar[i]))
                        {
                            continue;
                        }
                        if (!ActChar.GetComponent<CharInstanceModel>().IsHaveCurrentStatus(Assets.Scripts.Model.Entity.StatusFuncType.InvalidInvincible) && p.IsHaveCurrentStatus(Assets.Scripts.Model.Entity.StatusFuncType.Invincible))
                        {
                            break;
                        }
                        // Regular receivers pass true as the area flag; all other values match the
                        // forced call.
                        Knockback(ActChar, ReceiveChar[i], power, -Mathf.Abs(fx), fy, fTime, bValue1, fz, true, bValue2, iValue1, iValue2, sName);
                    }

                    break;
                }
            case "Knockdown":
                {
                    // Knockdown uses the same parameter layout as Knockback and also acts only in
                    // the area form.
                    if (info.EventParams.Count < 3)
                    {
                        Debug.Log("Invaild Knockdown Params");
                        break;
                    }
                    if (!info.BaseOnArea)
                    {
                        Debug.Log("Knockdown must base on area");
                        break;
                    }

                    var power = info.GetEventParams<int>(0);
                    var fx = info.GetEventParams<float>(1);
                    var fy = info.GetEventParams<float>(2);
                    var fz = 0f;
                    if (info.EventParams.Count > 3)
                    {
                        fz = info.GetEventParams<float>(3);
                    }
                    // Unlike Knockback, the default time here is 0.
                    var fTime = 0f;
                    if (info.EventParams.Count > 4)
                    {
                        fTime = info.GetEventParams<float>(4);
                    }
                    bool bValue1 = false;
                    // Here parameter 5 is also tested for empty text before the bool read, unlike
                    // in Knockback.
                    if (info.EventParams.Count > 5 && !string.IsNullOrEmpty(info.GetEventParams<string>(5)))
                    {
                        bValue1 = info.GetEventParams<bool>(5);
                    }
                    bool bValue2 = false;
                    if (info.EventParams.Count > 6 && !string.IsNullOrEmpty(info.GetEventParams<string>(6)))
                    {
                        bValue2 = info.GetEventParams<bool>(6);
                    }
                    int iValue1 = 0;
                    if (info.EventParams.Count > 7 && !string.IsNullOrEmpty(info.GetEventParams<string>(7)))
                    {
                        iValue1 = info.GetEventParams<int>(7);
                    }
                    int iValue2 = 0;
                    if (info.EventParams.Count > 8 && !string.IsNullOrEmpty(info.GetEventParams<string>(8)))
                    {
                        iValue2 = info.GetEventParams<int>(8);
                    }
                    var sName = "None";
                    if (info.EventParams.Count > 9 && !string.IsNullOrEmpty(info.GetEventParams<string>(9)))
                    {
                        sName = info.GetEventParams<string>(9);
                    }

                    // The forced-object pass and the skip in the main loop work as in Knockback.
                    var SuperSkillObj = new List<GameObject>();
                    if (Assets.Scripts.Model.Logic.Status.IsEnforeInterruptOnTorlence(ActChar))
                    {
                        SuperSkillObj = Assets.Scripts.Model.Logic.Status.GetEnforeInterruptObjsOnTorlence(ActChar, ReceiveChar);
                        for (int i = 0; i < SuperSkillObj.Count; i++)
                        {
                            var p = SuperSkillObj[i].GetComponent<CharInstanceModel>();
                            if (p == null)
                            {
                                continue;
                            }
                            if (!ActChar.GetComponent<CharInstanceModel>().IsHaveCurrentStatus(Assets.Scripts.Model.Entity.StatusFuncType.InvalidInvincible) && p.IsHaveCurrentStatus(Assets.Scripts.Model.Entity.StatusFuncType.Invincible))
                            {
                                break;
                            }
                            // As in Knockback, the x force is always made negative.
                            Knockdown(ActChar, SuperSkillObj[i], power, -Mathf.Abs(fx), fy, fTime, bValue1, fz, false, bValue2, iValue1, iValue2, sName);
                        }
                    }

                    for (int i = 0; i < ReceiveChar.Count; i++)
                    {
                        var p = ReceiveChar[i].GetComponent<CharInstanceModel>();
                        if (p == null)
                        {
                            continue;
                        }
                        if (SuperSkillObj.Count > 0 && SuperSkillObj.Contains(ReceiveChar[i]))
                        {
                            continue;
                        }
                        if (!ActChar.GetComponent<CharInstanceModel>().IsHaveCurrentStatus(Assets.Scripts.Model.Entity.StatusFuncType.InvalidInvincible) && p.IsHaveCurrentStatus(Assets.Scripts.Model.Entity.StatusFuncType.Invincible))
                        {
                            break;
                        }
                        // A configured fx of 2 or -2 reaches Knockdown as -2 in both cases.
                        Knockdown(ActChar, ReceiveChar[i], power, -Mathf.Abs(fx), fy, fTime, bValue1, fz, true, bValue2, iValue1, iValue2, sName);
                    }

                    break;
                }
            case "BoundFloat":
                {
                    // BoundFloat needs power, height, fy, fx and time; in this layout fy comes
                    // before fx.
                    if (info.EventParams.Count < 5)
                    {
                        Debug.Log("Invaild BoundFloat Params");
                        break;
                    }

                    // BoundFloat has no effect unless it is area-based.
                    if (info.BaseOnArea)
                    {
                        var power = info.GetEventParams<int>(0);
                        var height = info.GetEventParams<float>(1);
                        var fy = info.GetEventParams<float>(2);
                        var fx = info.GetEventParams<float>(3);
                        var fTime = info.GetEventParams<float>(4);
                        // fz is never read from the config and is always 0 here.
                        var fz = 0f;
                        bool bValue1 = false;
                        if (info.EventParams.Count > 5 && !string.IsNullOrEmpty(info.GetEventParams<string>(5)))
                        {
                            bValue1 = info.GetEventParams<bool>(5);
                        }
                        int iValue1 = 0;
                        if (info.EventParams.Count > 6 && !string.IsNullOrEmpty(info.GetEventParams<string>(6)))
                        {
                            iValue1 = info.GetEventParams<int>(6);
                        }
                        int iValue2 = 0;
                        if (info.EventParams.Count > 7 && !string.IsNullOrEmpty(info.GetEventParams<string>(7)))
                        {
                            iValue2 = info.GetEventParams<int>(7);
                        }
                        var sName = "None";
                        if (info.EventParams.Count > 8 && !string.IsNullOrEmpty(info.GetEventParams<string>(8)))
                        {
                            sName = info.GetEventParams<string>(8);
                        }
                        // bValue2 comes from parameter 9 and is passed last, after sName, which
                        // differs from the Knockback argument order.
                        bool bValue2 = false;
                        if (info.EventParams.Count > 9 && !string.IsNullOrEmpty(info.GetEventParams<string>(9)))
                        {
                            bValue2 = info.GetEventParams<bool>(9);
                        }

                        var SuperSkillObj = new List<GameObject>();
                        if (Assets.Scripts.Model.Logic.Status.IsEnforeInterruptOnTorlence(ActChar))
                        {
                            SuperSkillObj = Assets.Scripts.Model.Logic.Status.GetEnforeInterruptObjsOnTorlence(ActChar, ReceiveChar);
                            for (int i = 0; i < SuperSkillObj.Count; i++)
                            {
                                // Forced objects without a model are skipped. Forced objects are
                                // not filtered by layer, while regular receivers below are.
                                var p = SuperSkillObj[i].GetComponent<CharInstanceModel>();
                                if (p == null)
                                {
                                    continue;
                                }
                                if (!ActChar.GetComponent<CharInstanceModel>().IsHaveCurrentStatus(Assets.Scripts.Model.Entity.StatusFuncType.InvalidInvincible) && p.IsHaveCurrentStatus(Assets.Scripts.Model.Entity.StatusFuncType.Invincible))
                                {
                                    break;
                                }
                                // Height is forced positive and x forced negative, whatever sign
                                // the config uses.
                                BoundFloat(ActChar, SuperSkillObj[i], power, Mathf.Abs(height), fy, -Mathf.Abs(fx), fTime, fz, false, bValue1, iValue1, iValue2, sName, bValue2);
                            }
                        }

                        for (int i = 0; i < ReceiveChar.Count; i++)
                        {
                            // Only layer 8 receivers are floated.
                            if (ReceiveChar[i].layer != (int)Assets.Scripts.Model.Entity.ModelLayer.Character)
                            {
                                continue;
                            }
                            if (SuperSkillObj.Count > 0 && SuperSkillObj.Contains(ReceiveChar[i]))
                            {
                                continue;
                            }
                            // p is used without a null test, so each Character-layer receiver must
                            // have a CharInstanceModel.
                            var p = ReceiveChar[i].GetComponent<CharInstanceModel>();
                            if (!ActChar.GetComponent<CharInstanceModel>().IsHaveCurrentStatus(Assets.Scripts.Model.Entity.StatusFuncType.InvalidInvincible) && p.IsHaveCurrentStatus(Assets.Scripts.Model.Entity.StatusFuncType.Invincible))
                            {
                                break;
                            }
                            // A configured height of -2 and fx of 3 reach BoundFloat as 2 and -3.
                            BoundFloat(ActChar, ReceiveChar[i], power, Mathf.Abs(height), fy, -Mathf.Abs(fx), fTime, fz, true, bValue1, iValue1, iValue2, sName, bValue2);
                        }
                    }

                    break;
                }
            case "AddStatus":
                {
                    if (info.EventParams.Count < 1)
                    {
                        Debug.Log("Invaild AddStatus Params");
                        break;
                    }
                    if (ActChar == null)
                    {
                        Debug.Log("AddStatus must have a ActChar!");
                        break;
                    }

                    // Parameter 0 is the status id, read as an int.
                    var statusId = info.GetEventParams<int>(0);
                    if (info.BaseOnArea)
                    {
                        // ReceiveChar must be set; each entry goes to AddStatusToChar without a
                        // null test.
                        for (int i = 0; i < ReceiveChar.Count; i++)
                        {
                            // Area statuses go from ActChar to each receiver.
                            Assets.Scripts.Model.Logic.Status.AddStatusToChar(ActChar, ReceiveChar[i], statusId, info.SkillID);
                        }
                    }
                    else if (ActChar.layer == (int)Assets.Scripts.Model.Entity.ModelLayer.Character)
                    {
                        // A Character-layer caster adds the status to itself with itself as the
                        // source.
                        Assets.Scripts.Model.Logic.Status.AddStatusToChar(ActChar, ActChar, statusId, info.SkillID);
                    }
                    else
                    {
                        // A self status on an ActChar that is not on layer 8 goes to behaviour's
                        // object, so behaviour must be set in that case.
                        Assets.Scripts.Model.Logic.Status.AddStatusToChar(behaviour.gameObject, behaviour.gameObject, statusId, info.SkillID);
                    }

                    break;
                }
            case "LockPos":
                {
                    if (info.EventParams.Count < 2)
                    {
                        Debug.Log("Invaild LockPos Params");
                        break;
                    }

                    // LockPos applies only in the self form.
                    if (!info.BaseOnArea)
                    {
                        // Parameter 0 is the lock name and parameter 1 the integer lock value;
                        // both go to LockPos with ActChar.
                        var lockName = info.EventParams[0].ToString();
                        var lockValue = info.GetEventParams<int>(1);
                        LockPos(ActChar, lockName, lockValue);
                    }

                    break;
                }
            case "CameraFocus":
                {
                    // CameraFocus needs x, y, z and a focus time; both forms focus through ActChar
                    // with the same values.
                    if (info.EventParams.Count < 4)
                    {
                        Debug.Log("Invaild CameraFocus Params");
                        break;
                    }

                    var px = info.GetEventParams<float>(0);
                    var py = info.GetEventParams<float>(1);
                    var pz = info.GetEventParams<float>(2);
                    var focusTime = info.GetEventParams<float>(3);
                    var focusPos = new Vector3(px, py, pz);

                    if (!info.BaseOnArea)
                    {
                        CameraFocus(ActChar, focusPos, focusTime);
                    }
                    else
                    {
                        // An area camera focus needs at least one receiver.
                        if (ReceiveChar.Count == 0)
                        {
                            // return ends the call just as break would, since no code follows the
                            // switch.
                            return;
                        }
                        CameraFocus(ActChar, focusPos, focusTime);
                    }

                    break;
                }

            case "AddCollisionDestroy":
                {
                    // This case has no count guard, so parameters 0 and 1 are required. Parameter
                    // 0 names a prefab under Prefabs/SkillArea/.
                    string SkillAreaName = info.GetEventParams<string>(0);
                    // Target layers are '|'-separated integers. Any non-number makes int.Parse
                    // throw and leaves the instance partly set up.
                    string[] LayerParam = info.GetEventParams<string>(1).Split('|');
                    // The camp defaults to Monster when no skill caster is given.
                    Assets.Scripts.Model.CampType currentType = Assets.Scripts.Model.CampType.Monster;
                    if (skillCaster != null)
                    {
                        // A given skill caster must have a CharInstanceModel, since its side
                        // number becomes the camp.
                        currentType = skillCaster.GetComponent<CharInstanceModel>().RoleStatus.SideNum;
                    }
                    // A prefab that does not load is logged and ends the call.
                    Object prefabs = RENNETIXResource.Load("Prefabs/SkillArea/"+SkillAreaName);
                    if (prefabs == null)
                    {
                        Debug.Log("AddCollisionDestroy Can not find SkillArea Object named: " + SkillAreaName);
                        return;
                    }
                    GameObject prefabsInstance;
                    // The new instance is parented to ActChar right after it is created.
                    prefabsInstance = Object.Instantiate(prefabs) as GameObject;
                    if (prefabsInstance == null)
                    {
                        Debug.Log("AddCollisionDestroy Can not find SkillArea Object named: " + SkillAreaName);
                        return;
                    }
                    // The prefab's own transform values are reused as local values, so the
                    // instance sits at the same offset relative to ActChar that the prefab has
                    // relative to the world origin.
                    Vector3 vector = (prefabs as GameObject).transform.position;
                    prefabsInstance.transform.SetParent(ActChar.gameObject.transform);
                    prefabsInstance.transform.localPosition = vector;
                    prefabsInstance.transform.localRotation = (prefabs as GameObject).transform.localRotation;
                    prefabsInstance.transform.localScale = (prefabs as GameObject).transform.localScale;
                    // The trigger is added new, then given the camp and each target layer in
                    // order; a parameter of "9|11" adds 9 and then 11.
                    prefabsInstance.AddComponent<CollisionDestroyTrigger>();
                    prefabsInstance.GetComponent<CollisionDestroyTrigger>().myCamp = currentType;
                    foreach(var layerIndex in LayerParam)
                    {
                        prefabsInstance.GetComponent<CollisionDestroyTrigger>().TargetLayers.Add(int.Parse(layerIndex));
                    }
                }
                break;
            case "LaunchMissile":
                {
                    if (info.EventParams.Count < 1)
                    {
                        Debug.Log("Invaild LaunchMissile Params");
                        break;
                    }

                    // Only the first receiver is passed on as the target. ReceiveChar, when not
                    // null, must be non-empty.
                    Assets.Scripts.Model.Logic.LGameObjectManager.CreatObjectMultiple(skillCaster, ActChar, info, behaviour, ReceiveChar != null ? ReceiveChar[0] : null);
                    break;
                }
            case "LaunchMultipleMissiles":
                {
                    break;
                }
            case "Illusion":
                {
                    // Illusion needs seven parameters and acts only in the self form.
                    if (info.EventParams.Count < 7)
                    {
                        Debug.Log("Invaild Illusion Params");
                        break;
                    }

                    if (!info.BaseOnArea)
                    {
                        var illusionTime = info.GetEventParams<float>(0);
                        var colorValue = info.GetEventParams<int>(1);
                        var fadeTime = info.GetEventParams<float>(2);
                        // Only layer 8 casters play the illusion. Parameters 3 to 6 are required
                        // by the guard but never read.
                        if (ActChar.layer == (int)Assets.Scripts.Model.Entity.ModelLayer.Character)
                        {
                            // A Character-layer caster must have a CharCtr, which plays the
                            // illusion with the time, colour value and fade time.
                            var charmCtr = ActChar.GetComponent<CharCtr>();
                            charmCtr.ContinuingIllusion(illusionTime, colorValue, fadeTime);
                        }
                    }

                    break;
                }
            case "ColorCorrection":
                {
                    if (info.EventParams.Count < 1)
                    {
                        Debug.Log("Invaild ColorCorrection Params");
                        break;
                    }

                    if (!info.BaseOnArea)
                    {
                        // Parameter 0 is the fade-out time for PlayNegativeColor; the area form
                        // does nothing.
                        var fadeOutTime = info.GetEventParams<float>(0);
                        PlayNegativeColor(fadeOutTime);
                    }

                    break;
                }
            case "SkillSling":
                {
                    // SkillSling needs seven parameters; parameters 7 to 9 are optional and stay 0
                    // when missing or empty.
                    if (info.EventParams.Count < 7)
                    {
                        Debug.Log("SkillSling Invaild LaunchMissile Params");
                        break;
                    }

                    //EventParams -> { fName ,fHight ,It32Speed ,It32Range ,It32StartRange ,sEffec ,fValue}

                    {
                        var fName = info.GetEventParams<string>(0);
                        var fHight = info.GetEventParams<float>(1);
                        var It32Speed = info.GetEventParams<int>(2);
                        var It32Range = info.GetEventParams<int>(3);
                        var It32StartRange = info.GetEventParams<int>(4);
                        var sEffec = info.GetEventParams<string>(5);
                        // Parameter 6 is read into volumeScale and passed at the same position in
                        // both forms.
                        var volumeScale = info.GetEventParams<float>(6);

                        var fTimeSlowValue = 0.0f;
                        if (info.EventParams.Count > 7 && !string.IsNullOrEmpty(info.GetEventParams<string>(7)))
                        {
                            fTimeSlowValue = info.GetEventParams<float>(7);
                        }

                        var fTimeSlowTime = 0.0f;
                        if (info.EventParams.Count > 8 && !string.IsNullOrEmpty(info.GetEventParams<string>(8)))
                        {
                            fTimeSlowTime = info.GetEventParams<float>(8);
                        }

                        var fLastTime = 0.0f;
                        if (info.EventParams.Count > 9 && !string.IsNullOrEmpty(info.GetEventParams<string>(9)))
                        {
                            fLastTime = info.GetEventParams<float>(9);
                        }

                        if (info.BaseOnArea)
                        {
                            // The area form takes friendliness from AreaParams, which must be set.
                            SkillSlingBaseOnArea(ActChar, fName, It32Speed, It32Range, It32StartRange, sEffec, volumeScale, info.SkillID, ReceiveChar, 
                                info.AreaParams.m_IsFriendlyEvent, fTimeSlowValue, fTimeSlowTime, fLastTime);
                        }
                        else
                        {
                            // The self form passes no time slow value; only the time and last time
                            // are passed.
                            SkillSling(ActChar, fName, fHight, It32Speed, It32Range, It32StartRange, sEffec, volumeScale, info.SkillID, fTimeSlowTime, fLastTime);
                        }
                    }
                    

                    break;
                }
            case "RadialBlur":
                {
                    // The blur runs on the shared battle controller; without one, the case logs
                    // and does nothing.
                    var m_SatshInst = SharedBattleCtr.GetSharedBattleCtr();
                    if (m_SatshInst == null)
                    {
                        Debug.Log("Find SharedBattleCtr Failed!");
                        break;
                    }
                    // paramCount is a working copy of the count; it is lowered by one when a bone
                    // name is present.
                    var paramCount = info.EventParams.Count;
                    var iterationCount = 0f;
                    var blurSpreadSize = 0f;
                    var blurDistance = 0f;
                    var blurActiveTime = 0f;
                    // blurCenter stays at (0, 0) when no bone name is configured.
                    Vector2 blurCenter = Vector2.zero;
                    if (info.EventParams.Count > 4)
                    {
                        // A fifth parameter is a bone name, not a blur setting, so it is taken off
                        // the count before the switch. With five parameters the switch lands on
                        // case 4. With more than five, paramCount stays above 4, no case matches,
                        // and no blur is started.
                        paramCount -= 1;
                        var boneName = info.GetEventParams<string>(4);

                        var SkillpointPos = Vector3.zero;
                        // The bone offset is parsed as a vector3 from the boneName parameter
                        // through OneParamet, with Vector3.zero given as the fallback.
                        var offsetPos = (Vector3)Assets.Scripts.Model.Entity.OneParamet.GetParametValue(boneName, "vector3", Vector3.zero);
                        // ActChar must have a CharCtr here, since its facing decides whether the
                        // offset is mirrored.
                        if (ActChar.GetComponent<CharCtr>().GetCharStateParams().IsCharForword)
                        {
                            SkillpointPos = ActChar.transform.position + offsetPos;
                        }
                        else
                        {
                            // When the caster faces the other way, the bone offset is mirrored on
                            // x only. An offset of (1, 2, 0) becomes (-1, 2, 0).
                            SkillpointPos = ActChar.transform.position + new Vector3(-offsetPos.x, offsetPos.y, offsetPos.z);
                        }

                        // The skill point is projected with the gate camera, which must carry a
                        // Camera component.
                        var point = Assets.Scripts.Model.Logic.LWeather.GetGateCamera().GetComponent<Camera>().WorldToViewportPoint(SkillpointPos);

                        // Viewport coordinates run from 0 to 1 on each axis, so subtracting the
                        // centre gives an offset around zero. A bone at viewport (0.75, 0.5) gives
                        // a blur centre of (0.25, 0). The z component is dropped when the result
                        // is stored in the Vector2.
                        blurCenter = point - new Vector3(0.5f, 0.5f, 0);
                    }
                    // The parameter count decides how many blur values come from config; the rest
                    // keep these defaults. The defaults are iterations 1, spread 1.2, distance 0
                    // and active time 0.03.
                    switch (paramCount)
                    {
                        // With no parameters every blur value takes its default.
                        case 0:
                            {
                                iterationCount = 1;
                                blurSpreadSize = 1.2f;
                                blurDistance = 0f;
                                blurActiveTime = 0.03f;

                                m_SatshInst.RadialBlur(iterationCount, blurSpreadSize, blurDistance, blurActiveTime, blurCenter.x, blurCenter.y);
                                break;
                            }
                        // One parameter sets only the iteration count.
                        case 1:
                            {
                                iterationCount = info.GetEventParams<float>(0);
                                blurSpreadSize = 1.2f;
                                blurDistance = 0f;
                                blurActiveTime = 0.03f;

                                m_SatshInst.RadialBlur(iterationCount, blurSpreadSize, blurDistance, blurActiveTime, blurCenter.x, blurCenter.y);
                            }
                            break;
                        // Two parameters set the iteration count and the spread.
                        case 2:
                            {
                                iterationCount = info.GetEventParams<float>(0);
                                blurSpreadSize = info.GetEventParams<float>(1);
                                blurDistance = 0f;
                                blurActiveTime = 0.03f;

                                m_SatshInst.RadialBlur(iterationCount, blurSpreadSize, blurDistance, blurActiveTime, blurCenter.x, blurCenter.y);
                            }
                            break;
                        // Three parameters add the blur distance; the active time keeps its
                        // default of 0.03.
                        case 3:
                            {
                                iterationCount = info.GetEventParams<float>(0);
                                blurSpreadSize = info.GetEventParams<float>(1);
                                blurDistance = info.GetEventParams<float>(2);
                                blurActiveTime = 0.03f;

                                m_SatshInst.RadialBlur(iterationCount, blurSpreadSize, blurDistance, blurActiveTime, blurCenter.x, blurCenter.y);
                            }
                            break;
                        // Four parameters, or five with a bone name, set all four blur values.
                        case 4:
                            {
                                iterationCount = info.GetEventParams<float>(0);
                                blurSpreadSize = info.GetEventParams<float>(1);
                                blurDistance = info.GetEventParams<float>(2);
                                blurActiveTime = info.GetEventParams<float>(3);

                                m_SatshInst.RadialBlur(iterationCount, blurSpreadSize, blurDistance, blurActiveTime, blurCenter.x, blurCenter.y);
                            }
                            break;
                    }

                    break;
                }
            case "ForceMoveX":
                {
                    // ForceMoveX has no count guard; parameters 0 to 3 are required and parameter
                    // 4 is optional.
                    float px = info.GetEventParams<float>(0);
                    float py = info.GetEventParams<float>(1);
                    float gravity = info.GetEventParams<float>(2);
                    // Parameter 3 sets adherence for the x move.
                    bool Adherence = info.GetEventParams<bool>(3);
                    bool forceCheck = false;
                    if (info.EventParams.Count > 4)
                    {
                        forceCheck = info.GetEventParams<bool>(4);
                    }
                    if (info.BaseOnArea)
                    {
                        for (int i = 0; i < ReceiveChar.Count; i++)
                        {
                            var charCtr = ReceiveChar[i].GetComponent<CharCtr>();
                            // Receivers without a CharCtr are skipped.
                            if (charCtr != null)
                                charCtr.SetForceMove(px, py, gravity, Adherence, CharForceMoveType.X, forceCheck, false);
                        }
                    }
                    else
                    {
                        // The self form requires a CharCtr on ActChar, while the area form skips
                        // receivers without one.
                        ActChar.GetComponent<CharCtr>().SetForceMove(px, py, gravity, Adherence, CharForceMoveType.X, forceCheck, false);
                    }
                    break;
                }
            case "ForceMoveY":
                {
                    // ForceMoveY reads the same first three values, but its parameter 3 is
                    // forceCheck, not adherence.
                    float px = info.GetEventParams<float>(0);
                    float py = info.GetEventParams<float>(1);
                    float gravity = info.GetEventParams<float>(2);
                    // Vertical forced moves never use adherence.
                    bool Adherence = false;
                    bool forceCheck = false;
                    if (info.EventParams.Count > 3)
                    {
                        forceCheck = info.GetEventParams<bool>(3);
                    }
                    if (info.BaseOnArea)
                    {
                        for (int i = 0; i < ReceiveChar.Count; i++)
                        {
                            var charCtr = ReceiveChar[i].GetComponent<CharCtr>();
                            if (charCtr != null)
                                charCtr.SetForceMove(px, py, gravity, Adherence, CharForceMoveType.Y, forceCheck, false);
                        }
                    }
                    else
                    {
                        ActChar.GetComponent<CharCtr>().SetForceMove(px, py, gravity, Adherence, CharForceMoveType.Y, forceCheck, false);
                    }
                    break;
                }
            case "SkillCooldown":
                {

                    break;
                }
            case "GenerateReplisome":
                {
                    // GenerateReplisome has no count guard; parameters 0 and 1, the damage and the
                    // lifetime, are required. Parameters 2 to 13 are optional and keep their
                    // defaults when missing or empty.
                    var dSkillHurt = info.GetEventParams<float>(0);
                    var fLifeTime = info.GetEventParams<float>(1);

                    var showName = string.Empty;
                    if (info.EventParams.Count>2 && !string.IsNullOrEmpty(info.GetEventParams<string>(2)))
                    {
                        showName = info.GetEventParams<string>(2);
                    }

                    // 附加的状态
                    var addNewStatusName = string.Empty;
                    if (info.EventParams.Count>3 && !string.IsNullOrEmpty(info.GetEventParams<string>(3)))
                    {
                        addNewStatusName = info.GetEventParams<string>(3);
                    }

                    var disappearStartEffect = string.Empty;
                    if (info.EventParams.Count > 4 && !string.IsNullOrEmpty(info.GetEventParams<string>(4)))
                    {
                        disappearStartEffect = info.GetEventParams<string>(4);
                    }

                    // 是否延续位移
                    bool isXMoveContinue = false;
                    if (info.EventParams.Count > 5 && !string.IsNullOrEmpty(info.GetEventParams<string>(5)))
                    {
                        isXMoveContinue = info.GetEventParams<bool>(5);
                    }

                    // 强制移动类型
                    int forceType = 1;
                    if (info.EventParams.Count > 6 && !string.IsNullOrEmpty(info.GetEventParams<string>(6)))
                    {
                        forceType = info.GetEventParams<int>(6);
                    }

                    var replisomeAni = string.Empty;
                    if (info.EventParams.Count > 7 && !string.IsNullOrEmpty(info.GetEventParams<string>(7)))
                    {
                        replisomeAni = info.GetEventParams<string>(7);
                    }

                    // The effect speed settings default to 100, 0.1 and 10.
                    int effectChangeSpeed = 100;
                    if (info.EventParams.Count > 8 && !string.IsNullOrEmpty(info.GetEventParams<string>(8)))
                    {
                        effectChangeSpeed = info.GetEventParams<int>(8);
                    }

                    float effectSpeed = 0.1f;
                    if (info.EventParams.Count > 9 && !string.IsNullOrEmpty(info.GetEventParams<string>(9)))
                    {
                        effectSpeed = info.GetEventParams<float>(9);
                    }

                    float effectSpeedUp = 10;
                    if (info.EventParams.Count > 10 && !string.IsNullOrEmpty(info.GetEventParams<string>(10)))
                    {
                        effectSpeedUp = info.GetEventParams<float>(10);
                    }

                    var isHeal = false;
                    if (info.EventParams.Count > 11 && !string.IsNullOrEmpty(info.GetEventParams<string>(11)))
                    {
                        isHeal = info.GetEventParams<bool>(11);
                    }

                    var effectName = string.Empty;
                    if (info.EventParams.Count > 12 && !string.IsNullOrEmpty(info.GetEventParams<string>(12)))
                    {
                        effectName = info.GetEventParams<string>(12);
                    }

                    bool isDisableForward = false;
                    if (info.EventParams.Count > 13 && !string.IsNullOrEmpty(info.GetEventParams<string>(13)))
                    {
                        isDisableForward = info.GetEventParams<bool>(13);
                    }

                    // Objects named "_Goust" never spawn replicas. The check comes after all
                    // parameters are read.
                    if (ActChar.name.Contains("_Goust"))
                    {
                        break;
                    }

                    if (info.BaseOnArea) //随机从召回区域中选择一个目标生成幻象
                    {
                        // The integer overload excludes the upper bound, so any receiver can be
                        // picked. ReceiveChar must hold at least one entry here.
                        var index = Random.Range(0, ReceiveChar.Count);
                        // The damage vector carries dSkillHurt in x only.
                        ReplisomeObj.GenerateReplisome(ActChar, ActChar.transform.position, ReceiveChar[index],
                            new Vector3(dSkillHurt, 0, 0), fLifeTime, showName, addNewStatusName, disappearStartEffect, isXMoveContinue, forceType, replisomeAni, effectChangeSpeed, effectSpeed, isHeal, effectSpeedUp, effectName, isDisableForward);
                    }
                    else
                    {
                        // The caster spawns the replica itself only while active and owning a
                        // CharCtr. Otherwise behaviour's object takes the role, unless it is
                        // inactive or named "_Goust".
                        if (ActChar.activeInHierarchy && ActChar.GetComponent<CharCtr>() != null)
                        {
                            // The caster is the source, the position and the target at once.
                            ReplisomeObj.GenerateReplisome(ActChar, ActChar.transform.position, ActChar,
                            new Vector3(dSkillHurt, 0, 0), fLifeTime, showName, addNewStatusName, disappearStartEffect, isXMoveContinue, forceType, replisomeAni, effectChangeSpeed, effectSpeed, isHeal, effectSpeedUp, effectName, isDisableForward);
                        }
                        else if (behaviour != null && behaviour.gameObject.activeInHierarchy && !behaviour.gameObject.name.Contains("_Goust"))
                        {
                            // behaviour's object is both source and target here, but the spawn
                            // position still comes from ActChar.
                            ReplisomeObj.GenerateReplisome(behaviour.gameObject, ActChar.transform.position, behaviour.gameObject,
                            new Vector3(dSkillHurt, 0, 0), fLifeTime, showName, addNewStatusName, disappearStartEffect, isXMoveContinue, forceType, replisomeAni, effectChangeSpeed, effectSpeed, isHeal, effectSpeedUp, effectName, isDisableForward);
                        }
                    }

                    break;
                }
            case "SetForward":
                {
                    // Parameter 0 is read even when followTarget later replaces it.
                    var isForward = info.GetEventParams<bool>(0);

                    var followTarget = false;
                    if (info.EventParams.Count > 1 && !string.IsNullOrEmpty(info.GetEventParams<string>(1)))
                    {
                        followTarget = info.GetEventParams<bool>(1);
                    }
                    // Without a CharCtr on ActChar this event does nothing.
                    var charCtr = ActChar.GetComponent<CharCtr>();
                    if (charCtr != null)
                    {
                        if (followTarget)
                        {
                            // followTarget turns the caster toward the current player.
                            var player = Assets.Scripts.Model.Logic.LPlayerStatus.GetCurrentPlayer();

                            // 设置默认角色朝哪个方向为真 (true)
                            if (Mathf.Abs(ActChar.transform.position.x - player.transform.position.x) > 0.6f)
                            {
                                // The caster faces false when it is to the right of the player and
                                // true otherwise. A caster at x 5 with the player at x 2 faces
                                // false; at x 2.3 the gap is 0.3 and facing is left as it is.
                                if (ActChar.transform.position.x > player.transform.position.x)
                                {
                                    charCtr.SetCharForword(false, true, true, true);
                                }
                                else
                                {
                                    charCtr.SetCharForword(true, true, true, true);
                                }
                            }
                        }
                        else
                        {
                            // Without followTarget, the first parameter sets the facing directly.
                            charCtr.SetCharForword(isForward, true, true, true);
                        }
                        
                    }

                    break;
                }
            case "TaggerCoolingTime":
                {
                    // The skill entry is looked up by SkillID; an id with no entry changes
                    // nothing.
                    var _skill = Assets.Scripts.Model.Logic.LBase.Get< Assets.Scripts.Model.Entity.ESkills>(info.SkillID);
                    if (_skill != null)
                    {
                        // Skills whose clip name contains "JN" take the cooldown path that has no
                        // motion info. All other skills recompute CurrentCoolingTime for every
                        // matching SkillCastList entry.
                        if (_skill.ClipName.Contains("JN"))
                        {
                            ActChar.GetComponent<CharInstanceModel>().AddCoolingTimeOfNoMotionInfo(_skill.ClipName, ActChar);
                        }
                        else
                        {
                            // ActChar must have a CharInstanceModel, a CharSkillCtr and a CharCtr
                            // on this path.
                            foreach (var p in ActChar.GetComponent<CharInstanceModel>().RoleStatus.SkillCastList)
                            {
                                if (p.SkillID == info.SkillID)
                                {
                                    p.CurrentCoolingTime = ActChar.GetComponent<CharSkillCtr>().GetCurrentSkillCastCoolingTime(ActChar.GetComponent<CharCtr>().m_RoleName, p.SkillID, p.EmphasisID);
                                    // The cooldown percent is added on top of the base value. A
                                    // base of 10 s with a percent of 0.2 gives 12 s; a negative
                                    // percent shortens it.
                                    p.CurrentCoolingTime += p.CurrentCoolingTime * Assets.Scripts.Model.Logic.Status.GetSkillCoolingTimePercent(ActChar, p.SkillID);
                                }
                            }
                        }
                    }
                    break;
                }
            case "ClearDisableTime":
                {
                    // The disable time is zeroed directly, so any remaining disable ends at once.
                    ActChar.GetComponent<CharCtr>().GetCharStateParams().m_DisableLastTime = 0f;
                    break;
                }
            case "ForbidChangeForward":
                {
                    var time = info.GetEventParams<float>(0);
                    // The configured time overwrites any running lock on changing facing.
                    ActChar.GetComponent<CharCtr>().GetCharStateParams().m_ForbidChangeForwardTime = time;
                    break;
                }
            case "NetherImp":
                {
                    // NetherImp has no count guard; parameters 0 to 5 are required and parameter
                    // 6, the voice, is optional.
                    var impName = info.GetEventParams<string>(0);
                    var impLevel = info.GetEventParams<int>(1);
                    var n32MaxNumber = info.GetEventParams<int>(2);
                    // A configured maximum of zero means a cap of 100.
                    if (n32MaxNumber == 0)
                    {
                        n32MaxNumber = 100;
                    }
                    // createNum bounds the number of spawn attempts; the cap may end the loop
                    // sooner.
                    var createNum = info.GetEventParams<int>(3);
                    var minDistance = info.GetEventParams<float>(4);
                    var maxDistance = info.GetEventParams<float>(5);
                    var voices = string.Empty;
                    if (info.EventParams.Count > 6)
                    {
                        voices = info.GetEventParams<string>(6);
                    }

                    bool createSuccess = false;

                    // 召唤一堆怪
                    for (var i = 0; i < createNum; i++)
                    {
                        // The cap is checked before every spawn, so summons created earlier in
                        // this loop count against it.
                        if (ActChar.GetComponent<CharCtr>().GetSummonNum(impName) >= n32MaxNumber)
                        {
                            break;
                        }

                        // Each imp is created by name and level on the current gate controller.
                        var imp = Assets.Scripts.Model.Logic.LMapStatus.CreateChar(Assets.Scripts.Model.Logic.LMapStatus.GetCurrentGateController(), impName, null, impLevel);
                        if (imp == null)
                        {
                            Debug.Log("召唤角色失败！角色名：" + impName);
                            // A failed spawn returns from ExecuteEvent at once. The remaining imps
                            // are not created and no voice is played.
                            return;
                        }

                        // The imp shares ActChar's parent, so it sits at the same level of the
                        // hierarchy.
                        imp.transform.parent = ActChar.transform.parent;
                        // The imp object is renamed to the name in its role status.
                        imp.name = imp.GetComponent<CharInstanceModel>().RoleStatus.Name;
                        imp.SetActive(true);

                        var offsetX = Random.Range(minDistance, maxDistance);
                        // The spawn offset is mirrored when the caster faces backward. With minDistance 1
                        // and maxDistance 3, an offset of 2 becomes -2.
                        if (!ActChar.GetComponent<CharCtr>().GetCharStateParams().IsCharForword)
                        {
                            offsetX = -offsetX;
                        }
                        // Only x is offset; y and z are copied from the caster.
                        imp.transform.position = new Vector3(ActChar.transform.position.x + offsetX, ActChar.transform.position.y, ActChar.transform.position.z);
                        imp.tag = "NPC";

                        // An imp that already has an AIContorller keeps it as it is; only a newly
                        // added one is enabled and has Born called.
                        var ai = imp.GetComponent<AIContorller>();
                        if (ai == null)
                        {
                            ai = imp.AddComponent<AIContorller>();
                            ai.enabled = true;
                            ai.Born();
                        }

                        imp.GetComponent<CharCtr>().IsNetherImp = true;
                        // Summons join the caster's side so camp checks treat them as allies.
                        imp.GetComponent<CharInstanceModel>().RoleStatus.SideNum = ActChar.GetComponent<CharInstanceModel>().RoleStatus.SideNum;
                        // The summon is recorded on the caster so GetSummonNum sees it on the next
                        // iteration.
                        ActChar.GetComponent<CharCtr>().Summon(impName);
                        createSuccess = true;
                    }
                    // The voice plays once per event, and only if at least one imp was created.
                    if (createSuccess && !string.IsNullOrEmpty(voices))
                    {
                        Sound.PlaySoundEffect(voices, ActChar, true, "SoundClips/Motion/",0f,0f,0f,1.0f,true,false, 0f, -1);
                    }

                    break;
                }
            case "CharDead":
                {
                    if (ReceiveChar != null)
                    {
                        // Part objects kill their owner; plain characters are killed directly.
                        // Without receivers, ActChar dies.
                        foreach (var p in ReceiveChar)
                        {
                            // A CharPartCtr takes precedence, and entries with neither component
                            // are ignored. Each death passes ActChar as the first argument, a zero
                            // vector, 0 and true.
                            if (p.GetComponent<CharPartCtr>() != null)
                                p.GetComponent<CharPartCtr>().CharObj.GetComponent<CharCtr>().CharDead(ActChar, Vector3.zero, 0, true);
                            else if (p.GetComponent<CharCtr>() != null)
                                p.GetComponent<CharCtr>().CharDead(ActChar, Vector3.zero, 0, true);
                        }
                    }
                    else
                    {
                        ActChar.GetComponent<CharCtr>().CharDead(ActChar, Vector3.zero, 0, true);
                    }

                    break;
                }
            case "InvisiableShader":
                {

                    // ActChar must have a CharCtr, and parameter 0 is required.
                    var time = info.GetEventParams<float>(0);
                    // The invisibility time is stored before the mesh is hidden.
                    ActChar.GetComponent<CharCtr>().GetCharStateParams().m_InvisiableShaderTime = time;
                    ActChar.GetComponent<CharCtr>().InvisiableSkinnedMesh();

                    // BOSS连击计数器消除
                    var comboPoints = GameObject.FindObjectsOfType<ComboPointCtr>();
                    foreach (var comboPoint in comboPoints)
                    {
                        if (comboPoint.Enemy == ActChar)
                        {
                            // Combo counters bound to this caster get a large useTime, ending
                            // them.
                            comboPoint.useTime = 1000;
                        }
                    }
                    break;
                }
            case "BeHead":
                {
                    // The guard checks one parameter, but parameters 0 to 5 are read, so six are
                    // needed.
                    if (info.EventParams.Count < 1)
                    {
                        Debug.Log("Invaild BeHead Params");
                        break;
                    }

                    var dValue1 = info.GetEventParams<float>(0);
                    var iValue1 = info.GetEventParams<int>(1);
                    var dValue2 = info.GetEventParams<float>(2);
                    var iValue2 = info.GetEventParams<int>(3);
                    var dValue3 = info.GetEventParams<float>(4);
                    var voices = info.GetEventParams<string>(5);

                    // Only the area form acts; the self form does nothing.
                    if (info.BaseOnArea)
                    {
                        for (int i = 0; i < ReceiveChar.Count; i++)
                        {
                            // Only the final receiver gets true as the last-target flag, and the
                            // full list is passed to each call.
                            BeHead(ActChar, ReceiveChar[i], dValue1, iValue1, dValue2, iValue2, dValue3, voices, i == ReceiveChar.Count - 1, info.SkillID, ReceiveChar);
                        }
                    }

                    break;
                }
            case "Obstacle":
                {
                    // Obstacle needs five parameters and always uses behaviour's object, so
                    // behaviour must be set.
                    if (info.EventParams.Count < 5)
                    {
                        Debug.Log("Invaild Obstacle Params");
                        break;
                    }

                    // These five positions are fixed; all of them are required.
                    var fValue1 = info.GetEventParams<float>(0); // time
                    var sName1 = info.GetEventParams<string>(1); // sphere
                    var bValue1 = info.GetEventParams<bool>(2);  // isClearMissle
                    var sName2 = info.GetEventParams<string>(3); // name
                    var bValue2 = info.GetEventParams<bool>(4);

                    if (ActChar == null)
                    {
                        // behaviour must be set here, because it supplies the second object in
                        // both forms.
                        Obstacle(behaviour.gameObject, behaviour.gameObject, fValue1, sName1, bValue1, sName2, bValue2);
                    }
                    else
                    {
                        // ActChar is the first object and behaviour's object the second.
                        Obstacle(ActChar, behaviour.gameObject, fValue1, sName1, bValue1, sName2, bValue2);
                    }

                    break;
                }
            case "CreatGravity":
                {
                    // CreatGravity needs five parameters; the bind point, body, cross line and
                    // scale line names are optional and stay null when missing.
                    if (info.EventParams.Count < 5)
                    {
                        Debug.Log("Invaild CreatGravity Params");
                        break;
                    }

                    // Method parameter
                    var invincibletime = info.GetEventParams<int>(0);
                    var lifetime = info.GetEventParams<int>(1);
                    var name = info.GetEventParams<string>(2);
                    var mass = info.GetEventParams<float>(3);
                    var effectName = info.GetEventParams<string>(4);

                    // Event parameter
                    string bindPointName = null;
                    if (info.EventParams.Count > 5)
                    {
                        bindPointName = info.GetEventParams<string>(5);
                    }
                    string bodyName = null;
                    if (info.EventParams.Count > 6)
                    {
                        bodyName = info.GetEventParams<string>(6);
                    }
                    string crossLineName = null;
                    if (info.EventParams.Count > 7)
                    {
                        crossLineName = info.GetEventParams<string>(7);
                    }
                    string scaleLineName = null;
                    if (info.EventParams.Count > 8)
                    {
                        scaleLineName = info.GetEventParams<string>(8);
                    }

                    // camp starts as Player but is overwritten from a model in both branches that
                    // call CreatGravity. With no skill caster and no CharInstanceModel on ActChar,
                    // nothing is created.
                    Assets.Scripts.Model.CampType camp = Assets.Scripts.Model.CampType.Player;
                    GameObject bindPoint = null;
                    // With a skill caster, bind points and camp come from it. Without one, ActChar
                    // acts as the caster and the first argument is null.
                    if (skillCaster != null)
                    {
                        if (!string.IsNullOrEmpty(bindPointName))
                        {
                            // The named bind point must exist under the skill caster; the ActChar
                            // form below tolerates a missing one.
                            bindPoint = skillCaster.transform.FindChild(bindPointName).gameObject;
                        }
                        // The skill caster must have a CharInstanceModel.
                        camp = skillCaster.GetComponent<CharInstanceModel>().RoleStatus.SideNum;

                        CreatGravity(ActChar, skillCaster, invincibletime, lifetime, camp, name, effectName, mass, bindPoint, bodyName, crossLineName, scaleLineName);
                    }
                    else if (ActChar != null && ActChar.GetComponent<CharInstanceModel>() != null)
                    {
                        if (!string.IsNullOrEmpty(bindPointName))
                        {
                            var transform = Assets.Scripts.Utility.FindChild(ActChar.transform, bindPointName);
                            if (transform != null)
                            {
                                bindPoint = transform.gameObject;
                            }
                        }
                        camp = ActChar.GetComponent<CharInstanceModel>().RoleStatus.SideNum;

                        CreatGravity(null, ActChar, invincibletime, lifetime, camp, name, effectName, mass, bindPoint, bodyName, crossLineName, scaleLineName);
                    }

                    break;
                }
            case "ChangeMaterials":
                {
                    // ChangeMaterials needs the property name and a time; the material name,
                    // recovery flag and clearNegative flag are optional.
                    if (info.EventParams.Count < 2)
                    {
                        Debug.Log("Invaild ChangeMaterials Params");
                        break;
                    }

                    var propsName = info.GetEventParams<string>(0);
                    var time = info.GetEventParams<float>(1);

                    string materialName = null;
                    if (info.EventParams.Count > 2)
                    {
                        materialName = info.GetEventParams<string>(2);
                    }
                    bool recovery = false;
                    if (info.EventParams.Count > 3)
                    {
                        recovery = info.GetEventParams<bool>(3);
                    }
                    bool clearNegative = false;
                    if (info.EventParams.Count > 4)
                    {
                        clearNegative = info.GetEventParams<bool>(4);
                    }

                    // The self form changes ActChar with itself as source; the area form applies
                    // the change from ActChar to each receiver.
                    if (!info.BaseOnArea)
                    {
                        ChangeMaterials(ActChar, ActChar, time, materialName, propsName, recovery, clearNegative);
                    }
                    else
                    {
                        for (int i = 0; i < ReceiveChar.Count; i++)
                        {
                            ChangeMaterials(ActChar, ReceiveChar[i], time, materialName, propsName, recovery, clearNegative);
                        }
                    }
                    break;
                }
            case "ClearStatus":
                {
                    if (info.EventParams.Count < 1)
                    {
                        Debug.Log("Invaild ClearStatus Params");
                        break;
                    }

                    var name = info.GetEventParams<string>(0);
                    // id stays 0 when parameter 1 is missing, which clears nothing in the id path
                    // below.
                    int id = 0;
                    if (info.EventParams.Count > 1)
                    {
                        id = info.GetEventParams<int>(1);
                    }
                    // An empty name or "None" clears by status id. An id of 0 or less then clears
                    // nothing.
                    if (string.IsNullOrEmpty(name) || name == Assets.Scripts.Model.Entity.StatusFuncType.None.ToString())
                    {
                        if (id > 0)
                        {
                            if (info.BaseOnArea)
                            {
                                for (int i = 0; i < ReceiveChar.Count; i++)
                                {
                                    Assets.Scripts.Model.Logic.Status.ClearCurrentStatus(id, ReceiveChar[i]);
                                }
                            }
                            else
                            {
                                Assets.Scripts.Model.Logic.Status.ClearCurrentStatus(id, ActChar);
                            }
                        }
                    }
                    else
                    {
                        // The name must match a StatusFuncType member or Enum.Parse throws.
                        var nameType = (Assets.Scripts.Model.Entity.StatusFuncType)System.Enum.Parse(typeof(Assets.Scripts.Model.Entity.StatusFuncType), name);
                        if (info.BaseOnArea)
                        {
                            for (int i = 0; i < ReceiveChar.Count; i++)
                            {
                                Assets.Scripts.Model.Logic.Status.ClearCurrentStatusFuncEventList(nameType, ReceiveChar[i]);
                            }
                        }
                        else
                        {
                            Assets.Scripts.Model.Logic.Status.ClearCurrentStatusFuncEventList(nameType, ActChar);
                        }
                    }

                    break;
                }
            case "IgnoreCharCollision":
                {
                    // IgnoreCharCollision has no count guard, so parameter 0, the time, is
                    // required. Objects without a CharCtr are skipped in both forms.
                    var time = info.GetEventParams<float>(0);
                    if (info.BaseOnArea)
                    {
                        for (int i = 0; i < ReceiveChar.Count; i++)
                        {
                            if (ReceiveChar[i].GetComponent<CharCtr>() != null)
                            {
                                ReceiveChar[i].GetComponent<CharCtr>().IgnoreCharCollider(time);
                            }
                        }
                    }
                    else
                    {

                        if (ActChar.GetComponent<CharCtr>() != null)
                        {
                            ActChar.GetComponent<CharCtr>().IgnoreCharCollider(time);
                        }
                    }


                    break;
                }
            case "RandomStatus":
                {
                    if (info.EventParams.Count < 1)
                    {
                        Debug.Log("Invaild RandomStatus Params");
                        break;
                    }

                    // Parameter 0 lists status ids separated by '|'; an empty string adds nothing.
                    var s = info.GetEventParams<string>(0);
                    if (!string.IsNullOrEmpty(s))
                    {
                        var arr = s.Split('|');
                        if (info.BaseOnArea)
                        {
                            for (int i = 0; i < ReceiveChar.Count; i++)
                            {
                                // Each receiver draws its own status independently from the
                                // '|'-separated id list.
                                var index = Random.Range(0, arr.Length);
                                // Each picked entry must be an integer or int.Parse throws. With
                                // "101|102|103" each id has an equal chance for every receiver.
                                var id = int.Parse(arr[index]);

                                Assets.Scripts.Model.Logic.Status.AddStatusToChar(ActChar, ReceiveChar[i], id, info.SkillID);
                            }
                        }
                        else
                        {
                            // The self form draws one id and adds it to ActChar.
                            var index = Random.Range(0, arr.Length);
                            var id = int.Parse(arr[index]);


                            Assets.Scripts.Model.Logic.Status.AddStatusToChar(ActChar, ActChar, id, info.SkillID);
                        }
                    }

                    break;
                }
            case "ClearAllSkillCoolingTime":
                {
                    // Every skill in ActChar's cast list has its current cooldown set to 0;
                    // ActChar must have a CharInstanceModel.
                    var skillCastList = ActChar.GetComponent<CharInstanceModel>().RoleStatus.SkillCastList;
                    foreach (var p in skillCastList)
                    {
                        p.CurrentCoolingTime = 0;
                    }


                    break;
                }
            case "DamageHigherHpObjects":
                {
                    if (info.EventParams.Count < 2)
                    {
                        Debug.Log("Invaild DamageHigherHpObjects Params");
                        break;
                    }
                    // per is a fraction of LifeLimit and damageNum the integer damage.
                    var per = info.GetEventParams<float>(0);
                    var damageNum = info.GetEventParams<int>(1);
                    if (info.BaseOnArea)
                    {
                        for (int i = 0; i < ReceiveChar.Count; i++)
                        {
                            var c = ReceiveChar[i].GetComponent<CharInstanceModel>();
                            // A receiver is hit only above the HP threshold. With a LifeLimit of
                            // 1000 and per 0.5, targets above 500 HP take damage.
                            if (c != null && c.RoleStatus.CurHP > c.RoleStatus.FightAttribute.LifeLimit * per)
                            {
                                // The float value passed is 0, so only damageNum applies, with the
                                // usual last-target flag.
                                HPChange(ActChar, ReceiveChar[i], i == ReceiveChar.Count - 1, damageNum, 0, info.SkillID);
                            }
                        }
                    }

                    break;
                }
            case "GraspTheCastBegin":
                {
                    // Parameters are parsed inside GraspTheCastBegin.
                    GraspTheCastBegin(info, ActChar, ReceiveChar);
                    break;
                }
            case "GraspTheCastEnd":
                {
                    // GraspTheCastEnd has no count guard; parameters 0 to 3 are required.
                    var start = info.GetEventParams<int>(0);
                    var startTime = info.GetEventParams<float>(1);
                    var Speed = info.GetEventParams<float>(2);
                    var Trigger = info.GetEventParams<string>(3);
                    var otTime = 0f;
                    // Optional parameters 4 to 6 keep their defaults when missing or empty.
                    if (info.EventParams.Count > 4 && !string.IsNullOrEmpty(info.GetEventParams<string>(4)))
                    {
                        otTime = info.GetEventParams<float>(4);
                    }
                    var sName = "None";
                    if (info.EventParams.Count > 5 && !string.IsNullOrEmpty(info.GetEventParams<string>(5)))
                    {
                        sName = info.GetEventParams<string>(5);
                    }
                    bool force = false;
                    if (info.EventParams.Count > 6 && !string.IsNullOrEmpty(info.GetEventParams<string>(6)))
                    {
                        force = info.GetEventParams<bool>(6);
                    }
                    // All values go to ActChar's CharCtr, with ActChar also passed as the first
                    // argument.
                    ActChar.GetComponent<CharCtr>().GraspTheCastEnd(ActChar, Trigger, start, startTime, Speed, otTime, sName, force);
                    break;
                }
            case "BoundingBoxChange":
                {
                    // Parameters 0 and 1 are required and ActChar must have a CharCtr.
                    var x = info.GetEventParams<float>(0);
                    var y = info.GetEventParams<float>(1);

                    // The two values replace ActChar's bounding box size.
                    ActChar.GetComponent<CharCtr>().SetBoundingBox(x, y);

                    break;
                }
            case "ChangePosition":
                {
                    // Parameter 0 names a reference object and parameter 1 holds an offset parsed
                    // as a vector3, with Vector3.zero given as the fallback.
                    var targetName = info.GetEventParams<string>(0);
                    var pos = (Vector3)Assets.Scripts.Model.Entity.OneParamet.GetParametValue(info.GetEventParams<string>(1), "vector3", Vector3.zero);

                    if (!string.IsNullOrEmpty(targetName))
                    {
                        // GameObject.Find sees only active objects; a missing reference logs and
                        // changes nothing.
                        var go = GameObject.Find(targetName);
                        if (go == null)
                        {
                            Debug.Log("没找到ChangePosition的相对目标对象" + targetName);
                            break;
                        }

                        if (go.GetComponent<CharCtr>() != null)
                        {
                            var newPos = 0f;
                            // The offset is mirrored by the reference character's facing. ActChar
                            // is then turned to face opposite to it.
                            if (!go.GetComponent<CharCtr>().GetCharStateParams().IsCharForword)
                            {
                                // A reference at x 10 with an offset x of 2 puts ActChar at x 8
                                // when the reference faces backward and at x 12 when it faces
                                // forward. ActChar keeps its own y and z.
                                newPos = go.transform.position.x - pos.x;
                            }
                            else
                            {
                                newPos = go.transform.position.x + pos.x;
                            }
                            ActChar.transform.position = new Vector3(newPos, ActChar.transform.position.y, ActChar.transform.position.z);
                            // ActChar must have a CharCtr here.
                            ActChar.GetComponent<CharCtr>().SetCharForword(!go.GetComponent<CharCtr>().GetCharStateParams().IsCharForword, true, false, true);
                        }
                        else
                        {
                            // Non-character references use the offset as a plain world
                            // translation.
                            ActChar.transform.position = go.transform.position + pos;
                        }

                    }
                    else
                    {
                        // Without a reference name the parsed vector is an absolute world
                        // position.
                        ActChar.transform.position = pos;
                    }

                    break;
                }

            case "BlackScreen":
                {
                    if (info.EventParams.Count < 1)
                    {
                        Debug.Log("Invaild BlackScreen Params");
                        break;
                    }

                    // Parameter 0 is the black screen duration, which is also stored as
                    // m_BlackTime.
                    var timeInterval = info.GetEventParams<float>(0);

                    if (ActChar != null && ActChar.layer == (int)Assets.Scripts.Model.Entity.ModelLayer.Character)
                    {
                        // m_CanBlack makes the black screen fire once until something sets it
                        // again. The current clip and its normalized time are saved so the
                        // animation can resume afterwards.
                        if (ActChar.GetComponent<CharCtr>().GetCharStateParams().m_CanBlack)
                        {

                            ActChar.GetComponent<CharCtr>().GetCharStateParams().m_CanBlack = false;
                            BlackScreen(timeInterval, null);
                            // The clip and its time are saved after BlackScreen has been started.
                            ActChar.GetComponent<CharCtr>().GetCharStateParams().m_BlackStopAction = ActChar.GetComponent<CharCtr>().GetCurrentPlayingAnimationClip();
                            ActChar.GetComponent<CharCtr>().GetCharStateParams().m_BlackStopTime = ActChar.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime;
                            ActChar.GetComponent<CharCtr>().GetCharStateParams().m_BlackTime = timeInterval;

                        }
                    }

                    break;
                }
            case "FindNearestTargetToMove":
                {
                    if (info.EventParams.Count < 3)
                    {

                        Debug.Log("Invaild FindNearestTargetToMove Params");
                        break;
                    }


                    // Parameters 0 to 2 are the force, the time and the move type, in that order.
                    var forcex = info.GetEventParams<float>(0);
                    var ft = info.GetEventParams<float>(1);
                    var iMovetype = info.GetEventParams<bool>(2);
                    var sDirection = "None";
                    if (info.EventParams.Count > 3 && !string.IsNullOrEmpty(info.GetEventParams<string>(3)))
                    {
                        sDirection = info.GetEventParams<string>(3);
                    }

                    bool attackRange = false;
                    if (info.EventParams.Count > 4 && !string.IsNullOrEmpty(info.GetEventParams<string>(4)))
                    {
                        attackRange = info.GetEventParams<bool>(4);
                    }
                    bool changeYPosisiton = false;
                    if (info.EventParams.Count > 5 && !string.IsNullOrEmpty(info.GetEventParams<string>(5)))
                    {
                        changeYPosisiton = info.GetEventParams<bool>(5);
                    }

                    if (info.BaseOnArea)
                    {
                        if (ReceiveChar.Count == 0)
                        {
                            break;
                        }


                        // sDirection defaults to "None"; any value must name a DirectionType
                        // member or Enum.Parse throws.
                        var direction = (Assets.Scripts.Model.Entity.DirectionType)System.Enum.Parse(typeof(Assets.Scripts.Model.Entity.DirectionType), sDirection);
                        var nearestChar = (GameObject)null;
                        var distance = Vector3.Distance(ActChar.transform.position, ReceiveChar[0].transform.position);
                        var charCtr = ActChar.GetComponent<CharCtr>();
                        var isAheadly = charCtr.GetCharStateParams().IsCharForword;

                        // GetNearestCharObj chooses the target from ReceiveChar; a null result
                        // does nothing.
                        nearestChar = GetNearestCharObj(ActChar, ReceiveChar);


                        if (nearestChar != null)
                        {

                            // A nearest object without a model must carry a CharPartCtr whose
                            // CharObj has a model.
                            var charModel = nearestChar.GetComponent<CharInstanceModel>();
                            // When the nearest object is a body part, its stats are read from the
                            // owning character.
                            if (charModel == null)
                            {
                                charModel = nearestChar.GetComponent<CharPartCtr>().CharObj.GetComponent<CharInstanceModel>();
                            }

                            // A target whose HP is zero or less produces no movement.
                            if (charModel.RoleStatus.CurHP > 0)
                            {
                                var nearCharPos = nearestChar.transform.position;
                                var pos = new Vector3(nearCharPos.x - ActChar.transform.position.x, nearCharPos.y - ActChar.transform.position.y
                                , nearCharPos.z - ActChar.transform.position.z);
                                // Facing is turned toward the target first, because the forced
                                // move below takes an unsigned distance along the facing
                                // direction.
                                if (isAheadly && pos.x < 0)
                                {
                                    charCtr.SetCharForword(false, true, true, true);
                                }
                                else if (!isAheadly && pos.x > 0)
                                {
                                    charCtr.SetCharForword(true, true, true, true);
                                }

                                // Facing is locked for the same time as the move so the character
                                // does not turn away mid-dash.
                                charCtr.GetCharStateParams().m_ForbidChangeForwardTime = ft;

                                // The move stops 1.5 units short of the target. A target 5 units
                                // ahead gives a move of 3.5, and one 5 units behind gives -3.5.
                                if (pos.x > 0)
                                {
                                    pos.x -= 1.5f;
                                }
                                else
                                {
                                    pos.x += 1.5f;
                                }

                                // The unsigned x distance goes first and forcex second, the
                                // reverse of the order in which they were read.
                                charCtr.SetForceMove(Mathf.Abs(pos.x), forcex, ft, iMovetype, CharForceMoveType.X, attackRange, false);

                                if (changeYPosisiton)
                                {
                                    // The y move uses the raw signed height difference, without
                                    // the 1.5 unit offset.
                                    charCtr.SetForceMove(pos.y, 0, ft, iMovetype, CharForceMoveType.Y, attackRange, false);
                                }
                            }
                        }
                    }

                    break;
                }

            case "ObstacleOnBossPart":
                // This case has no braces, so fValue2 and fValue3 are scoped to the whole switch
                // block; other cases must not declare those names.
                if (info.EventParams.Count < 2)
                {
                    Debug.Log("Invaild ObstacleOnBossPart Params");
                    break;
                }

                // Parameter 0 is a float and parameter 1 a name, both passed to ObstacleOnBossPart
                // with ActChar.
                var fValue2 = info.GetEventParams<float>(0);
                var fValue3 = info.GetEventParams<string>(1);

                ObstacleOnBossPart(ActChar, fValue2, fValue3);

                break;
            case "ClearOtherSkillCoolingTime":
                {
                    // Parameter 0 is text holding the ids to keep; ActChar must have a
                    // CharInstanceModel.
                    var SKILL_ID = info.GetEventParams<string>(0);
                    var skillCastList = ActChar.GetComponent<CharInstanceModel>().RoleStatus.SkillCastList;
                    foreach (var p in skillCastList)
                    {
                        // An empty SKILL_ID clears the cooldown of every skill in the list.
                        if (!string.IsNullOrEmpty(SKILL_ID))
                        {
                            // Excluded ids are matched by substring of SKILL_ID. A list "112"
                            // therefore also keeps skills 1, 11 and 12 from being cleared.
                            if (SKILL_ID.Contains(p.SkillID.ToString()))
                            {
                                continue;
                            }
                        }
                        p.CurrentCoolingTime = 0;
                    }
                    break;
                }
            case "BeHeadOnTolerance":
                {
                    if (info.EventParams.Count < 2)
                    {
                        Debug.Log("Invaild BeHeadOnTolerance Params");
                        break;
                    }

                    // value1 is read as an int and value2 as a float; only the area form acts.
                    var value1 = info.GetEventParams<int>(0);
                    var value2 = info.GetEventParams<float>(1);

                    if (info.BaseOnArea)
                    {
                        for (int i = 0; i < ReceiveChar.Count; i++)
                        {
                            BeHeadOnTolerance(ActChar, ReceiveChar[i], value1, value2);
                        }
                    }

                    break;
                }
            case "BeHeadOnToleranceAndLife":
                {
                    if (info.EventParams.Count < 2)
                    {
                        Debug.Log("Invaild BeHeadOnTolerance Params");
                        break;
                    }

                    var value1 = info.GetEventParams<int>(0);
                    var value2 = info.GetEventParams<float>(1);

                    if (info.BaseOnArea)
                    {
                        for (int i = 0; i < ReceiveChar.Count; i++)
                        {
                            // The arguments go in the order value2, value1, the reverse of
                            // BeHeadOnTolerance.
                            BeHeadOnToleranceAndLife(ActChar, ReceiveChar[i], value2, value1);
                        }
                    }

                    break;
                }
            case "ExchangeHPAndMP":
                {
                    // Nothing happens when ActChar has no model.
                    var actCharModel = ActChar.GetComponent<CharInstanceModel>();
                    if (actCharModel != null)
                    {
                        var fMp = actCharModel.RoleStatus.CurMP;
                        // The float cast is needed; integer division would give 0 for any HP below
                        // LifeLimit.
                        var fHpPercent = (float)actCharModel.RoleStatus.CurHP / actCharModel.RoleStatus.FightAttribute.LifeLimit;
                        var fMpPercent = (float)actCharModel.RoleStatus.CurMP / actCharModel.RoleStatus.FightAttribute.EnergyLimit;

                        // Clamping keeps the swapped HP at no less than 10% of LifeLimit, so an
                        // empty energy bar cannot drop the character to zero HP through this swap.
                        if (fMpPercent < 0.1f)
                        {
                            fMpPercent = 0.1f;
                        }

                        // The HP and energy ratios are swapped. HP 50/100 with MP 20/200 gives
                        // fHpPercent 0.5 and fMpPercent 0.1, so CurHP becomes 10 and CurMP becomes
                        // 100. The int cast truncates HP toward zero.
                        actCharModel.RoleStatus.CurHP = (int)(actCharModel.RoleStatus.FightAttribute.LifeLimit * fMpPercent);
                        actCharModel.RoleStatus.CurMP = actCharModel.RoleStatus.FightAttribute.EnergyLimit * fHpPercent;

                        // The energy lost by the swap. From 20 before to 100 after this gives -80,
                        // so a gain comes out negative.
                        var iValue = (int)(fMp - actCharModel.RoleStatus.CurMP);

                        // iValue is passed both as the consumed amount and as the last argument.
                        Assets.Scripts.Model.Logic.Status.TriggerMoreEnergyConsume(actCharModel.gameObject, iValue, false, iValue);
                    }


                    break;
                }
            case "ClearDebufferStatus":
                {

                    // true clears every debuff. Otherwise parameter 1 lists StatusFuncType names
                    // separated by '|', and each one must parse.
                    var clearAll = info.GetEventParams<bool>(0);
                    if (clearAll)
                    {
                        // clearAll true ignores parameter 1.
                        Assets.Scripts.Model.Logic.Status.ClearAllDebuffer(ActChar);
                    }
                    else
                    {
                        var s = info.GetEventParams<string>(1);
                        if (!string.IsNullOrEmpty(s))
                        {
                            var typeNames = s.Split('|');

                            for (int i = 0; i < typeNames.Length; i++)
                            {
                                var e = (Assets.Scripts.Model.Entity.StatusFuncType)System.Enum.Parse(typeof(Assets.Scripts.Model.Entity.StatusFuncType), typeNames[i]);

                                // Every status of each named type is cleared from ActChar by its
                                // model id.
                                var statuses = Assets.Scripts.Model.Logic.Status.GetCharStatusInfo(e, ActChar);
                                foreach (var status in statuses)
                                {
                                    Assets.Scripts.Model.Logic.Status.ClearCurrentStatus(status.MoldeID, ActChar);
                                }
                            }
                        }
                    }


                    break;
                }
            case "PauseMissleMove":
                {
                    // Parameter 0 is the pause time. ActChar must be a missile with GameObjectBase
                    // and missile info, or nothing happens.
                    var Time = info.GetEventParams<float>(0);
                    var obj = ActChar.GetComponent<GameObjectBase>();
                    if (obj != null)
                    {
                        var missleInfo = obj.GetMissleInfo();
                        if (missleInfo != null)
                        {
                            // Only boomerang or follow missiles pause.
                            if (missleInfo.IsBoomerang || obj.GetMissleInfo().MoveWay == Assets.Scripts.Model.MoveWay.Follow)
                            {
                                obj.PauseMoveTime = Time;
                            }
                        }
                    }

                    break;
                }
            case "Occoecatio":
                {
                    // Both values go to OpenOccoecatio; only the area form acts.
                    var LowerSpeedRatio = info.GetEventParams<float>(0); //降低速率比例
                    var LowerSpeedTime = info.GetEventParams<float>(1); //降低时间
                    if (info.BaseOnArea)
                    {
                        // The overlay starts only when the current player is among the receivers.
                        if (ReceiveChar.Any(r => r.name == Assets.Scripts.Model.Logic.LPlayerStatus.CurrentPlayer))
                        {
                            OccoecatioCtr.OpenOccoecatio(LowerSpeedRatio, LowerSpeedTime);
                        }
                    }
                    break;
                }
            case "Flicker":

                {
                    // Both values go to OpenFlicker; only the area form acts.
                    var DelayTime = info.GetEventParams<float>(0);  //延时时间
                    var AppearTime = info.GetEventParams<float>(1);  //显形时间
                    if (info.BaseOnArea)
                    {
                        // The flicker starts only when the current player is among the receivers.
                        if (ReceiveChar.Any(r => r.name == Assets.Scripts.Model.Logic.LPlayerStatus.CurrentPlayer))
                        {
                            FlickerCtr.OpenFlicker(DelayTime, AppearTime);
                        }
                    }
                    break;
                }
            case "AddStatusBaseOnHP":
                {
                    // Parameter 0 holds bands separated by '|', each written "low-high#statusId";
                    // an empty string adds nothing.
                    var value = info.GetEventParams<string>(0);
                    if (!string.IsNullOrEmpty(value))
                    {
                        var r = value.Split('|');
                        if (info.BaseOnArea)
                        {
                            for (int i = 0; i < ReceiveChar.Count; i++)
                            {
                                var c = ReceiveChar[i].GetComponent<CharInstanceModel>();
                                if (c != null)
                                {
                                    // CurHP 300 with a LifeLimit of 1000 gives a ratio of 0.3.
                                    var hp = (float)c.RoleStatus.CurHP / c.RoleStatus.FightAttribute.LifeLimit;
                                    for (int j = 0; j < r.Length; j++)
                                    {
                                        var arg = r[j];

                                        // Each entry must look like "low-high#statusId". Anything
                                        // else is logged and skipped.
                                        if (arg.Contains("#") && arg.Contains("-"))
                                        {
                                            var entryParts = arg.Split('#');
                                            var args = entryParts[0].Split('-');
                                            var statusId = entryParts[1];

                                            // Bands are inclusive at both ends and the first
                                            // matching band wins. With "0-0.3#501|0.3-1#502" at
                                            // exactly 0.3 HP, only status 501 is added.
                                            if (float.Parse(args[0], CultureInfo.InvariantCulture) <= hp && float.Parse(args[1], CultureInfo.InvariantCulture) >= hp)
                                            {
                                                // The HP ratio is read from each receiver, but the
                                                // status is always added to ActChar. A receiver in a
                                                // matching band therefore adds one status to the
                                                // caster.
                                                Assets.Scripts.Model.Logic.Status.AddStatusToChar(ActChar, ActChar, int.Parse(statusId), info.SkillID);
                                                break;
                                            }
                                        }
                                        else
                                        {

                                            Debug.Log("AddStatusBaseOnHP 格式书写错误！");
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // The self form tests ActChar's own HP ratio against the same bands.
                            var c = ActChar.GetComponent<CharInstanceModel>();
                            if (c != null)
                            {
                                var hp = (float)c.RoleStatus.CurHP / c.RoleStatus.FightAttribute.LifeLimit;
                                for (int j = 0; j < r.Length; j++)
                                {
                                    var arg = r[j];
                                    if (arg.Contains("#") && arg.Contains("-"))
                                    {
                                        var entryParts = arg.Split('#');
                                        var args = entryParts[0].Split('-');
                                        var statusId = entryParts[1];

                                        if (float.Parse(args[0], CultureInfo.InvariantCulture) <= hp && float.Parse(args[1], CultureInfo.InvariantCulture) >= hp)
                                        {
                                            Assets.Scripts.Model.Logic.Status.AddStatusToChar(ActChar, ActChar, int.Parse(statusId), info.SkillID);
                                            break;
                                        }
                                    }
                                    else
                                    {

                                        Debug.Log("AddStatusBaseOnHP 格式书写错误！");
                                    }

                                }
                            }
                        }

                    }
                    break;
                }
            //进入传送门后移动
            case "WarpGatePlayerGo":
                {

                    // Moves the player after entering the warp gate; no parameters are read.
                    Assets.Scripts.Model.Logic.LMapStatus.WarpGatePlayerGo();

                    break;
                }
            //角色透明
            case "PlayerVisable":
                {
                    // Parameter 0 sets the current player's visibility, whatever object ActChar
                    // is.
                    var isVisable = info.GetEventParams<bool>(0);
                    Assets.Scripts.Model.Logic.LPlayerStatus.GetCurrentPlayer().GetComponent<CharCtr>().Visable(isVisable);
                    break;
                }
            case "ExcuteOtherSkill":
                {
                    // ExcuteOtherSkill has no count guard; parameters 0 to 2 are required.
                    var skillId = info.GetEventParams<int>(0);
                    var targetName = info.GetEventParams<string>(1);
                    var delayTime = info.GetEventParams<float>(2);

                    // A skill id of 0 or less does nothing.
                    if (skillId > 0)
                    {
                        GameObject target = null;
                        if (!info.BaseOnArea)
                        {
                            if (string.IsNullOrEmpty(targetName))
                            {
                                target = ActChar;
                            }
                            else
                            {
                                // In the self form a named target is found with GameObject.Find,
                                // so only active objects match; no match ends the call.
                                target = GameObject.Find(targetName);
                                if (target == null)
                                {
                                    return;
                                }
                            }
                        }
                        else
                        {
                            if (string.IsNullOrEmpty(targetName))
                            {
                                target = ActChar;
                            }
                            else
                            {
                                // The first receiver whose name contains targetName wins. If none
                                // matches, target stays null and the check below ends the call.
                                for (int i = 0; i < ReceiveChar.Count; i++)
                                {
                                    // Summoned "_Caster" objects and replicas are never chosen as
                                    // the target.
                                    if (ReceiveChar[i].name.Contains("_Caster") || ReceiveChar[i].GetComponent<ReplisomeObj>() != null)
                                    {
                                        continue;
                                    }
                                    if (ReceiveChar[i].name.Contains(targetName))
                                    {
                                        target = ReceiveChar[i];
                                        break;
                                    }
                                }
                            }
                        }

                        // Unity's bool conversion treats a destroyed object as missing too.
                        if (!target)
                        {
                            return;
                        }

                        if (delayTime > 0)
                        {
                            // A positive delay runs the skill through a coroutine on behaviour,
                            // which must be set in that case.
                            behaviour.StartCoroutine(ExcuteOtherSkill(target, skillId, delayTime));
                        }
                        else
                        {
                            // A delay of 0 or less runs the skill at once on the target.
                            ExcuteOneOtherSkill(target, skillId);
                        }
                    }

                    break;
                }
            case "CheckMoveAddBuffer":
                {
                    // Runs the move status check on ActChar; no parameters are read.
                    Assets.Scripts.Model.Logic.Status.CheckMoveAddStatus(ActChar);
                    break;
                }
            //改变角色pv上的水晶重量和影响的玩家数量
            case "ChangeCharMass":
                {
                    var TargetMass = info.GetEventParams<float>(0);  //目标重量    
                    var AffectCount = info.GetEventParams<int>(1);  //影响的玩家数量 
                    // Parameters 0 and 1 are required, and ActChar must have a CharCtr.
                    ActChar.GetComponent<CharCtr>().ChangeMass(TargetMass, AffectCount);
                    break;
                }
            //关闭机器人光球
            case "TurnOffRobotBall":
                {
                    var PsName = info.GetEventParams<string>(0);
                    // The current player must have a PlayerController.
                    var CurrentPlayer = Assets.Scripts.Model.Logic.LPlayerStatus.GetCurrentPlayer();
                    var RobotBall = CurrentPlayer.GetComponent<PlayerController>().GetRobotBall();
                    if (RobotBall != null)
                    {
                        // The ball's position is copied before it is deactivated, so the effect
                        // plays where the ball was.
                        var pos = Vector3.zero + RobotBall.transform.position;
                        // The ball is switched off through the player controller. The named
                        // effect, if any, plays at the copied position with ActChar as owner.
                        CurrentPlayer.GetComponent<PlayerController>().ActiveRobotBall(false, null);
                        if (!string.IsNullOrEmpty(PsName))
                        {
                            Effect.PlayEffectByWorldPos(PsName, pos, ActChar, true, true, info.SkillID);
                        }
                    }
                    break;
                }
            //打开机器人光球
            case "TurnOnRobotBall":
                {
                    var PsName = info.GetEventParams<string>(0);
                    var CurrentPlayer = Assets.Scripts.Model.Logic.LPlayerStatus.GetCurrentPlayer();
                    // The ball is activated before it is fetched and placed.
                    CurrentPlayer.GetComponent<PlayerController>().ActiveRobotBall(true, null);
                    var RobotBall = CurrentPlayer.GetComponent<PlayerController>().GetRobotBall();
                    if (RobotBall != null)
                    {
                        // After activation the ball is placed 0.5 units left of the player and 2
                        // units up.
                        RobotBall.transform.position = new Vector3(CurrentPlayer.transform.position.x - 0.5f, CurrentPlayer.transform.position.y + 2f, CurrentPlayer.transform.position.z);
                        if (!string.IsNullOrEmpty(PsName))
                        {
                            Effect.PlayEffectByWorldPos(PsName, RobotBall.transform.position, ActChar, true, true, info.SkillID);
                        }
                    }
                    break;
                }
            case "ObstacleBaseOnSide":
                {
                    // ObstacleBaseOnSide needs the time, name, missile-clear flag and follow flag;
                    // parameters 4 to 10 are optional.
                    if (info.EventParams.Count < 4)
                    {
                        Debug.Log("Invaild ObstacleBaseOnSide Params");
                        break;
                    }

                    var fValue1 = info.GetEventParams<float>(0); // time
                    var sName1 = info.GetEventParams<string>(1); // name
                    var bValue1 = info.GetEventParams<bool>(2);  // isClearMissle
                    var bValue3 = info.GetEventParams<bool>(3);  // isFollow

                    var bValue2 = false;  // isMirror
                    if (info.EventParams.Count > 4 && !string.IsNullOrEmpty(info.GetEventParams<string>(4)))
                    {
                        bValue2 = info.GetEventParams<bool>(4);
                    }

                    var frontEvent = string.Empty;
                    if (info.EventParams.Count > 5 && !string.IsNullOrEmpty(info.GetEventParams<string>(5)))
                    {
                        frontEvent = info.GetEventParams<string>(5);
                    }

                    var backEvent = string.Empty;
                    if (info.EventParams.Count > 6 && !string.IsNullOrEmpty(info.GetEventParams<string>(6)))
                    {
                        backEvent = info.GetEventParams<string>(6);
                    }

                    var frontCoolTime = 0f;
                    if (info.EventParams.Count > 7 && !string.IsNullOrEmpty(info.GetEventParams<string>(7)))
                    {
                        frontCoolTime = info.GetEventParams<float>(7);
                    }

                    var backCoolTime = 0f;
                    if (info.EventParams.Count > 8 && !string.IsNullOrEmpty(info.GetEventParams<string>(8)))
                    {
                        backCoolTime = info.GetEventParams<float>(8);
                    }

                    var skillIDs = string.Empty;
                    if (info.EventParams.Count > 9 && !string.IsNullOrEmpty(info.GetEventParams<string>(9)))
                    {
                        skillIDs = info.GetEventParams<string>(9);
                    }

                    var destoryEvent = string.Empty;
                    // Parameter 10 is read whenever present, even if empty, unlike parameters 4 to
                    // 9.
                    if (info.EventParams.Count > 10)
                    {
                        destoryEvent = info.GetEventParams<string>(10);
                    }

                    if (ActChar == null)
                    {
                        ObstacleBaseOnSide(behaviour.gameObject, behaviour.gameObject, fValue1, bValue1, sName1, bValue3, bValue2, frontEvent, backEvent, skillIDs, frontCoolTime, backCoolTime,destoryEvent);
                    }
                    else
                    {
                        // behaviour's object is always the second object, so behaviour must be
                        // set.
                        ObstacleBaseOnSide(ActChar, behaviour.gameObject, fValue1, bValue1, sName1, bValue3, bValue2, frontEvent, backEvent,skillIDs,frontCoolTime,backCoolTime,destoryEvent);
                    }

                    break;
                }
            case "CopyAllDebufferOnArea":
                {
                    if (info.BaseOnArea)
                    {
                        // stackCounts maps each status id to the highest stack count seen. ids
                        // holds each id once, in the order it was first found.
                        var stackCounts = new Dictionary<int, int>();
                        var ids = new List<int>();
                        for (int i = 0; i < ReceiveChar.Count; i++)
                        {
                            GameObject charObj = null;
                            if (ReceiveChar[i].GetComponent<CharPartCtr>() != null)
                            {
                                charObj = ReceiveChar[i].GetComponent<CharPartCtr>().CharObj;
                            }
                            else
                            {
                                charObj = ReceiveChar[i];
                            }

                            // Parts are resolved to their owner. Inactive owners are skipped.
                            if (charObj == null || !charObj.activeInHierarchy)
                            {
                                continue;
                            }

                            // Each owner must have a CharInstanceModel, whose whole status list is
                            // scanned.
                            for (int j = 0; j < charObj.GetComponent<CharInstanceModel>().m_CharStatusResList.Count; j++)
                            {
                                var status = charObj.GetComponent<CharInstanceModel>().m_CharStatusResList[j];
                                // Only statuses whose name contains "ZT_" plus the caster's role
                                // name are copied. For each id the highest stack count seen is
                                // kept.
                                if (status.GetModel().Name.Contains("ZT_" + ActChar.GetComponent<CharCtr>().m_RoleName))
                                {
                                    if (!stackCounts.ContainsKey(status.MoldeID))
                                    {
                                        stackCounts.Add(status.MoldeID, status.m_AddBufferCount);
                                    }
                                    else if(stackCounts[status.MoldeID] < status.m_AddBufferCount)
                                    {
                                        stackCounts[status.MoldeID] = status.m_AddBufferCount;
                                    }
                                    if (!ids.Contains(status.MoldeID))
                                    {
                                        ids.Add(status.MoldeID);
                                    }
                                }
                            }
                        }

                        // Copying runs only when behaviour is an area detector. The copy
                        // controller is added once and reused.
                        if (behaviour.GetComponent<AreaDetectionCtr>() != null)
                        {
                            if (behaviour.gameObject.GetComponent<CopyStatusBaseAreaCtr>() == null)
                            {
                                behaviour.gameObject.AddComponent<CopyStatusBaseAreaCtr>();
                            }

                            // CopyStatusToObj gets the full receiver list with the collected
                            // counts and ids; behaviour must be set whenever the area form runs.
                            behaviour.gameObject.GetComponent<CopyStatusBaseAreaCtr>().CopyStatusToObj(ReceiveChar, stackCounts, ids, ActChar, info.SkillID);
                        }
                    }

                    break;
                }
            case "ShadowDance":
                {
                    if (info.BaseOnArea)
                    {
                        // ShadowDance has no count guard; in the area form parameters 0 to 5 are
                        // required. Only the area form acts.
                        var effName = info.GetEventParams<string>(0);
                        var n32HurtNum = info.GetEventParams<int>(1);
                        var dValue2 = info.GetEventParams<float>(2);
                        var sName = info.GetEventParams<string>(3);
                        var iParams1 = info.GetEventParams<int>(4);
                        var iParams2 = info.GetEventParams<int>(5);
                        var delay = 0f;

                        // castList keeps the receivers that can be hit, in ReceiveChar order.
                        List<GameObject> castList = new List<GameObject>();
                        for (int i = 0; i < ReceiveChar.Count; i++)
                        {
                            // A whole character qualifies only if it is not invincible and its
                            // main body can be hit. A part qualifies only while its CurrentScale
                            // is above zero and its owner is not invincible.
                            var part = ReceiveChar[i].GetComponent<CharPartCtr>();
                            if (part == null)
                            {
                                // A whole character must have both a CharInstanceModel and a
                                // CharCtr.
                                if (!ReceiveChar[i].GetComponent<CharInstanceModel>().IsHaveCurrentStatus(Assets.Scripts.Model.Entity.StatusFuncType.Invincible) && ReceiveChar[i].GetComponent<CharCtr>().roleEntity.MainBodyCanBeHit)
                                {
                                    castList.Add(ReceiveChar[i]);
                                }
                            }
                            else
                            {
                                if (ReceiveChar[i].GetComponent<CharPartCtr>().CurrentScale > 0 && !ReceiveChar[i].GetComponent<CharPartCtr>().CharObj.GetComponent<CharInstanceModel>().IsHaveCurrentStatus(Assets.Scripts.Model.Entity.StatusFuncType.Invincible))
                                {
                                    castList.Add(ReceiveChar[i]);
                                }
                            }
                        }
                        
                        // Nothing happens when no receiver qualifies.
                        if (ReceiveChar != null && castList.Count > 0)
                        {
                            var effs = effName.Split('#');
                            int effIndex = 0;
                            for (int i = 0; i < castList.Count; i++)
                            {
                                var bind = castList[i];
                                if (bind != null)
                                {
                                    // Effect names cycle over the '#'-separated list. With "A#B"
                                    // and three targets the order is A, B, A.
                                    effName = effs[effIndex++];
                                    if(effIndex == effs.Length)
                                    {
                                        effIndex = 0;
                                    }

                                    // PlayEffectByBindObj must return an object with an EffectCtr,
                                    // since both are used below.
                                    var eff = Effect.PlayEffectByBindObj(effName, bind, false, true, null, 1, info.SkillID);
                                    // With int arguments Random.Range excludes the upper bound, so
                                    // this returns -1 or 0. The mapping below turns 0 into 1 and
                                    // -1 into -1, which gives an even left or right pick.
                                    var side = Random.Range(-1,1);
                                    if (side >= 0)
                                    {
                                        side = 1;
                                    }
                                    else
                                    {
                                        side = -1;
                                    }
                                    delay = eff.GetComponent<EffectCtr>().lasttime;
                                    // The effect is shifted 1.2 units to the chosen side. It is
                                    // turned to yaw 180 when placed on the right and to yaw 0 when
                                    // placed on the left.
                                    eff.transform.position += new Vector3((side) * 1.2f, 0f, 0f);
                                    if (side < 0)
                                    {
                                        eff.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
                                    }
                                    else
                                    {
                                        eff.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
                                    }

                                    // Damage and the caster move happen only when the damage value
                                    // or float value is positive.
                                    if (n32HurtNum > 0 || dValue2 > 0)
                                    {
                                        // Damage on this path always passes true as the
                                        // last-target flag, because each target is handled on its
                                        // own.
                                        HPChange(ActChar, bind, true, n32HurtNum, dValue2, info.SkillID, 1, "Blade", "Default#Default", null, null);
                                        // The ShadowDance caster object is moved onto each damaged
                                        // target before the status event fires, so that event sees
                                        // the target's position.
                                        var shadowDance = GetCasterObj(ActChar, "ShadowDance");
                                        // GetCasterObj must return an object here.
                                        shadowDance.transform.position = bind.transform.position;
                                        Assets.Scripts.Model.Logic.Status.TriggerShadowDanceEvent(ActChar, shadowDance);
                                    }

                                    if (iParams1 > 0)
                                    {
                                        // Interruption here uses the configured power with a fixed
                                        // 0.5 time and knockdown on.
                                        Interuption(ActChar, bind, iParams1, 0.5f, true, true, false);
                                    }

                                    if (iParams2 > 0)
                                    {
                                        Assets.Scripts.Model.Logic.Status.AddStatusToChar(ActChar, bind, iParams2, info.SkillID);
                                    }

                                    // JumpOneSkillChr on ActChar is set to false after each
                                    // handled target.
                                    ActChar.GetComponent<CharCtr>().GetCharStateParams().JumpOneSkillChr = false;
                                }
                            }
                        }
                    }



                    break;
                }
            //取消目前角色正在有的强制移动
            case "CancelForceMove":
                {
                    // Cancels ActChar's current forced move; ActChar must have a CharCtr.
                    ActChar.GetComponent<CharCtr>().CancelForceMove(true, true);
                    break;
                }
            case "VisiableShader":
                {

                    // Runs only while an invisibility time is active. The time is reset before the
                    // mesh is shown again.
                    if (ActChar != null && ActChar.GetComponent<CharCtr>() != null && ActChar.GetComponent<CharCtr>().GetCharStateParams().m_InvisiableShaderTime > 0)
                    {
                        ActChar.GetComponent<CharCtr>().GetCharStateParams().m_InvisiableShaderTime = 0;
                        ActChar.GetComponent<CharCtr>().VisiableSkinnedMesh();
                    }

                    break;
                }
            case "ClearMissile":
                {
                    // Every GameObjectBase in the scene is checked; only the self form removes
                    // missiles.
                    var list = GameObject.FindObjectsOfType<GameObjectBase>();
                    if (list.Length > 0)
                    {
                        if (!info.BaseOnArea)
                        {
                            for (int i = 0; i < list.Length; i++)
                            {
                                // When a missile's caster is not ActChar itself, both it and
                                // ActChar must have a CharCtr with a roleEntity for the role name
                                // comparison.
                                if (list[i].SkillCaster != null)
                                {
                                    // Missiles belong to the caster when they are the same object
                                    // or when their caster has the same role name. So another
                                    // instance of the same role also loses its missiles.
                                    if (list[i].SkillCaster == ActChar || list[i].SkillCaster.GetComponent<CharCtr>().roleEntity.RoleName == ActChar.GetComponent<CharCtr>().roleEntity.RoleName)
                                    {


                                        // The interrupt flag is set before Destroy, since Unity
                                        // removes the object only at the end of the frame.
                                        list[i].isInterrupt = true;
                                        GameObject.Destroy(list[i].gameObject);
                                    }
                                }
                            }
                        }
                    }

                    break;
                }
            //吸收小怪
            case "AbsorbReplisome":
                {
                    // Parameter 0 is the status id and is required; parameter 1, the effect, is
                    // optional.
                    var addStatus = info.GetEventParams<int>(0);
                    var effect = string.Empty;
                    if (info.EventParams.Count > 1)
                    {
                        effect = info.GetEventParams<string>(1);
                    }

                    // GetSpecialReplisomeList supplies the replicas, and each must carry a
                    // ReplisomeObj.
                    var replisome = ActChar.GetComponent<CharInstanceModel>().GetSpecialReplisomeList();
                    for (int i = 0; i < replisome.Count; i++)
                    {
                        // Each replica within 12 units is expired by setting LifeTime to 0. It
                        // adds one status per replica, so statuses stack with the count.
                        if (Vector3.Distance(replisome[i].transform.position, ActChar.transform.position) < 12f)
                        {
                            replisome[i].GetComponent<ReplisomeObj>().LifeTime = 0;
                            Assets.Scripts.Model.Logic.Status.AddStatusToChar(ActChar, ActChar, addStatus, info.SkillID);
                        }
                    }

                    // The effect plays whenever replicas exist, even if none were close enough.
                    if (replisome.Count > 0 && !string.IsNullOrEmpty(effect))
                    {
                        Effect.PlayEffectByBindObj(effect, ActChar, true, true, null, 1, info.SkillID);
                    }
                    break;
                }
            //时间回溯,将角色放到n秒前的适当位置，同时进入n秒时获得的BUFF状态
            case "TimeShift":
                {
                    // The position saved by CharCtr.GetVec is applied first.
                    ActChar.transform.position = ActChar.GetComponent<CharCtr>().GetVec();
                    // After the rewind, z is forced to 0 so the character stays on the play plane.
                    ActChar.transform.position = new Vector3(ActChar.transform.position.x, ActChar.transform.position.y, 0);
                    // The stored statuses are then restored through GetTimeShiftStaus.
                    ActChar.GetComponent<CharCtr>().GetTimeShiftStaus();

                    break;
                }
            //取消首领的后移并移动到首领的侧面
            case "MoveAroundBack":
                {
                    if (info.BaseOnArea)
                    {
                        if (ReceiveChar.Count == 0)
                        {
                            break;
                        }

                        // isAheadly records the side to land on, -1 for left and 1 for right; it
                        // is only used for the 0.8 unit placement below.
                        var isAheadly = 0; //-1 -> 向左, 1 -> 向右
                        // A null nearest object does nothing.
                        var nearestChar = GetNearestCharObj(ActChar, ReceiveChar);
                        if (nearestChar != null)
                        {
                            var isCrash = false;

                            var landingX = 0f;


                            // A target without a CharCtr must be a part whose CharPartCtr points
                            // at its owner.
                            var targetCtr = nearestChar.GetComponent<CharCtr>();
                            if (targetCtr == null)
                            {
                                targetCtr = nearestChar.GetComponent<CharPartCtr>().CharObj.GetComponent<CharCtr>();
                            }

                            var objIsAheadly = targetCtr.GetCharStateParams().IsCharForword;
                            // While the target plays its turn animation, its facing is treated as
                            // already reversed.
                            if (targetCtr.isPlayRurnTurn())
                            {
                                objIsAheadly = !objIsAheadly;
                            }
                            // landingX is the x the caster will stand on: 1.5 units below the
                            // target's x when the target faces forward, 1.5 units above otherwise.
                            // isCrash marks the case where the caster has to pass the target to
                            // get there.
                            if (ActChar.transform.position.x < nearestChar.transform.position.x)
                            {
                                if (objIsAheadly)
                                {
                                    isAheadly = -1;
                                    landingX = nearestChar.transform.position.x - 1.5f;
                                }
                                else
                                {
                                    isAheadly = 1;
                                    isCrash = true;
                                    landingX = nearestChar.transform.position.x + 1.5f;
                                }
                            }
                            else
                            {
                                if (objIsAheadly)
                                {
                                    isAheadly = -1;
                                    isCrash = true;
                                    landingX = nearestChar.transform.position.x - 1.5f;
                                }
                                else
                                {
                                    isAheadly = 1;
                                    landingX = nearestChar.transform.position.x + 1.5f;
                                }
                            }

                            // hitinfo is filled only when the raycast hits, and it is read only in
                            // that case.
                            RaycastHit hitinfo = new RaycastHit();

                            //重新定义射线方向,设置射线头部起点与尾部终点
                            //起点位置增加Y轴加成高度,以便射线打到脚底
                            var ray_A_vec = ActChar.transform.position + Vector3.up * ActChar.GetComponent<CapsuleCollider>().height;
                            // The end point is the landing x at the target's height; a target with
                            // a capsule raises it by that capsule's height.
                            var ray_B_vec = new Vector3(landingX, nearestChar.transform.position.y, nearestChar.transform.position.z);
                            if (nearestChar.GetComponent<CapsuleCollider>() != null)
                            {
                                ray_B_vec = new Vector3(landingX, nearestChar.transform.position.y, nearestChar.transform.position.z) + Vector3.up * nearestChar.GetComponent<CapsuleCollider>().height;
                            }

                            // The ray's reach is set by the distance passed to Raycast, not by its
                            // direction's length.
                            Ray ray = new Ray
                            {
                                origin = ray_A_vec,
                                direction = ray_B_vec - ray_A_vec
                            };

                            bool result = false;
                            // Player casters test against a different layer mask than other
                            // casters.
                            if (ActChar.tag == "Player")
                            {
                                result = Physics.Raycast(ray, out hitinfo, Vector3.Distance(ray_B_vec, ray_A_vec), 16785409);
                            }
                            else
                            {
                                result = Physics.Raycast(ray, out hitinfo, Vector3.Distance(ray_B_vec, ray_A_vec), 1);
                            }

                            // A clear path cancels any forced move and zeroes velocity before the
                            // teleport, so physics does not carry momentum past the destination.
                            if (result == false)
                            {
                                ActChar.GetComponent<CharCtr>().CancelForceMove(true, true);
                                ActChar.GetComponent<Rigidbody>().velocity = Vector3.zero;

                                // Only normal-range whole characters also give their y to the
                                // caster. Part-based or other targets keep the caster's own
                                // height.
                                if (targetCtr.roleEntity !=null &&  targetCtr.roleEntity.ActivityRange == Assets.Scripts.Model.SpaceRange.Land && nearestChar.GetComponent<CharPartCtr>() == null)
                                {
                                    ActChar.transform.position = new Vector3(landingX, nearestChar.transform.position.y, ActChar.transform.position.z);
                                }
                                else
                                {
                                    ActChar.transform.position = new Vector3(landingX, ActChar.transform.position.y, ActChar.transform.position.z);
                                }

                                // A short interrupt-invincibility of 0.7 s follows the jump. The
                                // caster is then turned to the target's facing.
                                ActChar.GetComponent<CharCtr>().AddInterruptInvincibleStatus(false, 0.7f);
                                ActChar.GetComponent<CharCtr>().SetCharForword(objIsAheadly, false, false, true);
                            }
                            else
                            {
                                if (isCrash)
                                {
                                    // The hit collider's transform position, not the hit point, is
                                    // used for these distances.
                                    var hitPos = hitinfo.collider.transform.position;
                                    var hitToTargetDis = Mathf.Abs(hitPos.x - nearestChar.transform.position.x);
                                    var crashDis = Mathf.Abs(ActChar.transform.position.x - nearestChar.transform.position.x);
                                    var casterToHitDis = Mathf.Abs(ActChar.transform.position.x - hitinfo.collider.transform.position.x);
                                    var viaHitDis = casterToHitDis + hitToTargetDis;
                                    // The two partial distances add up to the caster-to-target
                                    // distance only when the hit collider lies between them on x.
                                    // Otherwise, with 3 + 2 against 4 for example, the caster is
                                    // placed 0.8 units from the target instead.
                                    if (viaHitDis - crashDis != 0)
                                    {
                                        //获取碰撞点，以目标为中心，向锁定方向相反方向平移
                                        //向左：-1；向右：1
                                        ActChar.GetComponent<CharCtr>().CancelForceMove(true, true);
                                        ActChar.GetComponent<Rigidbody>().velocity = Vector3.zero;
                                        // isAheadly -1 gives the target's x plus 0.8; isAheadly 1
                                        // gives the target's x minus 0.8.
                                        landingX = nearestChar.transform.position.x - isAheadly * 0.8f;
                                        // The caster is turned so that it faces the target from
                                        // the side it lands on.
                                        if ((landingX > nearestChar.transform.position.x && objIsAheadly) || (landingX < nearestChar.transform.position.x && !objIsAheadly))
                                        {
                                            ActChar.GetComponent<CharCtr>().SetCharForword(!objIsAheadly, false, false, true);
                                        }
                                        else
                                        {
                                            ActChar.GetComponent<CharCtr>().SetCharForword(objIsAheadly, false, false, true);
                                        }
                                        ActChar.transform.position = new Vector3(landingX, ActChar.transform.position.y, ActChar.transform.position.z);
                                        ActChar.GetComponent<CharCtr>().AddInterruptInvincibleStatus(false, 0.7f);
                                    }
                                }
                            }
                        }
                    }

                    break;
                }
            case "AddHP":
                {
                    if (info.EventParams.Count < 1)
                    {
                        Debug.Log("Invaild HPChange Params in GameObject: " + ActChar.name);
                        break;
                    }

                    if (info.BaseOnArea)
                    {
                        // Only the area form acts; the self form does nothing.
                        var value = info.GetEventParams<int>(0);
                        // The area form reads parameters 1 to 3 without a count check, so at least
                        // four are needed. behaviour must be set.
                        var floatvalue = info.GetEventParams<float>(1);

                        var voices = info.EventParams[2].ToString();
                        var effectName = info.EventParams[3].ToString();
                        if (string.IsNullOrEmpty(effectName))
                        {
                            effectName = "Default#Default";
                        }

                        float range1 = 1.0f;
                        if (info.EventParams.Count > 4)
                        {
                            range1 = info.GetEventParams<float>(4);
                        }

                        float range2 = 1.0f;
                        if (info.EventParams.Count > 5)
                        {
                            range2 = info.GetEventParams<float>(5);
                        }
                        for (int i = 0; i < ReceiveChar.Count; i++)
                        {
                            if (ReceiveChar[i] == null)
                            {
                                // A null receiver ends the loop; receivers without a model are
                                // skipped.
                                break;
                            }
                            var p = CharCtr.GetCharInstanceModel(ReceiveChar[i]);
                            if (p ==null )
                            {
                                continue;
                            }

                            // AddHP receives behaviour's object as its last argument.
                            AddHP(ActChar, ReceiveChar[i], i == ReceiveChar.Count - 1, value, floatvalue, info.SkillID, Random.Range(range1, range2), voices, effectName, behaviour.gameObject);
                        }
                                              
                    }

                    break;
                }
            case "NetherImp2":
                {
                    // NetherImp2 has no count guard; parameters 0 and 2 to 5 are required.
                    var impName = info.GetEventParams<string>(0);
                    var impLevel = 0;

                    // A maximum of 0 becomes 100, as in NetherImp.
                    var n32MaxNumber = info.GetEventParams<int>(2);
                    if (n32MaxNumber == 0)
                    {
                        n32MaxNumber = 100;
                    }

                    var createNum = info.GetEventParams<int>(3);

                    var minDistance = info.GetEventParams<float>(4);
                    var maxDistance = info.GetEventParams<float>(5);

                    var voices = string.Empty;
                    if (info.EventParams.Count > 6)
                    {
                        voices = info.GetEventParams<string>(6);
                    }

                    // createStatus chooses the top-up mode below; it defaults to false.
                    bool createStatus = false;
                    if (info.EventParams.Count > 7)
                    {
                        createStatus = info.GetEventParams<bool>(7);
                    }

                    // offsetY and jumpFade default to 0 and false when missing or empty.
                    var offsetY = 0f;
                    if (info.EventParams.Count > 8 && !string.IsNullOrEmpty(info.GetEventParams<string>(8)))
                    {
                        offsetY = info.GetEventParams<float>(8);
                    }
                    bool jumpFade = false;
                    if (info.EventParams.Count > 9 && !string.IsNullOrEmpty(info.GetEventParams<string>(9)))
                    {
                        jumpFade = info.GetEventParams<bool>(9);
                    }

                    string newFightActionText = null;
                    if (info.EventParams.Count > 10)
                    {
                        newFightActionText = info.GetEventParams<string>(10);
                    } 

                    // The imp level always comes from the current difficulty level; parameter 1 is
                    // never read.
                    impLevel = Assets.Scripts.Model.DAL.StatusManager.Instance.GStatus.DifficultyLevel;

                    var newFightAction = 0;
                    // TryParse leaves newFightAction at 0 when the string is null or not a number. The same
                    // holds for the float and bool parses below.
                    int.TryParse(newFightActionText, out newFightAction);
                    // lifeTime, attackPer and damagePer default to 0 and change only when their
                    // text parses.
                    var lifeTime = 0f;
                    if (info.EventParams.Count > 11)
                    {
                        float.TryParse(info.GetEventParams<string>(11), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out lifeTime);
                    }

                    var attackPer = 0f;
                    if (info.EventParams.Count > 12)
                    {
                        float.TryParse(info.GetEventParams<string>(12), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out attackPer);
                    }

                    var damagePer = 0f;
                    if (info.EventParams.Count > 13)
                    {
                        float.TryParse(info.GetEventParams<string>(13), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out damagePer);
                    }

                    var isPlayerAttack = false;
                    if (info.EventParams.Count > 14)
                    {
                        bool.TryParse(info.GetEventParams<string>(14),out isPlayerAttack);
                    }

                    bool createSuccess = false;

                    
                    // The summon key joins the skill id, frame id and imp name, for example
                    // 1001_3_Imp. Counts are therefore kept per casting event, not per imp type.
                    var summonName = info.SkillID + "_" + info.EventFrameID + "_" + impName;
                   
                    if (createStatus)
                    {                        
                        // nameNum counts every summon with this imp name. summonNum counts only
                        // the ones made by this skill frame.
                        var nameNum = ActChar.GetComponent<CharCtr>().GetSummonObjNumByName(impName);
                        var summonNum = ActChar.GetComponent<CharCtr>().GetSummonObjNum(summonName);
                                          
                        int difNum = 0;
                        // By default the event tops up to createNum summons from this frame. With
                        // jumpFade it tops up against the name-wide maximum instead.
                        if (!jumpFade)
                        {
                            // With createNum 3 and one summon alive from this frame, difNum is 2.
                            difNum = createNum - summonNum;
                        }
                        else
                        {
                            difNum = n32MaxNumber - nameNum;
                        }
                        if (difNum > 0)
                        {
                            // The top-up never exceeds createNum in one call. Example: a maximum
                            // of 10 with 4 alive by name gives difNum 6, which is then cut to
                            // createNum 3.
                            if (difNum > createNum)
                            {
                                difNum = createNum;
                            }                         
                            for (var i = 0; i < difNum; i++)
                            {
                                // Each NetherImp call gets the frame-specific summon name along
                                // with the imp name.
                                NetherImp(ActChar, summonName, impName, impLevel, minDistance, maxDistance, offsetY, newFightAction, lifeTime, attackPer, damagePer, isPlayerAttack);
                                createSuccess = true;
                            }
                        }
                    }
                    else
                    {
                        // 召唤一堆怪
                        for (var i = 0; i < createNum; i++)
                        {
                            // Without createStatus the cap is checked against this frame's summons
                            // before each spawn, so a full group ends the loop early.
                            if (ActChar.GetComponent<CharCtr>().GetSummonObjNum(summonName) >= n32MaxNumber)
                            {
                                break;
                            }
                            NetherImp(ActChar, summonName, impName, impLevel, minDistance, maxDistance, offsetY, newFightAction, lifeTime, attackPer, damagePer,isPlayerAttack);
                            createSuccess = true;
                        }
                    }
                    // createSuccess is set after each NetherImp call, so the voice plays once
                    // whenever at least one call was made.
                    if (createSuccess && !string.IsNullOrEmpty(voices))
                    {
                        Sound.PlaySoundEffect(voices, ActChar, true, "SoundClips/Motion/", 0f, 0f, 0f, 1.0f, true, false, 0f, -1);
                    }

                    break;
                }
            case "PlayObstacleEffect":
                {
                    // PlayObstacleEffect needs a pooled object name, an effect name and a
                    // lifetime.
                    if (info.EventParams.Count < 3)
                    {
                        Debug.Log("Invaild PlayObstacleEffect Params in GameObject: " + info.SkillID + "_" + info.EventFrameID);
                        break;
                    }

                    var bindName = info.GetEventParams<string>(0);
                    var effName = info.GetEventParams<string>(1);
                    var castTime = info.GetEventParams<float>(2);

                    // Without ActChar, behaviour's object hosts the trigger.
                    var host = ActChar == null ? behaviour.gameObject : ActChar;
                    // GetComponentInChildren also checks the host itself, so a trigger on the host
                    // or an active descendant counts.
                    var existingTrigger = host.GetComponentInChildren<TriggerObstacleEffectCtr>();

                    // One trigger per host. A later call with one already present does nothing.
                    if (existingTrigger == null)
                    {
                        // The object comes from SkillAreaPoolManager by the name in parameter 0.
                        var effectObj = Assets.Scripts.SkillAreaPoolManager.Create(bindName);
                        var effectPos = effectObj.transform.position;
                        var effectAngles = effectObj.transform.localEulerAngles;
                        effectObj.transform.SetParent(host.transform);
                        // The pooled object's world position and angles are reused as local values
                        // under the host.
                        effectObj.transform.localPosition = effectPos;
                        effectObj.transform.localEulerAngles = effectAngles;

                        var triggerCmp = effectObj.GetComponent<TriggerObstacleEffectCtr>();

                        if (triggerCmp == null)
                        {
                            triggerCmp = effectObj.AddComponent<TriggerObstacleEffectCtr>();
                        }

                        // The trigger receives the host as caster, the effect name and the
                        // lifetime.
                        triggerCmp.Caster = host;
                        triggerCmp.EffectName = effName;
                        triggerCmp.m_LifeTime = castTime;
                    }


                    break;
                }

            case "NPCGravity":
                {
                    // NPCGravity needs five parameters, plus the two offsets read below.
                    if (info.EventParams.Count < 5)
                    {
                        Debug.Log("Invaild NPCGravity Params");
                        break;
                    }

                    // Method parameter
                    var invincibletime = info.GetEventParams<int>(0);
                    var lifetime = info.GetEventParams<int>(1);
                    var name = info.GetEventParams<string>(2);
                    var mass = info.GetEventParams<float>(3);
                    var effectName = info.GetEventParams<string>(4);

                    // The two offsets are required here even though the guard checks for only five
                    // parameters.
                    var tempX = info.GetEventParams<float>(5); //模型生成时在本地坐标的x偏移量
                    var tempY = info.GetEventParams<float>(6); //模型生成时在本地坐标的Y偏移量

                    // Event parameter
                    string bindPointName = null;
                    if (info.EventParams.Count > 7)
                    {
                        bindPointName = info.GetEventParams<string>(7);
                    }
                    string bodyName = null;
                    if (info.EventParams.Count > 8)
                    {
                        bodyName = info.GetEventParams<string>(8);
                    }
                    string crossLineName = null;
                    if (info.EventParams.Count > 9)
                    {
                        crossLineName = info.GetEventParams<string>(9);
                    }
                    string scaleLineName = null;
                    if (info.EventParams.Count > 10)
                    {
                        scaleLineName = info.GetEventParams<string>(10);
                    }

                    Assets.Scripts.Model.CampType camp = Assets.Scripts.Model.CampType.Player;
                    GameObject bindPoint = null;
                    if (skillCaster != null)
                    {
                        if (!string.IsNullOrEmpty(bindPointName))
                        {
                            bindPoint = skillCaster.transform.FindChild(bindPointName).gameObject;
                        }
                        camp = skillCaster.GetComponent<CharInstanceModel>().RoleStatus.SideNum;

                        // As in CreatGravity, a skill caster owns the field; otherwise ActChar
                        // acts as caster.
                        CreatGravity(ActChar, skillCaster, invincibletime, lifetime, camp, name, effectName, mass, bindPoint, bodyName, crossLineName, scaleLineName,tempX,tempY);
                    }
                    else if (ActChar != null && ActChar.GetComponent<CharInstanceModel>() != null)
                    {
                        if (!string.IsNullOrEmpty(bindPointName))
                        {
                            var transform = Assets.Scripts.Utility.FindChild(ActChar.transform, bindPointName);
                            if (transform != null)
                            {
                                bindPoint = transform.gameObject;
                            }
                        }
                        camp = ActChar.GetComponent<CharInstanceModel>().RoleStatus.SideNum;

                        // Without a skill caster, ActChar acts as caster and the offsets are
                        // passed the same way.
                        CreatGravity(null, ActChar, invincibletime, lifetime, camp, name, effectName, mass, bindPoint, bodyName, crossLineName, scaleLineName,tempX,tempY);
                    }

                    break;
                }

                //生命守恒
            case "LifeEquality":
                {
                    if (info.EventParams.Count < 1)
                    {
                        Debug.Log("Invaild LifeEquality Params");
                        break;
                    }

                    // Parameter 0 holds the target names; an empty value does nothing.
                    var targetName = info.GetEventParams<string>(0);

                    // The bind point name and distance are optional and only forwarded to Init.
                    var bindPointName = string.Empty;
                    if (info.EventParams.Count > 1)
                    {
                        bindPointName = info.GetEventParams<string>(1);
                    }

                    var distance = 0f;
                    if (info.EventParams.Count > 2)
                    {
                        distance = info.GetEventParams<float>(2);
                    }
                    
                    if (!string.IsNullOrEmpty(targetName))
                    {
                        var charList = new List<GameObject>();
                        // Candidates are all objects tagged NPC or Player; tag search finds only
                        // active objects.
                        var npcList = GameObject.FindGameObjectsWithTag("NPC");
                        var player = GameObject.FindGameObjectsWithTag("Player");

                        charList.AddRange(npcList);
                        charList.AddRange(player);


                        // The caster is removed so it never links to itself.
                        charList.Remove(ActChar);
                        if (charList.Count > 0)
                        {
                            // Target names are '#'-separated and empty parts are skipped. Any
                            // character whose name contains one of them matches.
                            var targetNames = targetName.Split('#');
                            var list = new List<GameObject>();
                            for (int i = 0; i < targetNames.Length; i++)
                            {
                                var target = targetNames[i];
                                if (string.IsNullOrEmpty(target))
                                {
                                    continue;
                                }
                                for (int j = 0; j < charList.Count; j++)
                                {
                                    //召唤单位除外
                                    if (charList[j].name.Contains("_Caster"))
                                    {
                                        continue;
                                    }
                                    
                                    // Only living characters on the caster's side are linked.
                                    if (charList[j] && charList[j].name.Contains(target) && charList[j].GetComponent<CharInstanceModel>().RoleStatus.CurHP > 0 &&  charList[j].GetComponent<CharInstanceModel>().RoleStatus.SideNum == ActChar.GetComponent<CharInstanceModel>().RoleStatus.SideNum)
                                    {
                                        list.Add(charList[j]);
                                    }
                                }
                            }

                            if (list.Count > 0)
                            {
                                // The link controller is created and initialised only once. Later
                                // calls that find targets leave the existing link unchanged, and a
                                // call that finds none removes it.
                                if (ActChar.GetComponent<LifeConnectionCtr>() == null)
                                {
                                    ActChar.AddComponent<LifeConnectionCtr>();
                                    // Init receives ActChar, the linked list, the bind point and
                                    // the distance.
                                    ActChar.GetComponent<LifeConnectionCtr>().Init(ActChar, list,bindPointName,distance);
                                }
                            }
                            else
                            {
                                if (ActChar.GetComponent<LifeConnectionCtr>() != null)
                                {
                                    GameObject.Destroy(ActChar.GetComponent<LifeConnectionCtr>());
                                }
                            }
                        }
                    }

                    break;
                }
            case "ExcuteAINextCommand":
                {
                    // ActChar must have an AIContorller whose imNPC is set.
                    ActChar.GetComponent<AIContorller>().imNPC.DoAiNextCommand();

                    break;
                }
            case "DialogTrigger":
                {
                    if (info.EventParams.Count < 1)
                    {
                        Debug.Log("Invaild DialogTrigger Params");
                        break;
                    }
                    // Dialogs open only while the game is not stopped. Any existing dialog
                    // controller and box are destroyed first so only one shows.
                    if (!Assets.Scripts.Model.Logic.LGame.IsStop)
                    {
                        var obj = GameObject.Find("DialogCrt(Clone)");
                        if (obj != null)
                        {
                            GameObject.Destroy(obj);
                            // UIGlobCtr.Dialog is cleared together with the destroyed object so
                            // nothing keeps a destroyed reference.
                            UIGlobCtr.Dialog = null;
                        }

                        var DialogBox = GameObject.Find("DialogBox(Clone)");
                        if (DialogBox != null)
                        {
                            GameObject.Destroy(DialogBox);
                        }

                        // The dialog prefab is loaded and instantiated anew on each call.
                        Object myPrefabs = RENNETIXResource.Load("Prefabs/UI/DialogCrt");
                        GameObject myPrefabsInstance;
                        myPrefabsInstance = Object.Instantiate(myPrefabs) as GameObject;
                        // UIGlobCtr.Dialog is set before the null test, so it holds null when
                        // instantiation gives nothing.
                        UIGlobCtr.Dialog = myPrefabsInstance;
                        if (myPrefabsInstance == null)
                        {
                            Debug.Log("DialogCtr GameObject can not null");
                            break;
                        }
                        else
                        {
                            // DialogCrt is added and given parameter 0 as its dialog node.
                            myPrefabsInstance.AddComponent<DialogCrt>();
                            myPrefabsInstance.GetComponent<DialogCrt>().dialogtagnu = info.GetEventParams<string>(0);    // 寻找的对话节点
                        }
                        
                    }
                }
                break;
            case "BreakObject":
                {
                    break;
                }
            case "MoveToTargetPosition":
                {
                    // MoveToTargetPosition has no count guard; parameters 0 to 4 are required. The
                    // time, force and move type are parsed from text and stay 0 or false when they
                    // do not parse.
                    var name = info.GetEventParams<string>(0);
                    var pos = (Vector3)Assets.Scripts.Model.Entity.OneParamet.GetParametValue(info.GetEventParams<string>(1), "vector3", Vector3.zero);

                    var ft = 0f;
                    float.TryParse(info.GetEventParams<string>(2), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out ft);
                    var forcex = 0f;
                    float.TryParse(info.GetEventParams<string>(3), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out forcex);
                    var iMovetype = false;
                    bool.TryParse(info.GetEventParams<string>(4), out iMovetype);

                    if (!string.IsNullOrEmpty(name))
                    {
                        // The reference is found with GameObject.Find; a missing one logs and does
                        // nothing.
                        var go = GameObject.Find(name);
                        if (go == null)
                        {
                            Debug.Log("没找到TargetPosition的相对目标对象" + name);
                            break;
                        }

                        var targetPos = Vector3.zero;
                        if (go.GetComponent<CharCtr>() != null)
                        {
                            var newPos = 0f;
                            // The offset is mirrored by ActChar's own facing, unlike
                            // ChangePosition, which uses the reference's facing.
                            if (ActChar.GetComponent<CharCtr>().GetCharStateParams().IsCharForword)
                            {
                                // With ActChar facing forward, a reference at x 10 and an offset
                                // of 2 give a target x of 8; facing backward gives 12.
                                newPos = go.transform.position.x - pos.x;
                            }
                            else
                            {
                                newPos = go.transform.position.x + pos.x;
                            }

                            // A character reference keeps ActChar's own y and z, so only x
                            // changes; other references use the full offset.
                            targetPos = new Vector3(newPos, ActChar.transform.position.y, ActChar.transform.position.z);
                            
                        }
                        else
                        {
                            targetPos = go.transform.position + pos;
                        }

                        var direction = targetPos - ActChar.transform.position;

                        // Facing is set from the sign of the x gap. A gap of exactly zero keeps
                        // the current facing.
                        if (direction.x < 0)
                        {
                            ActChar.GetComponent<CharCtr>().SetCharForword(false, true, true, true);
                        }
                        else if (direction.x > 0)
                        {
                            ActChar.GetComponent<CharCtr>().SetCharForword(true, true, true, true);
                        }

                        // Facing is locked for the move time before the move starts.
                        ActChar.GetComponent<CharCtr>().GetCharStateParams().m_ForbidChangeForwardTime = ft;
                        // The x move takes the unsigned distance because facing was set above. The
                        // y move runs only when there is a height difference.
                        ActChar.GetComponent<CharCtr>().SetForceMove(Mathf.Abs(direction.x), forcex, ft, iMovetype, CharForceMoveType.X, true);

                        if (direction.y != 0)
                        {
                            ActChar.GetComponent<CharCtr>().SetForceMove(direction.y, 0, ft, iMovetype, CharForceMoveType.Y, true);
                        }
                    }

                    break;
                }
            case "ChangeMass":
                {


                    // Parameter 0 is the mass for the new rigid body.
                    var changeMass = info.GetEventParams<float>(0);

                    // Nothing happens unless ActChar or a child carries a CollisionDestroyTrigger.
                    var collision = ActChar.GetComponentInChildren<CollisionDestroyTrigger>();

                    if (collision != null)
                    {
                        // The copy must have a Collider and a Rigidbody, since both are changed
                        // below.
                        var newCollision = GameObject.Instantiate<GameObject>(collision.gameObject);
                        // The new body is named after ActChar without "(Clone)" and with
                        // "_Gravity" added, so "Box(Clone)" becomes "Box_Gravity".
                        newCollision.name = ActChar.name.Replace("(Clone)", string.Empty) + "_Gravity";
                        newCollision.transform.position = ActChar.transform.position;
                        newCollision.transform.localScale = Vector3.one;
                        // ActChar is parented under the new body so it follows the simulated
                        // physics.
                        ActChar.transform.parent = newCollision.transform;

                        // 不可炸毁外壳
                        GameObject.Destroy(newCollision.GetComponent<CollisionDestroyTrigger>());
                        // The copy becomes a solid, gravity-driven rigid body on layer 22 whose
                        // trigger-destroy behaviour is removed.
                        newCollision.GetComponent<Collider>().isTrigger = false;

                        // 设置质量及重力属性
                        newCollision.GetComponent<Rigidbody>().mass = changeMass;
                        newCollision.GetComponent<Rigidbody>().useGravity = true;

                        newCollision.GetComponent<Rigidbody>().isKinematic = false;
                        newCollision.layer = 22;

                        if (newCollision.GetComponent<BoxCollider>() != null)
                        {
                            newCollision.GetComponent<BoxCollider>().size = collision.transform.localScale;
                            // The box is raised by half its height so its base sits at the pivot.
                            // A y scale of 2 gives a centre y of 1.
                            newCollision.GetComponent<BoxCollider>().center = new Vector3(0, collision.transform.localScale.y / 2, 0);
                        }

                        // The original trigger object is moved to the local origin of its parent.
                        collision.transform.localPosition = Vector3.zero;
                        if (collision.GetComponent<Rigidbody>() != null)
                        {
                            // The inner Rigidbody is removed so only the outer body is simulated.
                            GameObject.Destroy(collision.GetComponent<Rigidbody>());
                        }
                    }

                    break;
                }
            case "ChangEffectToStay":
                {
                    var fName = info.GetEventParams<string>(0);
                    if (ActChar && ActChar.GetComponent<CharCtr>() != null)
                    {
                        // Removes the named stay effect from ActChar when it has a CharCtr.
                        ActChar.GetComponent<CharCtr>().RemoveEffectToStay(fName);
                    }
                    break;
                }
            //召唤一个截断功能控制器，避免功能冲突
            case "ControllCutoff":
                {
                    // At most one CutoffCtr is added per character.
                    if (ActChar && ActChar.GetComponent<CharCtr>() != null && ActChar.GetComponent<CutoffCtr>() == null)
                    {
                        ActChar.AddComponent<CutoffCtr>();
                    }
                    break;
                }
                 //改变部件的伤害倍率
            case "ChangeCharPartScale":
                {
                    // Parameter 0 lists part names separated by '#'; parameters 1 and 2 are the
                    // delay and the new damage scale.
                    var changeParts = info.GetEventParams<string>(0);
                    var delay = info.GetEventParams<float>(1);
                    var scale = info.GetEventParams<float>(2);

                    if (ActChar && ActChar.GetComponent<CharCtr>()!=null && !string.IsNullOrEmpty(changeParts) && scale>0)
                    {
                        var parts = changeParts.Split('#');

                        // Every CharPartCtr under ActChar is checked against the list.
                        var hitParts =  ActChar.GetComponentsInChildren<CharPartCtr>();
                        foreach(var p in hitParts)
                        {
                            // Parts are matched by exact name against the '#'-separated list. Only
                            // a scale above zero is applied.
                            if (parts.Contains( p.CharPartEntity.Name))
                            {
                                p.ChangePartDamageScale(scale,delay);
                            }
                        }
                    }

                    break;
                }
            case "SetMissileForward":
                {
                    // Only missile objects with GameObjectBase are turned; other objects do
                    // nothing.
                    if (ActChar.GetComponent<GameObjectBase>() != null)
                    {
                        var revert = info.GetEventParams<bool>(0);
                        // Both parameters are read even when revert makes the second one unused.
                        var forward = info.GetEventParams<bool>(1);

                        if (revert)
                        {
                            // revert flips the current direction and ignores the second parameter.
                            ActChar.GetComponent<GameObjectBase>().StartForward = !ActChar.GetComponent<GameObjectBase>().StartForward;
                        }
                        else
                        {
                            ActChar.GetComponent<GameObjectBase>().StartForward = forward;
                        }

                        // Missile facing is a yaw of 0 or 180 degrees. The x and z rotation are
                        // kept.
                        if (ActChar.GetComponent<GameObjectBase>().StartForward)
                        {
                            ActChar.transform.eulerAngles = new Vector3(ActChar.transform.eulerAngles.x, 0, ActChar.transform.eulerAngles.z);
                        }
                        else
                        {
                            ActChar.transform.eulerAngles = new Vector3(ActChar.transform.eulerAngles.x, 180, ActChar.transform.eulerAngles.z);
                        }
                    }

                    break;
                }
        }
    }
}
