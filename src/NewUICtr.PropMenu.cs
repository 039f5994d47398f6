/*
 * Drives the inventory menu and the save/load and skill panels from controller-style focus state.
 * The shared fields Operation, Select, SelectID, FatherID and EnumOperationSelect record where
 * focus is, and every method here rewrites them to move focus between panels. PropTagMove switches
 * inventory tab pages and stores the first slot's name in EnumOperationSelect. PropCtrFunction
 * opens the per-item action popup, and PropCtrLift closes it again. PropDiscardUICtrFunction then
 * builds a yes/no prompt from the chosen popup option and records the pending action in PropWhat.
 * Child objects are reached by fixed GetChild indices, so the methods depend on the scene
 * hierarchy order.
 */
using Assets.Scripts.Model;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.Logic;
using DG.Tweening;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using XInputDotNetPure;

public partial class NewUICtr : MonoBehaviour
{
    /// <summary>
    /// Opens the action popup for the highlighted inventory slot. This happens only while the grid
    /// has focus and the cursor is not on the "return" entry; any other state backs out through
    /// PropUILift.
    /// </summary>
    public void PropCtrFunction()
    {
        if (Operation == EnumOperation.PropGrid && EnumOperationSelect != "return")
        {
            // PropOperationUI child 3 is the popup's icon sprite and child 2 its name label. Under
            // PropUI, child 3 / child 0 holds one page object per inventory tab.
            GameObject GridImage = PropOperationUI.transform.GetChild(3).gameObject;

            GameObject GridLabel = PropOperationUI.transform.GetChild(2).gameObject;

            GameObject PropTag = PropUI.transform.GetChild(3).GetChild(0).gameObject;

            GameObject Go = null;

            // Picks the first active tab page. If no page is active, Go ends up as the last page;
            // if there are no pages at all, Go stays null.
            for (int i = 0; i < PropTag.transform.childCount; i++)
            {
                Go = PropTag.transform.GetChild(i).gameObject;

                if (Go.activeInHierarchy)
                {
                    break;
                }
            }

            GameObject GoChild = null;

            // Copies the caption of the first slot whose toggle is on into the popup name label.
            // If no slot is on, GoChild is left at the page's last slot and the label keeps its
            // old text.
            for (int j = 0; j < Go.transform.childCount; j++)
            {
                GoChild = Go.transform.GetChild(j).gameObject;

                if (GoChild.GetComponent<UIToggle>().value)
                {
                    GridLabel.GetComponent<UILabel>().fontSize = 20;

                    GridLabel.GetComponent<UILabel>().text = GoChild.transform.GetChild(0).GetComponent<UILabel>().text;
                    break;
                }
            }

            // Slot objects are named by their numeric item ID, so the name is parsed back to an
            // int; a non-numeric name throws FormatException. selectedPropID is written before the
            // usability check, so it changes even when the popup is refused.
            EProps eprops = LBase.Get<EProps>(int.Parse(GoChild.name));
            selectedPropID = eprops.ID;
            // Non-equipment items with CanUse false get the invalid-click sound and no popup,
            // while equipment passes whatever its CanUse value. Because of this early exit, the
            // Props branch below only ever sees usable items.
            if (!eprops.CanUse&&eprops.Type!= PropsType.Equipment)
            {
                PlayUISoundClip("UI_Click-invalid", 0f, "SoundClips/UISoundClips/");
                return;
            }
            // The four option toggles are cleared before the popup appears so that no selection
            // from a previous opening carries over.
            PropOperationUI.transform.GetChild(1).GetChild(0).GetComponent<UIToggle>().value = false;

            PropOperationUI.transform.GetChild(1).GetChild(1).GetComponent<UIToggle>().value = false;

            PropOperationUI.transform.GetChild(1).GetChild(2).GetComponent<UIToggle>().value = false;

            PropOperationUI.transform.GetChild(1).GetChild(3).GetComponent<UIToggle>().value = false;

            PropOperationUI.SetActive(true);

            Operation = EnumOperation.Common;

            Select = "PropOperationEquipment";

            // GameObject.Find skips inactive objects, so this lookup has to come after
            // PropOperationUI.SetActive(true). It puts the cursor on the first option.
            GameObject.Find("PropOperationEquipment").GetComponent<UIToggle>().value = true;

            // SelectID 74 with FatherID "3" are the popup's focus coordinates. PropCtrLift later
            // restores SelectID 3 under the same FatherID.
            SelectID = 74;

            FatherID = "3";

            GridImage.GetComponent<UISprite>().spriteName = eprops.GetIcon();

            GridImage.transform.GetChild(0).GetComponent<UILabel>().fontSize = 20;

            GridImage.transform.GetChild(0).GetComponent<UILabel>().text = eprops.GetTypeLab();

            // The first option (child 0) is relabelled according to item type, using
            // LGame.CurrentLanguage. A language value other than CH or EN leaves the label text as
            // it was.
            if (eprops.Type == PropsType.Equipment)
            {
                if (LGame.CurrentLanguage == "CH")
                {
                    PropOperationUI.transform.GetChild(1).GetChild(0).gameObject.GetComponent<UILabel>().text = "装 备";
                }
                else if (LGame.CurrentLanguage == "EN")
                {
                    PropOperationUI.transform.GetChild(1).GetChild(0).gameObject.GetComponent<UILabel>().fontSize = 20;

                    PropOperationUI.transform.GetChild(1).GetChild(0).gameObject.GetComponent<UILabel>().text = "Equipar";
                }

                // Equipment hides the third option (child 2), and the return skips the remaining
                // type branches.
                PropOperationUI.transform.GetChild(1).GetChild(2).gameObject.SetActive(false);

                return;
            }

            if (eprops.Type == PropsType.Props&&eprops.CanUse)
            {
                if (LGame.CurrentLanguage == "CH")
                {
                    PropOperationUI.transform.GetChild(1).GetChild(0).gameObject.GetComponent<UILabel>().text = "使 用";
                }
                else if (LGame.CurrentLanguage == "EN")
                {
                    PropOperationUI.transform.GetChild(1).GetChild(0).gameObject.GetComponent<UILabel>().fontSize = 20;

                    PropOperationUI.transform.GetChild(1).GetChild(0).gameObject.GetComponent<UILabel>().text = "Usar Item";
                }

                // For usable props the third option is reshown and given its text from the
                // language table entry NewUICtr_PropDiscardDetailed_05.
                PropOperationUI.transform.GetChild(1).GetChild(2).gameObject.GetComponent<UILabel>().fontSize = 20;

                PropOperationUI.transform.GetChild(1).GetChild(2).gameObject.GetComponent<UILabel>().text = LOtherLanguageInfo.GetValue("NewUICtr_PropDiscardDetailed_05");

                PropOperationUI.transform.GetChild(1).GetChild(2).gameObject.SetActive(true);

                return;
            }
            else if(eprops.Type == PropsType.Book)
            {
                if (LGame.CurrentLanguage == "CH")
                {
                    PropOperationUI.transform.GetChild(1).GetChild(0).gameObject.GetComponent<UILabel>().text = "阅 读";
                }
                else if (LGame.CurrentLanguage == "EN")
                {
                    PropOperationUI.transform.GetChild(1).GetChild(0).gameObject.GetComponent<UILabel>().fontSize = 20;

                    PropOperationUI.transform.GetChild(1).GetChild(0).gameObject.GetComponent<UILabel>().text = "Usar Item";
                }

                PropOperationUI.transform.GetChild(1).GetChild(2).gameObject.SetActive(false);

                return;
            }
        }
        else
        {
            // When the grid is not focused or "return" is selected, confirming backs out of the
            // inventory instead.
            PropUILift();
        }
    }

