/*
 * Runs each frame after all Update calls and keeps the menu widgets in step with which panels are
 * currently visible. It fades or restores detail layers, swaps frame sprites by list length,
 * resets the scrollbars of closed lists, drives an animator from the selected skill card, and
 * places the menu buttons. The fields refsh, ColorChangeBool, reScroll and ChoisePictureDetailsUI
 * act as pending requests that this method carries out and then clears. Menu input is handled
 * before any of these checks.
 */
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json.Linq;
using DG.Tweening;
using Newtonsoft.Json;
using XInputDotNetPure;

public partial class NewUICtr : MonoBehaviour
{
    private void LateUpdate()
    {
        // MenuKeys runs first, so any panel it opens or closes this frame is already counted by
        // the visibility checks that follow.
        MenuKeys();

        if (!ChoiseTwoGrid.activeInHierarchy)
        {
            // SameSelect is wiped whenever the two-option grid is hidden, so its value only lasts
            // while that grid is on screen.
            SameSelect = string.Empty;
        }

        if (SkillsOptionGrid.activeInHierarchy)
        {
            for (int i = 0; i < SkillsOptionGrid.transform.childCount; i++)
            {
                GameObject child = SkillsOptionGrid.transform.GetChild(i).gameObject;
                // Inactive children are destroyed, and the UIGrid is re-enabled so it lays out the
                // remaining children again. Destroy is deferred to the end of the frame, so
                // childCount does not shrink during this loop.
                if (!child.activeInHierarchy)
                {
                    Destroy(child);
                    SkillsOptionGrid.GetComponent<UIGrid>().enabled = true;
                }
            }
        }

        choiseCount = 0;
        // refsh waits until the DNA name label sits at exactly x = -205. Until then the flag stays
        // set and this check repeats every frame. When it matches, SkillDNAOne tweens from its
        // current position down to y = -100, keeping its x, and the request is cleared.
        if (refsh)
        {
            if (CombatSkillsEffectDNAName.transform.localPosition.x == -205)
            {
                SkillDNAOne.GetComponent<TweenPosition>().from = new Vector3(SkillDNAOne.transform.localPosition.x, SkillDNAOne.transform.localPosition.y, 0);
                SkillDNAOne.GetComponent<TweenPosition>().to = new Vector3(SkillDNAOne.transform.localPosition.x, -100f, 0);
                SkillDNAOne.GetComponent<TweenPosition>().ResetToBeginning();
                SkillDNAOne.GetComponent<TweenPosition>().enabled = true;
                refsh = false;
            }
        }

        if (PropOperationUI.activeInHierarchy)
        {
            // The eight children are made transparent rather than deactivated. Children 1, 6 and 7
            // are read as UILabel and the rest as UISprite, so reordering them makes these
            // GetComponent calls return null.
            if (PropIntroduces.activeInHierarchy)
            {
                PropIntroduces.transform.GetChild(0).GetComponent<UISprite>().alpha = 0f;
                PropIntroduces.transform.GetChild(1).GetComponent<UILabel>().alpha = 0f;
                PropIntroduces.transform.GetChild(2).GetComponent<UISprite>().alpha = 0f;
                PropIntroduces.transform.GetChild(3).GetComponent<UISprite>().alpha = 0f;
                PropIntroduces.transform.GetChild(4).GetComponent<UISprite>().alpha = 0f;
                PropIntroduces.transform.GetChild(5).GetComponent<UISprite>().alpha = 0f;
                PropIntroduces.transform.GetChild(6).GetComponent<UILabel>().alpha = 0f;
                PropIntroduces.transform.GetChild(7).GetComponent<UILabel>().alpha = 0f;
            }

            // The operation panel's own background is hidden only while the discard panel is shown
            // over it.
            if (PropDiscardUI.activeInHierarchy)
            {
                PropOperationUI.GetComponent<UISprite>().alpha = 0f;
            }
            else
            {
                PropOperationUI.GetComponent<UISprite>().alpha = 1f;
            }
        }
        else
        {
            // Once the operation panel closes, its background and every introduction child return
            // to full opacity.
            PropOperationUI.GetComponent<UISprite>().alpha = 1f;
            if (PropIntroduces.activeInHierarchy)
            {
                PropIntroduces.transform.GetChild(0).GetComponent<UISprite>().alpha = 1f;
                PropIntroduces.transform.GetChild(1).GetComponent<UILabel>().alpha = 1f;
                PropIntroduces.transform.GetChild(2).GetComponent<UISprite>().alpha = 1f;
                PropIntroduces.transform.GetChild(3).GetComponent<UISprite>().alpha = 1f;
                PropIntroduces.transform.GetChild(4).GetComponent<UISprite>().alpha = 1f;
                PropIntroduces.transform.GetChild(5).GetComponent<UISprite>().alpha = 1f;
                PropIntroduces.transform.GetChild(6).GetComponent<UILabel>().alpha = 1f;
                PropIntroduces.transform.GetChild(7).GetComponent<UILabel>().alpha = 1f;
            }
        }

        if (EqumentFilterUI.activeInHierarchy)
        {
            // A list of 15 or more entries switches the frame to PropUICommon. For example, 14
            // entries keeps PropUIKuang.
            if (EqumentFilterUI.transform.GetChild(6).GetChild(0).GetChild(0).gameObject.transform.childCount >= 15)
            {
                EqumentFilterUI.transform.GetChild(0).GetComponent<UISprite>().spriteName = "PropUICommon";
            }
            else
            {
                EqumentFilterUI.transform.GetChild(0).GetComponent<UISprite>().spriteName = "PropUIKuang";
            }
        }
        else
        {
            // While the filter panel is closed, its scrollbar is held at 0, so the list starts
            // from its beginning when reopened.
            EqumentFilterUI.transform.GetChild(5).GetComponent<UIScrollBar>().value = 0;
        }

        if (PropUI.activeInHierarchy)
        {
            if (PropUI.transform.GetChild(3).GetChild(0).GetChild(0).gameObject.transform.childCount >= 15)
            {
                PropUI.transform.GetChild(1).GetComponent<UISprite>().spriteName = "EqumentUIKuangNew";
            }
            else
            {
                PropUI.transform.GetChild(1).GetComponent<UISprite>().spriteName = "EqumentUIKuangNew";
            }
        }
        else
        {
            // The same reset applies to the item list scrollbar whenever PropUI is hidden.
            PropUI.transform.GetChild(5).GetComponent<UIScrollBar>().value = 0f;
        }

        if (DNAobj.activeInHierarchy)
        {
            GameObject selectPanel = null;
            // selectPanel ends on the first active child. If none is active, it holds the last
            // child, which the check below rejects.
            for (int i = 0; i < CombatSkillsEffectDNAPanel.transform.childCount; i++)
            {
                selectPanel = CombatSkillsEffectDNAPanel.transform.GetChild(i).gameObject;
                if (selectPanel.activeInHierarchy)
                {
                    break;
                }
            }

            if (selectPanel.activeInHierarchy)
            {
                for (int j = 0; j < selectPanel.transform.childCount; j++)
                {
                    GameObject SkillCard = selectPanel.transform.GetChild(j).gameObject;
                    // Only the first toggled card decides the animator state. If its child 4 is
                    // hidden, "Open" is set true. Otherwise "Open" is set false and children 2 and
                    // 3 of the animated object are hidden. Speed is 2 in both cases.
                    if (SkillCard.GetComponent<UIToggle>().value == true)
                    {
                        if (!SkillCard.transform.GetChild(4).gameObject.activeInHierarchy)
                        {
                            DNAobj.transform.GetChild(0).gameObject.GetComponent<Animator>().SetBool("Open", true);
                            DNAobj.transform.GetChild(0).gameObject.GetComponent<Animator>().speed = 2f;
                            break;
                        }
                        else
                        {
                            DNAobj.transform.GetChild(0).gameObject.GetComponent<Animator>().SetBool("Open", false);
                            DNAobj.transform.GetChild(0).gameObject.GetComponent<Animator>().speed = 2f;
                            DNAobj.transform.GetChild(0).GetChild(2).gameObject.SetActive(false);
                            DNAobj.transform.GetChild(0).GetChild(3).gameObject.SetActive(false);
                            break;
                        }
                    }
                }
            }
        }

        // Each frame while set, the first active SkillDNA object picks a target colour, for
        // example Color1 = (191, 71, 14) / 255 ≈ (0.749, 0.278, 0.055). The "_se2_1" shader colour
        // of DNAColor's first shared material is then compared with that target. Because the
        // material is shared, every renderer using it changes too.
        if (ColorChangeBool)
        {
            Color Color1 = new Color(191 / 255f, 71 / 255f, 14 / 255f);
            Color Color2 = new Color(14 / 255f, 197 / 255f, 106 / 255f);
            Color Color3 = new Color(14 / 255f, 144 / 255f, 197 / 255f);

            Color selectColor = DNAColor.GetComponent<MeshRenderer>().sharedMaterials[0].GetColor("_se2_1");

            if (SkillDNAOne.activeInHierarchy)
            {
                // The loop stops (ColorChangeBool cleared) only when all three channels match
                // exactly, since the checks are joined with ||.
                if (DNAColor.GetComponent<MeshRenderer>().sharedMaterials[0].GetColor("_se2_1").r != 191 / 255f ||
                    DNAColor.GetComponent<MeshRenderer>().sharedMaterials[0].GetColor("_se2_1").g != 71 / 255f ||
                    DNAColor.GetComponent<MeshRenderer>().sharedMaterials[0].GetColor("_se2_1").b != 14 / 255f)
                {
                    // SetUpdate(true) makes the 2-second DOTween ignore Time.timeScale. SetColor
                    // copies whatever colour ColorObj's material holds at this moment, so the
                    // shader colour follows the tween step by step rather than jumping to the
                    // target.
                    ColorObj.GetComponent<MeshRenderer>().material.DOColor(Color1, 2).SetUpdate(true);
                    DNAColor.GetComponent<Renderer>().sharedMaterials[0].SetColor("_se2_1", ColorObj.GetComponent<MeshRenderer>().material.color);
                }
                else
                {
                    ColorChangeBool = false;
                }
            }
            else if (SkillDNATwo.activeInHierarchy)
            {
                if (DNAColor.GetComponent<MeshRenderer>().sharedMaterials[0].GetColor("_se2_1").r != 14 / 255f ||
                    DNAColor.GetComponent<MeshRenderer>().sharedMaterials[0].GetColor("_se2_1").g != 197 / 255f ||
                    DNAColor.GetComponent<MeshRenderer>().sharedMaterials[0].GetColor("_se2_1").b != 106 / 255f)
                {
                    // Same as the first branch, with the target (14, 197, 106) / 255.
                    ColorObj.GetComponent<MeshRenderer>().material.DOColor(Color2, 2).SetUpdate(true);
                    DNAColor.GetComponent<Renderer>().sharedMaterials[0].SetColor("_se2_1", ColorObj.GetComponent<MeshRenderer>().material.color);
                }
                else
                {
                    ColorChangeBool = false;
                }
            }
            else if (SkillDNAThree.activeInHierarchy)
            {
                if (DNAColor.GetComponent<MeshRenderer>().sharedMaterials[0].GetColor("_se2_1").r != 14 / 255f ||
                    DNAColor.GetComponent<MeshRenderer>().sharedMaterials[0].GetColor("_se2_1").g != 144 / 255f ||
                    DNAColor.GetComponent<MeshRenderer>().sharedMaterials[0].GetColor("_se2_1").b != 197 / 255f)
                {
                    // Same as the first branch, with the target (14, 144, 197) / 255.
                    ColorObj.GetComponent<MeshRenderer>().material.DOColor(Color3, 2).SetUpdate(true);
                    DNAColor.GetComponent<Renderer>().sharedMaterials[0].SetColor("_se2_1", ColorObj.GetComponent<MeshRenderer>().material.color);
                }
                else
                {
                    ColorChangeBool = false;
                }
            }
        }

        if (SkillsDisPlay.activeInHierarchy)
        {
            // The second child of the skill display moves between two fixed spots, depending on
            // whether SkillGame is visible.
            if (SkillGame.activeInHierarchy)
            {
                SkillsDisPlay.transform.GetChild(1).transform.localPosition = new Vector3(-18, -128, 0);
            }
            else
            {
                SkillsDisPlay.transform.GetChild(1).transform.localPosition = new Vector3(-83, 125, 0);
            }
        }

        if (ChoiseThreeGrid.activeInHierarchy)
        {
            // With the three-option grid shown, the data, settings and exit buttons each drop by
            // one 70-unit slot, for example UIData moves from -470 to -540. UINoteBook is placed
            // only in the other branch, so here it keeps its last position.
            UIData.transform.localPosition = new Vector3(30, -540, 0);
            UISet.transform.localPosition = new Vector3(30, -610, 0);
            UIEsc.transform.localPosition = new Vector3(30, -680, 0);
        }
        else
        {
            UIData.transform.localPosition = new Vector3(30, -470, 0);
            UISet.transform.localPosition = new Vector3(30, -540, 0);
            UIEsc.transform.localPosition = new Vector3(30, -610, 0);
            UINoteBook.transform.localPosition = new Vector3(30, -680, 0);
        }

        if (reScroll)
        {
            // RealTime.deltaTime is NGUI's unscaled frame time, so this delay still runs while the
            // game is paused by timeScale.
            reScrolltime += RealTime.deltaTime;
        }

        // After 0.5 seconds have built up, the filter scrollbar is reset and both the request and
        // its timer are cleared. The timer only advances while reScroll is set.
        if (reScrolltime >= 0.5f)
        {
            EqumentFilterUI.transform.GetChild(5).GetComponent<UIScrollBar>().value = 0;
            reScroll = false;
            reScrolltime = 0;
        }

        if (ChoisePictureDetailsUI)
        {
            // The request is cleared before the check. When the achievement container already has
            // children, the load is skipped and the request is dropped rather than retried. The
            // return only ends this method, since this is its last step.
            ChoisePictureDetailsUI = false;
            if(this.CJXQUI.transform.GetChild(0).GetChild(0).childCount > 0)
            {
                return;
            }
            StartCoroutine(CoroutineLoadEachievement());
        }
    }
}
