/*
 * Removes this tip object when the player presses the UI confirm key while no other UI panel is
 * open, re-enabling a nested child of UIGlobCtr's pl object first.
 */
using UnityEngine;
using Assets.Scripts.Model.Entity;
using UnityEngine.UI;
using DG.Tweening;
using Assets.Scripts.Model.DAL;
using Assets.Scripts.Model.InstanceModel;
using Assets.Scripts.Model.Logic;
using Newtonsoft.Json.Linq;

public class TipsCtr : MonoBehaviour
{


    UIGlobCtr ctr;

    // Use this for initialization
    void Start()
    {
        ctr = FindObjectOfType<UIGlobCtr>();
    }

    // Update is called once per frame
    void Update()
    {
        if (LGame.IsStop)
        {
            return;
        }
        // Acts only when ctr.ui is absent or inactive and UIList is empty, so the keypress is not
        // taken from another open panel.
        if (ctr.ui == null || (ctr.ui != null && !ctr.ui.activeInHierarchy))
        {
            if (ctr.UIList.Count == 0 && InputManager.HaveInput(InputCode.UIEnter, KeyPressType.Down))
            {
                //防止提示框被点击
                if(ctr.pl !=null) ctr.pl.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);

                Destroy(gameObject);
            }
        }
    }

}
