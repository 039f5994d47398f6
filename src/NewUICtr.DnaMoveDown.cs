/*
 * Advances the selection in the on-screen DNA slot strip by one slot and drives the matching ring,
 * molecule and fade animations. MoveDNADown picks whichever of the three slot groups is active and
 * finds its selected UIToggle child. It then hands the selection to the next child, unless that
 * slot lies in a segment whose per-group unlock flag is off. Two animator states on SkillYuanHuan
 * divert the step into a fixed re-layout that returns early; otherwise the shared MoveNum counter
 * is advanced and written into that animator. A final pass rebuilds TweenAlpha targets so the
 * selected slot and three neighbours on each side stay bright around a ring of eighteen slots,
 * hides locked segments, and starts the fades.
 */
using System;
using System.Linq;

using DG.Tweening;


using Newtonsoft.Json;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

using XInputDotNetPure;

using Random = UnityEngine.Random;

public partial class NewUICtr : MonoBehaviour
{
    /// <summary>
    /// Each call moves the selection at most one child further, deciding everything from the
    /// current scene state and the MoveNum field. It returns early with nothing changed when the
    /// next slot is locked. It also returns early after either special re-layout, which skips the
    /// MoveNum update and the fade pass further down.
    /// </summary>
    public void MoveDNADown()
    {
        // Stays null if none of the three groups is active, and every later step reads this
        // object's children, so one group must be showing when this runs. If several are active,
        // the first in the order One, Two, Three is used.
        GameObject toMoveGameObject = null;
        //判断那个DAN活动组件是显示的
        if (SkillDNAOne.activeInHierarchy)
        {
            toMoveGameObject = SkillDNAOne;
        }
        else if (SkillDNATwo.activeInHierarchy)
        {
            toMoveGameObject = SkillDNATwo;
        }
        else if (SkillDNAThree.activeInHierarchy)
        {
            toMoveGameObject = SkillDNAThree;
        }

        //开始查找那个组件是选中的
        for (int i = 0; i < toMoveGameObject.transform.childCount; i++)
        {
            // Each child of the group is one slot, and its UIToggle value marks the current
            // selection.
            var getToggle = toMoveGameObject.transform.GetChild(i).gameObject;
            var getToggleComponent = getToggle.GetComponent<UIToggle>();
            // Only the selected slot acts. If no slot is selected, or the selected one is the last
            // child, the loop ends without moving anything, yet the MoveNum update and fade pass
            // below still run.
            if (getToggleComponent.value)
            {
                //找到当前选中的那个控件 开始判断当前选中的是那个
                if (i == toMoveGameObject.transform.childCount - 1)
                {
                    //判断是不是最后一个如果是最后一个代表不在往下走了
                    break;
                }

                // Slots 0 to 5, 6 to 11 and 12 to 17 are treated as three segments: the lock pass
                // near the end hides slots above 5 and above 11. Stepping from slot 5 to 6 enters
                // the second segment, so the active group's own Two flag is checked first. A false
                // flag returns at once, leaving the toggles, the animator and MoveNum untouched.
                if (i == 5)
                {
                    //配置选择器超过6个后 走DNA链
                    if (SkillDNAOne == toMoveGameObject)
                    {
                        //判断第一个选择器是不是开启了
                        if (DNAMoveTwoBool == false)
                        {
                            return;
                        }
                    }
                    else if (SkillDNATwo == toMoveGameObject)
                    {
                        //判断第二个选择器是不是开启了
                        if (DNAMoveTwoBool02 == false)
                        {
                            return;
                        }
                    }
                    else if (SkillDNAThree == toMoveGameObject)
                    {
                        //判断第三个选择器是不是开启了
                        if (DNAMoveTwoBool03 == false)
                        {
                            return;
                        }
                    }
                }

                // Same gate one segment later. Leaving slot 11 for slot 12 requires the active
                // group's Tree flag, which is checked independently of the Two flag.
                if (i == 11)
                {
                    //配置选择器超过12个后 走DNA链
                    if (SkillDNAOne == toMoveGameObject)
                    {
                        //判断第一个选择器是不是开启了
                        if (DNAMoveTreeBool == false)
                        {
                            return;
                        }
                    }
                    else if (SkillDNATwo == toMoveGameObject)
                    {
                        //判断第二个选择器是不是开启了
                        if (DNAMoveTreeBool02 == false)
                        {
                            return;
                        }
                    }
                    else if (SkillDNAThree == toMoveGameObject)
                    {
                        //判断第三个选择器是不是开启了
                        if (DNAMoveTreeBool03 == false)
                        {
                            return;
                        }
                    }
                }


                //判断下一个转换DNA链元素
                if (SkillYuanHuan.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("40_120") && i == 6)
                {
                    // Special case: SkillYuanHuan's base layer is in state 40_120 and slot 6 is
                    // selected. The ring jumps straight to state 7, and slots 3 to 11 are re-laid
                    // out around slot 7 instead of taking the generic step below.
                    SkillYuanHuan.GetComponent<Animator>().Play("7");
                    // MoveNum is written directly here, and the early return below bypasses the
                    // increment further down. The next pass through that increment turns this 6
                    // into 7.
                    MoveNum = 6;
                    // Every slot in this block gets the same 0.05 s delay and 0.14 s scale tween;
                    // only the toggle, target scale and sprite alpha differ. No from scale is set,
                    // unlike the generic step, so each tween starts from whatever from value its
                    // component already holds.
                    var toClose = toMoveGameObject.transform.GetChild(3).gameObject;
                    toClose.GetComponent<UIToggle>().value = false;
                    toClose.GetComponent<TweenScale>().delay = 0.05f;
                    toClose.GetComponent<TweenScale>().duration = 0.14f;
                    toClose.GetComponent<TweenScale>().to = new Vector3(0.7f, 0.7f, 0.7f);
                    toClose.GetComponent<TweenScale>().enabled = true;
                    toClose.GetComponent<TweenScale>().ResetToBeginning();
                    toClose.GetComponent<UISprite>().alpha = 0.1f;

                    // Alphas across slots 3 to 11 run 0.1, 0.4, 0.7, 1, then 1 for the new
                    // selection, then 1, 0.7, 0.4, 0.1. This gives a symmetric fade centred on
                    // slot 7.
                    var toCloseSix = toMoveGameObject.transform.GetChild(4).gameObject;
                    toCloseSix.GetComponent<UIToggle>().value = false;
                    toCloseSix.GetComponent<TweenScale>().delay = 0.05f;
                    toCloseSix.GetComponent<TweenScale>().duration = 0.14f;
                    toCloseSix.GetComponent<TweenScale>().to = new Vector3(0.7f, 0.7f, 0.7f);
                    toCloseSix.GetComponent<TweenScale>().enabled = true;
                    toCloseSix.GetComponent<TweenScale>().ResetToBeginning();
                    toCloseSix.GetComponent<UISprite>().alpha = 0.4f;

                    var toZero = toMoveGameObject.transform.GetChild(5).gameObject;
                    toZero.GetComponent<UIToggle>().value = false;
                    toZero.GetComponent<TweenScale>().delay = 0.05f;
                    toZero.GetComponent<TweenScale>().duration = 0.14f;
                    toZero.GetComponent<TweenScale>().to = new Vector3(0.7f, 0.7f, 0.7f);
                    toZero.GetComponent<TweenScale>().enabled = true;
                    toZero.GetComponent<TweenScale>().ResetToBeginning();
                    toZero.GetComponent<UISprite>().alpha = 0.7f;

                    var toZeroSeven = toMoveGameObject.transform.GetChild(6).gameObject;
                    toZeroSeven.GetComponent<UIToggle>().value = false;
                    toZeroSeven.GetComponent<TweenScale>().delay = 0.05f;
                    toZeroSeven.GetComponent<TweenScale>().duration = 0.14f;
                    toZeroSeven.GetComponent<TweenScale>().to = new Vector3(0.7f, 0.7f, 0.7f);
                    toZeroSeven.GetComponent<TweenScale>().enabled = true;
                    toZeroSeven.GetComponent<TweenScale>().ResetToBeginning();
                    toZeroSeven.GetComponent<UISprite>().alpha = 1f;

                    // Slot 7 becomes the selection: its toggle is switched on and it scales to
                    // full size while every other slot in this block shrinks to 0.7.
                    var toUp = toMoveGameObject.transform.GetChild(7).gameObject;
                    toUp.GetComponent<UIToggle>().value = true;
                    toUp.GetComponent<TweenScale>().delay = 0.05f;
                    toUp.GetComponent<TweenScale>().duration = 0.14f;
                    toUp.GetComponent<TweenScale>().to = new Vector3(1f, 1f, 1f);
                    toUp.GetComponent<TweenScale>().enabled = true;
                    toUp.GetComponent<TweenScale>().ResetToBeginning();
                    toUp.GetComponent<UISprite>().alpha = 1f;

                    var toDown = toMoveGameObject.transform.GetChild(8).gameObject;
                    toDown.GetComponent<UIToggle>().value = false;
                    toDown.GetComponent<TweenScale>().delay = 0.05f;
                    toDown.GetComponent<TweenScale>().duration = 0.14f;
                    toDown.GetComponent<TweenScale>().to = new Vector3(0.7f, 0.7f, 0.7f);
                    toDown.GetComponent<TweenScale>().enabled = true;
                    toDown.GetComponent<TweenScale>().ResetToBeginning();
                    toDown.GetComponent<UISprite>().alpha = 1f;

                    var toDownNine = toMoveGameObject.transform.GetChild(9).gameObject;
                    toDownNine.GetComponent<UIToggle>().value = false;
                    toDownNine.GetComponent<TweenScale>().delay = 0.05f;
                    toDownNine.GetComponent<TweenScale>().duration = 0.14f;
                    toDownNine.GetComponent<TweenScale>().to = new Vector3(0.7f, 0.7f, 0.7f);
                    toDownNine.GetComponent<TweenScale>().enabled = true;
                    toDownNine.GetComponent<TweenScale>().ResetToBeginning();
                    toDownNine.GetComponent<UISprite>().alpha = 0.7f;

                    var toDownNineTen = toMoveGameObject.transform.GetChild(10).gameObject;
                    toDownNineTen.GetComponent<UIToggle>().value = false;
                    toDownNineTen.GetComponent<TweenScale>().delay = 0.05f;
                    toDownNineTen.GetComponent<TweenScale>().duration = 0.14f;
                    toDownNineTen.GetComponent<TweenScale>().to = new Vector3(0.7f, 0.7f, 0.7f);
                    toDownNineTen.GetComponent<TweenScale>().enabled = true;
                    toDownNineTen.GetComponent<TweenScale>().ResetToBeginning();
                    toDownNineTen.GetComponent<UISprite>().alpha = 0.4f;

                    var toOneTen = toMoveGameObject.transform.GetChild(11).gameObject;
                    toOneTen.GetComponent<UIToggle>().value = false;
                    toOneTen.GetComponent<TweenScale>().delay = 0.05f;
                    toOneTen.GetComponent<TweenScale>().duration = 0.14f;
                    toOneTen.GetComponent<TweenScale>().to = new Vector3(0.7f, 0.7f, 0.7f);
                    toOneTen.GetComponent<TweenScale>().enabled = true;
                    toOneTen.GetComponent<TweenScale>().ResetToBeginning();
                    toOneTen.GetComponent<UISprite>().alpha = 0.1f;

                    // Returning here skips the MoveNum increment, the SkillYuanHuan parameter
                    // write and the TweenAlpha pass. These slots therefore keep the alphas
                    // assigned directly above.
                    return;
                }

                // Second special case, same shape as the first but one segment later. In state
                // 160_240 with slot 12 selected, the ring plays state 13, slots 9 to 17 are
                // re-laid out, and slot 13 becomes the selection.
                if (SkillYuanHuan.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("160_240") && i == 12)
                {
                    SkillYuanHuan.GetComponent<Animator>().Play("13");
                    // As with 6 above, this value escapes the increment because of the early
                    // return, so the next ordinary step makes it 13.
                    MoveNum = 12;

                    // Slots 9 to 12 and 14 to 17 receive the same mirrored ramp as the first case:
                    // 0.1, 0.4, 0.7, 1 on one side and 1, 0.7, 0.4, 0.1 on the other.
                    var toClose = toMoveGameObject.transform.GetChild(9).gameObject;
                    toClose.GetComponent<UIToggle>().value = false;
                    toClose.GetComponent<TweenScale>().delay = 0.05f;
                    toClose.GetComponent<TweenScale>().duration = 0.14f;
                    toClose.GetComponent<TweenScale>().to = new Vector3(0.7f, 0.7f, 0.7f);
                    toClose.GetComponent<TweenScale>().enabled = true;
                    toClose.GetComponent<TweenScale>().ResetToBeginning();
                    toClose.GetComponent<UISprite>().alpha = 0.1f;

                    var toCloseSix = toMoveGameObject.transform.GetChild(10).gameObject;
                    toCloseSix.GetComponent<UIToggle>().value = false;
                    toCloseSix.GetComponent<TweenScale>().delay = 0.05f;
                    toCloseSix.GetComponent<TweenScale>().duration = 0.14f;
                    toCloseSix.GetComponent<TweenScale>().to = new Vector3(0.7f, 0.7f, 0.7f);
                    toCloseSix.GetComponent<TweenScale>().enabled = true;
                    toCloseSix.GetComponent<TweenScale>().ResetToBeginning();
                    toCloseSix.GetComponent<UISprite>().alpha = 0.4f;

                    var toZero = toMoveGameObject.transform.GetChild(11).gameObject;
                    toZero.GetComponent<UIToggle>().value = false;
                    toZero.GetComponent<TweenScale>().delay = 0.05f;
                    toZero.GetComponent<TweenScale>().duration = 0.14f;
                    toZero.GetComponent<TweenScale>().to = new Vector3(0.7f, 0.7f, 0.7f);
                    toZero.GetComponent<TweenScale>().enabled = true;
                    toZero.GetComponent<TweenScale>().ResetToBeginning();
                    toZero.GetComponent<UISprite>().alpha = 0.7f;

                    var toZeroSeven = toMoveGameObject.transform.GetChild(12).gameObject;
                    toZeroSeven.GetComponent<UIToggle>().value = false;
                    toZeroSeven.GetComponent<TweenScale>().delay = 0.05f;
                    toZeroSeven.GetComponent<TweenScale>().duration = 0.14f;
                    toZeroSeven.GetComponent<TweenScale>().to = new Vector3(0.7f, 0.7f, 0.7f);
                    toZeroSeven.GetComponent<TweenScale>().enabled = true;
                    toZeroSeven.GetComponent<TweenScale>().ResetToBeginning();
                    toZeroSeven.GetComponent<UISprite>().alpha = 1f;

                    // Slot 13 is switched on and scaled to full size, matching the role slot 7
                    // played in the first case.
                    var toUp = toMoveGameObject.transform.GetChild(13).gameObject;
                    toUp.GetComponent<UIToggle>().value = true;
                    toUp.GetComponent<TweenScale>().delay = 0.05f;
                    toUp.GetComponent<TweenScale>().duration = 0.14f;
                    toUp.GetComponent<TweenScale>().to = new Vector3(1f, 1f, 1f);
                    toUp.GetComponent<TweenScale>().enabled = true;
                    toUp.GetComponent<TweenScale>().ResetToBeginning();
                    toUp.GetComponent<UISprite>().alpha = 1f;

                    var toDown = toMoveGameObject.transform.GetChild(14).gameObject;
                    toDown.GetComponent<UIToggle>().value = false;
                    toDown.GetComponent<TweenScale>().delay = 0.05f;
                    toDown.GetComponent<TweenScale>().duration = 0.14f;
                    toDown.GetComponent<TweenScale>().to = new Vector3(0.7f, 0.7f, 0.7f);
                    toDown.GetComponent<TweenScale>().enabled = true;
                    toDown.GetComponent<TweenScale>().ResetToBeginning();
                    toDown.GetComponent<UISprite>().alpha = 1f;

                    var toDownNine = toMoveGameObject.transform.GetChild(15).gameObject;
                    toDownNine.GetComponent<UIToggle>().value = false;
                    toDownNine.GetComponent<TweenScale>().delay = 0.05f;
                    toDownNine.GetComponent<TweenScale>().duration = 0.14f;
                    toDownNine.GetComponent<TweenScale>().to = new Vector3(0.7f, 0.7f, 0.7f);
                    toDownNine.GetComponent<TweenScale>().enabled = true;
                    toDownNine.GetComponent<TweenScale>().ResetToBeginning();
                    toDownNine.GetComponent<UISprite>().alpha = 0.7f;

                    var toDownNineTen = toMoveGameObject.transform.GetChild(16).gameObject;
                    toDownNineTen.GetComponent<UIToggle>().value = false;
                    toDownNineTen.GetComponent<TweenScale>().delay = 0.05f;
                    toDownNineTen.GetComponent<TweenScale>().duration = 0.14f;
                    toDownNineTen.GetComponent<TweenScale>().to = new Vector3(0.7f, 0.7f, 0.7f);
                    toDownNineTen.GetComponent<TweenScale>().enabled = true;
                    toDownNineTen.GetComponent<TweenScale>().ResetToBeginning();
                    toDownNineTen.GetComponent<UISprite>().alpha = 0.4f;

                    var toOneTen = toMoveGameObject.transform.GetChild(17).gameObject;
                    toOneTen.GetComponent<UIToggle>().value = false;
                    toOneTen.GetComponent<TweenScale>().delay = 0.05f;
                    toOneTen.GetComponent<TweenScale>().duration = 0.14f;
                    toOneTen.GetComponent<TweenScale>().to = new Vector3(0.7f, 0.7f, 0.7f);
                    toOneTen.GetComponent<TweenScale>().enabled = true;
                    toOneTen.GetComponent<TweenScale>().ResetToBeginning();
                    toOneTen.GetComponent<UISprite>().alpha = 0.1f;


                    // Same early exit as the first special case: no MoveNum increment and no fade
                    // pass.
                    return;
                }

                // Generic step: the old slot loses its toggle and shrinks from full size to 0.7,
                // then the next child gains it and grows from 0.7 to full size. Setting both from
                // and to before ResetToBeginning makes each tween replay from a fixed scale on
                // every call.
                getToggle.GetComponent<UIToggle>().value = false;
                getToggle.GetComponent<TweenScale>().delay = 0.05f;
                getToggle.GetComponent<TweenScale>().duration = 0.14f;
                getToggle.GetComponent<TweenScale>().from = new Vector3(1f, 1f, 1f);
                getToggle.GetComponent<TweenScale>().to = new Vector3(0.7f, 0.7f, 0.7f);
                getToggle.GetComponent<TweenScale>().enabled = true;
                getToggle.GetComponent<TweenScale>().ResetToBeginning();
                // i + 1 is a valid index here, because a selected last child already broke out of
                // the loop above.
                getToggle = toMoveGameObject.transform.GetChild(i + 1).gameObject;

                getToggle.GetComponent<TweenScale>().delay = 0.05f;
                getToggle.GetComponent<TweenScale>().duration = 0.14f;
                getToggle.GetComponent<UIToggle>().value = true;
                getToggle.GetComponent<TweenScale>().from = new Vector3(0.7f, 0.7f, 0.7f);
                getToggle.GetComponent<TweenScale>().to = new Vector3(1, 1, 1);
                getToggle.GetComponent<TweenScale>().enabled = true;
                getToggle.GetComponent<TweenScale>().ResetToBeginning();

                // The new slot's sixth child carries a molecule number in its name. int.Parse
                // turns a name such as 07 into 7, giving the animator state molecule_7. A name
                // that is not an integer throws here, so none of the effects below run.
                var elementedName = "molecule_" + int.Parse(getToggle.transform.GetChild(5).gameObject.name);
                ElementObjNum.GetComponent<Animator>().Play(elementedName);
                // The new slot's fifth child picks the line effect. When it is active, both line
                // animators close; otherwise the first opens while the second still closes.
                if (getToggle.transform.GetChild(4).gameObject.activeInHierarchy)
                {
                    ElemnetXian.GetComponent<Animator>().Play("xiantiao_Close");
                    ElemnetXian1.GetComponent<Animator>().Play("xiantiao_Close");
                }
                else
                {
                    ElemnetXian.GetComponent<Animator>().Play("xiantiao_Open");
                    ElemnetXian1.GetComponent<Animator>().Play("xiantiao_Close");
                }

                // The float lower bound selects the float overload, so the result can be any value
                // from 1 to 11 inclusive, not only whole numbers.
                var fenzunum = Random.Range(1f, 11);
                // The same random value is written into the Take 001 clip position and passed to
                // ResetFenzi, so both receive one shared value.
                ElementAll.GetComponent<Animation>()["Take 001"].normalizedTime = fenzunum;
                gameObject.GetComponent<UIParticleUnsacleTime>().ResetFenzi(fenzunum);
                // This flag is raised only on the generic step, never on a blocked move, a
                // last-slot stop or either special re-layout.
                DNAMoveElementBool = true;

                // The Blur is found purely by child position on this object, so reordering those
                // children changes which object gets blurred.
                gameObject.transform.GetChild(1).GetChild(1).GetComponent<Blur>().enabled = true;

                // Stops the scan; otherwise the next iteration would find the freshly selected
                // child and move the selection a second time in one call.
                break;
            }
        }


        //判断下一个转换火箭转向方向
        if (MoveNum == 99)
        {
            // 99 acts as a sentinel. It resets the ring to state 1 and continues from 19, which
            // the wrap rule below turns into 1 on the following step. This block runs even when no
            // slot moved.
            SkillYuanHuan.GetComponent<Animator>().Play("1");
            MoveNum = 19;
        }
        else if (MoveNum < 0)
        {
            // A negative value is only flipped to its positive value, not incremented; for
            // example, -5 becomes 5 and the ring is told 5.
            MoveNum *= -1;
        }
        else if (MoveNum >= 0)
        {
            // Ordinary step: add one, with two fix-ups. For example, 15 becomes 16, 16 stays 16
            // because 17 is pushed back, 18 becomes 19, and 19 becomes 20, which wraps to 1.
            MoveNum += 1;
            if (MoveNum == 17)
            {
                MoveNum = 16;
            }

            if (MoveNum == 20)
            {
                MoveNum = 1;
            }
        }


        // Written after the update above, so the ring animator always sees the new MoveNum. Its
        // playback runs at 1.5 times normal speed.
        SkillYuanHuan.GetComponent<Animator>().SetInteger("MoveNum", MoveNum);
        SkillYuanHuan.GetComponent<Animator>().speed = 1.5f;


        // Fade pass, first sweep: every child of the active group gets a TweenAlpha, added on the
        // spot if missing. Each is set to fade over 0.15 s down to 0.1; the next sweep raises the
        // targets around the selection.
        for (int i = 0; i < toMoveGameObject.transform.childCount; i++)
        {
            var getGameObject = toMoveGameObject.transform.GetChild(i).gameObject;
            var getTweenAlpha = getGameObject.GetComponent<TweenAlpha>();
            if (getTweenAlpha == null)
            {
                getTweenAlpha = getGameObject.AddComponent<TweenAlpha>();
            }

            getTweenAlpha.duration = 0.15f;
            // Starting from the live sprite alpha means a fade begins where the slot currently is,
            // even if an earlier fade was cut short.
            getTweenAlpha.from = getGameObject.GetComponent<UISprite>().alpha;
            getTweenAlpha.to = 0.1f;
        }

        // Second sweep: finds the selected child, which after a generic step is the one just moved
        // to, and brightens its neighbours. The slots are handled as a ring of eighteen, indices 0
        // to 17, so neighbours wrap across the seam between 17 and 0.
        for (int i = 0; i < toMoveGameObject.transform.childCount; i++)
        {
            var getToggle = toMoveGameObject.transform.GetChild(i).gameObject;
            // Clears any leftover delay so that every fade starts together when the tweens are
            // enabled at the end.
            getToggle.GetComponent<TweenAlpha>().delay = 0f;
            // Every selected child applies its pattern; if more than one were selected, a later
            // one overwrites the targets they share.
            if (getToggle.GetComponent<UIToggle>().value)
            {
                //根据不同的角度刷新显示效果
                if (i == 0)
                {
                    // Slot 0 wraps backwards: 1 and 17 go to full, 2 and 16 to 0.8, 3 and 15 to
                    // 0.4.
                    getToggle.GetComponent<TweenAlpha>().duration = 0.15f;
                    getToggle.GetComponent<TweenAlpha>().to = 1f;
                    getToggle = toMoveGameObject.transform.GetChild(1).gameObject;

                    getToggle.GetComponent<TweenAlpha>().duration = 0.15f;
                    getToggle.GetComponent<TweenAlpha>().to = 1;

                    getToggle = toMoveGameObject.transform.GetChild(2).gameObject;
                    getToggle.GetComponent<TweenAlpha>().duration = 0.15f;
                    getToggle.GetComponent<TweenAlpha>().to = 0.8f;

                    getToggle = toMoveGameObject.transform.GetChild(3).gameObject;
                    getToggle.GetComponent<TweenAlpha>().duration = 0.15f;
                    getToggle.GetComponent<TweenAlpha>().to = 0.4f;

                    getToggle = toMoveGameObject.transform.GetChild(15).gameObject;
                    getToggle.GetComponent<TweenAlpha>().duration = 0.15f;
                    getToggle.GetComponent<TweenAlpha>().to = 0.4f;
                    getToggle = toMoveGameObject.transform.GetChild(16).gameObject;
                    getToggle.GetComponent<TweenAlpha>().duration = 0.15f;
                    getToggle.GetComponent<TweenAlpha>().to = 0.8f;
                    getToggle = toMoveGameObject.transform.GetChild(17).gameObject;
                    getToggle.GetComponent<TweenAlpha>().duration = 0.15f;
                    getToggle.GetComponent<TweenAlpha>().to = 1f;
                }
                else if (i == 1)
                {
                    // Slot 1: 0 and 2 at full, 17 and 3 at 0.8, 16 and 4 at 0.4.
                    getToggle.GetComponent<TweenAlpha>().duration = 0.15f;
                    getToggle.GetComponent<TweenAlpha>().to = 1f;

                    getToggle = toMoveGameObject.transform.GetChild(16).gameObject;
                    getToggle.GetComponent<TweenAlpha>().duration = 0.15f;
                    getToggle.GetComponent<TweenAlpha>().to = 0.4f;

                    getToggle = toMoveGameObject.transform.GetChild(17).gameObject;
                    getToggle.GetComponent<TweenAlpha>().duration = 0.15f;
                    getToggle.GetComponent<TweenAlpha>().to = 0.8f;

                    getToggle = toMoveGameObject.transform.GetChild(0).gameObject;
                    getToggle.GetComponent<TweenAlpha>().duration = 0.15f;
                    getToggle.GetComponent<TweenAlpha>().to = 1f;

                    getToggle = toMoveGameObject.transform.GetChild(2).gameObject;
                    getToggle.GetComponent<TweenAlpha>().duration = 0.15f;
                    getToggle.GetComponent<TweenAlpha>().to = 1;

                    getToggle = toMoveGameObject.transform.GetChild(3).gameObject;
                    getToggle.GetComponent<TweenAlpha>().duration = 0.15f;
                    getToggle.GetComponent<TweenAlpha>().to = 0.8f;

                    getToggle = toMoveGameObject.transform.GetChild(4).gameObject;
                    getToggle.GetComponent<TweenAlpha>().duration = 0.15f;
                    getToggle.GetComponent<TweenAlpha>().to = 0.4f;
                }
                else if (i == 2)
                {
                    // Slot 2: 1 and 3 at full, 0 and 4 at 0.8, 17 and 5 at 0.4.
                    getToggle.GetComponent<TweenAlpha>().duration = 0.15f;
                    getToggle.GetComponent<TweenAlpha>().to = 1f;

                    getToggle = toMoveGameObject.transform.GetChild(17).gameObject;
                    getToggle.GetComponent<TweenAlpha>().duration = 0.15f;
                    getToggle.GetComponent<TweenAlpha>().to = 0.4f;

                    getToggle = toMoveGameObject.transform.GetChild(0).gameObject;
                    getToggle.GetComponent<TweenAlpha>().duration = 0.15f;
                    getToggle.GetComponent<TweenAlpha>().to = 0.8f;

                    getToggle = toMoveGameObject.transform.GetChild(1).gameObject;
                    getToggle.GetComponent<TweenAlpha>().duration = 0.15f;
                    getToggle.GetComponent<TweenAlpha>().to = 1;

                    getToggle = toMoveGameObject.transform.GetChild(3).gameObject;
                    getToggle.GetComponent<TweenAlpha>().duration = 0.15f;
                    getToggle.GetComponent<TweenAlpha>().to = 1f;

                    getToggle = toMoveGameObject.transform.GetChild(4).gameObject;
                    getToggle.GetComponent<TweenAlpha>().duration = 0.15f;
                    getToggle.GetComponent<TweenAlpha>().to = 0.8f;

                    getToggle = toMoveGameObject.transform.GetChild(5).gameObject;
                    getToggle.GetComponent<TweenAlpha>().duration = 0.15f;
                    getToggle.GetComponent<TweenAlpha>().to = 0.4f;
                }
                else if (i == 15)
                {
                    // Slot 15 wraps forwards: 14 and 16 at full, 13 and 17 at 0.8, 12 and 0 at
                    // 0.4.
                    getToggle.GetComponent<TweenAlpha>().duration = 0.15f;
                    getToggle.GetComponent<TweenAlpha>().to = 1f;

                    getToggle = toMoveGameObject.transform.GetChild(16).gameObject;
                    getToggle.GetComponent<TweenAlpha>().duration = 0.15f;
                    getToggle.GetComponent<TweenAlpha>().to = 1;

                    getToggle = toMoveGameObject.transform.GetChild(17).gameObject;
                    getToggle.GetComponent<TweenAlpha>().duration = 0.15f;
                    getToggle.GetComponent<TweenAlpha>().to = 0.8f;

                    getToggle = toMoveGameObject.transform.GetChild(0).gameObject;
                    getToggle.GetComponent<TweenAlpha>().duration = 0.15f;
                    getToggle.GetComponent<TweenAlpha>().to = 0.4f;

                    getToggle = toMoveGameObject.transform.GetChild(14).gameObject;
                    getToggle.GetComponent<TweenAlpha>().duration = 0.15f;
                    getToggle.GetComponent<TweenAlpha>().to = 1f;

                    getToggle = toMoveGameObject.transform.GetChild(13).gameObject;
                    getToggle.GetComponent<TweenAlpha>().duration = 0.15f;
                    getToggle.GetComponent<TweenAlpha>().to = 0.8f;

                    getToggle = toMoveGameObject.transform.GetChild(12).gameObject;
                    getToggle.GetComponent<TweenAlpha>().duration = 0.15f;
                    getToggle.GetComponent<TweenAlpha>().to = 0.4f;
                }
                else if (i == 16)
                {
                    // Slot 16: 15 and 17 at full, 14 and 0 at 0.8, 13 and 1 at 0.4.
                    getToggle.GetComponent<TweenAlpha>().duration = 0.15f;
                    getToggle.GetComponent<TweenAlpha>().to = 1f;

                    getToggle = toMoveGameObject.transform.GetChild(17).gameObject;
                    getToggle.GetComponent<TweenAlpha>().duration = 0.15f;
                    getToggle.GetComponent<TweenAlpha>().to = 1f;

                    getToggle = toMoveGameObject.transform.GetChild(0).gameObject;
                    getToggle.GetComponent<TweenAlpha>().duration = 0.15f;
                    getToggle.GetComponent<TweenAlpha>().to = 0.8f;

                    getToggle = toMoveGameObject.transform.GetChild(1).gameObject;
                    getToggle.GetComponent<TweenAlpha>().duration = 0.15f;
                    getToggle.GetComponent<TweenAlpha>().to = 0.4f;

                    getToggle = toMoveGameObject.transform.GetChild(15).gameObject;
                    getToggle.GetComponent<TweenAlpha>().duration = 0.15f;
                    getToggle.GetComponent<TweenAlpha>().to = 1;

                    getToggle = toMoveGameObject.transform.GetChild(14).gameObject;
                    getToggle.GetComponent<TweenAlpha>().duration = 0.15f;
                    getToggle.GetComponent<TweenAlpha>().to = 0.8f;

                    getToggle = toMoveGameObject.transform.GetChild(13).gameObject;
                    getToggle.GetComponent<TweenAlpha>().duration = 0.15f;
                    getToggle.GetComponent<TweenAlpha>().to = 0.4f;
                }
                else if (i == 17)
                {
                    // Slot 17: 16 and 0 at full, 15 and 1 at 0.8, 14 and 2 at 0.4.
                    getToggle.GetComponent<TweenAlpha>().duration = 0.15f;
                    getToggle.GetComponent<TweenAlpha>().to = 1f;

                    getToggle = toMoveGameObject.transform.GetChild(16).gameObject;
                    getToggle.GetComponent<TweenAlpha>().duration = 0.15f;
                    getToggle.GetComponent<TweenAlpha>().to = 1f;

                    getToggle = toMoveGameObject.transform.GetChild(15).gameObject;
                    getToggle.GetComponent<TweenAlpha>().duration = 0.15f;
                    getToggle.GetComponent<TweenAlpha>().to = 0.8f;

                    getToggle = toMoveGameObject.transform.GetChild(14).gameObject;
                    getToggle.GetComponent<TweenAlpha>().duration = 0.15f;
                    getToggle.GetComponent<TweenAlpha>().to = 0.4f;

                    getToggle = toMoveGameObject.transform.GetChild(0).gameObject;
                    getToggle.GetComponent<TweenAlpha>().duration = 0.15f;
                    getToggle.GetComponent<TweenAlpha>().to = 1;

                    getToggle = toMoveGameObject.transform.GetChild(1).gameObject;
                    getToggle.GetComponent<TweenAlpha>().duration = 0.15f;
                    getToggle.GetComponent<TweenAlpha>().to = 0.8f;

                    getToggle = toMoveGameObject.transform.GetChild(2).gameObject;
                    getToggle.GetComponent<TweenAlpha>().duration = 0.15f;
                    getToggle.GetComponent<TweenAlpha>().to = 0.4f;
                }
                else
                {
                    // Slots 3 to 14 need no wrapping, since their three neighbours on each side
                    // exist directly. For slot 8, slots 7 and 9 go to 1, slots 6 and 10 to 0.8,
                    // and slots 5 and 11 to 0.4. Every other slot keeps the 0.1 from the first
                    // sweep.
                    getToggle.GetComponent<TweenAlpha>().duration = 0.15f;
                    getToggle.GetComponent<TweenAlpha>().to = 1f;

                    getToggle = toMoveGameObject.transform.GetChild(i - 1).gameObject;
                    getToggle.GetComponent<TweenAlpha>().duration = 0.15f;
                    getToggle.GetComponent<TweenAlpha>().to = 1f;

                    getToggle = toMoveGameObject.transform.GetChild(i - 2).gameObject;
                    getToggle.GetComponent<TweenAlpha>().duration = 0.15f;
                    getToggle.GetComponent<TweenAlpha>().to = 0.8f;

                    getToggle = toMoveGameObject.transform.GetChild(i - 3).gameObject;
                    getToggle.GetComponent<TweenAlpha>().duration = 0.15f;
                    getToggle.GetComponent<TweenAlpha>().to = 0.4f;

                    getToggle = toMoveGameObject.transform.GetChild(i + 1).gameObject;
                    getToggle.GetComponent<TweenAlpha>().duration = 0.15f;
                    getToggle.GetComponent<TweenAlpha>().to = 1;

                    getToggle = toMoveGameObject.transform.GetChild(i + 2).gameObject;
                    getToggle.GetComponent<TweenAlpha>().duration = 0.15f;
                    getToggle.GetComponent<TweenAlpha>().to = 0.8f;

                    getToggle = toMoveGameObject.transform.GetChild(i + 3).gameObject;
                    getToggle.GetComponent<TweenAlpha>().duration = 0.15f;
                    getToggle.GetComponent<TweenAlpha>().to = 0.4f;
                }
            }
        }

        //如果第一组DNA链因该走.执行动画
        for (int i = 0; i < SkillDNAOne.transform.childCount; i++)
        {
            // Lock pass for group One, applied only while that group is shown; an inactive group
            // breaks out on its first child. This runs for each active group, not only the one
            // chosen at the start, and overrides any target the ring pattern set.
            if (SkillDNAOne.activeInHierarchy == false)
            {
                break;
            }

            var slot = SkillDNAOne.transform.GetChild(i).gameObject;
            // While the second segment is locked, every slot above 5 fades to 0.
            if (DNAMoveTwoBool == false)
            {
                // The chain of inequalities amounts to i greater than 5, since i never goes below
                // 0.
                if (i != 0 && i != 1 && i != 2 && i != 3 && i != 4 && i != 5)
                {
                    slot.GetComponent<TweenAlpha>().to = 0f;
                }
            }

            // While the third segment is locked, every slot above 11 fades to 0. When both flags
            // are off, the two checks overlap and slots 12 to 17 get 0 twice.
            if (DNAMoveTreeBool == false)
            {
                // Again a long form of a single bound: i greater than 11.
                if (i != 0 && i != 1 && i != 2 && i != 3 && i != 4 && i != 5 && i != 6 && i != 7 && i != 8 && i != 9
                    && i != 10 && i != 11)
                {
                    slot.GetComponent<TweenAlpha>().to = 0f;
                }
            }
        }

        //如果第二组DNA链因该走.执行动画
        for (int i = 0; i < SkillDNATwo.transform.childCount; i++)
        {
            // Same lock rules for group Two, read from its 02 flags.
            if (SkillDNATwo.activeInHierarchy == false)
            {
                break;
            }

            var slot = SkillDNATwo.transform.GetChild(i).gameObject;
            // Slots above 5 of group Two fade out while its second segment is locked.
            if (DNAMoveTwoBool02 == false)
            {
                if (i != 0 && i != 1 && i != 2 && i != 3 && i != 4 && i != 5)
                {
                    slot.GetComponent<TweenAlpha>().to = 0f;
                }
            }

            if (DNAMoveTreeBool02 == false)
            {
                if (i != 0 && i != 1 && i != 2 && i != 3 && i != 4 && i != 5 && i != 6 && i != 7 && i != 8 && i != 9
                    && i != 10 && i != 11)
                {
                    slot.GetComponent<TweenAlpha>().to = 0f;
                }
            }
        }

        //如果第三组DNA链因该走.执行动画
        for (int i = 0; i < SkillDNAThree.transform.childCount; i++)
        {
            // Same lock rules for group Three, read from its 03 flags.
            if (SkillDNAThree.activeInHierarchy == false)
            {
                break;
            }

            var slot = SkillDNAThree.transform.GetChild(i).gameObject;
            // Slots above 5 of group Three fade out while its second segment is locked.
            if (DNAMoveTwoBool03 == false)
            {
                if (i != 0 && i != 1 && i != 2 && i != 3 && i != 4 && i != 5)
                {
                    slot.GetComponent<TweenAlpha>().to = 0f;
                }
            }

            if (DNAMoveTreeBool03 == false)
            {
                if (i != 0 && i != 1 && i != 2 && i != 3 && i != 4 && i != 5 && i != 6 && i != 7 && i != 8 && i != 9
                    && i != 10 && i != 11)
                {
                    slot.GetComponent<TweenAlpha>().to = 0f;
                }
            }
        }


        // Starts every fade prepared above at once. Only the children of the group chosen at the
        // start are enabled here.
        for (int i = 0; i < toMoveGameObject.transform.childCount; i++)
        {
            toMoveGameObject.transform.GetChild(i).gameObject.GetComponent<TweenAlpha>().enabled = true;
        }
    }
}
