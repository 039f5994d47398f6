/*
 * Shows a paged image tip from an atlas whose sprites are named by page number, pausing the game
 * while it is open. Show stores the title and atlas name, then runs BeginShow at once or after a
 * delay. BeginShow loads the atlas, ensures the UI camera has a Blur, opens page 1, writes the
 * page counter and stops the game. Update pages with Left and Right, drives the confirm panel, and
 * closes with Cancel or Enter. Hide restores the minimap, resumes the game unless the atlas is
 * Strengthen, and can chain into a dialog.
 */
using UnityEngine;
using Assets.Scripts.Model.Logic;

using Lemon;
using Assets.Scripts.Model.DAL;


/// <summary>
/// 图片对话框
/// </summary>
public class ImageDialogBox : MonoBehaviour
{
    public UISprite Image;
    /// <summary>
    /// If this object has no Blur, BeginShow copies one onto it from an active Blur found under its
    /// parent.
    /// </summary>
    public GameObject UICamera;

    /// <summary>
    /// Label that shows the page counter as current/total, for example 2/5.
    /// </summary>
    public GameObject PageNumObj;
    /// <summary>
    /// Its sprite is switched between Return_0 and Return_1 by HandlePlan when the tip opens.
    /// </summary>
    public GameObject ReturnObj;

    

    /// <summary>
    /// TipName and SpriteName are stored so the possibly delayed BeginShow can read them after Show
    /// has returned.
    /// </summary>
    private string TipName;
    private string SpriteName;


    void Start()
    {

    }

