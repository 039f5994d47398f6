/*
 * Runs a four-digit code-lock panel that keeps the game paused while open. Arrows move the single
 * active toggle around a two-row keypad, Enter writes the selected digit into the next empty label
 * or acts on Close/Ok, and Cancel closes. Ok compares the four labels with Num1–Num4 of the random
 * lock whose ID came from SetLockInfo. A match plays a one-second success effect, then fires the
 * drama events on the named object and destroys the panel. A mismatch clears the labels and plays
 * the failure effect.
 */
using System.Collections.Generic;
using System.Linq;
using Lemon;
using UnityEngine;
using Assets.Scripts;
using Assets.Scripts.Model.Logic;
using Assets.Scripts.Model.DAL;
using Assets.Scripts.Model;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.InstanceModel;

public class CodeLockCtr : MonoBehaviour
{
    public GameObject NumObjFather;
    public GameObject NumObj_1;
    public GameObject NumObj_2;
    public GameObject NumObj_3;
    public GameObject NumObj_4;
    public GameObject NumObj_5;
    public GameObject NumObj_6;
    public GameObject NumObj_7;
    public GameObject NumObj_8;
    public GameObject NumObj_9;
    public GameObject NumObj_0;
    public GameObject NumObj_close;
    public GameObject NumObj_ok;
    public GameObject LableFather;
    public GameObject Lable1;
    public GameObject Lable2;
    public GameObject Lable3;
    public GameObject Lable4;
    GameObject ToggleObj;
    public GameObject SuccessEffect;
    public GameObject FailureEffect;
    GameObject ToggleLable;
    GameObject camera;

    //密码锁信息
    int LockID;
    //通知触发脚本(剧情事件的ID)
    int SuccessEventID;
    //剧情对象
    string ObjName;

    /// <summary>
    /// Lock whose Num1–Num4 form the correct code. It stays null until a lock with EntityID equal
    /// to LockID is found.
    /// </summary>
    IMRandomLock lockInfo;
    /// <summary>
    /// Seconds left of the current success or failure effect, counted down in Update. While
    /// isEffect is true, all keypad input is ignored.
    /// </summary>
    float effectTime;
    bool isEffect;

    void Start()
    {
        camera = this.transform.Find("Camera").gameObject;
        lockInfo = StatusManager.Instance.GStatus.RandomLockList.FirstOrDefault(l => l.EntityID == LockID);
        // Starts with key 1 selected and with the first child (the marker) of the first digit
        // label shown, marking where the next digit goes.
        NumObj_1.GetComponent<UIToggle>().value = true;
        Lable1.transform.GetChild(0).gameObject.SetActive(true);
    }

    void Update()
    {
        //游戏暂停
        if (!LGame.IsPaused)
        {
            // Checked every frame so the game stays paused for as long as the panel exists; Close
            // resumes it.
            LGame.Pause(LPlayerStatus.GetCurrentPlayer(), true, true);
        }

        if (isEffect)
        {
            // Unscaled time keeps the one-second countdown independent of Time.timeScale.
            effectTime -= Time.unscaledDeltaTime;
            if (effectTime <= 0)
            {
                // Only the success path continues past the effect. It runs every Drama event owned
                // by SuccessEventID, with the ObjName object as trigger, and then closes the
                // panel. With no ObjName the events are skipped, but the panel still closes.
                if (SuccessEffect.activeSelf)
                {
                    SuccessEffect.SetActive(false);

                    if (!string.IsNullOrEmpty(ObjName))
                    {
                        GameObject trigerObj = GameObject.Find(ObjName);
                        List<EGateGameEvent> eventList = LObjectIndex.ListGateGameEventByTypeAndOwnerID(GateModelType.Drama, SuccessEventID).ToList();
                        EventManager.ExcuteAllEvent(eventList, trigerObj);
                    }
                    Close();
                }
                // After a failure the panel stays open with cleared labels for another try.
                FailureEffect.SetActive(false);
                isEffect = false;
            }
            // Input is skipped for the rest of the effect, so a new code cannot be typed and Ok
            // cannot be pressed again mid-animation.
            return;
        }

        // Movement is handled before the Enter check, so a move and an Enter in the same frame act
        // on the newly selected key.
        NumObjMoveObj();
        LableWrite();
        EscCode();
    }

