/*
 * Drives several NewUICtr panels by finding scene objects by name and writing UI state into them
 * directly. Closing the equipment filter empties its detail labels and list rows, restores the
 * attribute area, clears EnumOperationSelect and plays the panel's slide-back. The skill strip
 * methods either shift a grid sideways or enter line selection. The save and load entry methods
 * restore the scroll bar from barvalue and the toggled row from PointNum, then set Operation to
 * the matching grid. SaveLoadFunction and SaveFunction build the same twenty slots, an auto-save
 * record plus SaveGameStatus1 to 19, into the load or save grid, and the Enter methods then index
 * that grid's children.
 */
using Assets.Scripts.Model.DAL;
using Assets.Scripts.Model.InstanceModel;
using Lemon;
using System.Linq;
using UnityEngine;
public partial class NewUICtr : MonoBehaviour
{
    /// <summary>
    /// Resets and closes the equipment filter panel. GameObject.Find returns only active objects,
    /// so EqumentFilterGrid and AttributeIntroduces must be active when this runs, or the later
    /// uses of Grid and att throw.
    /// </summary>
    public void EqumentFilterLift(){
       
        Operation = NewUICtr.EnumOperation.Common;
        GameObject Grid = GameObject.Find("EqumentFilterGrid");
        GameObject att= GameObject.Find("AttributeIntroduces");//装备区域
        //清空数据详情数据
        EqumentFilterUICtr EqumentFilter = EqumentFilterUI.GetComponent<EqumentFilterUICtr>();
        // The text labels are emptied and the four Tongyongshuxing sprites are hidden with alpha
        // 0, so the next opening does not show the last item's details.
        EqumentFilter.EqumentFilterDetailed.GetComponent<UILabel>().text = string.Empty;
        EqumentFilter.EqumentFilterName.GetComponent<UILabel>().text = string.Empty;
        EqumentFilter.EqumentFilterNumber.GetComponent<UILabel>().text = string.Empty;
        EqumentFilter.TeShushuxing.GetComponent<UILabel>().text = string.Empty;
        EqumentFilter.Tongyongshuxing1.GetComponent<UISprite>().alpha = 0;
        EqumentFilter.Tongyongshuxing2.GetComponent<UISprite>().alpha = 0;
        EqumentFilter.Tongyongshuxing3.GetComponent<UISprite>().alpha = 0;
        EqumentFilter.Tongyongshuxing4.GetComponent<UISprite>().alpha = 0;
     
        //清空列表
        for (int i = 0; i < Grid.transform.childCount; i++)
        {
            // Destroy is deferred to the end of the frame, so childCount stays fixed during the
            // loop and every row is removed. An immediate destroy here would shift the indices and
            // skip rows.
            Destroy(Grid.transform.GetChild(i).gameObject);

        }

        //恢复界面
        for (int i = 0; i < att.transform.childCount; i++)
        {
            GameObject child = att.transform.GetChild(i).gameObject;
            // Children at indices 0, 2, 3, 4 and 5 are treated as sprites and made fully opaque,
            // and every other index is treated as a label and re-enabled. With eight children, for
            // example, indices 1, 6 and 7 get their labels enabled. Each child must carry the
            // component its index expects, or GetComponent returns null and the assignment throws.
            if (i != 2 && i != 3 && i != 4 && i != 5&&i!=0)//不是该选择框中的文本内容
            {
                child.GetComponent<UILabel>().enabled = true;
            }
            else
            {
                child.GetComponent<UISprite>().alpha = 1f;
            }
        }
        //将建记录清空
        EnumOperationSelect = string.Empty;
      
        //反过来滑动动画
        EqumentFilterUI.SetActive(false);
        // EqumentFilterUI is hidden first. EqumentUI then tweens toward (656, 122, 0), and the
        // filter's alpha and position tweens are rewound so the next opening plays them from the
        // start.
        EqumentUI.GetComponent<TweenPosition>().to = new Vector3(656f, 122f, 0);
        EqumentUI.GetComponent<TweenPosition>().enabled = true;
        EqumentFilterUI.GetComponent<TweenAlpha>().ResetToBeginning();
        EqumentFilterUI.GetComponent<TweenPosition>().ResetToBeginning();
    }

    /// <summary>
    /// Moves the skill strip grid 150 units right in local space, and y and z are set to 0 rather
    /// than kept. Starting from x = -300, one call gives x = -150.
    /// </summary>
    public void SkillsWhiteStripGridLift(){

        GameObject SkillsWhiteStripGrid= GameObject.Find("SkillsWhiteStripGrid");
        Vector3 position = SkillsWhiteStripGrid.transform.localPosition;
        SkillsWhiteStripGrid.transform.localPosition=new Vector3(position.x+150,0,0);
    }

