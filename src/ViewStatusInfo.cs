/*
 * Debug display of a character's HP and statuses in a UI label. Each Update passes the whole
 * CharName string to GameObject.Find. The label is shown while that object is active and has a
 * CharInstanceModel, and hidden otherwise.
 */
using Assets.Scripts.Model.Logic;
using UnityEngine;
/// <summary>
/// 策划调试用脚本
/// 
/// 在场景里面控制显示与否
/// 控制其显示的角色名，这个角色上可以显示出一些角色状态信息
/// 
/// 该脚本附着于场景中的一个空物体即可，上面编辑当前显示谁的状态信息
/// 备注：在编辑器中添加的时是英文逗号分隔，不能使用中文状态下的符号分隔
/// </summary>
public class ViewStatusInfo : MonoBehaviour {
    /// <summary>
    /// 如果使用的多个角色，使用英文逗号(,)分隔
    /// </summary>
    public string CharName;

    private GameObject lab;
    void Start() {
    }
    void Update() {
        //当现实某角色状态情况，
        if (!string.IsNullOrEmpty(CharName)) {
            GameObject charObj = GameObject.Find(CharName);
            if (charObj != null && charObj.activeInHierarchy && charObj.GetComponent<CharInstanceModel>() != null) {
                ShowStatusInfo(charObj);
            } else {
                if (lab != null) {
                    lab.SetActive(false);
                }
            }
        } else {
            if (lab != null) {
                lab.SetActive(false);
            }
        }
    }
    /// <summary>
    /// 显示 角色身上的状态信息
    /// </summary>
    public void ShowStatusInfo(GameObject charObj) {
        // The label is instantiated once under "UI Root" and reused by every later call, keeping
        // the prefab's local position.
        if (lab == null) {//产生一个固定在角色身上的状态信息显示框
            GameObject res = RENNETIXResource.Load("Prefabs/UI/UIStatusLable") as GameObject;
            lab = GameObject.Instantiate(res) as GameObject;
            GameObject uiRoot = GameObject.Find("UI Root");
            lab.transform.parent = uiRoot.transform;
            lab.transform.localPosition = res.transform.localPosition;
            lab.transform.localScale = Vector3.one;
        }
        //在角色身上显示角色状态信息
        CharInstanceModel charmodel = charObj.GetComponent<CharInstanceModel>();
        // The first line is the object name with its current HP, followed by a header row.
        string info = charObj.name + "(HP:" + charmodel.RoleStatus.CurHP + ")";
        info += "\n状态ID" + "___" + "时间" + "___" + "状态层数";
        // Only statuses with PassiveSkillID 0 are listed, one line each with model ID, remaining
        // time to two decimals and stack count, such as "1001___3.50___2".
        for (int j = 0; j < charmodel.m_CharStatusResList.Count; j++) {
            if (charmodel.m_CharStatusResList[j].PassiveSkillID == 0) {
                info += "\n" + charmodel.m_CharStatusResList[j].MoldeID + "___" + charmodel.m_CharStatusResList[j].m_CurLastTime.ToString("F2") + "___" + charmodel.m_CharStatusResList[j].m_AddBufferCount;
            }
        }
        lab.GetComponent<UILabel>().text = info;
        lab.SetActive(true);
    }
}