    //设置密码锁信息
    public void SetLockInfo(int id, int eventID, string name)
    {
        LockID = id;
        SuccessEventID = eventID;
        ObjName = name;
    }

    //返回当前选择的NumObj
    public GameObject ToggleObjReturn()
    {
        //step 1: find toggle gameObject
        for (int i = 0; i < NumObjFather.transform.childCount; i++)
        {
            // Returns the first child whose toggle is on. If none is on, the previously found
            // object is kept and returned, which is null before any has been found.
            GameObject NumObj = NumObjFather.transform.GetChild(i).gameObject;
            if (NumObj.GetComponent<UIToggle>().value)
            {
                ToggleObj = NumObj;
                break;
            }
        }
        //step 2:return object
        return ToggleObj;
    }

    /// <summary>
    /// The keypad has two rows: 1 2 3 4 5 6 above 7 8 9 0 Close Ok. Up and Down move between rows
    /// in the same column. Left and Right walk the order 1…9, 0, Close, Ok, so Right on 6 goes to 7
    /// and Left on 7 goes back to 6. Presses at the ends (Left on 1, Right on Ok, Up on the top
    /// row, Down on the bottom row) change nothing, though the browse sound still plays. Only one
    /// direction is handled per frame, in the order Up, Down, Left, Right.
    /// </summary>
    void NumObjMoveObj()
    {
        //上移
        if (InputManager.HaveInput(InputCode.Up, KeyPressType.Down))
        {
            Sound.PlayUISoundClip("browse-menu", 0, "SoundClips/UISoundClips/");
            if (NumObj_7.GetComponent<UIToggle>().value)
            {
                NumObj_1.GetComponent<UIToggle>().value = true;
                NumObj_7.GetComponent<UIToggle>().value = false;
            }
            else if (NumObj_8.GetComponent<UIToggle>().value)
            {
                NumObj_2.GetComponent<UIToggle>().value = true;
                NumObj_8.GetComponent<UIToggle>().value = false;
            }
            else if (NumObj_9.GetComponent<UIToggle>().value)
            {
                NumObj_3.GetComponent<UIToggle>().value = true;
                NumObj_9.GetComponent<UIToggle>().value = false;
            }
            else if (NumObj_0.GetComponent<UIToggle>().value)
            {
                NumObj_4.GetComponent<UIToggle>().value = true;
                NumObj_0.GetComponent<UIToggle>().value = false;
            }
            else if (NumObj_close.GetComponent<UIToggle>().value)
            {
                NumObj_5.GetComponent<UIToggle>().value = true;
                NumObj_close.GetComponent<UIToggle>().value = false;
            }
            else if (NumObj_ok.GetComponent<UIToggle>().value)
            {
                NumObj_6.GetComponent<UIToggle>().value = true;
                NumObj_ok.GetComponent<UIToggle>().value = false;
            }
        }
        //下移
        else if (InputManager.HaveInput(InputCode.Down, KeyPressType.Down))
        {
            Sound.PlayUISoundClip("browse-menu", 0, "SoundClips/UISoundClips/");
            if (NumObj_1.GetComponent<UIToggle>().value)
            {
                NumObj_7.GetComponent<UIToggle>().value = true;
                NumObj_1.GetComponent<UIToggle>().value = false;
            }
            else if (NumObj_2.GetComponent<UIToggle>().value)
            {
                NumObj_8.GetComponent<UIToggle>().value = true;
                NumObj_2.GetComponent<UIToggle>().value = false;
            }
            else if (NumObj_3.GetComponent<UIToggle>().value)
            {
                NumObj_9.GetComponent<UIToggle>().value = true;
                NumObj_3.GetComponent<UIToggle>().value = false;
            }
            else if (NumObj_4.GetComponent<UIToggle>().value)
            {
                NumObj_0.GetComponent<UIToggle>().value = true;
                NumObj_4.GetComponent<UIToggle>().value = false;
            }
            else if (NumObj_5.GetComponent<UIToggle>().value)
            {
                NumObj_close.GetComponent<UIToggle>().value = true;
                NumObj_5.GetComponent<UIToggle>().value = false;
            }
            else if (NumObj_6.GetComponent<UIToggle>().value)
            {
                NumObj_ok.GetComponent<UIToggle>().value = true;
                NumObj_6.GetComponent<UIToggle>().value = false;
            }
        }
        //左移
        else if (InputManager.HaveInput(InputCode.Left, KeyPressType.Down))
        {
            Sound.PlayUISoundClip("browse-menu", 0, "SoundClips/UISoundClips/");
            if (NumObj_2.GetComponent<UIToggle>().value)
            {
                NumObj_1.GetComponent<UIToggle>().value = true;
                NumObj_2.GetComponent<UIToggle>().value = false;
            }
            else if (NumObj_3.GetComponent<UIToggle>().value)
            {
                NumObj_2.GetComponent<UIToggle>().value = true;
                NumObj_3.GetComponent<UIToggle>().value = false;
            }
            else if (NumObj_4.GetComponent<UIToggle>().value)
            {
                NumObj_3.GetComponent<UIToggle>().value = true;
                NumObj_4.GetComponent<UIToggle>().value = false;
            }
            else if (NumObj_5.GetComponent<UIToggle>().value)
            {
                NumObj_4.GetComponent<UIToggle>().value = true;
                NumObj_5.GetComponent<UIToggle>().value = false;
            }
            else if (NumObj_6.GetComponent<UIToggle>().value)
            {
                NumObj_5.GetComponent<UIToggle>().value = true;
                NumObj_6.GetComponent<UIToggle>().value = false;
            }
            else if (NumObj_7.GetComponent<UIToggle>().value)
            {
                NumObj_6.GetComponent<UIToggle>().value = true;
                NumObj_7.GetComponent<UIToggle>().value = false;
            }
            else if (NumObj_8.GetComponent<UIToggle>().value)
            {
                NumObj_7.GetComponent<UIToggle>().value = true;
                NumObj_8.GetComponent<UIToggle>().value = false;
            }
            else if (NumObj_9.GetComponent<UIToggle>().value)
            {
                NumObj_8.GetComponent<UIToggle>().value = true;
                NumObj_9.GetComponent<UIToggle>().value = false;
            }
            else if (NumObj_0.GetComponent<UIToggle>().value)
            {
                NumObj_9.GetComponent<UIToggle>().value = true;
                NumObj_0.GetComponent<UIToggle>().value = false;
            }
            else if (NumObj_close.GetComponent<UIToggle>().value)
            {
                NumObj_0.GetComponent<UIToggle>().value = true;
                NumObj_close.GetComponent<UIToggle>().value = false;
            }
            else if (NumObj_ok.GetComponent<UIToggle>().value)
            {
                NumObj_close.GetComponent<UIToggle>().value = true;
                NumObj_ok.GetComponent<UIToggle>().value = false;
            }
        }
        //右移
        else if (InputManager.HaveInput(InputCode.Right, KeyPressType.Down))
        {
            Sound.PlayUISoundClip("browse-menu", 0, "SoundClips/UISoundClips/");
            if (NumObj_1.GetComponent<UIToggle>().value)
            {
                NumObj_2.GetComponent<UIToggle>().value = true;
                NumObj_1.GetComponent<UIToggle>().value = false;
            }
            else if (NumObj_2.GetComponent<UIToggle>().value)
            {
                NumObj_3.GetComponent<UIToggle>().value = true;
                NumObj_2.GetComponent<UIToggle>().value = false;
            }
            else if (NumObj_3.GetComponent<UIToggle>().value)
            {
                NumObj_4.GetComponent<UIToggle>().value = true;
                NumObj_3.GetComponent<UIToggle>().value = false;
            }
            else if (NumObj_4.GetComponent<UIToggle>().value)
            {
                NumObj_5.GetComponent<UIToggle>().value = true;
                NumObj_4.GetComponent<UIToggle>().value = false;
            }
            else if (NumObj_5.GetComponent<UIToggle>().value)
            {
                NumObj_6.GetComponent<UIToggle>().value = true;
                NumObj_5.GetComponent<UIToggle>().value = false;
            }
            else if (NumObj_6.GetComponent<UIToggle>().value)
            {
                NumObj_7.GetComponent<UIToggle>().value = true;
                NumObj_6.GetComponent<UIToggle>().value = false;
            }
            else if (NumObj_7.GetComponent<UIToggle>().value)
            {
                NumObj_8.GetComponent<UIToggle>().value = true;
                NumObj_7.GetComponent<UIToggle>().value = false;
            }
            else if (NumObj_8.GetComponent<UIToggle>().value)
            {
                NumObj_9.GetComponent<UIToggle>().value = true;
                NumObj_8.GetComponent<UIToggle>().value = false;
            }
            else if (NumObj_9.GetComponent<UIToggle>().value)
            {
                NumObj_0.GetComponent<UIToggle>().value = true;
                NumObj_9.GetComponent<UIToggle>().value = false;
            }
            else if (NumObj_0.GetComponent<UIToggle>().value)
            {
                NumObj_close.GetComponent<UIToggle>().value = true;
                NumObj_0.GetComponent<UIToggle>().value = false;
            }
            else if (NumObj_close.GetComponent<UIToggle>().value)
            {
                NumObj_ok.GetComponent<UIToggle>().value = true;
                NumObj_close.GetComponent<UIToggle>().value = false;
            }
        }
    }