    void Update()
    {
        if (InputManager.HaveInput(InputCode.UICancel, KeyPressType.Down))
        {
            GameObject confirmPanel = gameObject.transform.parent.parent.GetChild(4).gameObject;

            if (confirmPanel.activeInHierarchy)
            {
                confirmPanel.transform.GetChild(2).GetComponent<UIToggle>().value = false;
                confirmPanel.SetActive(false);
                return;
            }
            else
            {
                // With exactly one entry in GuideAlreadyList, Cancel opens the confirm panel
                // instead of closing the tip; any other count hides the tip directly.
                if (SingletonBase<StatusManager>.Instance.GStatus.GuideAlreadyList.Count != 1)
                {
                    Hide();
                }
                else
                {
                    OpenNextTips();
                }
            }

        }


        if (InputManager.HaveInput(InputCode.Left, KeyPressType.Down))
        {
            GameObject confirmPanel = gameObject.transform.parent.parent.GetChild(4).gameObject;

            // Paging happens only while the confirm panel is closed; while it is open, the same
            // keys swap its toggles.
            if (confirmPanel.activeInHierarchy == false)
            {
                int spriteCount = 0;
                int nowCount = 0;

                spriteCount = gameObject.GetComponent<UISprite>().atlas.spriteList.Count;

                // Page sprites must be named by integers, because the current page is parsed back
                // from the sprite name. A non-numeric name makes int.Parse throw.
                nowCount = int.Parse(gameObject.GetComponent<UISprite>().spriteName);

                // Pages are clamped to the range 1 to the atlas sprite count. On page 1 of 5, Left
                // stays on 1 but still plays the page sound and rewrites the label as 1/5.
                if (nowCount > 1)
                {
                    nowCount--;
                }

                gameObject.GetComponent<UISprite>().spriteName = nowCount.ToString();
                PageNumObj.GetComponent<UILabel>().text = nowCount.ToString() + "/" + spriteCount;

                Sound.PlayUISoundClip("ChangePage");

            }
            else
            {
                if (confirmPanel.transform.GetChild(1).GetComponent<UIToggle>().value)
                {
                    confirmPanel.transform.GetChild(1).GetComponent<UIToggle>().value = false;
                    confirmPanel.transform.GetChild(2).GetComponent<UIToggle>().value = true;
                }
                else
                {
                    confirmPanel.transform.GetChild(1).GetComponent<UIToggle>().value = true;
                    confirmPanel.transform.GetChild(2).GetComponent<UIToggle>().value = false;
                }
            }
        }

        if (InputManager.HaveInput(InputCode.Right, KeyPressType.Down))
        {
            GameObject confirmPanel = gameObject.transform.parent.parent.GetChild(4).gameObject;

            if (confirmPanel.activeInHierarchy == false)
            {
                int spriteCount = 0;
                int nowCount = 0;

                spriteCount = gameObject.GetComponent<UISprite>().atlas.spriteList.Count;

                nowCount = int.Parse(gameObject.GetComponent<UISprite>().spriteName);

                // With 3 sprites, Right moves page 2 to 3, and a further press stays on 3 with the
                // label 3/3.
                if (nowCount < spriteCount)
                {
                    nowCount++;
                }

                gameObject.GetComponent<UISprite>().spriteName = nowCount.ToString();
                PageNumObj.GetComponent<UILabel>().text = nowCount.ToString() + "/" + spriteCount;

                Sound.PlayUISoundClip("ChangePage");

            }
            else
            {
                if (confirmPanel.transform.GetChild(1).GetComponent<UIToggle>().value)
                {
                    confirmPanel.transform.GetChild(1).GetComponent<UIToggle>().value = false;
                    confirmPanel.transform.GetChild(2).GetComponent<UIToggle>().value = true;
                }
                else
                {
                    confirmPanel.transform.GetChild(1).GetComponent<UIToggle>().value = true;
                    confirmPanel.transform.GetChild(2).GetComponent<UIToggle>().value = false;
                }
            }

        }

        if (InputManager.HaveInput(InputCode.UIEnter, KeyPressType.Down))
        {
            GameObject confirmPanel = gameObject.transform.parent.parent.GetChild(4).gameObject;

            if (confirmPanel.activeInHierarchy == true)
            {

                // Here toggle 2 is the one that sets NotNeedGuide. Toggle 1 being on leads to a
                // plain close.
                if (confirmPanel.transform.GetChild(2).GetComponent<UIToggle>().value)
                {
                    SingletonBase<StatusManager>.Instance.GStatus.NotNeedGuide = true;
                    confirmPanel.transform.GetChild(2).GetComponent<UIToggle>().value = false;
                    confirmPanel.SetActive(false);
                    Hide();
                }
                else
                {
                    confirmPanel.transform.GetChild(1).GetComponent<UIToggle>().value = false;
                    confirmPanel.SetActive(false);
                    Hide();
                }
            }
        }

        // Iterations are forced back to 8 on every frame while the tip is active.
        if (UICamera.GetComponent<UnityStandardAssets.ImageEffects.Blur>() != null)
        {
            UICamera.GetComponent<UnityStandardAssets.ImageEffects.Blur>().iterations = 8;
        }




    }


    /// <summary>
    /// A null or empty spriteName stops before anything is shown, though tipName and spriteName are
    /// already stored.
    /// </summary>
    public void Show(string tipName, string spriteName, float lazyTime)
    {
        TipName = tipName;
        SpriteName = spriteName;

        if (string.IsNullOrEmpty(SpriteName))
        {
            //错误
            return;
        }


        // Only an exact zero runs BeginShow immediately. Any other value schedules it through
        // Invoke by method name, so renaming BeginShow silently breaks the delayed path.
        if (lazyTime == 0)
        {
            //马上开始
            BeginShow();
        }
        else
        {
            //延时
            Invoke("BeginShow", lazyTime);
        }




    }