    /// <summary>
    /// Mirror of SkillsWhiteStripGridLift: it subtracts 150 from x, so one call of each returns x
    /// to where it was, with y and z again set to 0.
    /// </summary>
    public void SkillsWhiteStripGridRight(){
        GameObject SkillsWhiteStripGrid = GameObject.Find("SkillsWhiteStripGrid");
        Vector3 position = SkillsWhiteStripGrid.transform.localPosition;
        SkillsWhiteStripGrid.transform.localPosition = new Vector3(position.x - 150, 0, 0);
    }

    /// <summary>
    /// Enters line selection. Operation becomes Line, SkillsRingPictureAll is placed at local (358,
    /// -40, 0), and the first child of UpLine is toggled on.
    /// </summary>
    public void SkillsWhiteStripGridEnter()
    {
        GameObject SkillsRingPictureAll = GameObject.Find("SkillsRingPictureAll");
        Operation = NewUICtr.EnumOperation.Line;
        SkillsRingPictureAll.transform.localPosition = new Vector3(358,-40,0);

        GameObject UpLine = GameObject.Find("UpLine");
        UpLine.transform.GetChild(0).GetComponent<UIToggle>().value = true;
        // EnumOperationSelect stores the selected child's GameObject name. EqumentFilterLift
        // clears this same field to empty.
        EnumOperationSelect = UpLine.transform.GetChild(0).name;
       
    }

    /// <summary>
    /// Reopens the load list where it was left: barvalue restores the scroll bar on SaveLoadUI's
    /// first child, and PointNum picks the toggled row. PointNum must be below LoadGameGrid's child
    /// count, because GetChild throws on an out-of-range index.
    /// </summary>
    public void SaveLoadUIEnter()
    {
       
        
        
        GameObject LoadGameGrid= GameObject.Find("LoadGameGrid");
        SaveLoadUI.transform.GetChild(0).GetComponent<UIScrollBar>().value = barvalue;
        LoadGameGrid.transform.GetChild(PointNum).GetComponent<UIToggle>().value = true;
        Operation = NewUICtr.EnumOperation.LoadGameGrid;
    }

    public void SaveGameUIEnter()
    {
       
        GameObject SaveGameGrid = GameObject.Find("SaveGameGrid");
        SaveGameUI.transform.GetChild(0).GetComponent<UIScrollBar>().value = barvalue;
        // Unlike the load list, index 0 is never selected here, because a PointNum of 0 falls
        // through to child 1. In SaveFunction the index-0 slot is built from the
        // AutoSaveGameStatus record, and slots 1 to 19 from SaveGameStatus1 to 19.
        if (PointNum == 0)
        {
            SaveGameGrid.transform.GetChild(1).GetComponent<UIToggle>().value = true;
        }
        else
        {
            // Any other PointNum is used as given, so 5 toggles child 5. The same range rule
            // applies as in SaveLoadUIEnter.
            SaveGameGrid.transform.GetChild(PointNum).GetComponent<UIToggle>().value = true;
        }
        Operation = NewUICtr.EnumOperation.SaveGameGrid;
    }