    //密码锁解锁判断
    public string Code()
    {
        // Concatenates the four label texts in order. Empty labels add nothing, so typing only 3
        // and 7 gives "37", which is two characters long.
        string code = string.Empty;
        string digit1 = string.Empty;
        string digit2 = string.Empty;
        string digit3 = string.Empty;
        string digit4 = string.Empty;
        digit1 = Lable1.GetComponent<UILabel>().text;
        digit2 = Lable2.GetComponent<UILabel>().text;
        digit3 = Lable3.GetComponent<UILabel>().text;
        digit4 = Lable4.GetComponent<UILabel>().text;
        code = digit1 + digit2 + digit3 + digit4;
        return code;
    }

    //当前对象数字写入Lable
    void LableWrite()
    {
        if (InputManager.HaveInput(InputCode.UIEnter, KeyPressType.Down))
        {
            // Digit keys are identified by their GameObject name, which is written verbatim as the
            // label text. Any key not named Close or Ok counts as a digit.
            string name = ToggleObjReturn().name;
            if (name != "Close" && name != "Ok")
            {
                bool isWrite = false;
                // Fills the first empty label and moves the marker to the next slot. Once all four
                // are filled, further digit presses are ignored and play no sound.
                if (string.IsNullOrEmpty(Lable1.GetComponent<UILabel>().text))
                {
                    isWrite = true;
                    Lable1.GetComponent<UILabel>().text = name;
                    Lable1.transform.GetChild(0).gameObject.SetActive(false);
                    Lable2.transform.GetChild(0).gameObject.SetActive(true);
                }
                else if (string.IsNullOrEmpty(Lable2.GetComponent<UILabel>().text))
                {
                    isWrite = true;
                    Lable2.GetComponent<UILabel>().text = name;
                    Lable2.transform.GetChild(0).gameObject.SetActive(false);
                    Lable3.transform.GetChild(0).gameObject.SetActive(true);
                }
                else if (string.IsNullOrEmpty(Lable3.GetComponent<UILabel>().text))
                {
                    isWrite = true;
                    Lable3.GetComponent<UILabel>().text = name;
                    Lable3.transform.GetChild(0).gameObject.SetActive(false);
                    Lable4.transform.GetChild(0).gameObject.SetActive(true);
                }
                else if (string.IsNullOrEmpty(Lable4.GetComponent<UILabel>().text))
                {
                    isWrite = true;
                    Lable4.GetComponent<UILabel>().text = name;
                    Lable4.transform.GetChild(0).gameObject.SetActive(false);
                }

                if (isWrite)
                {
                    Sound.PlayUISoundClip("CodeDoor_locking_1", 0, "SoundClips/UISoundClips/");
                }
            }
            else if (name == "Close")
            {
                Sound.PlayUISoundClip("back", 0, "SoundClips/UISoundClips/");
                // The Close key shuts the panel the same way Cancel does, with the same back
                // sound.
                Close();
            }
            else
            {
                string enteredCode = Code();
                // Ok only checks the code when the entered text is exactly four characters, e.g.
                // "1234"; with fewer, Ok does nothing.
                if (enteredCode.ToArray().Length == 4)
                {
                    if (lockInfo == null)
                    {
                        // Retries the lookup in case Start ran before SetLockInfo supplied LockID.
                        // If the lock is still absent, Ok does nothing.
                        lockInfo = StatusManager.Instance.GStatus.RandomLockList.FirstOrDefault(l => l.EntityID == LockID);
                    }

                    if (null != lockInfo)
                    {
                        // Builds the expected code from the string forms of Num1–Num4, e.g. 4, 0,
                        // 7, 1 gives "4071". It is compared as a string with the typed digits.
                        string correctCode = string.Empty
                            + lockInfo.Num1
                            + lockInfo.Num2
                            + lockInfo.Num3
                            + lockInfo.Num4;
                        if (correctCode == enteredCode)
                        {
                            PlayEffect("success");
                        }
                        else
                        {
                            // A wrong code wipes all four labels and puts the marker back on the
                            // first one. The other markers were already turned off as their labels
                            // were filled.
                            Lable1.GetComponent<UILabel>().text = string.Empty;
                            Lable2.GetComponent<UILabel>().text = string.Empty;
                            Lable3.GetComponent<UILabel>().text = string.Empty;
                            Lable4.GetComponent<UILabel>().text = string.Empty;
                            Lable1.transform.GetChild(0).gameObject.SetActive(true);
                            PlayEffect("failure");
                        }
                    }
                }
            }
        }
    }