    /// <summary>
    /// Cycles the inventory tab pages: "Right" moves forward and "Lift" moves backward, both
    /// wrapping around. Any other string leaves the pages alone, but the header toggles below are
    /// still resynced.
    /// </summary>
    public void PropTagMove(string direction)
    {
        GameObject PropTag = PropUI.transform.GetChild(3).GetChild(0).gameObject;

        if (direction == "Right")
        {
            // The break after a switch matters. Without it, moving Right would find the newly
            // activated page i+1 later in the same loop and advance it again.
            for (int i = 0; i < PropTag.transform.childCount; i++)
            {
                GameObject Go = PropTag.transform.GetChild(i).gameObject;

                if (Go.activeInHierarchy)
                {
                    // With six pages, active page 2 becomes 3, and active page 5 (the last) wraps
                    // to 0.
                    if (i != PropTag.transform.childCount - 1)
                    {
                        // The old page is hidden and all its slot toggles cleared so no stale
                        // highlight remains. The new page's first slot is toggled on, and its name
                        // (an item ID) goes into EnumOperationSelect, which
                        // PropDiscardUICtrFunction later parses. The scroll bar returns to the
                        // top.
                        Go.SetActive(false);
                        for (int j = 0; j < Go.transform.childCount; j++)
                        {
                            Go.transform.GetChild(j).gameObject.GetComponent<UIToggle>().value = false;
                        }

                        Go = PropTag.transform.GetChild(i + 1).gameObject;
                        Go.SetActive(true);
                        Go.transform.GetChild(0).gameObject.GetComponent<UIToggle>().value = true;
                        EnumOperationSelect = Go.transform.GetChild(0).gameObject.name;
                        GameObject.Find("PropScrollBar").GetComponent<UIScrollBar>().value = 0;
                    }
                    else
                    {
                        Go.SetActive(false);
                        for (int j = 0; j < Go.transform.childCount; j++)
                        {
                            Go.transform.GetChild(j).gameObject.GetComponent<UIToggle>().value = false;
                        }

                        Go = PropTag.transform.GetChild(0).gameObject;

                        Go.SetActive(true);
                        Go.transform.GetChild(0).gameObject.GetComponent<UIToggle>().value = true;
                        EnumOperationSelect = Go.transform.GetChild(0).gameObject.name;
                        GameObject.Find("PropScrollBar").GetComponent<UIScrollBar>().value = 0;
                    }
                    break;
                }
            }
        }
        else if (direction == "Lift")
        {
            for (int i = 0; i < PropTag.transform.childCount; i++)
            {
                GameObject Go = PropTag.transform.GetChild(i).gameObject;

                if (Go.activeInHierarchy)
                {
                    // Backward move: active page 3 becomes 2, and active page 0 wraps to the last
                    // index, childCount - 1.
                    if (i != 0)
                    {
                        Go.SetActive(false);
                        for (int j = 0; j < Go.transform.childCount; j++)
                        {
                            Go.transform.GetChild(j).gameObject.GetComponent<UIToggle>().value = false;
                        }

                        Go = PropTag.transform.GetChild(i - 1).gameObject;
                        Go.SetActive(true);
                        Go.transform.GetChild(0).gameObject.GetComponent<UIToggle>().value = true;
                        EnumOperationSelect = Go.transform.GetChild(0).gameObject.name;
                        GameObject.Find("PropScrollBar").GetComponent<UIScrollBar>().value = 0;
                    }
                    else
                    {
                        Go.SetActive(false);
                        for (int j = 0; j < Go.transform.childCount; j++)
                        {
                            Go.transform.GetChild(j).gameObject.GetComponent<UIToggle>().value = false;
                        }

                        Go = PropTag.transform.GetChild(PropTag.transform.childCount - 1).gameObject;

                        Go.SetActive(true);
                        Go.transform.GetChild(0).gameObject.GetComponent<UIToggle>().value = true;
                        EnumOperationSelect = Go.transform.GetChild(0).gameObject.name;
                        GameObject.Find("PropScrollBar").GetComponent<UIScrollBar>().value = 0;
                    }
                    break;
                }
            }

        }

        // PropUI child 7 holds one header toggle per page. The chain turns on the header matching
        // the first active page among indices 0 to 5 and turns the other five off. If none of
        // pages 0 to 5 is active, the headers keep their state.
        GameObject ProTagLabel = PropUI.transform.GetChild(7).gameObject;

        if (PropTag.transform.GetChild(0).gameObject.activeInHierarchy)
        {
            ProTagLabel.transform.GetChild(0).gameObject.GetComponent<UIToggle>().value = true;

            ProTagLabel.transform.GetChild(1).gameObject.GetComponent<UIToggle>().value = false;

            ProTagLabel.transform.GetChild(2).gameObject.GetComponent<UIToggle>().value = false;

            ProTagLabel.transform.GetChild(3).gameObject.GetComponent<UIToggle>().value = false;

            ProTagLabel.transform.GetChild(4).gameObject.GetComponent<UIToggle>().value = false;

            ProTagLabel.transform.GetChild(5).gameObject.GetComponent<UIToggle>().value = false;
        }
        else if (PropTag.transform.GetChild(1).gameObject.activeInHierarchy)
        {
            ProTagLabel.transform.GetChild(0).gameObject.GetComponent<UIToggle>().value = false;

            ProTagLabel.transform.GetChild(1).gameObject.GetComponent<UIToggle>().value = true;

            ProTagLabel.transform.GetChild(2).gameObject.GetComponent<UIToggle>().value = false;

            ProTagLabel.transform.GetChild(3).gameObject.GetComponent<UIToggle>().value = false;

            ProTagLabel.transform.GetChild(4).gameObject.GetComponent<UIToggle>().value = false;

            ProTagLabel.transform.GetChild(5).gameObject.GetComponent<UIToggle>().value = false;
        }
        else if (PropTag.transform.GetChild(2).gameObject.activeInHierarchy)
        {
            ProTagLabel.transform.GetChild(0).gameObject.GetComponent<UIToggle>().value = false;

            ProTagLabel.transform.GetChild(1).gameObject.GetComponent<UIToggle>().value = false;

            ProTagLabel.transform.GetChild(2).gameObject.GetComponent<UIToggle>().value = true;

            ProTagLabel.transform.GetChild(3).gameObject.GetComponent<UIToggle>().value = false;

            ProTagLabel.transform.GetChild(4).gameObject.GetComponent<UIToggle>().value = false;

            ProTagLabel.transform.GetChild(5).gameObject.GetComponent<UIToggle>().value = false;
        }
        else if (PropTag.transform.GetChild(3).gameObject.activeInHierarchy)
        {
            ProTagLabel.transform.GetChild(0).gameObject.GetComponent<UIToggle>().value = false;

            ProTagLabel.transform.GetChild(1).gameObject.GetComponent<UIToggle>().value = false;

            ProTagLabel.transform.GetChild(2).gameObject.GetComponent<UIToggle>().value = false;

            ProTagLabel.transform.GetChild(3).gameObject.GetComponent<UIToggle>().value = true;

            ProTagLabel.transform.GetChild(4).gameObject.GetComponent<UIToggle>().value = false;

            ProTagLabel.transform.GetChild(5).gameObject.GetComponent<UIToggle>().value = false;
        }
        else if (PropTag.transform.GetChild(4).gameObject.activeInHierarchy)
        {
            ProTagLabel.transform.GetChild(0).gameObject.GetComponent<UIToggle>().value = false;

            ProTagLabel.transform.GetChild(1).gameObject.GetComponent<UIToggle>().value = false;

            ProTagLabel.transform.GetChild(2).gameObject.GetComponent<UIToggle>().value = false;

            ProTagLabel.transform.GetChild(3).gameObject.GetComponent<UIToggle>().value = false;

            ProTagLabel.transform.GetChild(4).gameObject.GetComponent<UIToggle>().value = true;

            ProTagLabel.transform.GetChild(5).gameObject.GetComponent<UIToggle>().value = false;
        }
        else if (PropTag.transform.GetChild(5).gameObject.activeInHierarchy)
        {
            ProTagLabel.transform.GetChild(0).gameObject.GetComponent<UIToggle>().value = false;

            ProTagLabel.transform.GetChild(1).gameObject.GetComponent<UIToggle>().value = false;

            ProTagLabel.transform.GetChild(2).gameObject.GetComponent<UIToggle>().value = false;

            ProTagLabel.transform.GetChild(3).gameObject.GetComponent<UIToggle>().value = false;

            ProTagLabel.transform.GetChild(4).gameObject.GetComponent<UIToggle>().value = false;

            ProTagLabel.transform.GetChild(5).gameObject.GetComponent<UIToggle>().value = true;
        }
    }

