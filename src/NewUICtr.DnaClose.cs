/*
 * Closes the combat-skill material selection and returns the skill screen to its starting state.
 * It shrinks the element frame, resets the visible DNA panel's entries, and makes the first DNA
 * panel the current one again. It then clears the navigation and selection fields and hides the
 * DNA effects. Finally it fades the first three children of the skill view back in.
 */
using System;
using DG.Tweening;
using Lemon;
using UnityEngine;
using XInputDotNetPure;
using Random = UnityEngine.Random;

public partial class NewUICtr : MonoBehaviour
{
    public void CombatSkillsEffectEsc()
    {
        //选择技能类 点击Esc时，动态技能材料效果消失
        ElementKuang.transform.DOScale(new Vector3(0.1f, 0.1f, 0.1f), 0.1f).SetUpdate(true);
        // The panels are checked in the order One, Two, Three, and only the first one active in
        // the hierarchy is reset; if none is active, only the shared reset after the chain runs.
        if (SkillDNAOne.activeInHierarchy)
        {
            for (int i = 0; i < SkillDNAOne.transform.childCount; i++)
            {
                //选择DNA1类型添加技能材料时
                GameObject child = SkillDNAOne.transform.GetChild(i).gameObject;
                // Only the entry's second child (index 1) is inspected, so each entry must have at
                // least two children. Because one name cannot match both strings, at most one of
                // the icon or name clears runs.
                if (child.transform.GetChild(1).name == "SkillIcon")
                {
                    child.transform.GetChild(1).GetComponent<UISprite>().spriteName = string.Empty;
                }

                if (child.transform.GetChild(1).name == "SkillName")
                {
                    child.transform.GetChild(1).GetComponent<UILabel>().text = string.Empty;
                }

                //当其他技能材料被单独点击后，如果之前有被点亮的的心专能，技能材料点击状态清零
                if (child.activeInHierarchy && child.GetComponent<UIToggle>().value)
                {
                    // Turning the toggle off and hiding the entry's sixth child (index 5) drops
                    // any highlighted material. Entries reaching this step must have at least six
                    // children.
                    child.GetComponent<UIToggle>().value = false;
                    child.transform.GetChild(5).gameObject.SetActive(false);
                }

                // Rebuilds the fading list look by position. With six entries the alphas become 1,
                // 1, 0.8, 0.4, 0.1 and 0. Only the first entry is at full scale; every later one
                // is set to 0.7.
                if (i == 0)
                {
                    child.GetComponent<UISprite>().alpha = 1;
                    child.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                }
                else if (i == 1)
                {
                    child.GetComponent<UISprite>().alpha = 1;
                    child.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                }
                else if (i == 2)
                {
                    child.GetComponent<UISprite>().alpha = 0.8f;
                    child.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                }
                else if (i == 3)
                {
                    child.GetComponent<UISprite>().alpha = 0.4f;
                    child.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                }
                else if (i == 4)
                {
                    child.GetComponent<UISprite>().alpha = 0.1f;
                    child.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                }
                else
                {
                    child.GetComponent<UISprite>().alpha = 0;
                    child.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                }
            }
        }
        else if (SkillDNATwo.activeInHierarchy)
        {
            // Applies the same per-entry reset as the first panel, but to the second DNA panel.
            for (int i = 0; i < SkillDNATwo.transform.childCount; i++)
            {
                //选择DNA2类型添加技能材料时
                GameObject child = SkillDNATwo.transform.GetChild(i).gameObject;
                if (child.transform.GetChild(1).name == "SkillIcon")
                {
                    child.transform.GetChild(1).GetComponent<UISprite>().spriteName = string.Empty;
                }

                if (child.transform.GetChild(1).name == "SkillName")
                {
                    child.transform.GetChild(1).GetComponent<UILabel>().text = string.Empty;
                }

                //当其他技能材料被单独点击后，如果之前有被点亮的的心专能，技能材料点击状态清零
                if (child.activeInHierarchy && child.GetComponent<UIToggle>().value)
                {
                    child.GetComponent<UIToggle>().value = false;
                    child.transform.GetChild(5).gameObject.SetActive(false);
                }

                if (i == 0)
                {
                    child.GetComponent<UISprite>().alpha = 1;
                    child.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                }
                else if (i == 1)
                {
                    child.GetComponent<UISprite>().alpha = 1;
                    child.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                }
                else if (i == 2)
                {
                    child.GetComponent<UISprite>().alpha = 0.8f;
                    child.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                }
                else if (i == 3)
                {
                    child.GetComponent<UISprite>().alpha = 0.4f;
                    child.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                }
                else if (i == 4)
                {
                    child.GetComponent<UISprite>().alpha = 0.1f;
                    child.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                }
                else
                {
                    child.GetComponent<UISprite>().alpha = 0;
                    child.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                }
            }

            // The second panel is hidden because the shared reset below always reactivates the
            // first panel. The first panel is never deactivated in this method.
            SkillDNATwo.SetActive(false);
        }
        else if (SkillDNAThree.activeInHierarchy)
        {
            // Applies the same per-entry reset to the third DNA panel.
            for (int i = 0; i < SkillDNAThree.transform.childCount; i++)
            {
                //选择DNA3类型添加技能材料时
                GameObject child = SkillDNAThree.transform.GetChild(i).gameObject;
                if (child.transform.GetChild(1).name == "SkillIcon")
                {
                    child.transform.GetChild(1).GetComponent<UISprite>().spriteName = string.Empty;
                }

                if (child.transform.GetChild(1).name == "SkillName")
                {
                    child.transform.GetChild(1).GetComponent<UILabel>().text = string.Empty;
                }

                //当其他技能材料被单独点击后，如果之前有被点亮的的心专能，技能材料点击状态清零
                if (child.activeInHierarchy && child.GetComponent<UIToggle>().value)
                {
                    child.GetComponent<UIToggle>().value = false;
                    child.transform.GetChild(5).gameObject.SetActive(false);
                }

                if (i == 0)
                {
                    child.GetComponent<UISprite>().alpha = 1;
                    child.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                }
                else if (i == 1)
                {
                    child.GetComponent<UISprite>().alpha = 1;
                    child.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                }
                else if (i == 2)
                {
                    child.GetComponent<UISprite>().alpha = 0.8f;
                    child.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                }
                else if (i == 3)
                {
                    child.GetComponent<UISprite>().alpha = 0.4f;
                    child.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                }
                else if (i == 4)
                {
                    child.GetComponent<UISprite>().alpha = 0.1f;
                    child.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                }
                else
                {
                    child.GetComponent<UISprite>().alpha = 0;
                    child.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                }
            }

            // Hidden for the same reason as the second panel, so only the first panel stays
            // visible.
            SkillDNAThree.SetActive(false);
        }

        // From here the steps run no matter which panel was active, putting the selection back on
        // the first DNA panel.
        SkillDNAOne.SetActive(true);
        // DNACtr.count and SkillMasteryShow's SelectDNAobj and skillid are set to match the first
        // panel, so both components agree with the panel just shown.
        gameObject.GetComponent<DNACtr>().count = 1;
        gameObject.GetComponent<SkillMasteryShow>().SelectDNAobj = SkillDNAOne;
        gameObject.GetComponent<SkillMasteryShow>().skillid = 1;
        // Restarts the ring animator at its "Start" state and sets its MoveNum parameter to 0,
        // separate from the MoveNum field below.
        SkillYuanHuan.GetComponent<Animator>().Play("Start");
        SkillYuanHuan.GetComponent<Animator>().SetInteger("MoveNum", 0);
        MoveNum = 99;
        ChoiseOne.SetActive(true);
        // These fields restore the navigation state to the role screen's skill configuration.
        // DNANum, HelpMoveNum and MoveCount go back to their starting counts.
        Select = "UIRole";
        SelectID = 2;
        FatherID = "2";
        SameSelect = string.Empty;
        Operation = EnumOperation.enumSkillsConfiguration;
        DNANum = 0;
        HelpMoveNum = 1;
        MoveCount = 0;
        CombatSkillsEffect.SetActive(false);
        // Turning off useeffect and zeroing time on the DNA effect controller stops its effect, so
        // it starts from zero when next enabled.
        DNAEffectCtr effect = CombatSkillsEffectDNAPanel.GetComponent<DNAEffectCtr>();
        effect.useeffect = false;
        effect.time = 0;
        DNAHuanObj.SetActive(false);
        ElementObj.SetActive(false);
        // SkillGame is reactivated before its tweens are configured. Each of the first three
        // children then gets the same three steps.
        SkillGame.SetActive(true);
        // Each tween's target alpha is set to 1. Enabling it and calling ResetToBeginning on
        // NGUI's TweenAlpha replays the fade from its start value, so the elements fade in again
        // even if an earlier fade already finished.
        SkillGame.transform.GetChild(0).GetComponent<TweenAlpha>().to = 1f;
        SkillGame.transform.GetChild(0).GetComponent<TweenAlpha>().enabled = true;
        SkillGame.transform.GetChild(0).GetComponent<TweenAlpha>().ResetToBeginning();
        SkillGame.transform.GetChild(1).GetComponent<TweenAlpha>().to = 1f;
        SkillGame.transform.GetChild(1).GetComponent<TweenAlpha>().enabled = true;
        SkillGame.transform.GetChild(1).GetComponent<TweenAlpha>().ResetToBeginning();
        SkillGame.transform.GetChild(2).GetComponent<TweenAlpha>().to = 1f;
        SkillGame.transform.GetChild(2).GetComponent<TweenAlpha>().enabled = true;
        SkillGame.transform.GetChild(2).GetComponent<TweenAlpha>().ResetToBeginning();
    }
}
