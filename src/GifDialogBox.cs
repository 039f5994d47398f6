/*
 * Shows a modal animated tip and handles its keys while it is open. Show turns on the UI camera's
 * Blur if it has one, activates the great-grandparent panel, loads an atlas and starts a sprite
 * animation. Hide pauses the animation and reverses both steps. Update drives a confirm panel, the
 * fifth child of the grandparent. Cancel closes that panel or the tip, Left and Right swap its two
 * toggles, and Enter closes both, optionally marking the guide as not needed.
 */
using UnityEngine;
using Assets.Scripts.Model.Logic;

using Lemon;
using Assets.Scripts.Model.DAL;
/// <summary>
/// gif对话框
/// </summary>
public class GifDialogBox : MonoBehaviour
{
    /// <summary>
    /// Receives the loaded atlas in Show, and its sprite name is set to the atlas name.
    /// </summary>
    public UISprite Image;
    public UISpriteAnimation SpriteAnimation;
    /// <summary>
    /// Its Blur component is optional: Show enables it and Hide disables it only when present, and
    /// this class never adds one.
    /// </summary>
    public GameObject UICamera;
    void Start()
    {
        

    }

    void Update()
    {
        // Cancel first dismisses an open confirm panel and returns at once, so one press never
        // closes both the panel and the tip in the same frame.
        if (InputManager.HaveInput(InputCode.UICancel, KeyPressType.Down))
        {
            // The confirm panel is child 4 of the grandparent, and its children 1 and 2 are the
            // two toggles that Left, Right and Enter act on.
            GameObject confirmPanel = gameObject.transform.parent.parent.GetChild(4).gameObject;

            if (confirmPanel.activeInHierarchy)
            {
                confirmPanel.transform.GetChild(2).GetComponent<UIToggle>().value = false;
                confirmPanel.SetActive(false);
                return;
            }
            else
            {
                // Exactly one entry in GuideAlreadyList makes Cancel open the confirm panel
                // instead of closing the tip. A count of 1 shows the panel, while 0 or 2 hides the
                // tip directly.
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

        // Left and Right behave the same way. With the panel open they swap which of the two
        // toggles is on; with it closed they do nothing.
        if (InputManager.HaveInput(InputCode.Left, KeyPressType.Down))
        {
            GameObject confirmPanel = gameObject.transform.parent.parent.GetChild(4).gameObject;

            if (confirmPanel.activeInHierarchy == true)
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

            if (confirmPanel.activeInHierarchy == true)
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

                // Toggle 1 being on sets NotNeedGuide before hiding. On either path the selected
                // toggle is reset and the panel closed, so it opens clean next time.
                if (confirmPanel.transform.GetChild(1).GetComponent<UIToggle>().value)
                {
                    SingletonBase<StatusManager>.Instance.GStatus.NotNeedGuide = true;
                    confirmPanel.transform.GetChild(1).GetComponent<UIToggle>().value = false;
                    confirmPanel.SetActive(false);
                    Hide();
                }
                else
                {
                    confirmPanel.transform.GetChild(2).GetComponent<UIToggle>().value = false;
                    confirmPanel.SetActive(false);
                    Hide();
                }
            }
        }
    }


    /// <summary>
    /// frameCount becomes the animation rate in frames per second, so 12 plays twelve frames a
    /// second rather than limiting the animation to twelve frames.
    /// </summary>
    public void Show(string TipName, string atlasName, int frameCount)
    {




        if (UICamera.GetComponent<UnityStandardAssets.ImageEffects.Blur>() != null)
        {
            UICamera.GetComponent<UnityStandardAssets.ImageEffects.Blur>().enabled = true;
        }
        // Activating the great-grandparent shows the whole tip tree. Hide deactivating it also
        // stops this component's Update, since the object sits beneath it.
        gameObject.transform.parent.parent.parent.gameObject.SetActive(true);
        // The atlas path is Prefabs/Atlas/ plus atlasName, and the same name serves as sprite name
        // and animation prefix. The atlas's frame sprites therefore need names beginning with
        // atlasName.
        Image.atlas = RENNETIXResource.Load<UIAtlas>("Prefabs/Atlas/" + atlasName);

        
        Image.spriteName = atlasName;

        // The title label is child 0 of the parent's child 1.
        gameObject.transform.parent.GetChild(1).GetChild(0).GetComponent<UILabel>().text = TipName;

        SpriteAnimation.framesPerSecond = frameCount;
        SpriteAnimation.namePrefix = atlasName;

        SpriteAnimation.Play();
    }

    public void Hide()
    {
        SpriteAnimation.Pause();

        gameObject.transform.parent.parent.parent.gameObject.SetActive(false);
        if (UICamera.GetComponent<UnityStandardAssets.ImageEffects.Blur>() != null)
        {
            UICamera.GetComponent<UnityStandardAssets.ImageEffects.Blur>().enabled = false;
        }

    }


    /// <summary>
    /// Opens the confirm panel with toggle 1 preselected, so an immediate Enter takes the
    /// NotNeedGuide path.
    /// </summary>
    public void OpenNextTips()
    {
        GameObject confirmPanel = gameObject.transform.parent.parent.GetChild(4).gameObject;
        confirmPanel.SetActive(true);
        confirmPanel.transform.GetChild(1).GetComponent<UIToggle>().value = true;
    }
}