    //退出密码锁
    void EscCode()
    {
        if (InputManager.HaveInput(InputCode.UICancel, KeyPressType.Down))
        {
            Sound.PlayUISoundClip("back", 0, "SoundClips/UISoundClips/");
            Close();
        }
    }

    void Close()
    {
        // Resumes the same player that Update kept pausing.
        LGame.Resume(LPlayerStatus.GetCurrentPlayer(), true, false);
        // Removes this panel from UIGlobCtr's UIList before destroying it, so a UIGlobCtr must
        // exist in the scene.
        FindObjectOfType<UIGlobCtr>().UIList.Remove(this.gameObject);
        Destroy(this.gameObject);
    }

    private void PlayEffect(string type)
    {
        // Both effects last one second. Any other type string only blocks input for that second
        // and shows no effect.
        effectTime = 1f;
        if (type == "success")
        {
            Sound.PlayUISoundClip("CodeDoor_Open", 0, "SoundClips/UISoundClips/");
            SuccessEffect.SetActive(true);
            Utility.EffectBegin(SuccessEffect);
        }
        else if (type == "failure")
        {
            Sound.PlayUISoundClip("UI_Click-invalid", 0, "SoundClips/UISoundClips/");
            FailureEffect.SetActive(true);
            Utility.EffectBegin(FailureEffect);
        }

        isEffect = true;
    }
}
