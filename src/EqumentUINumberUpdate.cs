/*
 * Fills equipment-panel labels with text entries loaded from a data table, and picks the use-key
 * tip sprite from the control plan. Start caches seven texts by fixed ID. Each frame, while the
 * first child is active, its first nine children get those texts. The tip sprite is reassigned
 * every frame whatever the panel's state.
 */
using Assets.Scripts.Model.DAL;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.Logic;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class EqumentUINumberUpdate : MonoBehaviour {

    public List<EMainInterface> EMainInterface;
    public GameObject father;
    string weapon, body, boots, Component01, Hotbar01, Hotbar02, Hotbar03;
    

    public GameObject UseKeyTip;
	// Use this for initialization
	void Start () {
        // Labels are found by child index under this child, so their order in the hierarchy
        // decides which text each one gets.
        father = this.gameObject.transform.GetChild(0).gameObject;
        EMainInterface = LBase.ListAllObject<EMainInterface>();

        // If any of these IDs is missing, FirstOrDefault yields null and reading Text throws,
        // which stops Start.
        weapon = EMainInterface.FirstOrDefault(c => c.ID == 53).Text;
        body = EMainInterface.FirstOrDefault(c => c.ID == 56).Text;
        boots = EMainInterface.FirstOrDefault(c => c.ID == 57).Text;
        Component01 = EMainInterface.FirstOrDefault(c => c.ID == 58).Text;
        Hotbar01 = EMainInterface.FirstOrDefault(c => c.ID == 59).Text;
        Hotbar02 = EMainInterface.FirstOrDefault(c => c.ID == 60).Text;
        Hotbar03 = EMainInterface.FirstOrDefault(c => c.ID == 89).Text;
    }
	
	// Update is called once per frame
	void Update () {
		if(father.activeInHierarchy)
        {
            father.transform.GetChild(0).gameObject.GetComponent<UILabel>().text = weapon;
            father.transform.GetChild(1).gameObject.GetComponent<UILabel>().text = body;
            father.transform.GetChild(2).gameObject.GetComponent<UILabel>().text = boots;
            // Children 3, 4 and 5 all receive the same text.
            father.transform.GetChild(3).gameObject.GetComponent<UILabel>().text = Component01;
            father.transform.GetChild(4).gameObject.GetComponent<UILabel>().text = Component01;
            father.transform.GetChild(5).gameObject.GetComponent<UILabel>().text = Component01;
            father.transform.GetChild(6).gameObject.GetComponent<UILabel>().text = Hotbar01;
            father.transform.GetChild(7).gameObject.GetComponent<UILabel>().text = Hotbar02;
            father.transform.GetChild(8).gameObject.GetComponent<UILabel>().text = Hotbar03;
        }

        // Plan 0 shows the sprite for the bound shortcut key; any other plan uses a fixed sprite
        // name.
        if (OtherStatusManager.Instance.OtherStatus.HandlePlan == 0)
            UseKeyTip.GetComponent<UISprite>().spriteName = LGameSetting.GetInputKey(InputCode.ShortcutUsed);
        else
            UseKeyTip.GetComponent<UISprite>().spriteName = "YG_Down";
    }
}
