/**********************
 * 游戏内按键提示
 * 
 * 
 */

using UnityEngine;
using Assets.Scripts.Model.Logic;
using Assets.Scripts.Model.Entity;

using System.Linq;
using System.Collections.Generic;

public class PromptObjCtr : MonoBehaviour {

    /// <summary>
    /// Set by Show and read every frame by KeyDown to find the key rows that belong to this prompt.
    /// </summary>
    private EPrompt PromptEntity;
    void Update()
    {
        // The key check runs on every frame while the prompt object is active; Hide deactivates
        // the object, which stops it.
        KeyDown();
    }
    /// <summary>
    /// 显示按键提示信息
    /// </summary>
    /// <param name="id"></param>
    public void Show(int id)
    {
        // The prompt is activated before its layout is filled, and its text is looked up by id.
        PromptEntity = LBase.Get<EPrompt>(id);
        gameObject.SetActive(true);

        string content = PromptEntity.Content;

        // Both layouts sit at fixed child paths under child 1. A change to the prefab hierarchy
        // breaks these lookups.
        GameObject firstLayout = gameObject.transform.GetChild(1).GetChild(0).GetChild(0).GetChild(0).gameObject;
        GameObject secondLayout = gameObject.transform.GetChild(1).GetChild(0).GetChild(0).GetChild(1).gameObject;
        
        GameObject currentUI = null;

        // A "{" in the content selects the second sprite layout (secondLayout) and hides the first by
        // alpha, so both objects stay active and only one is visible.
        if(content.Contains("{") == true)
        {
            //有两个

            firstLayout.GetComponent<UISprite>().alpha = 0f;
            secondLayout.GetComponent<UISprite>().alpha = 1f;

            currentUI = secondLayout;
        }
        else
        {
            firstLayout.GetComponent<UISprite>().alpha = 1f;
            secondLayout.GetComponent<UISprite>().alpha = 0f;

            currentUI = firstLayout;

        }


        // Both layouts are forced active because visibility is chosen by alpha, and Hide
        // deactivates the first one.
        if(firstLayout.activeInHierarchy == false)
        {
            firstLayout.SetActive(true);

        }
        if (secondLayout.activeInHierarchy == false)
        {
            secondLayout.SetActive(true);

        }

        bool isMulitKey = false;

        // Content naming both dodges puts the RightDodge key on the main sprite and the LeftDodge
        // key on its child 1, which is made visible.
        if (content.Contains("LeftDodge") && content.Contains("RightDodge"))
        {
            string key = null;

            if(content.Contains("RightDodge"))
            {
                key = UIGlobCtr.ReturnKeyCodeString("{RightDodge}");

                currentUI.GetComponent<UISprite>().spriteName = key;
                
            }
            

            // The wide layout is chosen from the RightDodge key alone, because key is overwritten
            // with the LeftDodge key only after this check.
            if (key == "SB_Q" || key == "SB_E")
            {
                isMulitKey = true;
            }


            if (content.Contains("LeftDodge"))
            {
                key = UIGlobCtr.ReturnKeyCodeString("{LeftDodge}");

                currentUI.transform.GetChild(1).GetComponent<UISprite>().spriteName = key;
                currentUI.transform.GetChild(1).GetComponent<UISprite>().alpha = 1f;
            }
        }
        else if (content.Contains("LeftDodge") || content.Contains("RightDodge"))
        {
            string key = null;

            // With a single dodge only one of the two names is present; its key fills the main
            // sprite, and the second key sprite is hidden by alpha.
            if (content.Contains("RightDodge"))
            {
               key = UIGlobCtr.ReturnKeyCodeString("{RightDodge}");
            }
            else if(content.Contains("LeftDodge"))
            {
                key = UIGlobCtr.ReturnKeyCodeString("{LeftDodge}");
            }


            if (key == "SB_Q" || key == "SB_E")
            {
                isMulitKey = true;
            }

            currentUI.GetComponent<UISprite>().spriteName = key;
            // Width 162 here is replaced again by the width block below whenever the layout has
            // children.
            currentUI.GetComponent<UISprite>().width = 162;


            if (currentUI.transform.childCount > 0)
            {
                currentUI.transform.GetChild(1).GetComponent<UISprite>().alpha = 0f;
            }
        }
        else
        {
            // Content without dodge names is passed whole to ReturnKeyCodeString to pick the key
            // sprite.
            currentUI.GetComponent<UISprite>().spriteName = UIGlobCtr.ReturnKeyCodeString(content);

            if (currentUI.transform.childCount > 0)
            {
                currentUI.GetComponent<UISprite>().width = 62;

                currentUI.transform.GetChild(1).GetComponent<UISprite>().alpha = 0f;
            }
        }




        if(currentUI.transform.childCount > 0)
        {
            // Wide keys use width 162 and push the second key to x -135 and the label to 235.
            // Normal keys use width 62, with the second key at -72 and the label at 190.
            if (isMulitKey)
            {
                currentUI.GetComponent<UISprite>().width = 162;
                currentUI.transform.GetChild(1).GetComponent<UISprite>().width = 162;

                currentUI.transform.GetChild(1).localPosition = new Vector3(-135f, 0f, 0f);


            }
            else
            {
                currentUI.GetComponent<UISprite>().width = 62;
                currentUI.transform.GetChild(1).GetComponent<UISprite>().width = 62;

                currentUI.transform.GetChild(1).localPosition = new Vector3(-72f, 0f, 0f);
            }



            // The label text comes from substring tests in a fixed order, and the first match
            // wins. Content with both Down and Jump gets the jump/roll text, while Down alone gets
            // the crouch text. CH selects the first set of labels, and any other language value
            // selects the second.
            if (LGame.CurrentLanguage == "CH")
            {
                if (content.Contains("Attack1"))
                {
                    currentUI.transform.GetChild(0).GetComponent<UILabel>().text = "近战攻击";
                }
                else if (content.Contains("Attack2"))
                {
                    currentUI.transform.GetChild(0).GetComponent<UILabel>().text = "远程攻击";
                }
                else if (content.Contains("ShortcutUsed"))
                {
                    currentUI.transform.GetChild(0).GetComponent<UILabel>().text = "使用道具";
                }
                else if (content.Contains("Esquiva"))
                {
                    currentUI.transform.GetChild(0).GetComponent<UILabel>().text = "闪避";
                }
                else if (content.Contains("Down") && content.Contains("Jump") == false)
                {
                    currentUI.transform.GetChild(0).GetComponent<UILabel>().text = "下蹲";
                }
                else if (content.Contains("Down") && content.Contains("Jump") == true)
                {
                    currentUI.transform.GetChild(0).GetComponent<UILabel>().text = "下跳/翻滚";
                }
            }
            else
            {
                if (content.Contains("Attack1"))
                {
                    currentUI.transform.GetChild(0).GetComponent<UILabel>().text = "Ataque com Espada";
                }
                else if (content.Contains("Attack2"))
                {
                    currentUI.transform.GetChild(0).GetComponent<UILabel>().text = "Ataque com Arma";
                }
                else if (content.Contains("ShortcutUsed"))
                {
                    currentUI.transform.GetChild(0).GetComponent<UILabel>().text = "Usar Items";
                }
                else if (content.Contains("Esquiva"))
                {
                    currentUI.transform.GetChild(0).GetComponent<UILabel>().text = "Esquiva";
                }
                else if (content.Contains("Down") && content.Contains("Jump") == false)
                {
                    currentUI.transform.GetChild(0).GetComponent<UILabel>().text = "Agachar";
                }
                else if (content.Contains("Down") && content.Contains("Jump") == true)
                {
                    currentUI.transform.GetChild(0).GetComponent<UILabel>().text = "Squat/Roll";
                }
            }


            // The label is moved after its text is set, to clear the wider key sprites when
            // isMulitKey is true.
            if (isMulitKey)
            {
                currentUI.transform.GetChild(0).localPosition = new Vector3(235f, 0f, 0f);
            }
            else
            {
                currentUI.transform.GetChild(0).localPosition = new Vector3(190f, 0f, 0f);
            }
        }


        

        

        
        // Pauses the game until Hide calls LGame.Run.
        LGame.Stop();
    }

