/*
 * Drives a save-slot selection screen: it fills twenty prebuilt grid rows from StatusManager's
 * game list, with row 0 for the auto save and rows 1 to 19 for numbered slots. It moves a keyboard
 * or pad selection through the rows by switching their UIToggle values, opens a Yes/No
 * confirmation panel, and loads the chosen save after a short delay. The selected row is whichever
 * grid child has its toggle set, and ConfirmFace being active decides whether Up, Down and Enter
 * move that selection or answer the confirmation. Start calls SetInfo before any Update input is
 * handled, so the first row is already selected.
 */
using UnityEngine;
using System.Collections;
using Lemon;
using Assets.Scripts;
using Assets.Scripts.Model.DAL;
using System.Linq;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.Logic;
using Assets.Scripts.Model.InstanceModel;

public class SelectSaveDataCtr : MonoBehaviour {
    /// <summary>
    /// Each child of this grid is one slot row, and a child's index is its slot number. CreateItem
    /// and ChoiseLoad both depend on that order, and the grid's parent holds the UIScrollView.
    /// </summary>
    public GameObject LoadGameGrid;
    public GameObject LoadGameScrollBar;
    /// <summary>
    /// DownPoint and UpPoint are markers whose world y positions bound the visible part of the
    /// list. A running TweenAlpha on DownPoint's parent also blocks all input in Update.
    /// </summary>
    public GameObject DownPoint;
    public GameObject UpPoint;
    public GameObject ConfirmFace;
    public GameObject YesObj;
    public GameObject NoObj;



    /// <summary>
    /// Set true once ChoiseLoad starts loading, and reset to false each time the confirmation
    /// opens. While it is true, Yes does nothing, so pressing Enter again cannot start a second
    /// load.
    /// </summary>
    public bool isLoad = false;

    void Start()
    {
        SetInfo();
    }



    /// <summary>
    /// Looks up each slot by ID with FirstOrDefault, which gives null for a missing save, and
    /// CreateItem shows that row as empty. The grid needs at least twenty children, because
    /// CreateItem indexes them directly with GetChild(Point).
    /// </summary>
    public void SetInfo()
    {
        ConfirmFace.SetActive(false);

        //自动存档
        CreateItem(StatusManager.Instance.GetGameList().FirstOrDefault(c => c.ID == "AutoSaveGameStatus"), 0);

        CreateItem(StatusManager.Instance.GetGameList().FirstOrDefault(c => c.ID == "SaveGameStatus1"), 1);

        CreateItem(StatusManager.Instance.GetGameList().FirstOrDefault(c => c.ID == "SaveGameStatus2"), 2);

        CreateItem(StatusManager.Instance.GetGameList().FirstOrDefault(c => c.ID == "SaveGameStatus3"), 3);

        CreateItem(StatusManager.Instance.GetGameList().FirstOrDefault(c => c.ID == "SaveGameStatus4"), 4);

        CreateItem(StatusManager.Instance.GetGameList().FirstOrDefault(c => c.ID == "SaveGameStatus5"), 5);

        CreateItem(StatusManager.Instance.GetGameList().FirstOrDefault(c => c.ID == "SaveGameStatus6"), 6);

        CreateItem(StatusManager.Instance.GetGameList().FirstOrDefault(c => c.ID == "SaveGameStatus7"), 7);

        CreateItem(StatusManager.Instance.GetGameList().FirstOrDefault(c => c.ID == "SaveGameStatus8"), 8);

        CreateItem(StatusManager.Instance.GetGameList().FirstOrDefault(c => c.ID == "SaveGameStatus9"), 9);

        CreateItem(StatusManager.Instance.GetGameList().FirstOrDefault(c => c.ID == "SaveGameStatus10"), 10);

        CreateItem(StatusManager.Instance.GetGameList().FirstOrDefault(c => c.ID == "SaveGameStatus11"), 11);

        CreateItem(StatusManager.Instance.GetGameList().FirstOrDefault(c => c.ID == "SaveGameStatus12"), 12);

        CreateItem(StatusManager.Instance.GetGameList().FirstOrDefault(c => c.ID == "SaveGameStatus13"), 13);

        CreateItem(StatusManager.Instance.GetGameList().FirstOrDefault(c => c.ID == "SaveGameStatus14"), 14);

        CreateItem(StatusManager.Instance.GetGameList().FirstOrDefault(c => c.ID == "SaveGameStatus15"), 15);

        CreateItem(StatusManager.Instance.GetGameList().FirstOrDefault(c => c.ID == "SaveGameStatus16"), 16);

        CreateItem(StatusManager.Instance.GetGameList().FirstOrDefault(c => c.ID == "SaveGameStatus17"), 17);

        CreateItem(StatusManager.Instance.GetGameList().FirstOrDefault(c => c.ID == "SaveGameStatus18"), 18);

        CreateItem(StatusManager.Instance.GetGameList().FirstOrDefault(c => c.ID == "SaveGameStatus19"), 19);


        // Refreshes the scroll view after every row's text and size has been set.
        LoadGameGrid.transform.parent.gameObject.GetComponent<UIScrollView>().UpdatePosition();


        // Selects the first row. MoveCtr, Update and ChoiseLoad all search for a toggle that is
        // set, and find nothing if none is.
        if (LoadGameGrid.transform.childCount > 0)
        {
            LoadGameGrid.transform.GetChild(0).GetComponent<UIToggle>().value = true;


        }

    }