    /// <summary>
    /// Closes the action popup, reversing what PropCtrFunction set. GameObject.Find returns only
    /// active objects, so the option grid is found and cleared while the popup is still shown,
    /// before it is hidden.
    /// </summary>
    public void PropCtrLift()
    {
        GameObject Grid = GameObject.Find("PropOperationUIGrid");

        for (int i = 0; i < Grid.transform.childCount; i++)
        {
            Grid.transform.GetChild(i).GetComponent<UIToggle>().value = false;
        }

        PropOperationUI.SetActive(false);

        // Focus goes back to the item grid, so the next confirm press reaches PropCtrFunction's
        // popup branch again.
        Operation = EnumOperation.PropGrid;

        Select = "UIProp";

        SelectID = 3;

        FatherID = "3";
    }

    /// <summary>
    /// Leaves the load slot list. It clears every slot toggle, returns focus to the save/load tab
    /// entry (SelectID and FatherID 78), scrolls back to the top and hides ChoiseThreeGrid.
    /// </summary>
    public void SaveLoadUILift()
    {
        GameObject Grid = GameObject.Find("LoadGameGrid");

        for (int i = 0; i < Grid.transform.childCount; i++)
        {
            Grid.transform.GetChild(i).GetComponent<UIToggle>().value = false;
        }

        Operation = EnumOperation.Common;

        // This Find only succeeds while the UISavaLoad entry is active in the scene.
        GameObject.Find("UISavaLoad").GetComponent<UIToggle>().value = true;

        Select = "UISavaLoad";

        SelectID = 78;

        FatherID = "78";

        SaveLoadUI.transform.GetChild(0).GetComponent<UIScrollBar>().value = 0;

        ChoiseThreeGrid.SetActive(false);
    }