    void BeginShow()
    {
        // If no atlas exists at that path, the method returns before any sound, blur or
        // activation, so nothing appears.
        UIAtlas atlas = RENNETIXResource.Load<UIAtlas>("Prefabs/Atlas/" + SpriteName);

        if (atlas == null)
        {
            return;
        }

        Sound.PlayUISoundClip("OpenCloseBook");

        if (UICamera.GetComponent<UnityStandardAssets.ImageEffects.Blur>() == null)
        {
            // GetComponentInChildren searches the parent and its children, skipping inactive ones.
            // The new Blur copies only the shader and spread from the one it finds, and none is
            // added if none is found.
            UnityStandardAssets.ImageEffects.Blur blur = UICamera.transform.parent.gameObject.GetComponentInChildren<UnityStandardAssets.ImageEffects.Blur>(false);

            if (blur != null)
            {
                UICamera.AddComponent<UnityStandardAssets.ImageEffects.Blur>();
                UICamera.GetComponent<UnityStandardAssets.ImageEffects.Blur>().blurShader = blur.blurShader;
                UICamera.GetComponent<UnityStandardAssets.ImageEffects.Blur>().blurSpread = blur.blurSpread;
            }


        }

        if (UICamera.GetComponent<UnityStandardAssets.ImageEffects.Blur>() != null)
        {
            UICamera.GetComponent<UnityStandardAssets.ImageEffects.Blur>().enabled = true;
            UICamera.GetComponent<UnityStandardAssets.ImageEffects.Blur>().iterations = 8;
        }

        gameObject.transform.parent.parent.parent.gameObject.SetActive(true);
        Image.atlas = atlas;
        
        // Every opening starts on page 1, so the atlas must contain a sprite named 1.
        Image.spriteName = "1";
        Image.MakePixelPerfect();

        // The title label here sits under the grandparent rather than the parent, and its font
        // size is forced to 24 before the text is set.
        gameObject.transform.parent.parent.GetChild(1).GetChild(0).GetComponent<UILabel>().fontSize = 24;

        gameObject.transform.parent.parent.GetChild(1).GetChild(0).GetComponent<UILabel>().text = TipName;


        int nowCount = 0;
        int spriteCount = 0;

        // The counter reads the page from this object's own UISprite, not from Image.
        nowCount = int.Parse(gameObject.GetComponent<UISprite>().spriteName);
        spriteCount = gameObject.GetComponent<UISprite>().atlas.spriteList.Count;


        PageNumObj.GetComponent<UILabel>().text = nowCount.ToString() + "/" + spriteCount;

        // The game stays stopped until Hide calls LGame.Run, except for the Strengthen atlas,
        // which Hide never resumes.
        LGame.Stop();

        if (SingletonBase<OtherStatusManager>.Instance.OtherStatus.HandlePlan == 0)
        {
            ReturnObj.GetComponent<UISprite>().spriteName = "Return_0";
        }
        else
        {
            ReturnObj.GetComponent<UISprite>().spriteName = "Return_1";
        }
    }


    public void Hide()
    {


        // The minimap is looked up by object name, and it is skipped if no object with that name
        // exists.
        GameObject mapObj = GameObject.Find("MiniMapWindow_Mini");

        if (mapObj != null)
        {
            mapObj.transform.GetChild(0).gameObject.SetActive(true);
            mapObj.GetComponent<MiniMapCtr>().HideBoolMap = false;
        }



        // Both atlas-name checks read this object's UISprite, so the atlas last shown decides
        // whether the game resumes and whether a dialog follows.
        if (gameObject.GetComponent<UISprite>().atlas.name != "Strengthen")
        {
            LGame.Run();
        }


        // Deactivating the great-grandparent hides the tip and stops this Update until the next
        // BeginShow.
        gameObject.transform.parent.parent.parent.gameObject.SetActive(false);
        if (UICamera.GetComponent<UnityStandardAssets.ImageEffects.Blur>() != null)
        {
            UICamera.GetComponent<UnityStandardAssets.ImageEffects.Blur>().enabled = false;
        }

        Sound.PlayUISoundClip("OpenCloseBook");


        // Closing the FirstMeetPasswordDoor tip sets the dialog group name and opens that dialog
        // right away.
        if(gameObject.GetComponent<UISprite>().atlas.name == "FirstMeetPasswordDoor")
        {
            UIGlobCtr.Instance.DialogGroupName = "Umor_TK25";
            UIGlobCtr.Instance.ShowDialog();
        }


    }

    /// <summary>
    /// Opens the confirm panel with toggle 1 preselected. In this class toggle 1 leads to a plain
    /// close on Enter.
    /// </summary>
    public void OpenNextTips()
    {
        GameObject confirmPanel = gameObject.transform.parent.parent.GetChild(4).gameObject;
        confirmPanel.SetActive(true);
        confirmPanel.transform.GetChild(1).GetComponent<UIToggle>().value = true;
    }

}
