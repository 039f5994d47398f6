/*
 * Writes the current player's MP as an integer into this object's UILabel each frame. The player
 * is looked up again every frame, and frames without a player or CharInstanceModel are skipped.
 */
using UnityEngine;
using Assets.Scripts.Model.Logic;

public class MpLableChange : MonoBehaviour
{
    GameObject MpBarPanel;
    GameObject player;
    float MaxMp;
    float barOffset;
    public float t;
    // Use this for initialization
    void Start()
    {
        player = LPlayerStatus.GetCurrentPlayer();
        MpBarPanel = GameObject.Find("MpBarPanel");
        if (player == null)
        {
            Debug.Log("Must be have a player change hp");
            return;
        }
        // Reached only when a player exists; Update reads the limit once one appears.
        MaxMp = player.GetComponent<CharInstanceModel>().RoleStatus.FightAttribute.EnergyLimit;
    }

    // Update is called once per frame
    void Update()
    {
        player = LPlayerStatus.GetCurrentPlayer();
        if (player == null)
        {
            return;
        }
        if (player.GetComponent<CharInstanceModel>() == null)
        {
            return;
        }
        // The limit is re-read each frame, so changes to EnergyLimit show up at once.
        MaxMp = player.GetComponent<CharInstanceModel>().RoleStatus.FightAttribute.EnergyLimit;
        MpLableChangeFunction();
    }

    public void MpLableChangeFunction()
    {
        barOffset = MpBarPanel.GetComponent<MpUIChange>().h;
        // For example, MaxMp 100 and bar offset h of -138 give 100 - 100 * 0.5 = 50.
        t = Mathf.Round(MaxMp - MaxMp * (barOffset / -276));
        // The cast truncates toward zero, so 45.8 MP shows as "45".
        this.gameObject.GetComponent<UILabel>().text = string.Empty + (int)player.GetComponent<CharInstanceModel>().RoleStatus.CurMP;
    }
}
