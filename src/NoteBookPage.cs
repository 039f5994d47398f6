/*
 * Shows "page/total" for this object's UISprite and plays a page-turn sound on a Left press. The
 * current page is read from the sprite name, which must be integer text. The total is the number
 * of sprites in the atlas.
 */
using UnityEngine;
using Assets.Scripts.Model.Logic;
public class NoteBookPage : MonoBehaviour
{
    public GameObject NoteBookPageObj;
    public GameObject PageTip;
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // With no atlas, both the page label and the page tip are hidden and nothing else runs
        // this frame.
        if (this.gameObject.GetComponent<UISprite>().atlas == null)
        {
            NoteBookPageObj.GetComponent<UILabel>().enabled = false;
            PageTip.GetComponent<UISprite>().enabled = false;
            return;
        }
        else
        {
            NoteBookPageObj.GetComponent<UILabel>().enabled = true;
        }
        // A one-page atlas shows "1" with the page tip hidden.
        if (this.gameObject.GetComponent<UISprite>().atlas.spriteList.Count == 1)
        {
            NoteBookPageObj.GetComponent<UILabel>().text = string.Empty + 1;
            PageTip.GetComponent<UISprite>().enabled = false;
        }
        else
        {
            PageTip.GetComponent<UISprite>().enabled = true;
            // For example, sprite "3" in an atlas of five sprites shows "3/5".
            int page = int.Parse(this.gameObject.GetComponent<UISprite>().spriteName);
            int pageCount = this.gameObject.GetComponent<UISprite>().atlas.spriteList.Count;
            if (this.gameObject.GetComponent<UISprite>().atlas != null)
            {
                NoteBookPageObj.GetComponent<UILabel>().text = page + "/" + pageCount;
            }
            else
            {
                NoteBookPageObj.GetComponent<UILabel>().text = string.Empty;
            }
        }
        if(InputManager.HaveInput(InputCode.Left,KeyPressType.Down)|| InputManager.HaveInput(InputCode.Left, KeyPressType.Down))
        {
            Sound.PlayUISoundClip("ChangePage", 0, "SoundClips/UISoundClips/", false);
        }
    }
}
