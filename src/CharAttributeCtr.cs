/*
 * Shows a text label with one character's stats from its CharInstanceModel. Update refreshes the
 * label while the target is shown, or hides it; ShowStatusInfo creates the label once under "UI
 * Root" and rewrites its text on each call; OnDestroy removes it. ShowType 1 gives an attack
 * breakdown, which also needs AttackCharObj and the attackScale, attackValue and attackType fields
 * set by the caller. Any other ShowType lists the character's drops, and 2 also moves the label
 * right when it is created.
 */
using UnityEngine;
using Assets.Scripts.Model.Logic;
using System.Linq;
public class CharAttributeCtr : MonoBehaviour
{

    #region PUBLIC
    /// <summary>
    /// Attacker whose CharInstanceModel is read only when ShowType is 1; it must carry that
    /// component then.
    /// </summary>
    public GameObject AttackCharObj;
    public GameObject charObj;
    /// <summary>
    /// Created on the first ShowStatusInfo call and reused after that; Update only hides it, and
    /// OnDestroy destroys it.
    /// </summary>
    GameObject lab;

    public float attackScale;
    public int attackValue;
    public string attackType;
    public int ShowType;
	#endregion

	#region tail
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        //显示到UI上  startHp/maxHp
        if (charObj != null)
        {
            // The label is refreshed only while the target is active in the hierarchy and has a
            // CharInstanceModel; otherwise it is hidden but kept for reuse.
            if (charObj != null && charObj.activeInHierarchy && charObj.GetComponent<CharInstanceModel>() != null)
            {
                ShowStatusInfo(charObj);
            }
            else
            {
                if (lab != null)
                {
                    lab.SetActive(false);
                }
            }
        }
        else
        {
            if (lab != null)
            {
                lab.SetActive(false);
            }
        }
    }

    public void ShowStatusInfo(GameObject charObj)
    {
        if (lab == null)
        {
            var labPrefab = RENNETIXResource.Load("Prefabs/UI/UIStatusLable") as GameObject;
            lab = GameObject.Instantiate(labPrefab);
            var uiroot = GameObject.Find("UI Root");
            lab.transform.parent = uiroot.transform;
            // After the move under UI Root, the copy takes the prefab's local position and a unit
            // scale, so its placement depends only on the prefab.
            lab.transform.localPosition = labPrefab.transform.localPosition;
            lab.transform.localScale = Vector3.one;
            //发生战斗的状态
            if (ShowType == 2)
            {
                // Applied only at creation, so changing ShowType later does not move a label that
                // already exists.
                lab.transform.localPosition += new Vector3(500f, 0, 0);
            }
        }
        var model = charObj.GetComponent<CharInstanceModel>();
        string labDesc = string.Empty;
        //战斗属性
        if (ShowType == 1)
        {
            var AttackModel = AttackCharObj .GetComponent<CharInstanceModel>();
            labDesc = "攻击方技能信息:  攻击比例:" + attackScale + "攻击力:" + attackValue+ "攻击类型:" + attackType +
                                                    "\n攻击方基础信息:  攻击力:" + AttackModel.RoleStatus.FightAttribute.Attack
                                                    + "穿透:" + AttackModel.RoleStatus.FightAttribute.Penetrate
                                                    + "暴击率:" + AttackModel.RoleStatus.FightAttribute.CriticalStrikeOdds.ToString("F2")
                                                    + "暴击:" + AttackModel.RoleStatus.FightAttribute.Critical
                                                    + "\n利加:" + AttackModel.RoleStatus.FightAttribute.SwordDamageAdd.ToString("F2")
                                                    + "混加:" + AttackModel.RoleStatus.FightAttribute.ChaosDamageAdd.ToString("F2")
                                                    + "能加:" + AttackModel.RoleStatus.FightAttribute.EnergyDamageAdd.ToString("F2")
                                                    + "技加"+ AttackModel.RoleStatus.FightAttribute.BlowDamageAdd.ToString("F2")
                                                    + "\n\n防御方:" + charObj.name+"(HPlimit:"+model.RoleStatus.FightAttribute.LifeLimit + " -"+ model.RoleStatus.CurHP + ")" +model.RoleStatus.Level;//防御方基础属性
            // The current gate's attack, defend and life coefficients follow the defender's HP
            // limit, current HP and level.
            labDesc = labDesc + "    攻击系数：" + LMapStatus.GetCurrentGateController().MyGate.AttackDifficulty;
            labDesc = labDesc + "    防御系数：" + LMapStatus.GetCurrentGateController().MyGate.DefendDifficulty;
            labDesc = labDesc + "    生命系数：" + LMapStatus.GetCurrentGateController().MyGate.LifeDifficulty;
            // Defender stats go one per line, and the four damage reductions share a line at two
            // decimals. The defender also needs a CharCtr for its death experience.
            labDesc = labDesc + "\n" + "攻击力:" + model.RoleStatus.FightAttribute.Attack
                                            + "\n防御:" + model.RoleStatus.FightAttribute.Defend
                                            + "\n耐性:" + model.RoleStatus.FightAttribute.Tolerance
                                            + "\n破环:" + model.RoleStatus.FightAttribute.Sunder
                                            + "\n护甲:" + model.RoleStatus.FightAttribute.ArmorType
                                            + "\n利抗:" + model.RoleStatus.FightAttribute.SwordDamageDerate.ToString("F2")
                                            + "混抗:" + model.RoleStatus.FightAttribute.ChaosDamageDerate.ToString("F2")
                                            + "能抗:" + model.RoleStatus.FightAttribute.EnergyDamageDerate.ToString("F2")
                                            + "技抗"+ model.RoleStatus.FightAttribute.BlowDamageDerate.ToString("F2")
                                        + "\n死亡经验:" + charObj.GetComponent<CharCtr>().roleEntity.DeadExperience;
        }
        //纯属性
        else
        {
            labDesc = charObj.name + "\n掉落信息:";
            var roleEntity = LPlayerStatus.GetBaseInfo(model.RoleStatus.RoleID);
            var aiContorller = model.gameObject.GetComponent<AIContorller>();
            // A non-empty GrowthModel on the character's AIContorller takes the place of the base
            // role's level list, so the same role can drop different items under different growth
            // models.
            var levelList = (aiContorller != null && !string.IsNullOrEmpty(aiContorller.GrowthModel))
                ? LObjectIndex.ListRoleLevelByModelName(aiContorller.GrowthModel)
                : roleEntity.LevelModelList;
            // The level entry is matched on the character's current level.
            var levelEntity = levelList.FirstOrDefault(c => c.Level == model.RoleStatus.Level);
            if (!string.IsNullOrEmpty(levelEntity.DropModel))
            {
                var drops = LObjectIndex.ListDropModelByModelName(levelEntity.DropModel);
                string dropIDs = string.Empty;

                // IDs are joined by commas with no trailing comma: drops with PropsID 101, 102 and
                // 103 add "101,102,103" after the "掉落信息:" heading.
                dropIDs = dropIDs + (drops[0].PropsID);
                for (int i = 1; i < drops.Count; i++)
                {
                    dropIDs = dropIDs + "," + drops[i].PropsID;
                }
                labDesc += dropIDs;
            }
        }
        lab.GetComponent<UILabel>().text = labDesc;
        lab.SetActive(true);
    }
    /// <summary>
    /// The label lives under UI Root and not under this object, so it has to be destroyed here
    /// along with the component.
    /// </summary>
    void OnDestroy()
    {
        if (lab != null)
        {
            Destroy(lab);
        }
        lab = null;
    }
	#endregion
}
