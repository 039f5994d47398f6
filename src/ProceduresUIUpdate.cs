/*
 * Fills a nine-row panel with localized text. Start looks up nine row captions and one shared
 * "Check" caption by Name among the EMainInterface records that LBase.ListAllObject returns.
 * Update then copies them into UILabels every frame while the panel is shown. The panel is this
 * object's first child: its children 0 to 8 each carry a caption label, and the first child of
 * each of those gets the "Check" text. Start must run before Update, because Update reads father
 * and the cached strings.
 */
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.InstanceModel;
using Assets.Scripts.Model.Logic;
using UnityEngine;
using System.Linq;
using System.Collections.Generic;


/// <summary>
/// 界面的文字翻译变更
/// </summary>
public class ProceduresUIUpdate : MonoBehaviour {

    /// <summary>
    /// Start replaces this with the full record list, so any value assigned in the Inspector is
    /// discarded.
    /// </summary>
    public List<EMainInterface> EMainInterface;
    /// <summary>
    /// Start also overwrites this with the first child of this object, and Update does nothing
    /// while that child is inactive.
    /// </summary>
    public GameObject father;

    /// <summary>
    /// These captions are cached once in Start. Their declaration order matches the child index
    /// Update writes them to: ProceduresMain goes to child 0 and ProceduresLatelyAchievement to
    /// child 8.
    /// </summary>
    private string ProceduresMain;
    private string Proceduresfeeder;
    private string ProceduresMapFinsh;
    private string ProceduresStoryFinsh;
    private string ProceduresSkillsFinsh;
    private string ProceduresMonsterFinsh;
    private string ProceduresAllFinsh;
    private string ProceduresSuccessTisk;
    private string ProceduresLatelyAchievement;

    private string check;

    void Start () {
        EMainInterface = LBase.ListAllObject<EMainInterface>();
        father = this.gameObject.transform.GetChild(0).gameObject;

        // Each key must exist in the records: FirstOrDefault yields null when no Name matches, and
        // reading Text from that null throws, which ends Start before the remaining captions are
        // read.
        ProceduresMain = EMainInterface.FirstOrDefault(c => c.Name == "ProceduresMain").Text;
        Proceduresfeeder = EMainInterface.FirstOrDefault(c => c.Name == "Proceduresfeeder").Text;
        ProceduresMapFinsh = EMainInterface.FirstOrDefault(c => c.Name == "ProceduresMapFinsh").Text;
        ProceduresStoryFinsh = EMainInterface.FirstOrDefault(c => c.Name == "ProceduresStoryFinsh").Text;
        ProceduresSkillsFinsh = EMainInterface.FirstOrDefault(c => c.Name == "ProceduresSkillsFinsh").Text;
        ProceduresMonsterFinsh = EMainInterface.FirstOrDefault(c => c.Name == "ProceduresMonsterFinsh").Text;
        ProceduresAllFinsh = EMainInterface.FirstOrDefault(c => c.Name == "ProceduresAllFinsh").Text;
        ProceduresSuccessTisk = EMainInterface.FirstOrDefault(c => c.Name == "ProceduresSuccessTisk").Text;
        ProceduresLatelyAchievement= EMainInterface.FirstOrDefault(c => c.Name == "ProceduresLatelyAchievement").Text;

        check = EMainInterface.FirstOrDefault(c => c.Name == "Check").Text;
    }
	void Update () {
        // The labels are rewritten every frame rather than once, so they show these strings again
        // even if something else changes their text while the panel is visible.
        if (father.activeInHierarchy)
        {
            father.transform.GetChild(0).GetComponent<UILabel>().text = ProceduresMain;
            father.transform.GetChild(0).GetChild(0).GetComponent<UILabel>().text = check;
            father.transform.GetChild(1).GetComponent<UILabel>().text = Proceduresfeeder;
            father.transform.GetChild(1).GetChild(0).GetComponent<UILabel>().text = check;
            father.transform.GetChild(2).GetComponent<UILabel>().text = ProceduresMapFinsh;
            father.transform.GetChild(2).GetChild(0).GetComponent<UILabel>().text = check;
            father.transform.GetChild(3).GetComponent<UILabel>().text = ProceduresStoryFinsh;
            father.transform.GetChild(3).GetChild(0).GetComponent<UILabel>().text = check;
            father.transform.GetChild(4).GetComponent<UILabel>().text = ProceduresSkillsFinsh;
            father.transform.GetChild(4).GetChild(0).GetComponent<UILabel>().text = check;
            father.transform.GetChild(5).GetComponent<UILabel>().text = ProceduresMonsterFinsh;
            father.transform.GetChild(5).GetChild(0).GetComponent<UILabel>().text = check;
            father.transform.GetChild(6).GetComponent<UILabel>().text = ProceduresAllFinsh;
            father.transform.GetChild(6).GetChild(0).GetComponent<UILabel>().text = check;
            father.transform.GetChild(7).GetComponent<UILabel>().text = ProceduresSuccessTisk;
            father.transform.GetChild(7).GetChild(0).GetComponent<UILabel>().text = check;
            father.transform.GetChild(8).GetComponent<UILabel>().text = ProceduresLatelyAchievement;
            father.transform.GetChild(8).GetChild(0).GetComponent<UILabel>().text = check;
        }
	}
}
