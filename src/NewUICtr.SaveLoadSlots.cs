/*
 * Fills the save and load slot rows of two grids from saved game records, loads the toggled slot
 * when confirm is pressed, saves into the toggled slot and refreshes that row, and steps a toggle
 * selection through the skill configuration panel. Slot index 0 stands for the auto-save record
 * ("AutoSaveGameStatus"), and any other index i stands for "SaveGameStatus"+i. Shared fields link
 * the calls: PointNum keeps the slot being loaded, skillcreatone stops RoleReturn from building
 * the skill rows twice until SkillsConfigurationMoveDown clears them, and SkillSelect keeps the
 * name of the entry now selected.
 */
using Assets.Scripts;
using Assets.Scripts.Model.DAL;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.InstanceModel;
using Assets.Scripts.Model.Logic;
using DG.Tweening;
using Lemon;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
public partial class NewUICtr : MonoBehaviour
{
    /// <summary>
    /// Grid only chooses the container: "SaveGameGrid" reads from SaveGameUI and any other value
    /// reads from SaveLoadUI, in both cases child 1 then child 0. The point argument is both the
    /// child index of the row and the slot number shown, so it must be below that container's child
    /// count. Example: point 3 gives "存档槽3", or "Salvo-3" when the language is "EN".
    /// </summary>
    private void CreateItem(IMGameTable saveStatus, string Grid, int point)
    {
     GameObject GirdHave;
        if (Grid=="SaveGameGrid")
        {
            GirdHave = SaveGameUI.transform.GetChild(1).GetChild(0).gameObject;
        }
        else
        {
            GirdHave = SaveLoadUI.transform.GetChild(1).GetChild(0).gameObject;
        }
        var item = GirdHave.transform.GetChild(point).gameObject; 
        string showTitle = "存档槽" + point;
        if (LGame.CurrentLanguage == "EN")
        {
             showTitle = "Salvo-" + point;
        }
        // Slot 0 replaces the numbered title with the auto-save title in either language.
        if (point == 0)
        {
              showTitle = "自动存档";
            if (LGame.CurrentLanguage=="EN")
            {
                showTitle = "Salvamento Automático";
            }
        }
        // A null record draws the row as an empty slot. Rows are existing children that are
        // reused, so each branch overwrites every label it relies on.
        if (saveStatus != null)
        {
            // If no EGate matches the saved MapName, the saved MapName is shown instead.
            var eGate = LBase.ListAll<EGate>().FirstOrDefault(c => c.Name == saveStatus.MapName);
            // Two filled slots on the same map get the same object name. Code that searches rows
            // by name would find only the first one.
            item.name = "SaveItem_" + (eGate != null ? eGate.Name.ToString() : saveStatus.MapName);
            string levelLabel = string.Empty;
            // The title checks for "EN", but these labels check for "CH", so any language other
            // than "CH" gets the second set of labels.
            if (LGame.CurrentLanguage == "CH")
            {
                levelLabel = " 等级: ";
            }
            else
            {
                levelLabel = " Nível: ";
        }
            string hpLabel = string.Empty;
            if (LGame.CurrentLanguage == "CH")
            {
                hpLabel = " 生命值: ";
            }
            else
            {
                hpLabel = " Vida: ";
        }
            string playTimeLabel = string.Empty;
            if (LGame.CurrentLanguage=="CH")
            {
                playTimeLabel = " 游戏进行时间: ";
            }
            else
            {
                playTimeLabel = " Tempo de Jogo: ";
            }
            item.transform.GetChild(0).gameObject.SetActive(true);
            item.transform.FindChild("Name").gameObject.GetComponent<UILabel>().fontSize = 20;
            item.transform.FindChild("Name").gameObject.GetComponent<UILabel>().text = (eGate != null ? eGate.UIShowName : saveStatus.MapName) + " (" + showTitle + ")";
            item.transform.FindChild("explanation").gameObject.GetComponent<UILabel>().fontSize = 20;
            // Example: level 5 and HP 100 with "CH" give "  等级: 5     生命值: 100      游戏进行时间: "
            // followed by PlayTimer's text. The extra spaces come from the leading " " and from
            // the label strings themselves.
            item.transform.FindChild("explanation").gameObject.GetComponent<UILabel>().text = " " 
                + levelLabel + saveStatus.PlayerLevel + "    " 
                + hpLabel + saveStatus.PlayerHp +"     "
                + playTimeLabel + PlayTimer.GetTime(saveStatus.PlayTime);
            item.transform.FindChild("Time").gameObject.GetComponent<UILabel>().fontSize = 20;
            item.transform.FindChild("Time").gameObject.GetComponent<UILabel>().alignment = NGUIText.Alignment.Right;
            item.transform.FindChild("Time").gameObject.GetComponent<UILabel>().text = saveStatus.SaveTime.ToString("yyyy-MM-dd HH:mm:ss");
            // The screenshot is read later by a coroutine from the PlayerPrefs folder under the
            // writable path. The callback receives the row back as ite and puts the loaded texture
            // on its ObjPicture child.
            if (!string.IsNullOrEmpty(saveStatus.Screenshot))
            {
                string screenshot = Utility.GeWriteAblePath() + "PlayerPrefs/" + saveStatus.Screenshot;
                StartCoroutine(Utility.LoadTextureFromLocal(screenshot, item, (g, ite) =>
                {
                    ite.transform.FindChild("ObjPicture").gameObject.GetComponent<UITexture>().mainTexture = g;
                }));
            }
        }
        else
        {
            // A fresh Guid gives each empty row its own name, because there is no map name to
            // build one from.
            item.name = "SaveItem_" + System.Guid.NewGuid();
            // Under "CH" the empty title keeps the slot label and the current font size. Under any
            // other language it becomes a bare "<Vazio>" at size 20.
            if (LGame.CurrentLanguage=="CH")
            {
                item.transform.FindChild("Name").gameObject.GetComponent<UILabel>().text = "<空> (" + showTitle + ")";
            }
            else
            {
                item.transform.FindChild("Name").gameObject.GetComponent<UILabel>().fontSize = 20;
                item.transform.FindChild("Name").gameObject.GetComponent<UILabel>().text = "<Vazio>";
            }
            // Cleared here so text from an earlier fill of this reused row does not stay visible.
            item.transform.FindChild("explanation").gameObject.GetComponent<UILabel>().fontSize = 20;
            item.transform.FindChild("explanation").gameObject.GetComponent<UILabel>().text = string.Empty;
            item.transform.FindChild("Time").gameObject.GetComponent<UILabel>().fontSize = 20;
            item.transform.FindChild("Time").gameObject.GetComponent<UILabel>().text = string.Empty;
            item.transform.FindChild("completion").gameObject.GetComponent<UILabel>().fontSize = 20;
            item.transform.FindChild("completion").gameObject.GetComponent<UILabel>().text = string.Empty;
        }
    }
    /// <summary>
    /// Runs only on the frame the UI confirm key goes down. GameObject.Find returns only active
    /// objects, so the load grid must be showing when this is called.
    /// </summary>
    private void ChoiseLoad()
    {
        if (InputManager.HaveInput(InputCode.UIEnter, KeyPressType.Down))
        {
            GameObject loadGrid = GameObject.Find("LoadGameGrid");
            for (int i = 0; i < loadGrid.transform.childCount; i++)
            {
                if (loadGrid.transform.childCount!=0)
                {
                    var item = loadGrid.transform.GetChild(i).gameObject;
                    // The first toggled row with an existing record starts the load. A toggled row
                    // with no record only plays the invalid sound, and the scan goes on to later
                    // rows.
                    if (item.GetComponent<UIToggle>().value)
                    {
                        IMGameTable saveStatus;
                        if (i == 0)
                        {
                             // Example: toggled row 0 looks up "AutoSaveGameStatus", and toggled
                             // row 3 looks up "SaveGameStatus3".
                             saveStatus = StatusManager.Instance.GetGameList().Where(c => c.ID == "AutoSaveGameStatus").FirstOrDefault();
                        }
                        else
                        {
                            saveStatus= StatusManager.Instance.GetGameList().Where(c => c.ID == "SaveGameStatus"+i).FirstOrDefault();
                        }
                        if (saveStatus!=null)
                        {
                            PlayUISoundClip("Gamestart", 0, "SoundClips/UISoundClips/");
                            // The toggle is cleared and the slot is stored in PointNum before the
                            // load begins. The return that follows keeps a second toggled row from
                            // starting another load.
                            item.GetComponent<UIToggle>().value = false;
                            PointNum = i;
                            StartCoroutine(CoroutineLoadEnter(saveStatus.MapName, Vector3.zero,saveStatus.ID));
                            return;
                        }
                        else
                        {
                            PlayUISoundClip("UI_Click-invalid", 0, "SoundClips/UISoundClips/");
                        }

                    }
                }
            }
        }
    }
    /// <summary>
    /// Waits 0.3 seconds of real time, so the click sound can play even if time is paused. It then
    /// clears the in-memory statuses before entering the saved stage, so EnterGate works from the
    /// record with statusID and not from leftover state.
    /// </summary>
    private IEnumerator CoroutineLoadEnter(string stageName, Vector3 targetPosition,string statusID = null, bool isPlayEffect = false)
    {
        yield return new WaitForSecondsRealtime(.3f);
        SingletonBase<StatusManager>.Instance.ClearMemoryAllStatus();
        // Making this object inactive stops its coroutines at their next yield. No yield follows
        // here, so the calls below still run in this step.
        gameObject.SetActive(false);
        LGateShare.Instance.CloseGate();
        LGame.Run();
        LMapStatus.EnterGate(stageName, Vector3.zero, statusID);
    }
    public void SaveStatus()
    {
        // The slot is the index of the first toggled row. If no row is toggled, i stays 0 and the
        // game is saved into the auto-save slot.
        GameObject SaveGameGrid = GameObject.Find("SaveGameGrid");

        GameObject SkillPoint=null;
        int i = 0;
        for (int j = 0; j < SaveGameGrid.transform.childCount; j++)
        {
            if (SaveGameGrid.transform.GetChild(j).gameObject.GetComponent<UIToggle>().value)
            {
                i = j;
                break;
            }
        }
        IMGameTable saveStatus = LMapStatus.SaveStatus(i);
        // When the save returns nothing, the row is left as it was.
        if (saveStatus == null)
        {
            Debug.Log("Save Game Data Faild!");
            return;
        }

        var slotIndex = 0;
        // A second scan picks up the row object to refresh, using the same first-toggled rule as
        // the save above.
        for (int j = 0; j < SaveGameGrid.transform.childCount; j++)
        {
            SkillPoint = SaveGameGrid.transform.GetChild(j).gameObject;
            if (SkillPoint.GetComponent<UIToggle>().value)
            {
                slotIndex = j;
                break;
            }
        }
        // Same title rule as CreateItem: the number label in general, and the auto-save title for
        // slot 0.
        string showTitle = "存档槽" + slotIndex;
        if (LGame.CurrentLanguage == "EN")
        {
            showTitle = "Salvo-" + slotIndex;
        }
        if (slotIndex == 0)
        {
            showTitle = "自动存档";
            if (LGame.CurrentLanguage == "EN")
            {
                showTitle = "Salvamento Automático";
            }
        }
        ChangeItem(saveStatus, SkillPoint, showTitle);
    }
    /// <summary>
    /// Redraws one row right after a save. Unlike CreateItem it needs the saved MapName to match an
    /// EGate, because eGate.UIShowName is read with no fallback. It also uses font size 24 for the
    /// name, sets the row sprite, and shows the ObjPicture child.
    /// </summary>
    private void ChangeItem(IMGameTable saveStatus, GameObject item,string SavePointLable)
    {
        var eGate = LBase.ListAll<EGate>().FirstOrDefault(c => c.Name == saveStatus.MapName);
        item.transform.FindChild("Name").gameObject.GetComponent<UILabel>().fontSize = 24;
        item.transform.FindChild("Name").gameObject.GetComponent<UILabel>().text = eGate.UIShowName + " (" + SavePointLable + ")";
        string levelLabel = string.Empty;
        if (LGame.CurrentLanguage == "CH")
        {
            levelLabel = " 等级: ";
        }
        else
        {
            levelLabel = " Nível: ";
        }
        string hpLabel = string.Empty;
        if (LGame.CurrentLanguage == "CH")
        {
            hpLabel = " 生命值: ";
        }
        else
        {
            hpLabel = " Vida: ";
        }
        string playTimeLabel = string.Empty;
        if (LGame.CurrentLanguage == "CH")
        {
            playTimeLabel = " 游戏进行时间: ";
        }
        else
        {
            playTimeLabel = " Tempo de Jogo: ";
        }
        item.transform.FindChild("explanation").gameObject.GetComponent<UILabel>().fontSize = 20;
        item.transform.FindChild("explanation").gameObject.GetComponent<UILabel>().text = " "
                + levelLabel + saveStatus.PlayerLevel + "    "
                + hpLabel + saveStatus.PlayerHp + "     "
                + playTimeLabel + PlayTimer.GetTime(saveStatus.PlayTime);
        item.transform.FindChild("Time").gameObject.GetComponent<UILabel>().fontSize = 20;
        item.transform.FindChild("Time").gameObject.GetComponent<UILabel>().alignment = NGUIText.Alignment.Right;
        item.transform.FindChild("Time").gameObject.GetComponent<UILabel>().text = saveStatus.SaveTime.ToString("yyyy-MM-dd HH:mm:ss");
        item.GetComponent<UISprite>().spriteName = "SLweixianzhong";
        item.transform.FindChild("ObjPicture").gameObject.SetActive(true);
        if (!string.IsNullOrEmpty(saveStatus.Screenshot))
        {
            string screenshot = Utility.GeWriteAblePath() + "PlayerPrefs/" + saveStatus.Screenshot;
            StartCoroutine(Utility.LoadTextureFromLocal(screenshot, item, (g, ite) =>
            {
                ite.transform.FindChild("ObjPicture").gameObject.GetComponent<UITexture>().mainTexture = g;
            }));
        }
    }
    private void DestoryLoadGameGrid()
    {
        SaveFunction();
    }
    private void DestorySaveGameGrid()
    {
        SaveFunction();
    }
    /// <summary>
    /// The skillcreatone guard makes repeated calls do nothing until SkillsConfigurationMoveDown
    /// destroys the rows and clears the flag.
    /// </summary>
    public void RoleReturn()
    {
        if (skillcreatone)
        {
            return;
        }
        skillcreatone = true;
        var skilllist = new List<IMRoleSkillCast>();
        for (int i = 0; i < RoleStatus.SkillCastList.Count; i++)
        {
            IMRoleSkillCast isc = RoleStatus.SkillCastList[i];
            // Only skills already added count toward a DisplayGroup. Example: if A (group 1,
            // disabled) comes before B (group 1, enabled and configurable), A is skipped and B is
            // still added.
            if (!skilllist.Any(c=>c.DisplayGroup ==isc.DisplayGroup ) && isc.CanConfigure && isc.IsEnable)
            {
                skilllist.Add(isc);
            }
        }
        GameObject Skills = GameObject.Find("SkillsOptionGrid");
        for (int i = 0; i < skilllist.Count; i++)
        {
           var es= LBase.Get<ESkills>(skilllist[i].SkillID);
            GameObject impor = Instantiate(GameResource.Load("Prefabs/UI/Skill_1")) as GameObject;
            impor.name = es.ID.ToString();
            impor.transform.parent = Skills.transform;
            // Rows are stacked 65 units apart, so row 2 starts at y = -130. The grid and its
            // container are then placed at a fixed local position.
            impor.transform.localPosition = new Vector3(0, i * -65, 0);
            impor.transform.localScale = new Vector3(1, 1, 1);
            impor.transform.GetChild(0).GetComponent<UILabel>().fontSize = 20;
            impor.transform.GetChild(0).GetComponent<UILabel>().text = es.Name;
            impor.transform.GetChild(1).GetComponent<UILabel>().fontSize = 20;
            impor.transform.GetChild(1).GetComponent<UILabel>().text = string.Empty;
            impor.transform.GetChild(2).GetComponent<UISprite>().spriteName = es.Icon;
        }
        Skills.GetComponent<UIGrid>().enabled = true;
        Skills.transform.localPosition = new Vector3(130,80, 0);
    }
    /// <summary>
    /// Leaves skill configuration and returns to the common mode. It untoggles the panel's children
    /// 1 and 2, each button under child 0, and each item in the list under child 2.
    /// </summary>
    public void enumSkillsConfigurationEsc()
    {
        Operation = EnumOperation.Common;
        GameObject skillsconfiguration = SkillsConfiguration.transform.GetChild(0).gameObject;
        SkillsConfiguration.transform.GetChild(1).GetComponent<UIToggle>().value = false;
        SkillsConfiguration.transform.GetChild(2).GetComponent<UIToggle>().value = false;
        for (int i = 0; i < skillsconfiguration.transform.childCount; i++)
        {
            skillsconfiguration.transform.GetChild(i).GetComponent<UIToggle>().value = false;
        }
        SkillsConfiguration.transform.GetChild(1).GetComponent<UIToggle>().value = false;
        for (int i = 0; i < SkillsConfiguration.transform.GetChild(2).GetChild(0).GetChild(0).childCount; i++)
        {
            SkillsConfiguration.transform.GetChild(2).GetChild(0).GetChild(0).GetChild(i).gameObject.GetComponent<UIToggle>().value = false;
        }
        // Clearing SkillSelect means no entry counts as selected the next time the panel opens.
        SkillSelect = string.Empty;
        if (SkillsDisPlay.activeInHierarchy)
        {
            SkillsDisPlay.transform.GetChild(1).GetComponent<UILabel>().text=string.Empty;
            SkillsDisPlay.transform.GetChild(1).GetChild(0).GetComponent<UILabel>().text = string.Empty;
        }

        // Puts the list back at its starting position, undoing any scrolling done by the
        // DOLocalMoveY calls in the move methods.
        SkillsConfiguration.transform.GetChild(2).GetChild(0).GetChild(0).transform.localPosition = new Vector3(88, 70, 0);
    }
    public void SkillsConfigurationMoveDown()
    {
        GameObject Skills = SkillsOptionGrid;
        // Destroy takes effect after the current frame, so childCount and the child indexes stay
        // stable while this loop runs.
        for (int i = 0; i < Skills.transform.childCount; i++)
        {
            Destroy(Skills.transform.GetChild(i).gameObject);
        }
        // Lets RoleReturn build the option rows again, since the old ones were just destroyed.
        skillcreatone = false;
        var dropdonLists = new List<GameObject>();
        GameObject PassiveSkillButton = SkillsConfiguration.transform.GetChild(0).GetChild(0).gameObject;
        GameObject SkillButton1 = SkillsConfiguration.transform.GetChild(0).GetChild(1).gameObject;
        GameObject SkillButton2 = SkillsConfiguration.transform.GetChild(0).GetChild(2).gameObject;
        GameObject SkillButton3 = SkillsConfiguration.transform.GetChild(0).GetChild(3).gameObject;
        GameObject PassiveSkillsPage = SkillsConfiguration.transform.GetChild(1).gameObject;
        GameObject GameButton = SkillsConfiguration.transform.GetChild(2).gameObject;
        GameObject GameObject = SkillsConfiguration.transform.GetChild(3).gameObject;
        // The navigation order is: child 1, the four buttons under child 0, child 3, and then
        // child 2 last. Child order does not set this order, so both move methods must add entries
        // in the same sequence.
        dropdonLists.Add(PassiveSkillsPage);
        dropdonLists.Add(PassiveSkillButton);
        dropdonLists.Add(SkillButton1);
        dropdonLists.Add(SkillButton2);
        dropdonLists.Add(SkillButton3);
        dropdonLists.Add(GameObject);
        dropdonLists.Add(GameButton);

        for (int i = 0; i < dropdonLists.Count; i++)
        {
            GameObject Go = dropdonLists[i];
            // Only the first toggled entry moves, and the last entry cannot move down. The break
            // that follows stops the loop from reaching the entry it just toggled and pushing the
            // selection further.
            if (Go.GetComponent<UIToggle>().value && i!=dropdonLists.Count-1)
            {
                GameObject previousEntry = dropdonLists[i];
                Go.GetComponent<UIToggle>().value = false;
                Go = dropdonLists[i + 1];
                Go.GetComponent<UIToggle>().value =true;

                // Scrolling happens only when both the old and the new entry have a first child
                // named "BDSkillName".
                if (Go.transform.GetChild(0).gameObject.name== "BDSkillName" && previousEntry.transform.GetChild(0).gameObject.name== "BDSkillName")
                {
                    if (GameButton.transform.GetChild(0).GetChild(0).childCount > 6)
                    {
                        float PositionY = GameButton.transform.GetChild(0).GetChild(0).transform.localPosition.y;
                        // Example with 10 list items: (10 - 6) * 38 + 72 = 224, and integer
                        // division by 10 gives a step of 22 units. With 6 items or fewer the list
                        // never scrolls.
                        int scrollStep = (GameButton.transform.GetChild(0).GetChild(0).childCount - 6) * 38 + 72;
                        scrollStep = scrollStep / GameButton.transform.GetChild(0).GetChild(0).childCount;
                        // SetUpdate(true) makes the 0.2 second tween run on unscaled time, so it
                        // still plays while the game is paused.
                        GameButton.transform.GetChild(0).GetChild(0).transform.DOLocalMoveY(PositionY + scrollStep, 0.2F).SetUpdate(true);
                    }
                }
                SkillSelect = Go.name;
                if (SkillSelect == "PassiveSkills")
                {
                    break;
                }
                break;
            }
        }
        SkillsOption.SetActive(true);
    }
    /// <summary>
    /// Mirrors SkillsConfigurationMoveDown in the opposite direction, using the same entry order.
    /// The first entry cannot move up. This method does not destroy the option rows or reset
    /// skillcreatone.
    /// </summary>
    public void SkillsConfigurationMoveUp()
    {
        var dropdonLists = new List<GameObject>();
        GameObject PassiveSkillButton = SkillsConfiguration.transform.GetChild(0).GetChild(0).gameObject;
        GameObject SkillButton1 = SkillsConfiguration.transform.GetChild(0).GetChild(1).gameObject;
        GameObject SkillButton2 = SkillsConfiguration.transform.GetChild(0).GetChild(2).gameObject;
        GameObject SkillButton3 = SkillsConfiguration.transform.GetChild(0).GetChild(3).gameObject;
        GameObject PassiveSkillsPage = SkillsConfiguration.transform.GetChild(1).gameObject;
        GameObject GameObject = SkillsConfiguration.transform.GetChild(3).gameObject;
        GameObject GameButton = SkillsConfiguration.transform.GetChild(2).gameObject;
        dropdonLists.Add(PassiveSkillsPage);
        dropdonLists.Add(PassiveSkillButton);
        dropdonLists.Add(SkillButton1);
        dropdonLists.Add(SkillButton2);
        dropdonLists.Add(SkillButton3);
        dropdonLists.Add(GameObject);
        dropdonLists.Add(GameButton);
        for (int i = 0; i < dropdonLists.Count; i++)
        {
            GameObject Go = dropdonLists[i];
            if (Go.GetComponent<UIToggle>().value && i != 0)
            {
                Go.GetComponent<UIToggle>().value = false;
                Go = dropdonLists[i-1];
                Go.GetComponent<UIToggle>().value = true;
                // Only the newly selected entry is checked before scrolling. The list moves down
                // by the same step that moving down adds.
                if (Go.transform.GetChild(0).gameObject.name == "BDSkillName")
                {
                    if (GameButton.transform.GetChild(0).GetChild(0).childCount > 6)
                    {
                        float PositionY = GameButton.transform.GetChild(0).GetChild(0).transform.localPosition.y;
                        int scrollStep = (GameButton.transform.GetChild(0).GetChild(0).childCount - 6) * 38 + 72;
                        scrollStep = scrollStep / GameButton.transform.GetChild(0).GetChild(0).childCount;
                        GameButton.transform.GetChild(0).GetChild(0).transform.DOLocalMoveY(PositionY - scrollStep, 0.2F).SetUpdate(true);
                    }
                }
                SkillSelect =Go.name;
                if (SkillSelect== "Skill_Configuration_4")
                {
                    break;
                }
                break;
            }
        }
        SkillsOption.SetActive(true);

    }
}
