/*
 * Drives a UI Text label from the static stat fields on GAttribute, polling them every frame in
 * Update. Each frame has four steps in a fixed order: toggle the transform's tweens by whether
 * every base stat is zero, fill an empty label with the first non-zero base stat, show any pending
 * stat bonus for one frame and then clear it, and finally apply the jump-count bonus check. Later
 * steps overwrite the label text written by earlier ones in the same frame. The bonus fields are
 * strings shared with other code and act as a small handshake: a number means pending, "i" means
 * shown, and an empty string means idle.
 */
using UnityEngine;
using Assets.Scripts.Model.Entity;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Needs a UnityEngine.UI.Text component on the same GameObject, because every step reads or writes
/// it through GetComponent&lt;Text&gt;().
/// </summary>
public class AttributeNumberUpdate : MonoBehaviour {

	/// <summary>
	/// Polls instead of reacting to events, so all the state it acts on lives in static fields on
	/// GAttribute, PlayerAttack and GStateMachineApple. Those fields can be changed at any time,
	/// and the change takes effect here on the next frame.
	/// </summary>
	void Update () {
        // This test decides only whether the tweens play and whether the text is wiped. Its field
        // order does not matter, unlike the display order of the chain below.
        if (GAttribute.BaseHp == 0 && GAttribute.BaseMp == 0 && GAttribute.BaseAttack == 0 && GAttribute.BaseDefence == 0 && GAttribute.BaseCritial == 0 && GAttribute.BaseCritialNumber == 0
            && GAttribute.BaseDestory == 0 && GAttribute.BaseTolerance == 0 && GAttribute.BaseSunder == 0 && GAttribute.BaseHpRevertSpeed == 0 && GAttribute.BaseMpRevertSpeed == 0
            && GAttribute.BaseMoveSpeed == 0 && GAttribute.BaseJumpNumber == 0 && GAttribute.BaseSwordDamageAdd == 0 && GAttribute.BaseBlowDamageAdd == 0 && GAttribute.BaseBlowDamageDerate == 0
            && GAttribute.BaseDamageAdd == 0 && GAttribute.BaseDamageDerate == 0)
        {
            // DOTween's Transform shortcut plays every tween whose target is this transform, so
            // the tweens run only while all base stats are zero.
            transform.DOPlay();
            // Wiping the text every frame here keeps the label blank while no base stat is set.
            // The fill step below then finds nothing non-zero to write.
            GetComponent<Text>().text = "";
        }
        else
        {
            // Pauses those same tweens as soon as any base stat becomes non-zero, without clearing
            // the text.
            transform.DOPause();
        }


        // The fill step runs only on an empty label, so a base stat shown earlier is not refreshed
        // when its value changes. The label updates only after something else blanks it, such as
        // the all-zero wipe, a bonus clearing its text, or the jump check.
        if (transform.GetComponent<Text>().text == "")
        {
            // Only the first non-zero stat in this chain is shown, with its label followed by the
            // number. For example, with BaseHp = 0, BaseMp = 0 and BaseAttack = 5, the text
            // becomes the attack label followed by 5, and later stats are ignored.
            if (GAttribute.BaseHp != 0)
            {
                GetComponent<Text>().text = "生命" + GAttribute.BaseHp;
            }
            else if (GAttribute.BaseMp != 0)
            {
                GetComponent<Text>().text = "法力" + GAttribute.BaseMp;
            }
            else if (GAttribute.BaseAttack != 0)
            {
                GetComponent<Text>().text = "攻击" + GAttribute.BaseAttack;
            }
            else if (GAttribute.BaseDefence != 0)
            {
                GetComponent<Text>().text = "防御" + GAttribute.BaseDefence;
            }
            else if (GAttribute.BaseCritial != 0)
            {
                GetComponent<Text>().text = "暴击" + GAttribute.BaseCritial;
            }
            else if (GAttribute.BaseCritialNumber != 0)
            {
                GetComponent<Text>().text = "暴击伤害" + GAttribute.BaseCritialNumber;
            }
            else if (GAttribute.BaseTolerance != 0)
            {
                // In this chain BaseTolerance is checked before BaseDestory, the reverse of their
                // order in the all-zero test above.
                GetComponent<Text>().text = "韧性" + GAttribute.BaseTolerance;
            }
            else if (GAttribute.BaseDestory != 0)
            {
                GetComponent<Text>().text = "方击" + GAttribute.BaseDestory;
            }
            else if (GAttribute.BaseSunder != 0)
            {
                GetComponent<Text>().text = "破击" + GAttribute.BaseSunder;
            }
            else if (GAttribute.BaseHpRevertSpeed != 0)
            {
                GetComponent<Text>().text = "生命回速" + GAttribute.BaseHpRevertSpeed;
            }
            else if (GAttribute.BaseMpRevertSpeed != 0)
            {
                GetComponent<Text>().text = "法力回速" + GAttribute.BaseMpRevertSpeed;
            }
            else if (GAttribute.BaseMoveSpeed != 0)
            {
                GetComponent<Text>().text = "移动速度" + GAttribute.BaseMoveSpeed;
            }
            else if (GAttribute.BaseJumpNumber != 0)
            {
                GetComponent<Text>().text = "连跳次数" + GAttribute.BaseJumpNumber;
            }
            else if (GAttribute.BaseSwordDamageAdd != 0)
            {
                GetComponent<Text>().text = "剑本伤害" + GAttribute.BaseSwordDamageAdd;
            }
            else if (GAttribute.BaseBlowDamageAdd != 0)
            {
                GetComponent<Text>().text = "拳本伤害" + GAttribute.BaseBlowDamageAdd;
            }
            else if (GAttribute.BaseBlowDamageDerate != 0)
            {
                GetComponent<Text>().text = "拳本减免" + GAttribute.BaseBlowDamageDerate;
            }
            else if (GAttribute.BaseDamageAdd != 0)
            {
                GetComponent<Text>().text = "最终伤害" + GAttribute.BaseDamageAdd;
            }
            else if (GAttribute.BaseDamageDerate != 0)
            {
                GetComponent<Text>().text = "最终减免" + GAttribute.BaseDamageDerate;
            }
        }

        // A bonus string must be empty, "i", or an integer text. Anything else reaches int.Parse
        // and throws, which ends this frame's Update at this point. A value of zero or less, such
        // as "0", matches neither branch, so it is re-parsed and ignored every frame.
        if (GAttribute.AttributeHpUpNumber != "" && GAttribute.AttributeHpUpNumber != "i" && int.Parse(GAttribute.AttributeHpUpNumber) > 0)
        {
            // Writes the stat label, the bonus label and the parsed number. For example, "3" is
            // shown as that stat's label followed by the bonus label and 3.
            GetComponent<Text>().text = "生命" + "加成" + int.Parse(GAttribute.AttributeHpUpNumber);
            // Marking the field "i" makes the bonus show for exactly one frame. On the next frame
            // the else branch sees "i", clears the text and resets the field to empty. In that
            // next frame the fill step has already run and seen non-empty text, so the base stat
            // can return only on the frame after that.
            GAttribute.AttributeHpUpNumber = "i";
        }
        else
        {
            // The clear happens only for the "i" marker, so an idle empty field never wipes text
            // that another block set.
            if (GAttribute.AttributeHpUpNumber == "i")
            {
                GetComponent<Text>().text = "";
                // Resetting to an empty string returns the field to idle. Other code can then post
                // a new number for the next bonus.
                GAttribute.AttributeHpUpNumber = "";
            }
        }

        // The bonus blocks run in sequence, so when several are pending in one frame, the last one
        // in source order wins the text. All of them are still marked "i", and all of them are
        // cleared together on the next frame.
        if (GAttribute.AttributeMpUpNumber != "" && GAttribute.AttributeMpUpNumber != "i" && int.Parse(GAttribute.AttributeMpUpNumber) > 0)
        {
            GetComponent<Text>().text = "法力" + "加成" + int.Parse(GAttribute.AttributeMpUpNumber);
            GAttribute.AttributeMpUpNumber = "i";
        }
        else
        {
            if (GAttribute.AttributeMpUpNumber == "i")
            {
                GetComponent<Text>().text = "";
                GAttribute.AttributeMpUpNumber = "";
            }
        }

        if (GAttribute.AttributeAttackUpNumber != "" && GAttribute.AttributeAttackUpNumber != "i" && int.Parse(GAttribute.AttributeAttackUpNumber) > 0)
        {
            GetComponent<Text>().text = "攻击" + "加成" + int.Parse(GAttribute.AttributeAttackUpNumber);
            GAttribute.AttributeAttackUpNumber = "i";
        }
        else
        {
            if (GAttribute.AttributeAttackUpNumber == "i")
            {
                GetComponent<Text>().text = "";
                GAttribute.AttributeAttackUpNumber = "";
            }
        }

        if (GAttribute.AttributeDefenceUpNumber != "" && GAttribute.AttributeDefenceUpNumber != "i" && int.Parse(GAttribute.AttributeDefenceUpNumber) > 0)
        {
            GetComponent<Text>().text = "防御" + "加成" + int.Parse(GAttribute.AttributeDefenceUpNumber);
            GAttribute.AttributeDefenceUpNumber = "i";
        }
        else
        {
            if (GAttribute.AttributeDefenceUpNumber == "i")
            {
                GetComponent<Text>().text = "";
                GAttribute.AttributeDefenceUpNumber = "";
            }
        }

        if (GAttribute.AttributeCritialUpNumber != "" && GAttribute.AttributeCritialUpNumber != "i" && int.Parse(GAttribute.AttributeCritialUpNumber) > 0)
        {
            GetComponent<Text>().text = "暴击" + "加成" + int.Parse(GAttribute.AttributeCritialUpNumber);
            GAttribute.AttributeCritialUpNumber = "i";
        }
        else
        {
            if (GAttribute.AttributeCritialUpNumber == "i")
            {
                GetComponent<Text>().text = "";
                GAttribute.AttributeCritialUpNumber = "";
            }
        }

        if (GAttribute.AttributeCritialNumberUpNumber != "" && GAttribute.AttributeCritialNumberUpNumber != "i" && int.Parse(GAttribute.AttributeCritialNumberUpNumber) > 0)
        {
            GetComponent<Text>().text = "暴击伤害" + "加成" + int.Parse(GAttribute.AttributeCritialNumberUpNumber);
            GAttribute.AttributeCritialNumberUpNumber = "i";
        }
        else
        {
            if (GAttribute.AttributeCritialNumberUpNumber == "i")
            {
                GetComponent<Text>().text = "";
                GAttribute.AttributeCritialNumberUpNumber = "";
            }
        }

        if (GAttribute.AttributeToleranceUpNumber != "" && GAttribute.AttributeToleranceUpNumber != "i" && int.Parse(GAttribute.AttributeToleranceUpNumber) > 0)
        {
            GetComponent<Text>().text = "韧性" + "加成" + int.Parse(GAttribute.AttributeToleranceUpNumber);
            GAttribute.AttributeToleranceUpNumber = "i";
        }
        else
        {
            if (GAttribute.AttributeToleranceUpNumber == "i")
            {
                GetComponent<Text>().text = "";
                GAttribute.AttributeToleranceUpNumber = "";
            }
        }

        if (GAttribute.AttributeDestoryUpNumber != "" && GAttribute.AttributeDestoryUpNumber != "i" && int.Parse(GAttribute.AttributeDestoryUpNumber) > 0)
        {
            GetComponent<Text>().text = "方击" + "加成" + int.Parse(GAttribute.AttributeDestoryUpNumber);
            GAttribute.AttributeDestoryUpNumber = "i";
        }
        else
        {
            if (GAttribute.AttributeDestoryUpNumber == "i")
            {
                GetComponent<Text>().text = "";
                GAttribute.AttributeDestoryUpNumber = "";
            }
        }

        if (GAttribute.AttributeSunderUpNumber != "" && GAttribute.AttributeSunderUpNumber != "i" && int.Parse(GAttribute.AttributeSunderUpNumber) > 0)
        {
            GetComponent<Text>().text = "破击" + "加成" + int.Parse(GAttribute.AttributeSunderUpNumber);
            GAttribute.AttributeSunderUpNumber = "i";
        }
        else
        {
            if (GAttribute.AttributeSunderUpNumber == "i")
            {
                GetComponent<Text>().text = "";
                GAttribute.AttributeSunderUpNumber = "";
            }
        }

        if (GAttribute.AttributeHpRevertSpeedUpNumber != "" && GAttribute.AttributeHpRevertSpeedUpNumber != "i" && int.Parse(GAttribute.AttributeHpRevertSpeedUpNumber) > 0)
        {
            GetComponent<Text>().text = "生命回速" + "加成" + int.Parse(GAttribute.AttributeHpRevertSpeedUpNumber);
            GAttribute.AttributeHpRevertSpeedUpNumber = "i";
        }
        else
        {
            if (GAttribute.AttributeHpRevertSpeedUpNumber == "i")
            {
                GetComponent<Text>().text = "";
                GAttribute.AttributeHpRevertSpeedUpNumber = "";
            }
        }

        if (GAttribute.AttributeMpRevertSpeedUpNumber != "" && GAttribute.AttributeMpRevertSpeedUpNumber != "i" && int.Parse(GAttribute.AttributeMpRevertSpeedUpNumber) > 0)
        {
            GetComponent<Text>().text = "法力回速" + "加成" + int.Parse(GAttribute.AttributeMpRevertSpeedUpNumber);
            GAttribute.AttributeMpRevertSpeedUpNumber = "i";
        }
        else
        {
            if (GAttribute.AttributeMpRevertSpeedUpNumber == "i")
            {
                GetComponent<Text>().text = "";
                GAttribute.AttributeMpRevertSpeedUpNumber = "";
            }
        }

        if (GAttribute.AttributeMoveSpeedUpNumber != "" && GAttribute.AttributeMoveSpeedUpNumber != "i" && int.Parse(GAttribute.AttributeMoveSpeedUpNumber) > 0)
        {
            GetComponent<Text>().text = "移动速度" + "加成" + int.Parse(GAttribute.AttributeMoveSpeedUpNumber);
            GAttribute.AttributeMoveSpeedUpNumber = "i";
        }
        else
        {
            if (GAttribute.AttributeMoveSpeedUpNumber == "i")
            {
                GetComponent<Text>().text = "";
                GAttribute.AttributeMoveSpeedUpNumber = "";
            }
        }

        if (GAttribute.AttributeJumpNumberUpNumber != "" && GAttribute.AttributeJumpNumberUpNumber != "i" && int.Parse(GAttribute.AttributeJumpNumberUpNumber) > 0)
        {
            GetComponent<Text>().text = "连跳次数" + "加成" + int.Parse(GAttribute.AttributeJumpNumberUpNumber);
            GAttribute.AttributeJumpNumberUpNumber = "i";
        }
        else
        {
            if (GAttribute.AttributeJumpNumberUpNumber == "i")
            {
                GetComponent<Text>().text = "";
                GAttribute.AttributeJumpNumberUpNumber = "";
            }
        }

        if (GAttribute.AttributeSwordDamageAddUpNumber != "" && GAttribute.AttributeSwordDamageAddUpNumber != "i" && int.Parse(GAttribute.AttributeSwordDamageAddUpNumber) > 0)
        {
            GetComponent<Text>().text = "剑本伤害" + "加成" + int.Parse(GAttribute.AttributeSwordDamageAddUpNumber);
            GAttribute.AttributeSwordDamageAddUpNumber = "i";
        }
        else
        {
            if (GAttribute.AttributeSwordDamageAddUpNumber == "i")
            {
                GetComponent<Text>().text = "";
                GAttribute.AttributeSwordDamageAddUpNumber = "";
            }
        }

        if (GAttribute.AttributeBlowDamageAddUpNumber != "" && GAttribute.AttributeBlowDamageAddUpNumber != "i" && int.Parse(GAttribute.AttributeBlowDamageAddUpNumber) > 0)
        {
            GetComponent<Text>().text = "拳本伤害" + "加成" + int.Parse(GAttribute.AttributeBlowDamageAddUpNumber);
            GAttribute.AttributeBlowDamageAddUpNumber = "i";
        }
        else
        {
            if (GAttribute.AttributeBlowDamageAddUpNumber == "i")
            {
                GetComponent<Text>().text = "";
                GAttribute.AttributeBlowDamageAddUpNumber = "";
            }
        }

        if (GAttribute.AttributeBlowDamageDerateUpNumber != "" && GAttribute.AttributeBlowDamageDerateUpNumber != "i" && int.Parse(GAttribute.AttributeBlowDamageDerateUpNumber) > 0)
        {
            GetComponent<Text>().text = "拳本减免" + "加成" + int.Parse(GAttribute.AttributeBlowDamageDerateUpNumber);
            GAttribute.AttributeBlowDamageDerateUpNumber = "i";
        }
        else
        {
            if (GAttribute.AttributeBlowDamageDerateUpNumber == "i")
            {
                GetComponent<Text>().text = "";
                GAttribute.AttributeBlowDamageDerateUpNumber = "";
            }
        }

        if (GAttribute.AttributeDamageAddUpNumber != "" && GAttribute.AttributeDamageAddUpNumber != "i" && int.Parse(GAttribute.AttributeDamageAddUpNumber) > 0)
        {
            GetComponent<Text>().text = "最终伤害" + "加成" + int.Parse(GAttribute.AttributeDamageAddUpNumber);
            GAttribute.AttributeDamageAddUpNumber = "i";
        }
        else
        {
            if (GAttribute.AttributeDamageAddUpNumber == "i")
            {
                GetComponent<Text>().text = "";
                GAttribute.AttributeDamageAddUpNumber = "";
            }
        }

        // This is the last bonus block. If the damage-reduction bonus is pending in the same frame
        // as any earlier bonus, its text is the one that survives until the jump check below.
        if (GAttribute.AttributeDamageDerateUpNumber != "" && GAttribute.AttributeDamageDerateUpNumber != "i" && int.Parse(GAttribute.AttributeDamageDerateUpNumber) > 0)
        {
            GetComponent<Text>().text = "最终减免" + "加成" + int.Parse(GAttribute.AttributeDamageDerateUpNumber);
            GAttribute.AttributeDamageDerateUpNumber = "i";
        }
        else
        {
            if (GAttribute.AttributeDamageDerateUpNumber == "i")
            {
                GetComponent<Text>().text = "";
                GAttribute.AttributeDamageDerateUpNumber = "";
            }
        }

        // Runs after every other step, so whenever its condition holds it overrides any base stat
        // or bonus text written this frame.
        if (PlayerAttack.JumpNumber < GStateMachineApple.CherryNumber)
        {
            // Re-written every frame while PlayerAttack.JumpNumber stays below
            // GStateMachineApple.CherryNumber. Unlike the string-driven bonuses, it has no
            // one-frame marker and stays on screen as long as the comparison holds. The amount
            // shown is always the literal "1", not the difference between the two counts.
            GetComponent<Text>().text = "连跳次数" + "加成" + "1";
        }
        else
        {
            // Once JumpNumber has caught up, the text is cleared only while
            // PlayerAttack.JumpBoolean is true. Otherwise whatever text was set earlier in the
            // frame stays.
            if (PlayerAttack.JumpBoolean)
            {
                GetComponent<Text>().text = "";
            }
        }
    }
}
