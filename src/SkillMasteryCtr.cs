/*
 * Each frame, looks up the current player through LPlayerStatus, reads its role status and writes
 * the remaining mastery points into DNANumber's label.
 */
using UnityEngine;
using Assets.Scripts.Model.InstanceModel;
public class SkillMasteryCtr : MonoBehaviour {


    public GameObject DNANumber;
    public GameObject Player;
    private IMRole RoleStatus;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	    
        Player = Assets.Scripts.Model.Logic.LPlayerStatus.GetCurrentPlayer();
        RoleStatus = Player.GetComponent<CharInstanceModel>().RoleStatus;

        // The language comes from the first child's name: CH gives Chinese text, EN gives English,
        // and any other name leaves the label unchanged.
        if (gameObject.transform.GetChild(0).name == "CH")
        {
            DNANumber.GetComponent<UILabel>().text = "剩余专精点 : "+ RoleStatus.MasteryNum;
        }
        else if (gameObject.transform.GetChild(0).name == "EN")
        {
            DNANumber.GetComponent<UILabel>().text = "Skill point Unassigned : "+ RoleStatus.MasteryNum;
        }
    }
}