    /// <summary>
    /// Builds the load list from the game records held by StatusManager. The record with ID
    /// AutoSaveGameStatus is passed with index 0, then SaveGameStatus1 through SaveGameStatus19
    /// with indices 1 to 19, twenty calls in all. FirstOrDefault yields null when no record has
    /// that ID, and that null is passed to CreateItem unchanged, so CreateItem decides what an
    /// empty slot shows.
    /// </summary>
    private void SaveLoadFunction()
    {
        // GetGameList is called again for each slot, so each lookup searches the list as it is at
        // that moment. An ID that appears more than once resolves to its first match.
        IMGameTable AutoSaveGameStatus = SingletonBase<StatusManager>.Instance.GetGameList().FirstOrDefault(c => c.ID == "AutoSaveGameStatus");
        CreateItem(AutoSaveGameStatus, "LoadGameGrid",0);
        IMGameTable SaveGameStatus1 = SingletonBase<StatusManager>.Instance.GetGameList().FirstOrDefault(c => c.ID == "SaveGameStatus1");
        CreateItem(SaveGameStatus1, "LoadGameGrid", 1);
        IMGameTable SaveGameStatus2 = SingletonBase<StatusManager>.Instance.GetGameList().FirstOrDefault(c => c.ID == "SaveGameStatus2");
        CreateItem(SaveGameStatus2, "LoadGameGrid", 2);
        IMGameTable SaveGameStatus3 = SingletonBase<StatusManager>.Instance.GetGameList().FirstOrDefault(c => c.ID == "SaveGameStatus3");
        CreateItem(SaveGameStatus3, "LoadGameGrid", 3);
        IMGameTable SaveGameStatus4 = SingletonBase<StatusManager>.Instance.GetGameList().FirstOrDefault(c => c.ID == "SaveGameStatus4");
        CreateItem(SaveGameStatus4, "LoadGameGrid", 4);
        IMGameTable SaveGameStatus5 = SingletonBase<StatusManager>.Instance.GetGameList().FirstOrDefault(c => c.ID == "SaveGameStatus5");
        CreateItem(SaveGameStatus5, "LoadGameGrid", 5);
        IMGameTable SaveGameStatus6 = SingletonBase<StatusManager>.Instance.GetGameList().FirstOrDefault(c => c.ID == "SaveGameStatus6");
        CreateItem(SaveGameStatus6, "LoadGameGrid", 6);
        IMGameTable SaveGameStatus7 = SingletonBase<StatusManager>.Instance.GetGameList().FirstOrDefault(c => c.ID == "SaveGameStatus7");
        CreateItem(SaveGameStatus7, "LoadGameGrid", 7);
        IMGameTable SaveGameStatus8 = SingletonBase<StatusManager>.Instance.GetGameList().FirstOrDefault(c => c.ID == "SaveGameStatus8");
        CreateItem(SaveGameStatus8, "LoadGameGrid", 8);
        IMGameTable SaveGameStatus9 = SingletonBase<StatusManager>.Instance.GetGameList().FirstOrDefault(c => c.ID == "SaveGameStatus9");
        CreateItem(SaveGameStatus9, "LoadGameGrid", 9);
        IMGameTable SaveGameStatus10 = SingletonBase<StatusManager>.Instance.GetGameList().FirstOrDefault(c => c.ID == "SaveGameStatus10");
        CreateItem(SaveGameStatus10, "LoadGameGrid", 10);
        IMGameTable SaveGameStatus11 = SingletonBase<StatusManager>.Instance.GetGameList().FirstOrDefault(c => c.ID == "SaveGameStatus11");
        CreateItem(SaveGameStatus11, "LoadGameGrid", 11);
        IMGameTable SaveGameStatus12 = SingletonBase<StatusManager>.Instance.GetGameList().FirstOrDefault(c => c.ID == "SaveGameStatus12");
        CreateItem(SaveGameStatus12, "LoadGameGrid", 12);
        IMGameTable SaveGameStatus13 = SingletonBase<StatusManager>.Instance.GetGameList().FirstOrDefault(c => c.ID == "SaveGameStatus13");
        CreateItem(SaveGameStatus13, "LoadGameGrid", 13);
        IMGameTable SaveGameStatus14 = SingletonBase<StatusManager>.Instance.GetGameList().FirstOrDefault(c => c.ID == "SaveGameStatus14");
        CreateItem(SaveGameStatus14, "LoadGameGrid", 14);
        IMGameTable SaveGameStatus15 = SingletonBase<StatusManager>.Instance.GetGameList().FirstOrDefault(c => c.ID == "SaveGameStatus15");
        CreateItem(SaveGameStatus15, "LoadGameGrid", 15);
        IMGameTable SaveGameStatus16 = SingletonBase<StatusManager>.Instance.GetGameList().FirstOrDefault(c => c.ID == "SaveGameStatus16");
        CreateItem(SaveGameStatus16, "LoadGameGrid", 16);
        IMGameTable SaveGameStatus17 = SingletonBase<StatusManager>.Instance.GetGameList().FirstOrDefault(c => c.ID == "SaveGameStatus17");
        CreateItem(SaveGameStatus17, "LoadGameGrid", 17);
        IMGameTable SaveGameStatus18 = SingletonBase<StatusManager>.Instance.GetGameList().FirstOrDefault(c => c.ID == "SaveGameStatus18");
        CreateItem(SaveGameStatus18, "LoadGameGrid", 18);
        IMGameTable SaveGameStatus19 = SingletonBase<StatusManager>.Instance.GetGameList().FirstOrDefault(c => c.ID == "SaveGameStatus19");
        CreateItem(SaveGameStatus19, "LoadGameGrid", 19);

    }
       
    
    /// <summary>
    /// Makes the same twenty lookups as SaveLoadFunction, with identical IDs and indices, but the
    /// rows go to SaveGameGrid. A change to the slot set has to be made in both methods to keep the
    /// two lists aligned.
    /// </summary>
    private void SaveFunction()
    {

        IMGameTable AutoSaveGameStatus = SingletonBase<StatusManager>.Instance.GetGameList().FirstOrDefault(c => c.ID == "AutoSaveGameStatus");
        CreateItem(AutoSaveGameStatus, "SaveGameGrid", 0);
        IMGameTable SaveGameStatus1 = SingletonBase<StatusManager>.Instance.GetGameList().FirstOrDefault(c => c.ID == "SaveGameStatus1");
        CreateItem(SaveGameStatus1, "SaveGameGrid", 1);
        IMGameTable SaveGameStatus2 = SingletonBase<StatusManager>.Instance.GetGameList().FirstOrDefault(c => c.ID == "SaveGameStatus2");
        CreateItem(SaveGameStatus2, "SaveGameGrid", 2);
        IMGameTable SaveGameStatus3 = SingletonBase<StatusManager>.Instance.GetGameList().FirstOrDefault(c => c.ID == "SaveGameStatus3");
        CreateItem(SaveGameStatus3, "SaveGameGrid", 3);
        IMGameTable SaveGameStatus4 = SingletonBase<StatusManager>.Instance.GetGameList().FirstOrDefault(c => c.ID == "SaveGameStatus4");
        CreateItem(SaveGameStatus4, "SaveGameGrid", 4);
        IMGameTable SaveGameStatus5 = SingletonBase<StatusManager>.Instance.GetGameList().FirstOrDefault(c => c.ID == "SaveGameStatus5");
        CreateItem(SaveGameStatus5, "SaveGameGrid", 5);
        IMGameTable SaveGameStatus6 = SingletonBase<StatusManager>.Instance.GetGameList().FirstOrDefault(c => c.ID == "SaveGameStatus6");
        CreateItem(SaveGameStatus6, "SaveGameGrid", 6);
        IMGameTable SaveGameStatus7 = SingletonBase<StatusManager>.Instance.GetGameList().FirstOrDefault(c => c.ID == "SaveGameStatus7");
        CreateItem(SaveGameStatus7, "SaveGameGrid", 7);
        IMGameTable SaveGameStatus8 = SingletonBase<StatusManager>.Instance.GetGameList().FirstOrDefault(c => c.ID == "SaveGameStatus8");
        CreateItem(SaveGameStatus8, "SaveGameGrid", 8);
        IMGameTable SaveGameStatus9 = SingletonBase<StatusManager>.Instance.GetGameList().FirstOrDefault(c => c.ID == "SaveGameStatus9");
        CreateItem(SaveGameStatus9, "SaveGameGrid", 9);
        IMGameTable SaveGameStatus10 = SingletonBase<StatusManager>.Instance.GetGameList().FirstOrDefault(c => c.ID == "SaveGameStatus10");
        CreateItem(SaveGameStatus10, "SaveGameGrid", 10);
        IMGameTable SaveGameStatus11 = SingletonBase<StatusManager>.Instance.GetGameList().FirstOrDefault(c => c.ID == "SaveGameStatus11");
        CreateItem(SaveGameStatus11, "SaveGameGrid", 11);
        IMGameTable SaveGameStatus12 = SingletonBase<StatusManager>.Instance.GetGameList().FirstOrDefault(c => c.ID == "SaveGameStatus12");
        CreateItem(SaveGameStatus12, "SaveGameGrid", 12);
        IMGameTable SaveGameStatus13 = SingletonBase<StatusManager>.Instance.GetGameList().FirstOrDefault(c => c.ID == "SaveGameStatus13");
        CreateItem(SaveGameStatus13, "SaveGameGrid", 13);
        IMGameTable SaveGameStatus14 = SingletonBase<StatusManager>.Instance.GetGameList().FirstOrDefault(c => c.ID == "SaveGameStatus14");
        CreateItem(SaveGameStatus14, "SaveGameGrid", 14);
        IMGameTable SaveGameStatus15 = SingletonBase<StatusManager>.Instance.GetGameList().FirstOrDefault(c => c.ID == "SaveGameStatus15");
        CreateItem(SaveGameStatus15, "SaveGameGrid", 15);
        IMGameTable SaveGameStatus16 = SingletonBase<StatusManager>.Instance.GetGameList().FirstOrDefault(c => c.ID == "SaveGameStatus16");
        CreateItem(SaveGameStatus16, "SaveGameGrid", 16);
        IMGameTable SaveGameStatus17 = SingletonBase<StatusManager>.Instance.GetGameList().FirstOrDefault(c => c.ID == "SaveGameStatus17");
        CreateItem(SaveGameStatus17, "SaveGameGrid", 17);
        IMGameTable SaveGameStatus18 = SingletonBase<StatusManager>.Instance.GetGameList().FirstOrDefault(c => c.ID == "SaveGameStatus18");
        CreateItem(SaveGameStatus18, "SaveGameGrid", 18);
        IMGameTable SaveGameStatus19 = SingletonBase<StatusManager>.Instance.GetGameList().FirstOrDefault(c => c.ID == "SaveGameStatus19");
        // Index 19 is the highest either method passes, so slot indices run from 0 to 19 in both
        // lists.
        CreateItem(SaveGameStatus19, "SaveGameGrid", 19);

    }
}