    void Update()
    {
        // While the parent's alpha tween is running, the frame ignores navigation, confirmation
        // and Enter alike.
        if (DownPoint.transform.parent.GetComponent<TweenAlpha>().enabled)
        {
            return;
        }
        if (!ConfirmFace.activeInHierarchy)
        {
            MoveCtr();
        }
        else
        {
            // With only two options, Up and Down both just swap which of Yes and No is on.
            if (InputManager.HaveInput(InputCode.Down, KeyPressType.Down) || InputManager.HaveInput(InputCode.Up, KeyPressType.Down))
	        {
		        if (YesObj.GetComponent<UIToggle>().value)
                {
                    YesObj.GetComponent<UIToggle>().value = false;

                    NoObj.GetComponent<UIToggle>().value = true;
                }
                else
                {
                    YesObj.GetComponent<UIToggle>().value = true;

                    NoObj.GetComponent<UIToggle>().value = false;
                }

                Sound.PlayUISoundClip("browse-menu");
	        }
        }

        // Outside the confirmation, Enter opens it on the selected row. Inside it, Yes starts the
        // load and No closes the panel.
        if (InputManager.HaveInput(InputCode.UIEnter, KeyPressType.Down))
        {
            if (!ConfirmFace.activeInHierarchy)
            {
                GameObject selectedItem = null;

                for (int i = 0; i < LoadGameGrid.transform.childCount; i++)
                {
                    selectedItem = LoadGameGrid.transform.GetChild(i).gameObject;

                    if (selectedItem.GetComponent<UIToggle>().value)
                    {
                        // A row is rejected only when the labels at child indexes 3, 4 and 5 are
                        // all empty. For a missing save, CreateItem blanks the explanation, Time
                        // and completion labels.
                        if (string.IsNullOrEmpty(selectedItem.transform.GetChild(3).GetComponent<UILabel>().text) &&
                            string.IsNullOrEmpty(selectedItem.transform.GetChild(4).GetComponent<UILabel>().text) &&
                            string.IsNullOrEmpty(selectedItem.transform.GetChild(5).GetComponent<UILabel>().text))
                        {//检查该存档是否还有数据
                            Sound.PlayUISoundClip("UI_Click-invalid");
                            return;
                        }
                        break;
                    }
                }

                // Places the confirmation panel on top of the chosen row.
                ConfirmFace.transform.position = selectedItem.transform.position;

                ConfirmFace.SetActive(true);
                // Clears the load guard so the Yes answer in this confirmation can load.
                isLoad = false;
                YesObj.GetComponent<UIToggle>().value = true;
                NoObj.GetComponent<UIToggle>().value = false;

                Sound.PlayUISoundClip("confirm");
            }
            else
            {
                if (YesObj.GetComponent<UIToggle>().value)
                {


                    if (!isLoad)
                    {
                        ChoiseLoad();
                    }
                  
                }
                else if (NoObj.GetComponent<UIToggle>().value)
                {
                    Sound.PlayUISoundClip("back");
                    ConfirmFace.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Moves the selection one row and wraps at both ends. With 20 rows, Down on row 19 selects row
    /// 0 and scrolls to the top (0), and Up on row 0 selects row 19 and scrolls to 1. The browse
    /// sound plays whenever Up or Down was pressed.
    /// </summary>
    private void MoveCtr()
    {

        if (InputManager.HaveInput(InputCode.Down, KeyPressType.Down))
        {
            GameObject loadGameGrid = LoadGameGrid;


            // 获取选中状态的对象
            for (int i = 0; i < loadGameGrid.transform.childCount; i++)
            {
                GameObject itemTemp = loadGameGrid.transform.GetChild(i).gameObject;
                if (itemTemp.GetComponent<UIToggle>().value)
                {
                    itemTemp.GetComponent<UIToggle>().value = false;
                    if (i == loadGameGrid.transform.childCount - 1)
                    {
                        loadGameGrid.transform.GetChild(0).gameObject.GetComponent<UIToggle>().value = true;

                        LoadGameScrollBar.GetComponent<UIScrollBar>().value = 0;
                    }
                    else
                    {
                        loadGameGrid.transform.GetChild(i + 1).gameObject.GetComponent<UIToggle>().value = true;
                        //判断选中的特效有没有出框
                        if (DownPoint.transform.position.y > loadGameGrid.transform.GetChild(i + 1).position.y)
                        {
                            LoadGameScrollBar.GetComponent<UIScrollBar>().value += 0.063f;
                        }
                    }
                    break;
                }
            }
        }
        else if (InputManager.HaveInput(InputCode.Up, KeyPressType.Down))
        {
            GameObject loadGameGrid = LoadGameGrid;
            // 获取选中状态的对象
            for (int i = 0; i < loadGameGrid.transform.childCount; i++)
            {
                GameObject itemTemp = loadGameGrid.transform.GetChild(i).gameObject;
                if (itemTemp.GetComponent<UIToggle>().value)
                {
                    itemTemp.GetComponent<UIToggle>().value = false;
                    if (i > 0)
                    {
                        loadGameGrid.transform.GetChild(i - 1).gameObject.GetComponent<UIToggle>().value = true;

                        //判断选中的特效有没有出框
                        if (UpPoint.transform.position.y < loadGameGrid.transform.GetChild(i - 1).position.y)
                        {
                            LoadGameScrollBar.GetComponent<UIScrollBar>().value -= 0.063f;
                        }
                    }
                    else if (i == 0)
                    {
                        loadGameGrid.transform.GetChild(loadGameGrid.transform.childCount - 1).gameObject.GetComponent<UIToggle>().value = true;


                        LoadGameScrollBar.GetComponent<UIScrollBar>().value = 1;
                    }

                    break;
                }
            }
        }
        else
        {
            return;
        }


        Sound.PlayUISoundClip("browse-menu");
    }

    /// <summary>
    /// Turns the selected row index back into the ID that SetInfo used: row 0 becomes
    /// "AutoSaveGameStatus", and for example row 7 becomes "SaveGameStatus7". The loop does not
    /// stop at the first match and acts on every row whose toggle is set.
    /// </summary>
    private void ChoiseLoad()
    {
        for (int i = 0; i < LoadGameGrid.transform.childCount; i++)
        {
            if (LoadGameGrid.transform.childCount == 0)
                continue;
            
            GameObject itemTemp = LoadGameGrid.transform.GetChild(i).gameObject;
                
            if (itemTemp.GetComponent<UIToggle>().value)
            {
                // Runs before the lookup, so memory status is cleared even when no save with that
                // ID exists and nothing is loaded.
                StatusManager.Instance.ClearMemoryAllStatus();
                IMGameTable saveStatus = null;

                if (i == 0)
                {
                    saveStatus = StatusManager.Instance.GetGameList().FirstOrDefault(c => c.ID == "AutoSaveGameStatus");
                } else {
                    saveStatus = StatusManager.Instance.GetGameList().FirstOrDefault(c => c.ID == "SaveGameStatus" + i);
                }
                if (saveStatus != null)
                {
                    Sound.PlayUISoundClip("Gamestart");
                    isLoad = true;
                    // Sets the guard before the coroutine starts, so Enter presses during its
                    // delay are ignored.
                    StartCoroutine(CoroutineLoadEnter(LMapStatus.CurrentGateName, Vector3.zero, saveStatus.ID));
                }

            }

        }
    }

    /// <summary>
    /// Fills row Point. When saveStatus is null, the row shows the empty-slot text, its labels are
    /// blanked and its picture is hidden.
    /// </summary>
    public void CreateItem(IMGameTable saveStatus, int Point)
    {

        GameObject item = LoadGameGrid.transform.GetChild(Point).gameObject;

        // The slot name switches on CurrentLanguage being "EN", while the field labels below
        // switch on "CH". Any other language value therefore gets the Chinese slot name with the
        // other set of labels.
        string saveName = "存档槽" + Point;
        if (LGame.CurrentLanguage == "EN")
            saveName = "Salvo-" + Point;

        // Slot 0 replaces the numbered slot name with the auto-save text.
        if (Point == 0) //自动存档
        {
            saveName = "自动存档";
            if (LGame.CurrentLanguage == "EN")
                saveName = "Salvamento Automático";

        }

        
        if (saveStatus != null)
        {
            // The item is renamed after the EGate whose Name matches the saved MapName, or after
            // the MapName when none matches.
            EGate eGate = LBase.ListAll<EGate>().FirstOrDefault(c => c.Name == saveStatus.MapName);

            // Uses "SaveItem_" plus the matched gate's Name, or plus MapName when no gate matches.
            item.name = "SaveItem_" + (eGate != null ? eGate.Name : saveStatus.MapName);

            string levelStr = string.Empty;
            if (LGame.CurrentLanguage == "CH")
            {
                levelStr = " 等级: ";
            }
            else
            {
                levelStr = " Nível: ";
            }

            string hpStr = string.Empty;
            if (LGame.CurrentLanguage == "CH")
            {
                hpStr = " 生命值: ";
            }
            else
            {
                hpStr = " Vida: ";
            }

            string timeStr = string.Empty;
            if (LGame.CurrentLanguage == "CH")
            {
                timeStr = " 时间: ";
            }
            else
            {
                timeStr = " Data e Hora: ";
            }

            string playTimerStr = string.Empty;
            if (LGame.CurrentLanguage == "CH")
            {
                playTimerStr = " 游戏进行时间: ";
            }
            else
            {
                playTimerStr = " Tempo de Jogo: ";
            }

            item.transform.FindChild("Name").gameObject.GetComponent<UILabel>().fontSize = 20;
            // Shows the gate's UIShowName, or the raw MapName when no gate matches, followed by
            // the slot name in parentheses.
            item.transform.FindChild("Name").gameObject.GetComponent<UILabel>().text = (eGate != null ? eGate.UIShowName : saveStatus.MapName) + " (" + saveName + ")";

            item.transform.FindChild("explanation").gameObject.GetComponent<UILabel>().fontSize = 20;
            // Play time is cast to long and formatted by PlayTimer.GetTime, with level and HP
            // placed before it.
            item.transform.FindChild("explanation").gameObject.GetComponent<UILabel>().text = levelStr + saveStatus.PlayerLevel + "    " + hpStr + saveStatus.PlayerHp + "     " + playTimerStr + PlayTimer.GetTime((long)saveStatus.PlayTime);

            item.transform.FindChild("Time").gameObject.GetComponent<UILabel>().fontSize = 20;
            item.transform.FindChild("Time").gameObject.GetComponent<UILabel>().alignment = NGUIText.Alignment.Left;
            // The save time is written in a 24-hour, year-first format.
            item.transform.FindChild("Time").gameObject.GetComponent<UILabel>().text = timeStr + saveStatus.SaveTime.ToString("yyyy-MM-dd HH:mm:ss"); ;

            // The completion text and the picture are set only when a screenshot name is stored.
            // Otherwise, those parts of the row keep whatever they already showed.
            if (!string.IsNullOrEmpty(saveStatus.Screenshot))
            {
                // The screenshot file is read from the writable path under the "PlayerPrefs/"
                // folder.
                string path = Utility.GeWriteAblePath() + "PlayerPrefs/" + saveStatus.Screenshot;

                item.transform.FindChild("completion").gameObject.GetComponent<UILabel>().text = saveStatus.CompletionDegree + "%COMPLETE";;

                // Loads the texture asynchronously. The callback gets the row back as target and
                // sets its ObjPicture texture once the load finishes.
                StartCoroutine(Utility.LoadTextureFromLocal(path, item, new System.Action<Texture2D, GameObject>((g, target) => 
                {
                    target.transform.FindChild("ObjPicture").gameObject.GetComponent<UITexture>().mainTexture = g;
                })));
            }
        }
        else
        {
            // A fresh GUID gives each empty row a distinct GameObject name.
            item.name = "SaveItem_" + System.Guid.NewGuid().ToString();

            if (LGame.CurrentLanguage == "CH")
            {
                // Only the "CH" branch includes the slot name. The other language shows just its
                // placeholder, with the font size set to 20.
                item.transform.FindChild("Name").gameObject.GetComponent<UILabel>().text = "<空> (" + saveName + ")";
            }
            else
            {
                item.transform.FindChild("Name").gameObject.GetComponent<UILabel>().fontSize = 20;
                item.transform.FindChild("Name").gameObject.GetComponent<UILabel>().text = "<Vazio>";
            }

            item.transform.FindChild("explanation").gameObject.GetComponent<UILabel>().text = string.Empty;
            item.transform.FindChild("Time").gameObject.GetComponent<UILabel>().text = string.Empty;

            item.transform.FindChild("completion").gameObject.GetComponent<UILabel>().text = string.Empty;


            // Hides the picture for an empty slot. The filled-slot branch never turns it back on,
            // so the row stays hidden if it is refilled later.
            item.transform.FindChild("ObjPicture").gameObject.SetActive(false);
        }
    }


    /// <summary>
    /// Waits 0.3 seconds so the start sound begins before the gate change. It then always enters
    /// with Vector3.zero and the given save ID, whatever targetPosition and isPlayEffect are.
    /// </summary>
    private IEnumerator CoroutineLoadEnter(string stageName, Vector3 targetPosition, string statusID = null, bool isPlayEffect = false)
    {
        yield return new WaitForSeconds(0.3f);
        LMapStatus.EnterGate(stageName, Vector3.zero, statusID);
    }
}
