/*
 * Keeps a mastery point summary label up to date. Start loads, once, the ESkillMastery records
 * whose RoleName is Lachesis and runs UseDNAPoint. Update runs it again every 20th frame.
 * UseDNAPoint reads the role status of the Player-tagged object and adds up the ConsumeValue of
 * every opened mastery. It adds the unspent points and writes the total and the unspent count into
 * the label at child 0 of child 0.
 */
using UnityEngine;
using Assets.Scripts.Model.Logic;
using Assets.Scripts.Model.Entity;
using System.Collections.Generic;
using System.Linq;
public class SkillsGKUICtr :MonoBehaviour  {


    List<int> openlist;
    List<int> PassiveSkillsList;
    List<int> FightAttributeList;
    List<ESkillMastery> skillMasterylist;
    ESkillMastery esMastery;
    private GameObject Player;
    private Assets.Scripts.Model.InstanceModel.IMRole RoleStatus;

    public GameObject UseBDSkill;
    public GameObject fatherui;
	// Use this for initialization
	void Start () {
        skillMasterylist = LBase.ListAllObject<ESkillMastery>().Where(c => c.RoleName == "Lachesis").ToList();
     
        UseDNAPoint();
	}
	
	// Update is called once per frame
	void Update () {
	    
        // Frames 20, 40, 60 and so on refresh the label; the frames in between keep the last text.
        if (Time.frameCount % 20 == 0) {
            UseDNAPoint();

        }
	}
    private void UseDNAPoint() {
        
        Player = GameObject.FindGameObjectWithTag("Player");
        RoleStatus = Player.GetComponent<CharInstanceModel>().RoleStatus;

        openlist = RoleStatus.OpenMasteryList;
        PassiveSkillsList = RoleStatus.PassiveSkillsList;
        FightAttributeList = RoleStatus.FightAttributeList;
        int level2Cost = 0;
        int otherLevelCost = 0;
        int level3Cost = 0;
        int level1Cost = 0;
        int totalPoints = 0;
      // An ID listed twice in openlist has its cost added twice.
      for (int j = 0; j < openlist.Count; j++) {
            int ID = openlist[j];
            esMastery = skillMasterylist.FirstOrDefault(c => c.ID == ID);
            // All four buckets (levels 1, 2, 3 and any other level) are added into the total
            // below, so the split does not change it.
            if (esMastery.MasteryNum == 1)
            {
                level1Cost += esMastery.ConsumeValue;
            }
            else if (esMastery.MasteryNum == 2) {
                level2Cost += esMastery.ConsumeValue;
            }
            else if (esMastery.MasteryNum == 3)
            {
                level3Cost += esMastery.ConsumeValue;
            }
            else{
            
                otherLevelCost += esMastery.ConsumeValue;
            }
        }
      // totalPoints is the points spent plus the points left, for example 3 left and costs of 2 and 4
      // spent gives 9.
      totalPoints = RoleStatus.MasteryNum + level2Cost + otherLevelCost + level3Cost + level1Cost;

      string unusedPointsLabel = string.Empty;
      // fatherui's first child named CH selects the Chinese label; any other name selects the
      // other one.
      if (fatherui.transform.GetChild(0).name == "CH")
      {
          unusedPointsLabel = " 剩余点数: ";
      }
      else {
          unusedPointsLabel = "Pontos Não Usados:";
      }
        // The unspent part turns red through NGUI color markup when NewUICtr.PointSkill is greater
        // than MasteryNum, for example PointSkill 5 against 3 unspent.
        if (fatherui.GetComponent<NewUICtr>().PointSkill > RoleStatus.MasteryNum)
        {
            gameObject.transform.GetChild(0).GetChild(0).GetComponent<UILabel>().text = totalPoints + " ([FF0000FF]" + unusedPointsLabel + RoleStatus.MasteryNum + "[-])";
        }
        else {
            gameObject.transform.GetChild(0).GetChild(0).GetComponent<UILabel>().text = totalPoints + " (" + unusedPointsLabel + RoleStatus.MasteryNum + ")";
        }
    }
}
