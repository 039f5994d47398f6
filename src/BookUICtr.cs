/*
 * Drives an opened book panel: on start it picks the return-button sprite from the current control
 * scheme, and each frame it listens for cancel and confirm input. Cancel with bookID 0 fades and
 * scales the panel away and resumes the game. Any other bookID freezes the player, reopens the
 * prop menu on the book tab and destroys the panel at once. Confirm finishes the typewriter text
 * immediately. Widgets are reached by fixed child indices, so the prefab hierarchy must keep that
 * order.
 */
using UnityEngine;
using Assets.Scripts.Model.Logic;
using Assets.Scripts.Model.DAL;

public class BookUICtr : MonoBehaviour
{
    public int bookID;

    void Start()
    {
        // The return icon sits at child path 1/0/2; HandlePlan 0 selects "Return_0" and any other
        // value selects "Return_1".
        GameObject Return = gameObject.transform.GetChild(1).GetChild(0).GetChild(2).gameObject;
        if(OtherStatusManager.Instance.OtherStatus.HandlePlan == 0)
        {
            Return.GetComponent<UISprite>().spriteName = "Return_0";
        }
        else
        {
            Return.GetComponent<UISprite>().spriteName = "Return_1";
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(InputManager.HaveInput(InputCode.UICancel,KeyPressType.Down) )
        {
            NewUICtr PropUIctr = UIGlobCtr.Instance.ui.GetComponent<NewUICtr>();
            // bookID 0 closes straight back to gameplay; any nonzero bookID returns to the prop
            // menu instead.
            if(bookID == 0)
            {
                // Closes the minimap and clears its flag first if the flag shows it open, before
                // the object at child 0 of UI Root is reactivated.
                if (GameObject.Find("UI Root").gameObject.GetComponent<UIGlobCtr>().manimapbool)
                {
                    MiniMapCtr.Open(false);
                    GameObject.Find("UI Root").gameObject.GetComponent<UIGlobCtr>().manimapbool = false;
                }
                GameObject.Find("UI Root").transform.GetChild(0).gameObject.SetActive(true);

                // Fades the whole panel from 1 to 0 over 0.3 s after a 0.2 s delay, so the fade
                // ends at 0.5 s, the same delay the Destroy call below uses.
                gameObject.AddComponent<TweenAlpha>();
                gameObject.GetComponent<TweenAlpha>().delay = 0.2f;
                gameObject.GetComponent<TweenAlpha>().from = 1;
                gameObject.GetComponent<TweenAlpha>().to = 0;
                gameObject.GetComponent<TweenAlpha>().duration = 0.3f;

                GameObject book = gameObject.transform.GetChild(1).GetChild(0).GetChild(3).gameObject;
                // The old TweenScale is removed at once so that a fresh one starts from full size
                // and collapses the book vertically, with y going from 1 to 0 in 0.3 s.
                DestroyImmediate(book.GetComponent<TweenScale>());
                book.AddComponent<TweenScale>();
                book.GetComponent<TweenScale>().from = new Vector3(1,1,1);
                book.GetComponent<TweenScale>().to = new Vector3(1,0,1);
                book.GetComponent<TweenScale>().duration = 0.3f;
                book.GetComponent<TweenScale>().enabled = true;

                Destroy(gameObject,0.5f);
                // Play resumes right away, while the panel is still fading out.
                LGame.Run();
            }
            else
            {
                GameObject player = LPlayerStatus.GetCurrentPlayer();
                // Zeroing velocity and disabling PlayerController stops the player and keeps
                // movement input from acting while the prop menu is open.
                player.GetComponent<Rigidbody>().velocity = Vector3.zero;
                player.GetComponent<PlayerController>().enabled = false;

                PropUIctr.Operation = NewUICtr.EnumOperation.PropGrid;

                PropUIctr.Select = "UIProp";
                PropUIctr.SelectID = 3;
                PropUIctr.FatherID = "3";
                PropUIctr.PropAttributeNumberUI.SetActive(true);
                PropUIctr.PropEqumentUI.SetActive(true);
                PropUIctr.PropUI.SetActive(true);
                PropUIctr.ChoiseOneGrid.transform.GetChild(1).GetComponent<UIToggle>().value = false;
                PropUIctr.ChoiseOneGrid.transform.GetChild(4).GetComponent<UIToggle>().value = true;
                PropUIctr.PropUI.transform.GetChild(7).GetChild(4).GetComponent<UIToggle>().value = true;
                PropUIctr.PropUI.transform.GetChild(3).GetChild(0).GetChild(4).gameObject.SetActive(true);
                PropUIctr.PropUI.transform.GetChild(3).GetChild(0).GetChild(0).gameObject.SetActive(false);
                // BookIndex picks which entry in the book list gets selected; it is then reset to
                // 0, so the next return to this menu selects the first book unless it is set
                // again.
                Transform booktran = PropUIctr.PropUI.transform.GetChild(3).GetChild(0).GetChild(4).GetChild(PropUIctr.BookIndex);
                if(booktran != null)
                {
                    booktran.GetComponent<UIToggle>().value = true;
                    PropUIctr.EnumOperationSelect = booktran.name;
                    PropUIctr.BookIndex = 0;
                }
                PropUIctr.PropIntroduces.SetActive(true);
                PropUIctr.ItemShowUI.SetActive(true);
                PropUIctr.PlayUISoundClip("open-ui");

                UIGlobCtr.Instance.ui.SetActive(true);

                UIGlobCtr.Instance.ui.transform.GetChild(1).gameObject.SetActive(false);
                UIGlobCtr.Instance.BalckPic.GetComponent<TweenAlpha>().enabled = true;
                UIGlobCtr.Instance.TimeDelayBool = true;
                UIGlobCtr.Instance.TimeDelay = 0.49f;
                if(NewUICtr.UIPlaye() != null)
                {
                    LPlayerStatus.RefreshPlayerFigure(NewUICtr.UIPlaye());
                }
                GameObject.Find("UI Root").transform.GetChild(0).gameObject.SetActive(false);

                UIGlobCtr.Instance.ui.GetComponent<UIParticleUnsacleTime>().RefshList();
                UIGlobCtr.Instance.ui.GetComponent<NewUICtr>().SkillGriddingCtrBool = true;

                // The panel is removed this frame, unlike the delayed destroy in the bookID 0
                // path.
                DestroyImmediate(gameObject);
            }
            // The book sound plays on both cancel paths.
            Sound.PlayUISoundClip("OpenCloseBook");
        }

        if (InputManager.HaveInput(InputCode.UIEnter, KeyPressType.Down))
        {
            // The text object is at child path 1/0/1/0; Finish makes the typewriter show its full
            // text at once.
            GameObject word = gameObject.transform.GetChild(1).GetChild(0).GetChild(1).GetChild(0).gameObject;
            word.GetComponent<TypewriterEffect>().Finish();
        }
    }
}