    /// <summary>
    /// Leaves the save slot list with the same focus reset as SaveLoadUILift, but without touching
    /// the scroll bar.
    /// </summary>
    public void SaveGameUILift()
    {
        GameObject Grid = GameObject.Find("SaveGameGrid");

        for (int i = 0; i < Grid.transform.childCount; i++)
        {
            Grid.transform.GetChild(i).GetComponent<UIToggle>().value = false;
        }

        Operation = EnumOperation.Common;

        GameObject.Find("UISavaLoad").GetComponent<UIToggle>().value = true;

        Select = "UISavaLoad";

        SelectID = 78;

        FatherID = "78";

        // This block runs only when the save/load panel is not showing. CreatFles is set in both
        // of its branches; the only difference is whether existing entries under SaveLoadUI child
        // 1 / child 0 are first removed through DestoryLoadGameGrid.
        if (!SaveLoadUI.activeInHierarchy)
        {
            if (SaveLoadUI.transform.GetChild(1).GetChild(0).gameObject.transform.childCount > 0)
            {
                DestoryLoadGameGrid();

                CreatFles = true;
            }
            else
            {
                CreatFles = true;
            }
        }

        ChoiseThreeGrid.SetActive(false);
    }

    /// <summary>
    /// Handles escape from the skill detail list by clearing the first toggled entry. If no entry
    /// is toggled, Operation and EnumOperationSelect stay as they were.
    /// </summary>
    public void SkillDetailedGridEsc()
    {
        GameObject GridObject = GameObject.Find("SkillDetailedGrid");

        for (int i = 0; i < GridObject.transform.childCount; i++)
        {
            if (GridObject.transform.GetChild(i).GetComponent<UIToggle>().value)
            {
                GridObject.transform.GetChild(i).GetComponent<UIToggle>().value = false;

                Operation = EnumOperation.Common;

                EnumOperationSelect = String.Empty;

                break;
            }
        }
    }

