/*
 * Shows or hides the key-binding labels and two rows of overlay sprites on four skill buttons,
 * switching every frame on the value of `OtherStatus.HandlePlan`. `Start` caches the parts of each
 * button by fixed child indices. For slot `i`, child 4's first child is the key label, child 5 is
 * the first sprite row and child 6 is the second. `Update` depends on that cache, so it assumes
 * `Start` has already run and that the hierarchy keeps this layout.
 */
using UnityEngine;
using Lemon;
using Assets.Scripts.Model.DAL;
using Assets.Scripts.Model.Logic;

public class SkillButtonShow : MonoBehaviour {

    GameObject lable01;
    GameObject lable02;
    GameObject lable03;
    GameObject lable04;
    UISprite Skill_SB1_1;
    UISprite Skill_SB1_2;
    UISprite Skill_SB1_3;
    UISprite Skill_SB1_4;
    UISprite Skill_SB2_1;
    UISprite Skill_SB2_2;
    UISprite Skill_SB2_3;
    UISprite Skill_SB2_4;


    // Use this for initialization
    void Start () {
        // Each label is a grandchild of its slot, and its parent (child 4) carries the `UISprite`
        // that `Update` fades in and out as the label background.
        lable01 = gameObject.transform.GetChild(0).GetChild(4).GetChild(0).gameObject;
        lable02 = gameObject.transform.GetChild(1).GetChild(4).GetChild(0).gameObject;
        lable03 = gameObject.transform.GetChild(2).GetChild(4).GetChild(0).gameObject;
        lable04 = gameObject.transform.GetChild(3).GetChild(4).GetChild(0).gameObject;
        // These indices follow the child order of the button objects. Reordering the children
        // would give null components or the wrong sprites.
        Skill_SB2_1 = gameObject.transform.GetChild(0).GetChild(6).GetComponent<UISprite>();
        Skill_SB2_2 = gameObject.transform.GetChild(1).GetChild(6).GetComponent<UISprite>();
        Skill_SB2_3 = gameObject.transform.GetChild(2).GetChild(6).GetComponent<UISprite>();
        Skill_SB2_4 = gameObject.transform.GetChild(3).GetChild(6).GetComponent<UISprite>();

        Skill_SB1_1 = gameObject.transform.GetChild(0).GetChild(5).GetComponent<UISprite>();
        Skill_SB1_2 = gameObject.transform.GetChild(1).GetChild(5).GetComponent<UISprite>();
        Skill_SB1_3 = gameObject.transform.GetChild(2).GetChild(5).GetComponent<UISprite>();
        Skill_SB1_4 = gameObject.transform.GetChild(3).GetChild(5).GetComponent<UISprite>();
    }

    // Update is called once per frame
    void Update () {

        // Nothing is touched while this object is inactive, so the buttons keep whatever alpha
        // they had when it was last active.
        if (gameObject.activeInHierarchy)
        {
                // A value of 0 picks the key-label display. Any other value picks the second
                // sprite row.
                if (SingletonBase<OtherStatusManager>.Instance.OtherStatus.HandlePlan == 0)
                {
                    // Only the first background is tested, because both branches always set all
                    // four backgrounds together. A background alpha strictly between 0 and 1
                    // matches neither test and is left as it is.
                    if (lable01.transform.parent.GetComponent<UISprite>().alpha == 0)
                    {
                        lable01.transform.parent.GetComponent<UISprite>().alpha = 1;
                        lable02.transform.parent.GetComponent<UISprite>().alpha = 1;
                        lable03.transform.parent.GetComponent<UISprite>().alpha = 1;
                        lable04.transform.parent.GetComponent<UISprite>().alpha = 1;
                    }

                    // The texts are rewritten every frame, so a rebound key shows on the next
                    // frame.
                    lable01.GetComponent<UILabel>().text = LGameSetting.GetInputKey(InputCode.Skill1).ToUpper();
                    lable02.GetComponent<UILabel>().text = LGameSetting.GetInputKey(InputCode.Skill2).ToUpper();
                    lable03.GetComponent<UILabel>().text = LGameSetting.GetInputKey(InputCode.Skill3).ToUpper();
                    lable04.GetComponent<UILabel>().text = LGameSetting.GetInputKey(InputCode.Skill4).ToUpper();

                    // Both sprite rows are hidden in this mode, leaving only the key labels
                    // visible.
                    Skill_SB1_1.alpha = 0;
                    Skill_SB1_2.alpha = 0;
                    Skill_SB1_3.alpha = 0;
                    Skill_SB1_4.alpha = 0;
                    Skill_SB2_1.alpha = 0;
                    Skill_SB2_2.alpha = 0;
                    Skill_SB2_3.alpha = 0;
                    Skill_SB2_4.alpha = 0;

                }
                else
                {
                    // This mirrors the check above and fires only when the first background is
                    // exactly opaque.
                    if (lable01.transform.parent.GetComponent<UISprite>().alpha == 1) {

                        lable01.transform.parent.GetComponent<UISprite>().alpha = 0;
                        lable02.transform.parent.GetComponent<UISprite>().alpha = 0;
                        lable03.transform.parent.GetComponent<UISprite>().alpha = 0;
                        lable04.transform.parent.GetComponent<UISprite>().alpha = 0;
                    }

                    // In this mode the second row is shown and the first is hidden. The first row
                    // therefore ends at alpha 0 in both branches.
                    Skill_SB2_1.alpha = 1;
                    Skill_SB2_2.alpha = 1;
                    Skill_SB2_3.alpha = 1;
                    Skill_SB2_4.alpha = 1;

                    Skill_SB1_1.alpha = 0;
                    Skill_SB1_2.alpha = 0;
                    Skill_SB1_3.alpha = 0;
                    Skill_SB1_4.alpha = 0;
                }

        }
    }



}
