/*
 * Builds the achievement list and the illustrated-entry grid as a coroutine, and moves the
 * selection across menu buttons for directional input. The coroutine splits EachievementList by
 * each entry's progress record into a finished group and an unfinished group, each sorted by ID.
 * It spawns pooled rows for them one under another, pausing briefly after every tenth row, and
 * then enables the row grid. If the illustrated grid is still empty, it also fills that grid with
 * open entries and placeholder rows. The three navigation methods share the EMainInterface table,
 * whose entries name a button and hold the IDs of its neighbours; SelectID, Select, FatherID,
 * SameSelect and MoveSkillBool carry the selection state between calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Lemon;
using Newtonsoft.Json;
using UnityEngine;
using Assets.Scripts.Model;
using Assets.Scripts.Model.DAL;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.Logic;
using Assets.Scripts.Model.InstanceModel;

public partial class NewUICtr : MonoBehaviour
{
    #region 刷新成就界面
    //! Coroutine load Eachievement ,if coroutine is UI then StartCoroutine("CoroutineLoadEachievement")
    private IEnumerator CoroutineLoadEachievement()
    {
        // Three passes over EachievementList split the entries by their record in LAchievement:
        // finished records first, then unfinished records, then entries with no record at all,
        // which also join the unfinished list.
        var finished = new List<EAchievement>();//已获得
        var unfinished = new List<EAchievement>();//未获得
        // The record list is fetched once and reused for every lookup below, including the per-row
        // lookups while drawing. Each FirstOrDefault scans the list, so the cost grows with
        // entries times records.
        var IMAchievementList = LAchievement.AchievementList();
        for (int i = 0; i < EachievementList.Count; i++)
        {
            var ecment = EachievementList[i];
            // If two records share an ID, only the first one decides the group.
            var imAchievement = IMAchievementList.FirstOrDefault(c => c.ID == ecment.ID);
            if (imAchievement != null && imAchievement.IsFinished)
            {
                finished.Add(ecment);
            }
        }
        // OrderBy is stable, so entries with equal IDs keep the order in which the passes added
        // them.
        finished = finished.OrderBy(c => c.ID).ToList();
        for (int i = 0; i < EachievementList.Count; i++)
        {
            var ecment = EachievementList[i];
            var imAchievement = IMAchievementList.FirstOrDefault(c => c.ID == ecment.ID);
            if (imAchievement != null && !imAchievement.IsFinished)
            {
                unfinished.Add(ecment);
            }
        }
        for (int i = 0; i < EachievementList.Count; i++)
        {
            var ecment = EachievementList[i];
            var imAchievement = IMAchievementList.FirstOrDefault(c => c.ID == ecment.ID);
            // An entry with no record counts as unfinished and later shows "0/target" when its
            // type is a counted one.
            if (imAchievement == null)
            {
                unfinished.Add(ecment);
            }
        }
        unfinished = unfinished.OrderBy(c => c.ID).ToList();
        #region 已获得显示
        // step sets how many rows are drawn between waits. count is shared by both loops, so the
        // unfinished rows continue below the finished ones: with 3 finished rows at y 0, -80 and
        // -160, the first unfinished row goes to -240.
        int step = 10;
        int count = 0;
        for (int i = 0; i < finished.Count; i++)
        {
            // Every row goes under the same parent, whose UIGrid is enabled only after all rows
            // exist. The row's child indexes are fixed: 0 is the icon sprite, 1 the description, 2
            // the reward label, 3 the progress label and 4 the finished marker.
            var row = ObjectPoolManager.Instance.SpawnObject("CJXQObj",
                    CJXQUI.transform.GetChild(0).GetChild(0));
            row.transform.localScale = new Vector3(1, 1, 1);
            // The position is taken before count is incremented, so the first row sits at y 0.
            row.transform.localPosition = new Vector3(0, (float)(count * (-80)), 0);
            count++;
            var ecment = finished[i];
            row.name = ecment.ID.ToString();
            //icon
            row.transform.GetChild(0).GetComponent<UISprite>().spriteName = ecment.Icon;
            //name
            row.transform.GetChild(1).GetComponent<UILabel>().text = ecment.Description;
            //奖励
            if (ecment.AwardPropsID != 0)
            {
                var tProp = LBase.Get<EProps>(ecment.AwardPropsID);
                var player = LPlayerStatus.GetCurrentPlayerStatus();
                var alreadyOwned = false;
                // The award counts as owned if its prop ID is in the player's props (PropID) or
                // equipment (PropsID). Owned awards get red text with a suffix; others get green
                // text.
                if (player.PropsList.Any(c => c.PropID == ecment.AwardPropsID) ||
                    player.EquipmentList.Any(c => c.PropsID == ecment.AwardPropsID))
                {
                    alreadyOwned = true;
                }
                string s = string.Empty;
                // Only the exact value "EN" takes this branch; any other language value falls
                // through to the else text. The [rrggbb]...[-] pieces are NGUI colour markup
                // around the prop name.
                if (LGame.CurrentLanguage == "EN")
                {
                    s = "[00ff00]Obter " + tProp.Name + "[-]";
                    if (alreadyOwned)
                    {
                        s = "[ff0000] " + tProp.Name + "(Foi obtido)[-]";
                    }
                    
                }
                else
                {
                    s = "[00ff00]奖励 " + tProp.Name + "[-]";
                    if (alreadyOwned)
                    {
                        s = "[ff0000]奖励 " + tProp.Name + "(已获得)[-]";
                    }
                    
                }
                // Only finished rows set the reward font size.
                row.transform.GetChild(2).GetComponent<UILabel>().fontSize = 18;
                row.transform.GetChild(2).GetComponent<UILabel>().text = s;
            }
            else
            {
                // With no award, the reward label is cleared so it shows nothing.
                row.transform.GetChild(2).GetComponent<UILabel>().text = string.Empty;
            }
            // This repeats the grouping lookup on the same list, so in this loop the record is
            // always present and finished. The null and unfinished branches below are therefore
            // not reached here.
            var achievement = IMAchievementList.FirstOrDefault(c => c.ID == ecment.ID);
            if (achievement == null)
            {
                // Counted types show "progress/target". For example, a record Value of 3 and a
                // target Value of 10 gives "3/10". All other types leave the label blank.
                if (ecment.Type == AchievementType.AchievementNum
                    || ecment.Type == AchievementType.DeadNum
                    || ecment.Type == AchievementType.GetBookNum
                    || ecment.Type == AchievementType.GetGlodNum
                    || ecment.Type == AchievementType.GetUselessPropsNum
                    || ecment.Type == AchievementType.OpenBoxNum
                    )
                {
                    row.transform.GetChild(3).GetComponent<UILabel>().text = "0" + "/" + ecment.Value.ToString();
                }
                else
                {
                    row.transform.GetChild(3).GetComponent<UILabel>().text = string.Empty;
                }
            }
            else
            {
                if (ecment.Type == AchievementType.AchievementNum
                    || ecment.Type == AchievementType.DeadNum
                    || ecment.Type == AchievementType.GetBookNum
                    || ecment.Type == AchievementType.GetGlodNum
                    || ecment.Type == AchievementType.GetUselessPropsNum
                    || ecment.Type == AchievementType.OpenBoxNum
                    )
                {
                    row.transform.GetChild(3).GetComponent<UILabel>().text = achievement.Value.ToString() + "/" + ecment.Value.ToString();
                }
                else
                {
                    row.transform.GetChild(3).GetComponent<UILabel>().text = string.Empty;
                }
            }
            #region 是否已获得这个成就
            // A finished record shows marker child 4 and draws the icon, name and reward in white.
            // Every other case hides the marker and greys them to 0.505.
            if (achievement != null)
            {
                if (achievement.IsFinished)
                {
                    row.transform.GetChild(4).gameObject.SetActive(true);
                    row.transform.GetChild(0).GetComponent<UISprite>().color = new Color(1, 1, 1);
                    row.transform.GetChild(1).GetComponent<UILabel>().color = new Color(1, 1, 1);
                    row.transform.GetChild(2).GetComponent<UILabel>().color = new Color(1, 1, 1);
                }
                else
                {
                    row.transform.GetChild(4).gameObject.SetActive(false);
                    row.transform.GetChild(0).GetComponent<UISprite>().color = new Color(0.505f, 0.505f, 0.505f);
                    row.transform.GetChild(1).GetComponent<UILabel>().color = new Color(0.505f, 0.505f, 0.505f);
                    row.transform.GetChild(2).GetComponent<UILabel>().color = new Color(0.505f, 0.505f, 0.505f);
                }
            }
            else
            {
                row.transform.GetChild(4).gameObject.SetActive(false);
                row.transform.GetChild(0).GetComponent<UISprite>().color = new Color(0.505f, 0.505f, 0.505f);
                row.transform.GetChild(1).GetComponent<UILabel>().color = new Color(0.505f, 0.505f, 0.505f);
                row.transform.GetChild(2).GetComponent<UILabel>().color = new Color(0.505f, 0.505f, 0.505f);
            }
            #endregion
            // The wait fires when count reaches 10, 20 and so on. WaitForSecondsRealtime ignores
            // Time.timeScale, so drawing goes on even while the game is paused.
            if (count % step == 0)
                yield return new WaitForSecondsRealtime(0.006f);//等待0.006秒
        }
        #endregion
        #region 未获得显示
        // Same layout as above. Here the record is null or unfinished, so every row ends up
        // greyed, with marker 4 hidden.
        for (int i = 0; i < unfinished.Count; i++)
        {
            var row = ObjectPoolManager.Instance.SpawnObject("CJXQObj",
                    CJXQUI.transform.GetChild(0).GetChild(0));
            row.transform.localScale = new Vector3(1, 1, 1);
            row.transform.localPosition = new Vector3(0, (float)(count * (-80)), 0);
            count++;
            var ecment = unfinished[i];
            row.name = ecment.ID.ToString();
            //icon
            row.transform.GetChild(0).GetComponent<UISprite>().spriteName = ecment.Icon;
            //name
            row.transform.GetChild(1).GetComponent<UILabel>().text = ecment.Description;
            //奖励
            if (ecment.AwardPropsID != 0)
            {
                var tProp = LBase.Get<EProps>(ecment.AwardPropsID);
                var player = LPlayerStatus.GetCurrentPlayerStatus();
                string s = string.Empty;
                // Unfinished rows show the award name with no ownership check and no colour
                // markup.
                if (LGame.CurrentLanguage == "EN")
                {
                    s = "ganho " + tProp.Name;
                }
                else
                {
                    s = "奖励 " + tProp.Name;
                }
                row.transform.GetChild(2).GetComponent<UILabel>().text = s;
            }
            else
            {
                row.transform.GetChild(2).GetComponent<UILabel>().text = string.Empty;
            }
            var achievement = IMAchievementList.FirstOrDefault(c => c.ID == ecment.ID);
            if (achievement == null)
            {
                if (ecment.Type == AchievementType.AchievementNum
                    || ecment.Type == AchievementType.DeadNum
                    || ecment.Type == AchievementType.GetBookNum
                    || ecment.Type == AchievementType.GetGlodNum
                    || ecment.Type == AchievementType.GetUselessPropsNum
                    || ecment.Type == AchievementType.OpenBoxNum
                    )
                {
                    row.transform.GetChild(3).GetComponent<UILabel>().text = "0" + "/" + ecment.Value.ToString();
                }
                else
                {
                    row.transform.GetChild(3).GetComponent<UILabel>().text = string.Empty;
                }
            }
            else
            {
                if (ecment.Type == AchievementType.AchievementNum
                    || ecment.Type == AchievementType.DeadNum
                    || ecment.Type == AchievementType.GetBookNum
                    || ecment.Type == AchievementType.GetGlodNum
                    || ecment.Type == AchievementType.GetUselessPropsNum
                    || ecment.Type == AchievementType.OpenBoxNum
                    )
                {
                    row.transform.GetChild(3).GetComponent<UILabel>().text = achievement.Value.ToString() + "/" + ecment.Value.ToString();
                }
                else
                {
                    row.transform.GetChild(3).GetComponent<UILabel>().text = string.Empty;
                }
            }
            #region 是否已获得这个成就
            if (achievement != null)
            {
                if (achievement.IsFinished)
                {
                    row.transform.GetChild(4).gameObject.SetActive(true);
                    row.transform.GetChild(0).GetComponent<UISprite>().color = new Color(1, 1, 1);
                    row.transform.GetChild(1).GetComponent<UILabel>().color = new Color(1, 1, 1);
                    row.transform.GetChild(2).GetComponent<UILabel>().color = new Color(1, 1, 1);
                }
                else
                {
                    row.transform.GetChild(4).gameObject.SetActive(false);
                    row.transform.GetChild(0).GetComponent<UISprite>().color = new Color(0.505f, 0.505f, 0.505f);
                    row.transform.GetChild(1).GetComponent<UILabel>().color = new Color(0.505f, 0.505f, 0.505f);
                    row.transform.GetChild(2).GetComponent<UILabel>().color = new Color(0.505f, 0.505f, 0.505f);
                }
            }
            else
            {
                row.transform.GetChild(4).gameObject.SetActive(false);
                row.transform.GetChild(0).GetComponent<UISprite>().color = new Color(0.505f, 0.505f, 0.505f);
                row.transform.GetChild(1).GetComponent<UILabel>().color = new Color(0.505f, 0.505f, 0.505f);
                row.transform.GetChild(2).GetComponent<UILabel>().color = new Color(0.505f, 0.505f, 0.505f);
            }
            #endregion
            if (count % step == 0)
                yield return new WaitForSecondsRealtime(0.006f);//等待0.006秒
        }
        #endregion
        // The grid is turned on only once every row has been spawned and positioned.
        CJXQUI.transform.GetChild(0).GetChild(0).GetComponent<UIGrid>().enabled = true;
        #region 更新图鉴
        var FatherTJMasterGrid = PictureCJAllUI.transform.GetChild(1).GetChild(3).GetChild(0).gameObject;
        // The illustrated grid is filled only while it has no children, so later runs leave the
        // existing items untouched.
        if (FatherTJMasterGrid.transform.childCount <= 0)
        {
            var IllustratedAllList = LBase.ListAllObject<EIllustrated>();
            var IllustratedList = AchievementManager.Instance.AchievementData.IllustratedList;
            var OpenEIllustratedList = new List<EIllustrated>();
            var CloseEIllustratedList = new List<EIllustrated>();
            // An entry is open if its ID appears in the unlocked ID list, and closed otherwise.
            // tRole stays true when no ID matches. The Contains checks keep repeated IDs from
            // adding an entry twice.
            for (int i = 0; i < IllustratedAllList.Count; i++)
            {
                var tRole = true;
                for (int j = 0; j < IllustratedList.Count; j++)
                {
                    if (IllustratedList[j] == IllustratedAllList[i].ID)
                    {
                        if (!OpenEIllustratedList.Contains(IllustratedAllList[i]))
                        {
                            OpenEIllustratedList.Add(IllustratedAllList[i]);
                            tRole = false;
                        }
                    }
                }
                if (tRole)
                {
                    if (!CloseEIllustratedList.Contains(IllustratedAllList[i]))
                    {
                        CloseEIllustratedList.Add(IllustratedAllList[i]);
                    }
                }
            }
            // count is reused here as the row index. Open items are placed at y = i × -55, so item
            // 0 is at 0 and item 1 at -55.
            count = 0;
            for (int i = 0; i < OpenEIllustratedList.Count; i++)
            {
                count = i;
                GameObject finalItem = ObjectPoolManager.Instance.SpawnObject("TJRoleUIObj", FatherTJMasterGrid.transform);
                finalItem.transform.GetChild(1).GetComponent<UISprite>().spriteName = OpenEIllustratedList[i].Face;
                finalItem.transform.GetChild(2).GetComponent<UILabel>().text = OpenEIllustratedList[i].Name;
                finalItem.name = OpenEIllustratedList[i].ID.ToString();
                finalItem.transform.localScale = new Vector3(1, 1, 1);
                finalItem.transform.localPosition = new Vector3(1, (float)(count * (-55)), 1);
                // Because i starts at 0, this also waits right after the first open item.
                if (count % step == 0)
                    yield return new WaitForSecondsRealtime(0.006f);//等待0.006秒
            }
            for (int i = 0; i < CloseEIllustratedList.Count; i++)
            {
                // Only closed Monster entries get a placeholder row with the "DontKnow" sprite and
                // a masked name; closed entries of any other type get no row.
                if (CloseEIllustratedList[i].Type == IllustratedType.Monster)
                {
                    GameObject finalItem = ObjectPoolManager.Instance.SpawnObject("TJRoleUIObj", FatherTJMasterGrid.transform);
                    finalItem.transform.GetChild(1).GetComponent<UISprite>().spriteName = "DontKnow";
                    finalItem.transform.GetChild(2).GetComponent<UILabel>().text = "? ? ? ?";
                    finalItem.name = CloseEIllustratedList[i].ID.ToString();
                    finalItem.transform.localScale = new Vector3(1, 1, 1);
                    // count is incremented before placing the row, so placeholders follow the open
                    // items. With 4 open items count ends at 3, and the first placeholder goes to
                    // count 4, y -220. With no open items, the first placeholder lands at -55.
                    count++;
                    finalItem.transform.localPosition = new Vector3(1, (float)(count * (-55)), 1);
                }
                if (count % step == 0)
                    yield return new WaitForSecondsRealtime(0.006f);//等待0.006秒
            }
            // The grid is enabled after all items exist, and the scroll bar is reset to 0.
            FatherTJMasterGrid.GetComponent<UIGrid>().enabled = true;
            PictureCJAllUI.transform.GetChild(0).GetComponent<UIScrollBar>().value = 0;

            OpenEIllustratedList = null;
            CloseEIllustratedList = null;
            OpenEIllustratedList = null;
            CloseEIllustratedList = null;
            OpenEIllustratedList = null;
            CloseEIllustratedList = null;
            OpenEIllustratedList = null;
            CloseEIllustratedList = null;
        }
        #endregion
    }
    #endregion
    //! Skills the griddding move, move the skills
    /*! \param string use the direction
 */
    public void SkillGriddingMove(string direction)
    {
        //防止在移动过程中反复移动
        if (MoveSkillBool)
            return;
        // The flag is set before any lookup, so every early return below leaves it set. Until it
        // is cleared, further calls return at once.
        MoveSkillBool = true;
        //获得技能格子
        GameObject skillgridding = SkillsGriddingUI.transform.GetChild(0).GetChild(0).gameObject;
        string nowName = string.Empty;
        GameObject nowObj = null;
        //获得当前在哪层界面
        for (int i = 0; i < skillgridding.transform.childCount; i++)
        {
            // The current cell is the first child whose UIToggle is on. If none is on, nowName
            // stays empty.
            GameObject NowButtomchild = skillgridding.transform.GetChild(i).gameObject;
            if (NowButtomchild.GetComponent<UIToggle>().value == true)
            {
                nowName = NowButtomchild.name;
                nowObj = NowButtomchild;
                break;
            }
        }
        // Each direction looks up the current cell's entry in EMainInterface and reads the
        // matching neighbour field, which holds a numeric ID string. That ID is parsed and its
        // entry's Name becomes the target. For example, an Up of "12" selects the Name of entry
        // 12. An empty neighbour returns without moving, and any other direction string leaves the
        // target name empty.
        string NowUItoName = string.Empty;
        //向上
        if (direction == "Up")
        {
            var tId = EMainInterface.FirstOrDefault(c => c.Name == nowName).Up;
            if (string.IsNullOrEmpty(tId))
            {
                return;
            }
            NowUItoName = EMainInterface.FirstOrDefault(c => c.ID == int.Parse(tId)).Name;
        }
        else if (direction == "Down")
        {
            var tId = EMainInterface.FirstOrDefault(c => c.Name == nowName).Down;
            if (string.IsNullOrEmpty(tId))
            {
                return;
            }
            NowUItoName = EMainInterface.FirstOrDefault(c => c.ID == int.Parse(tId)).Name;
        }
        else if (direction == "Lift")
        {
            var tId = EMainInterface.FirstOrDefault(c => c.Name == nowName).Lift;
            if (string.IsNullOrEmpty(tId))
            {
                return;
            }
            NowUItoName = EMainInterface.FirstOrDefault(c => c.ID == int.Parse(tId)).Name;
        }
        else if (direction == "Right")
        {
            var tId = EMainInterface.FirstOrDefault(c => c.Name == nowName).Right;
            if (string.IsNullOrEmpty(tId))
            {
                return;
            }
            NowUItoName = EMainInterface.FirstOrDefault(c => c.ID == int.Parse(tId)).Name;
        }
        // Transform.Find with a plain name searches only the grid's direct children.
        var NextButtomTransform = skillgridding.transform.Find(NowUItoName);
        GameObject NextObj = NextButtomTransform != null ? NextButtomTransform.gameObject : null;
        if (NextObj == null)
        {
            Debug.Log("Can not find NextObj, Please Check EMainInterface");
            return;
        }
        // The toggles are swapped before the move, so the selection changes at once while the grid
        // slides.
        nowObj.GetComponent<UIToggle>().value = false;
        NextObj.GetComponent<UIToggle>().value = true;
        // The offset is the current cell minus the target cell. For a current cell at (0,0) and a
        // target at (100,0), x is -100, so the grid shifts left by 100 and the target lands where
        // the current cell was.
        float x = nowObj.transform.localPosition.x - NextObj.transform.localPosition.x;
        float y = nowObj.transform.localPosition.y - NextObj.transform.localPosition.y;
        // The tween lasts 0.2 s, and SetUpdate(true) makes DOTween run it on unscaled time, so it
        // also plays while timeScale is 0. The grid's z is set to 0.
        skillgridding.transform.DOLocalMove(new Vector3(skillgridding.transform.localPosition.x + x,
            skillgridding.transform.localPosition.y + y, 0),0.2f).SetUpdate(true);
    }

    //! Commons the down, and move to other direction
    /*! \param int id
 */
    public void CommonDown(int ID)
    {
        // The ID argument picks the button that is on now. The special case below tests SelectID,
        // not this argument.
        var HomeButton = EMainInterface.FirstOrDefault(c => c.ID == ID);
        var NowName = HomeButton.Name;
        // Only string.Empty skips the move. In that case SelectID keeps its value and the next
        // entry is the one SelectID already names.
        if (HomeButton.Down != string.Empty)
        {
            // When the selection is 74, the down move ignores the table. It stays on 74 if the
            // item in selectedPropID cannot be used, and otherwise goes to 76.
            if (SelectID == 74)
            {
                GameObject Propgrid = GameObject.Find("PropGrid");
                var tprop = LBase.Get<EProps>(selectedPropID);
                if (tprop != null && !tprop.CanUse)
                {
                    if (SelectID == 74)
                    {
                        SelectID = 74;
                    }
                }
                else if (SelectID == 74)
                {
                    SelectID = 76;
                }
            }
            else
            {
                // Otherwise the Down field is parsed as the ID of the next entry.
                SelectID = int.Parse(HomeButton.Down);
            }
        }
        // SelectID has already changed at this point, so the early returns below leave it on the
        // next entry while Select, FatherID and the toggles keep their old values.
        var NextHomeButton = EMainInterface.FirstOrDefault(c => c.ID == SelectID);
        var NextName = NextHomeButton.Name;
        // GameObject.Find returns only active objects, so a hidden button counts as missing here.
        var NowButton = GameObject.Find(NowName);
        if (NowButton == null)
        {
            Debug.Log("Mmove down now:" + NowName);
            return;
        }
        var NextButton = GameObject.Find(NextName);
        if (NextButton == null)
        {
            Debug.Log("Mmove down nextname:" + NextName);
            return;
        }
        // A toggle is set only on a button that carries a UIToggle.
        if (NowButton.GetComponent<UIToggle>() != null)
        {
            NowButton.GetComponent<UIToggle>().value = false;
        }
        if (NextButton.GetComponent<UIToggle>() != null)
        {
            NextButton.GetComponent<UIToggle>().value = true;
        }
        // SameSelect changes only when the new selection is "UIEqment" or "UIIntensiveSkills"; for
        // any other selection it keeps its previous value.
        Select = NextName;
        FatherID = NextHomeButton.FatherID;
        if (Select == "UIEqment")
        {
            SameSelect = Select;
        }
        else if (Select == "UIIntensiveSkills")
        {
            SameSelect = Select;
        }
    }
    //! Commons the up, and move to other direction
    /*! \param int id
 */
    public void CommonUp(int ID)
    {
        // The ID argument names the button that is on now; the special case below tests SelectID
        // instead.
        var HomeButton = EMainInterface.FirstOrDefault(c => c.ID == ID);
        var NowName = HomeButton.Name;
        // As in CommonDown, an empty Up leaves SelectID unchanged, and the next entry is then the
        // one SelectID already names.
        if (HomeButton.Up != string.Empty)
        {
            // When the selection is 77, the up move picks 74 if the item cannot be used and 76 if
            // it can. As in the down move, an item that is not found counts as usable.
            if (SelectID == 77)
            {
                var tprop = LBase.Get<EProps>(selectedPropID);
                if (tprop != null && !tprop.CanUse)
                {
                    if (SelectID == 77)
                    {
                        SelectID = 74;
                    }
                }
                else if (tprop == null || tprop.CanUse)
                {
                    if (SelectID == 77)
                    {
                        SelectID = 76;
                    }
                }
            }
            else
            {
                // Otherwise the Up field is parsed as the ID of the next entry.
                SelectID = int.Parse(HomeButton.Up);
            }
        }
        // SelectID is already updated before the Find checks, so a missing button leaves it
        // changed while the selection state stays as it was.
        var NextHomeButton = EMainInterface.FirstOrDefault(c => c.ID == SelectID);
        var NextName = NextHomeButton.Name;
        var NowButton = GameObject.Find(NowName);
        if (NowButton == null)
        {
            Debug.Log("Mmove Up nowname:" + NowName);
            return;
        }
        var NextButton = GameObject.Find(NextName);
        if (NextButton == null)
        {
            Debug.Log("Mmove Up nextname:" + NextName);
            return;
        }
        // As in CommonDown, a toggle is set only on a button that carries a UIToggle.
        if (NowButton.GetComponent<UIToggle>() != null)
        {
            NowButton.GetComponent<UIToggle>().value = false;
        }
        if (NextButton.GetComponent<UIToggle>() != null)
        {
            NextButton.GetComponent<UIToggle>().value = true;
        }
        // As in CommonDown, FatherID follows the new entry, and SameSelect changes only for the
        // two listed names.
        Select = NextName;
        FatherID = NextHomeButton.FatherID;
        if (Select == "UIEqment")
        {
            SameSelect = Select;
        }
        else if (Select == "UIIntensiveSkills")
        {
            SameSelect = Select;
        }
    }
}
