/*
 * Drives the end-of-run panel. OpenGameOver builds either a challenge-end prefab or the
 * mission-fail prefab; only the mission-fail prefab gets this controller, flagged with whether a
 * DLC level was passed. Start finds the child widgets by index and picks sprites for a failure, a
 * DLC pass or a DLC failure. Update ignores input for half a second. After that, Up and Down move
 * the selection, Enter runs the selected action, and IsClicked blocks further choices once an
 * action starts.
 */
using System.Collections;
using System.Linq;
using Assets.Scripts.Model.DAL;
using Assets.Scripts.Model.Logic;
using Assets.Scripts.Model.InstanceModel;
using Lemon;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameOverCtr : MonoBehaviour
{

    UISoundCtr UISoundCtr;
    /// <summary>
    /// Set when Enter starts an action, after which Up, Down and Enter are ignored. It is cleared
    /// again when Continue finds no save or when Cancel leaves the save picker.
    /// </summary>
    private bool IsClicked;
    private GameObject Continue;
    private GameObject ReturnMain;
    private GameObject ReStart;
    private UISprite bg;
    /// <summary>
    /// Real seconds since the panel opened; until it passes 0.5 s, Update returns before reading
    /// any input.
    /// </summary>
    private float TimeDeltay = 0;
    /// <summary>
    /// OpenGameOver sets this right after AddComponent, and Unity runs Start later, so Start
    /// already sees the flag.
    /// </summary>
    public bool IsPassDlcLevel = false;
    private GameObject SelectSaveDataPanel;
    private GameObject FailurePanel;

    void Start()
    {
        gameObject.AddComponent<AudioListener>();
        var miniMap = GameObject.Find("MiniMapWindow_Mini");
        if (miniMap != null)
        {
            miniMap.SetActive(false);
        }
        // Fixed child layout: child 1 is the failure panel, whose children 0 to 3 are the
        // background sprite, Continue, ReturnMain and ReStart; child 2 is the save picker, hidden
        // at start.
        FailurePanel = transform.GetChild(1).gameObject;
        SelectSaveDataPanel = transform.GetChild(2).gameObject;
        SelectSaveDataPanel.SetActive(false);
        bg = transform.GetChild(1).GetChild(0).GetComponent<UISprite>();
        Continue = transform.GetChild(1).GetChild(1).gameObject;
        ReturnMain = transform.GetChild(1).GetChild(2).gameObject;
        ReStart = transform.GetChild(1).GetChild(3).gameObject;
        // Continue is the default choice; in a DLC level the branch below hides it and selects
        // ReStart instead.
        Continue.GetComponent<UIToggle>().value = true;
        TimeDeltay = 0;
        Continue.SetActive(true);
        ReStart.SetActive(false);
        bg.spriteName = "renwushibai";
        UISoundCtr = gameObject.GetComponent<UISoundCtr>();
        // In a DLC level ReStart replaces Continue. After a pass it is relabelled to continue the
        // challenge, and after a failure to restart the DLC level.
        if (LMapStatus.IsInDlcLevel)
        {
            if (IsPassDlcLevel)
            {
                bg.spriteName = "tiaozhanchenggong";
                ReStart.GetComponent<UISprite>().spriteName = "ContinueChallenge";
            }
            else
            {
                bg.spriteName = "tiaozhanshibai";
                ReStart.GetComponent<UISprite>().spriteName = "RestartDLC";
            }
            Continue.SetActive(false);
            ReStart.SetActive(true);
            ReStart.GetComponent<UIToggle>().value = true;
        }

    }

    void OpenStartUI()
    {
        SceneManager.LoadScene("StartScenUI");
    }

    void Update()
    {
        // While the game is stopped, neither the half-second timer nor any input handling
        // advances.
        if (LGame.IsStop)

            return;
        TimeDeltay += RealTime.deltaTime;
        if (TimeDeltay <= 0.5)
            return;
        // While the save picker is open, only Cancel is handled here. It first closes the confirm
        // face if that is showing, and otherwise goes back to the failure panel. Update then
        // returns, so Enter, Up and Down reach nothing else.
        if (SelectSaveDataPanel != null && SelectSaveDataPanel.activeInHierarchy)
        {
            if (InputManager.HaveInput(InputCode.UICancel, KeyPressType.Down))
            {
                if (!SelectSaveDataPanel.GetComponent<SelectSaveDataCtr>().ConfirmFace.activeInHierarchy)
                {
                    SelectSaveDataPanel.SetActive(false);
                    FailurePanel.SetActive(true);
                    // Cleared so Enter works again on the failure panel.
                    IsClicked = false;
                }
                else
                {
                    SelectSaveDataPanel.GetComponent<SelectSaveDataCtr>().ConfirmFace.SetActive(false);
                }
                UISoundCtr.PlayUISoundClip("back");
            }
            return;
        }
        if (InputManager.HaveInput(InputCode.UIEnter, KeyPressType.Down))
        {
            if (IsClicked)
                return;
            IsClicked = true;
            // ReturnMain is checked first. Continue and ReStart are chosen only if they are active
            // and their toggle is on.
            if (ReturnMain.GetComponent<UIToggle>().value)
            {
                var UIAudioSource = gameObject.GetComponent<UISoundCtr>();
                if (UIAudioSource == null)
                {
                    UIAudioSource = gameObject.AddComponent<UISoundCtr>();
                }
                UIAudioSource.PlayUISoundClip("open-talent-tree");
                // Fades the panel out over 1 s. Invoke then calls OpenStartUI by name after 2 s,
                // which loads the start scene.
                var tweenAlpha = gameObject.AddComponent<TweenAlpha>();
                tweenAlpha.from = 1;
                tweenAlpha.to = 0;
                tweenAlpha.duration = 1;
                tweenAlpha.enabled = true;


                Invoke("OpenStartUI", 2);
            }
            else if (Continue.activeInHierarchy && Continue.GetComponent<UIToggle>().value)
            {
                SingletonBase<StatusManager>.Instance.ClearMemoryAllStatus();
                // Memory status is cleared first, then the save with the latest SaveTime is
                // entered. With no saves nothing loads, and IsClicked is cleared again.
                var game = SingletonBase<StatusManager>.Instance.GetGameList().OrderByDescending(c => c.SaveTime).FirstOrDefault();
                if (game != null)
                {
                    UISoundCtr.PlayUISoundClip("Gamestart");
                    StartCoroutine(CoroutineLoadEnter(game.MapName, Vector3.zero, game.ID));
                }
                else
                {
                    IsClicked = false;
                }
            }
            else if (ReStart.activeInHierarchy && ReStart.GetComponent<UIToggle>().value)
            {
                if (IsPassDlcLevel)
                {
                    UISoundCtr.PlayUISoundClip("Gamestart");
                    // The DLC counter is raised by one and capped at 50, then folded onto ten
                    // level scenes. For example, 13 becomes 3, 20 and 50 become 10, and 1 to 9
                    // stay as they are. 10 loads DLCLevel10, and 3 loads DLCLevel03.
                    int dlcID = (LMapStatus.DlcLevelNum + 1 <= 50) ? (LMapStatus.DlcLevelNum + 1) : 50;
                        LMapStatus.DlcLevelNum = dlcID;
                        if (dlcID > 10)
                        {
                            if (dlcID%10 == 0)
                            {
                                dlcID = 10;
                            }
                            else
                            {
                                dlcID = dlcID%10;
                            }
                        }

                        if (dlcID == 10)
                        {
                            StartCoroutine(CoroutineLoadEnter("DLCLevel" + dlcID, Vector3.zero, LMapStatus.DlcLevelStatusID));
                        }
                        else
                        {
                            StartCoroutine(CoroutineLoadEnter("DLCLevel0" + dlcID, Vector3.zero, LMapStatus.DlcLevelStatusID));
                        }
                }
                else
                {
                    // Reached when IsPassDlcLevel is false. It opens the save picker, fills it,
                    // and restarts the fade on the picker's indicator parent, then hides the
                    // failure panel. IsClicked stays set until Cancel closes the picker.
                    if (SelectSaveDataPanel != null)
                    {
                        SelectSaveDataPanel.SetActive(true);
                        SelectSaveDataPanel.GetComponent<SelectSaveDataCtr>().SetInfo();
                        SelectSaveDataPanel.GetComponent<SelectSaveDataCtr>().DownPoint.transform.parent.GetComponent<TweenAlpha>().ResetToBeginning();
                        SelectSaveDataPanel.GetComponent<SelectSaveDataCtr>().DownPoint.transform.parent.GetComponent<TweenAlpha>().enabled = true;
                        FailurePanel.SetActive(false);
                    }

                }
            }
        }


        // Up and Down do the same thing. If Continue or ReStart is selected, either key moves the
        // selection to ReturnMain. Otherwise the active one of Continue or ReStart is selected and
        // ReturnMain is cleared.
        if (InputManager.HaveInput(InputCode.Up, KeyPressType.Down))
        {
            if (IsClicked)
                return;
            if (Continue.activeInHierarchy && Continue.GetComponent<UIToggle>().value)
            {
                Continue.GetComponent<UIToggle>().value = false;
                ReturnMain.GetComponent<UIToggle>().value = true;
            }
            else if (ReStart.activeInHierarchy && ReStart.GetComponent<UIToggle>().value)
            {
                ReStart.GetComponent<UIToggle>().value = false;
                ReturnMain.GetComponent<UIToggle>().value = true;
            }
            else
            {
                if (Continue.activeInHierarchy)
                {
                    Continue.GetComponent<UIToggle>().value = true;
                }
                else
                {
                    ReStart.GetComponent<UIToggle>().value = true;
                }
                ReturnMain.GetComponent<UIToggle>().value = false;
            }
            UISoundCtr.PlayUISoundClip(" browse - talent");
        }
        if (InputManager.HaveInput(InputCode.Down, KeyPressType.Down))
        {
            if (IsClicked)
                return;

            if (Continue.activeInHierarchy && Continue.GetComponent<UIToggle>().value)
            {
                Continue.GetComponent<UIToggle>().value = false;
                ReturnMain.GetComponent<UIToggle>().value = true;
            }
            else if (ReStart.activeInHierarchy && ReStart.GetComponent<UIToggle>().value)
            {
                ReStart.GetComponent<UIToggle>().value = false;
                ReturnMain.GetComponent<UIToggle>().value = true;
            }
            else
            {
                if (Continue.activeInHierarchy)
                {
                    Continue.GetComponent<UIToggle>().value = true;
                }
                else
                {
                    ReStart.GetComponent<UIToggle>().value = true;
                }
                ReturnMain.GetComponent<UIToggle>().value = false;

            }
            UISoundCtr.PlayUISoundClip(" browse - talent");

        }
    }

    /// <summary>
    /// Clears any cached role data and closes the gate before showing a result. A pass at DLC level
    /// 50 shows the challenge-end prefab for the current language, without this controller. Every
    /// other case builds the mission-fail prefab and attaches this controller, passing the DLC flag
    /// on.
    /// </summary>
    public static void OpenGameOver(bool isPassDLC = false)//是否是dlc的游戏结束，true代表是
    {
        if (UIGlobCtr.Instance != null && UIGlobCtr.Instance.roleGameData != null)
        {
            UIGlobCtr.Instance.roleGameData = null;
        }
        LGateShare.Instance.CloseGate();
        if (isPassDLC && LMapStatus.DlcLevelNum == 50)
        {
            GameObject challengeEnd = GameObject.Instantiate(GameResource.Load("Prefabs/UI/ChanllengeEnd" + "_" + LGame.CurrentLanguage)) as GameObject;
            if (challengeEnd == null)
            {
                Debug.Log("This GameObject can not null");
                return;
            }
        }
        else
        {
            GameObject transition = GameObject.Instantiate(GameResource.Load("Prefabs/UI/MissionFails")) as GameObject;
            if (transition == null)
            {
                Debug.Log("This GameObject can not null");
                return;
            }
            transition.AddComponent<GameOverCtr>();
            transition.GetComponent<GameOverCtr>().IsPassDlcLevel = isPassDLC;
        }

    }

    /// <summary>
    /// Waits 0.3 s, then enters the named stage at the origin with the given status ID.
    /// </summary>
    IEnumerator CoroutineLoadEnter(string stageName, Vector3 targetPosition, string statusID = null, bool isPlayEffect = false)
    {
        yield return new WaitForSeconds(0.3f);
        LMapStatus.EnterGate(stageName, Vector3.zero, statusID);
    }
}