    /// <summary>
    /// Opens the yes/no dialog for the option chosen in the action popup. It fills the item icon
    /// and prompt text and records the pending action in PropWhat as "Use", "Split", "Discard" or
    /// "EqumentHot".
    /// </summary>
    public void PropDiscardUICtrFunction()
    {
        Operation = EnumOperation.PropDiscard;

        // The previous selection (an item ID from PropTagMove, or "return") is kept here because
        // EnumOperationSelect is overwritten next to put the cursor on Yes.
        string OldtSelect = EnumOperationSelect;

        EnumOperationSelect = "PropDiscardYes";

        PropDiscardUI.SetActive(true);

        GameObject objectLabel = GameObject.Find("PropDiscardDetailed");

        GameObject ObjGird = GameObject.Find("PropOperationUIGrid");

        GameObject ChoiseObj = GameObject.Find("PropOperationTitle");

        GameObject PropImage = PropDiscardUI.transform.GetChild(6).gameObject;

        string ChoiseName = string.Empty;

        string PropName = string.Empty;

        // The loop has no break, so if several option toggles are on, the last one wins. If none
        // is on, ChoiseName stays empty, no branch below matches, and the prompt text and PropWhat
        // keep their old values.
        for (int i = 0; i < ObjGird.transform.childCount; i++)
        {
            if (ObjGird.transform.GetChild(i).GetComponent<UIToggle>().value)
            {
                ChoiseName = ObjGird.transform.GetChild(i).name;
            }
        }

        // The popup title text serves both as the name shown in the prompt and as the fallback
        // lookup key below.
        PropName = ChoiseObj.GetComponent<UILabel>().text;     

        EProps eProps=null;

        // The numeric ID is used when one is stored; int.Parse throws for any other non-empty
        // string. Otherwise the first EProps whose Name equals the title is taken, or null if none
        // matches, in which case the icon and type label keep their previous content.
        if (!string.IsNullOrEmpty(OldtSelect) && OldtSelect != "return")
        {
             eProps = LBase.Get<EProps>(int.Parse(OldtSelect));
        }
        else
        {
             eProps = LBase.ListAllObject<EProps>().FirstOrDefault(c => c.Name == PropName);
        }

        if (eProps != null)
        {
            PropImage.GetComponent<UISprite>().spriteName = eProps.GetIcon();

            PropImage.transform.GetChild(0).GetComponent<UILabel>().text = eProps.GetTypeLab();
        }

        // The language here comes from the name of this object's first child, not from
        // LGame.CurrentLanguage. A name other than CH or EN leaves the prompt and PropWhat
        // untouched.
        string GameLanguage = gameObject.transform.GetChild(0).name;

        if (GameLanguage== "CH")
        {
            if (ChoiseName == "PropOperationEquipment")
            {
                string baseText= string.Empty;

                // For the use option, equipment uses table entry _07, and other or unknown items
                // use _01. Books skip the prompt and call PropDiscardYesFunction at once, after
                // the dialog has already been shown and Operation set to PropDiscard.
                if (eProps != null)
                {
                    if (eProps.Type == PropsType.Equipment)
                    {
                        baseText = LOtherLanguageInfo.GetValue("NewUICtr_PropDiscardDetailed_07");
                    }
                    else if(eProps.Type == PropsType.Book)
                    {
                        PropDiscardYesFunction();

                        return;
                    }
                    else
                    {
                        baseText = LOtherLanguageInfo.GetValue("NewUICtr_PropDiscardDetailed_01");
                    }
                }
                else
                {
                    baseText = LOtherLanguageInfo.GetValue("NewUICtr_PropDiscardDetailed_01");
                }

                objectLabel.GetComponent<UILabel>().fontSize = 20;

                // The prompt is the table prefix, then the item name, then " ?".
                objectLabel.GetComponent<UILabel>().text = baseText + PropName + " ?";

                PropWhat = "Use";
            }
            else if (ChoiseName == "PropOperationEquipmentSplit")
            {
                objectLabel.GetComponent<UILabel>().fontSize = 20;

                objectLabel.GetComponent<UILabel>().text = LOtherLanguageInfo.GetValue("NewUICtr_PropDiscardDetailed_02") + PropName + " ?";

                PropWhat = "Split";
            }
            else if (ChoiseName == "PropOperationEquipmentDiscard")
            {
                objectLabel.GetComponent<UILabel>().fontSize = 20;

                objectLabel.GetComponent<UILabel>().text = LOtherLanguageInfo.GetValue("NewUICtr_PropDiscardDetailed_03") +  PropName + " ?";

                PropWhat = "Discard";
            }
            else if (ChoiseName == "PropOperationEquipmentHotbar")
            {
                objectLabel.GetComponent<UILabel>().fontSize = 20;

                // The hotbar prompt places the name between two table entries, _04 before and _05
                // after, instead of ending with " ?".
                objectLabel.GetComponent<UILabel>().text = LOtherLanguageInfo.GetValue("NewUICtr_PropDiscardDetailed_04") + PropName + LOtherLanguageInfo.GetValue("NewUICtr_PropDiscardDetailed_05");

                PropWhat = "EqumentHot";
            }        
        }
        else if (GameLanguage == "EN")
        {
            // The EN branch uses fixed strings and has no book case, so a book gets an ordinary
            // prompt and PropWhat "Use".
            if (ChoiseName == "PropOperationEquipment")
            {
                objectLabel.GetComponent<UILabel>().fontSize = 20;

                objectLabel.GetComponent<UILabel>().text = "Usar " + PropName + " ?";

                PropWhat = "Use";
            }
            else if (ChoiseName == "PropOperationEquipmentSplit")
            {
                objectLabel.GetComponent<UILabel>().fontSize = 20;

                objectLabel.GetComponent<UILabel>().text = "Separar " + PropName + " ?";

                PropWhat = "Split";
            }
            else if (ChoiseName == "PropOperationEquipmentDiscard")
            {
                objectLabel.GetComponent<UILabel>().fontSize = 20;

                objectLabel.GetComponent<UILabel>().text = "Abandonar " + PropName + " ?";

                PropWhat = "Discard";
            }
            else if (ChoiseName == "PropOperationEquipmentHotbar")
            {
                objectLabel.GetComponent<UILabel>().fontSize = 20;

                objectLabel.GetComponent<UILabel>().text = "Adicionar " + PropName + " no Atalho Rápido?";

                PropWhat = "EqumentHot";
            }
        }

        // Sets the dialog's default cursor. Unless No (child 1) is already on, Yes (child 0) is
        // switched on and EnumOperationSelect becomes "PropDiscardYes"; otherwise it becomes
        // "PropDiscardNO". The body reads only children 0 and 1, so every pass gives the same
        // result.
        GameObject ChoiseTag = GameObject.Find("PropDiscardUIGrid");

        for (int i = 0; i<ChoiseTag.transform.childCount;i++)
        {

            if (!ChoiseTag.transform.GetChild(1).GetComponent<UIToggle>().value)
            {
                ChoiseTag.transform.GetChild(0).GetComponent<UIToggle>().value = true;

                EnumOperationSelect = "PropDiscardYes";
            }
            else
            {
                EnumOperationSelect = "PropDiscardNO";
            }
        }
    }

    /// <summary>
    /// Dismisses the dialog and returns Operation to Common. The action popup and PropWhat are left
    /// as they are.
    /// </summary>
    public void PropDiscardNoFunction()
    {
        Operation = EnumOperation.Common;

        PropDiscardUI.SetActive(false);
    }
}