    /// <summary>
    /// 移除按键提示信息
    /// </summary>
    public void Hide()
    {
        // Only the first sprite layout is reset here. secondLayout keeps its sprite until the next Show
        // sets it again.
        GameObject firstLayout = gameObject.transform.GetChild(1).GetChild(0).GetChild(0).GetChild(0).gameObject;

        firstLayout.SetActive(false);
        // Clearing the sprite name makes the next Show assign it again rather than keep a stale
        // key.
        firstLayout.GetComponent<UISprite>().spriteName = string.Empty;



        gameObject.SetActive(false);
        // Resumes the game paused by Show.
        LGame.Run();
    }

    /// <summary>
    /// 用户按键检测
    /// </summary>
    private void KeyDown()
    {


        // Only key rows whose PromptID matches the shown prompt are checked, and they are tried in
        // list order.
        List<EPromptKey> list = LBase.ListAll<EPromptKey>().Where(c => c.PromptID == PromptEntity.ID).ToList();

        EPromptKey currentKey = null;

        for (int i = 0; i < list.Count; i++)
        {
            EPromptKey key = list[i];


            // An input code of 0 counts as already satisfied. A row with code 1 set to jump and
            // codes 2 and 3 at 0 matches as soon as jump is held, while a row with all three set
            // needs all three held together.
            bool input1 = key.InputCode1 == 0 || InputManager.HaveInput(key.InputCode1, KeyPressType.Press);
            bool input2 = key.InputCode2 == 0 || InputManager.HaveInput(key.InputCode2, KeyPressType.Press);
            bool input3 = key.InputCode3 == 0 || InputManager.HaveInput(key.InputCode3, KeyPressType.Press);


            if (input1 && input2 && input3)
            {
                currentKey = key;
                // Stops at the first matching row, so when several rows match, only the earliest
                // one's events run.
                break;
            }
        }



        if (currentKey != null)
        {
            // The events owned by the matched row run with this object as context, and then the
            // prompt closes.
            List<EGameEvent> eventList = LBase.ListAll<EPromptKeyEvent>().Where(c => c.OwnerID == currentKey.ID).Select(c => (EGameEvent)c).ToList();
            EventManager.ExcuteAllEvent(eventList, gameObject);




            Hide();
        }
    }

}
