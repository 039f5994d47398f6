/*
 * Shows the current player's current HP as label text each frame, or 0 when there is no player or
 * the player lacks the character model. It also refreshes the maximum HP and derives a value from
 * the HP bar panel.
 */
using Assets.Scripts.Model.Logic;
using UnityEngine;

public class HpLableChange : MonoBehaviour {
    private GameObject HpBarPanel;

    private GameObject player;
    private float MaxHp;
    private float barHP;
    public  float t;
    // Use this for initialization
    void Start()
    {
        player = LPlayerStatus.GetCurrentPlayer();
        if (player == null)
            Debug.Log("Must be have a player change hp");
        else if (player.GetComponent<CharInstanceModel>() != null)
            MaxHp = player.GetComponent<CharInstanceModel>().RoleStatus.FightAttribute.LifeLimit;
        HpBarPanel = GameObject.Find("HPBarPanel");
    }

    void Update()
    {
        player = LPlayerStatus.GetCurrentPlayer();
        if (player == null)
        {
            this.gameObject.GetComponent<UILabel>().text = "0";
            return;
        }

        if (player.GetComponent<CharInstanceModel>() == null)
        {
            this.gameObject.GetComponent<UILabel>().text = "0";
            return;
        }

        MaxHp = player.GetComponent<CharInstanceModel>().RoleStatus.FightAttribute.LifeLimit;
        HpLableChangeFunction();
    }

    public void HpLableChangeFunction()
    {
        barHP = HpBarPanel.GetComponent<HpUIChange>().CurrentHP;
        // Treats the bar value as a fraction of -276: a value of -138 gives t = MaxHp - MaxHp *
        // 0.5, half of MaxHp, rounded.
        t = Mathf.Round(MaxHp - MaxHp * (barHP / -276));
        this.gameObject.GetComponent<UILabel>().text =player.GetComponent<CharInstanceModel>().RoleStatus.CurHP.ToString() ;
    }
}
