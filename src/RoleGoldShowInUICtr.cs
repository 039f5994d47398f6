/*
 * Each frame shows the current player's Gold in this object's UILabel, formatted with "f0" so no
 * decimal places appear. While there is no player, the label keeps its last text.
 */
using Assets.Scripts.Model.Logic;
using Assets.Scripts.Model.InstanceModel;
using UnityEngine;

public class RoleGoldShowInUICtr : MonoBehaviour {

    private GameObject player;
    public IMRole RoleStatus;

	void Start () {
	}


	void Update () {
        player = LPlayerStatus.GetCurrentPlayer();
        if (player == null)
        {
            return;
        }
            
        RoleStatus = player.GetComponent<CharInstanceModel>().RoleStatus;
        this.gameObject.GetComponent<UILabel>().text = (RoleStatus.Gold).ToString("f0");
	}
}
