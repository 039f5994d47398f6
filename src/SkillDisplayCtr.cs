/*
 * Drives a skill detail panel from the selection state of the NewUICtr on the same GameObject,
 * polling it each frame in Update. Depending on NewUICtr.Operation, it takes a skill ID from a
 * toggled grid child's name, from a toggled configuration slot's name, or from
 * NewUICtr.SkillSelect. It then looks the record up through LBase.Get as ESkills or EPassiveSkills
 * and copies its fields into the panel labels, or hides the panel and blanks the labels.
 * Separately, while the configuration slots are visible, it rebuilds four slots from the role's
 * SkillCastList. The UseOne and Refsh flags stop the grid display and the slot rebuild from
 * repeating until a navigation, enter or cancel key press sets them again.
 */
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.InstanceModel;
using Assets.Scripts.Model.Logic;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The blocks in Update run in a fixed order: grid display, configuration display, the NoBodySkills
/// and BodySkills displays, slot rebuild, then the input check. Several branches return early,
/// which also skips every later block for that frame, including the input check that re-arms the
/// flags.
/// </summary>
public class SkillDisplayCtr : MonoBehaviour
{

    /// <summary>
    /// The SkillgriddingIntroduce* objects are the detail panel's fields, and each one needs a
    /// UILabel. Every display branch writes all seven labels together and every clearing branch
    /// blanks all seven, so a new field has to be added to each of those places.
    /// </summary>
    public GameObject SkillgriddingIntroduceName;
    /// <summary>
    /// Whenever the panel is shown, its child at index 1 is hidden again.
    /// </summary>
    public GameObject SkillgriddingIntroducePanel;
    public GameObject SkillgriddingIntroduceExplain;
    public GameObject SkillgriddingIntroduceSkillKinds;
    public GameObject SkillgriddingIntroduceSkillInstruct;
    public GameObject SkillgriddingIntroduceSkillEnergyNum;
    public GameObject SkillgriddingIntroduceSkillCoolTime;
    public GameObject SkillgriddingIntroduceSkillDestoryNum;
    /// <summary>
    /// Each child needs a UIToggle and a name made only of a numeric skill ID, because the name of
    /// the toggled child goes to int.Parse.
    /// </summary>
    public GameObject SkillsOptionGrid;
    /// <summary>
    /// The Update code reads at least four children, each with a UIToggle, a UILabel at child 0 and
    /// child 1, and a UISprite at child 2. A slot's name is either a skill ID string or its
    /// placeholder "Skill_Configuration_N", where N is the slot index plus one. The configuration
    /// branch relies on that naming to tell filled slots from empty ones.
    /// </summary>
    public GameObject SkillsConfiguration;
    /// <summary>
    /// Set once a toggled grid child is found. Nothing in this class sets it back to false.
    /// </summary>
    private bool hasSelected ;
    /// <summary>
    /// Shared by the grid and configuration branches, and kept between frames. -1 marks a toggled
    /// placeholder slot in the configuration branch.
    /// </summary>
    private int id;
    private NewUICtr newUICtr;
    /// <summary>
    /// Starts true, so the slots are rebuilt the first time the configuration object is active.
    /// Because it is public, other code can set it to force a rebuild.
    /// </summary>
    public bool Refsh = true;
    /// <summary>
    /// Lets the grid branch run once, then holds it off until the input check sets it again.
    /// </summary>
    private bool UseOne = true;
    void Start()
    {
        // Expects NewUICtr on the same GameObject. Update dereferences newUICtr with no check, so a
        // missing component throws every frame.
        newUICtr = this.gameObject.GetComponent<NewUICtr>();
    }

    // Update is called once per frame
    void Update()
    {
        // Grid mode. The label text stays in place after the first pass because UseOne is only set
        // back to true by a key press.
        if (newUICtr.Operation == NewUICtr.EnumOperation.SkillsOption && UseOne == true)
        {
            // The first toggled child in hierarchy order wins, and later children are not checked.
            for (int i = 0; i < SkillsOptionGrid.transform.childCount; i++)
            {
                GameObject SkillUISprite = SkillsOptionGrid.transform.GetChild(i).gameObject;
                if (SkillUISprite.GetComponent<UIToggle>().value == true)
                {
                    id = int.Parse(SkillUISprite.name);
                    hasSelected = true;
                    break;
                }
            }
            // If the grid has no children or no child has been selected, the panel is hidden and
            // blanked. UseOne stays true on that path, so the clearing repeats every frame until a
            // selection appears.
            if (SkillsOptionGrid.transform.childCount != 0 && hasSelected == true)
            {
                // The id value here comes from the toggled child's name, for example a child named
                // "1005" gives id 1005.
                ESkills skillInfo = LBase.Get<ESkills>(id);
                SkillgriddingIntroducePanel.SetActive(true);
                // Child 1 of the panel is hidden each time the panel is activated, so it stays off
                // even if something else turned it on.
                SkillgriddingIntroducePanel.transform.GetChild(1).gameObject.SetActive(false);
                SkillgriddingIntroduceName.GetComponent<UILabel>().text = skillInfo.Name;
                SkillgriddingIntroduceSkillKinds.GetComponent<UILabel>().text = skillInfo.SkillKinds;
                // The instruction text is passed through UIGlobCtr.ReturnSkillCodeString before
                // display. Every branch uses the same second argument.
                SkillgriddingIntroduceSkillInstruct.GetComponent<UILabel>().text = UIGlobCtr.ReturnSkillCodeString(skillInfo.SkillInstruct, "ffae00");
                SkillgriddingIntroduceSkillEnergyNum.GetComponent<UILabel>().text = skillInfo.SkillEnergyNum;
                SkillgriddingIntroduceSkillCoolTime.GetComponent<UILabel>().text = skillInfo.SkillCoolTime;
                SkillgriddingIntroduceExplain.GetComponent<UILabel>().text = skillInfo.Description;
                SkillgriddingIntroduceSkillDestoryNum.GetComponent<UILabel>().text = skillInfo.SkillDestoryNum;
                // Cleared only after a successful display, so the labels are written once per key
                // press and not every frame.
                UseOne = false;
                // Moves the name label right by half its width minus 4, so with a width of 120 its
                // local x becomes 56.
                SkillgriddingIntroduceName.transform.localPosition = new Vector3(SkillgriddingIntroduceName.GetComponent<UILabel>().width / 2 - 4, 0, 0);
                // Blanks the UILabel on the second child of the name label's parent each time a
                // skill is shown.
                SkillgriddingIntroduceName.transform.parent.GetChild(1).GetComponent<UILabel>().text = string.Empty;
            }
            else
            {
                SkillgriddingIntroducePanel.SetActive(false);
                SkillgriddingIntroduceName.GetComponent<UILabel>().text = string.Empty;
                SkillgriddingIntroduceSkillKinds.GetComponent<UILabel>().text = string.Empty;
                SkillgriddingIntroduceSkillInstruct.GetComponent<UILabel>().text = string.Empty;
                SkillgriddingIntroduceSkillEnergyNum.GetComponent<UILabel>().text = string.Empty;
                SkillgriddingIntroduceSkillCoolTime.GetComponent<UILabel>().text = string.Empty;
                SkillgriddingIntroduceExplain.GetComponent<UILabel>().text = string.Empty;
                SkillgriddingIntroduceSkillDestoryNum.GetComponent<UILabel>().text = string.Empty;
            }
        }

        // Configuration mode. The three SkillSelect values checked first hide the panel and
        // return, which also skips the slot rebuild and the input check for that frame.
        if (newUICtr.Operation == NewUICtr.EnumOperation.enumSkillsConfiguration)
        {
            if (newUICtr.SkillSelect == "SkillsConfigurationButton")
            {
                SkillgriddingIntroducePanel.SetActive(false);
                SkillgriddingIntroduceName.GetComponent<UILabel>().text = string.Empty;
                SkillgriddingIntroduceSkillKinds.GetComponent<UILabel>().text = string.Empty;
                SkillgriddingIntroduceSkillInstruct.GetComponent<UILabel>().text = string.Empty;
                SkillgriddingIntroduceSkillEnergyNum.GetComponent<UILabel>().text = string.Empty;
                SkillgriddingIntroduceSkillCoolTime.GetComponent<UILabel>().text = string.Empty;
                SkillgriddingIntroduceExplain.GetComponent<UILabel>().text = string.Empty;
                SkillgriddingIntroduceSkillDestoryNum.GetComponent<UILabel>().text = string.Empty;
                return;
            }
            if (newUICtr.SkillSelect == "PassiveSkills")
            {
                SkillgriddingIntroducePanel.SetActive(false);
                SkillgriddingIntroduceName.GetComponent<UILabel>().text = string.Empty;
                SkillgriddingIntroduceSkillKinds.GetComponent<UILabel>().text = string.Empty;
                SkillgriddingIntroduceSkillInstruct.GetComponent<UILabel>().text = string.Empty;
                SkillgriddingIntroduceSkillEnergyNum.GetComponent<UILabel>().text = string.Empty;
                SkillgriddingIntroduceSkillCoolTime.GetComponent<UILabel>().text = string.Empty;
                SkillgriddingIntroduceExplain.GetComponent<UILabel>().text = string.Empty;
                SkillgriddingIntroduceSkillDestoryNum.GetComponent<UILabel>().text = string.Empty;
                return;
            }
            if (newUICtr.SkillSelect == "TishuSkills")
            {
                SkillgriddingIntroducePanel.SetActive(false);
                SkillgriddingIntroduceName.GetComponent<UILabel>().text = string.Empty;
                SkillgriddingIntroduceSkillKinds.GetComponent<UILabel>().text = string.Empty;
                SkillgriddingIntroduceSkillInstruct.GetComponent<UILabel>().text = string.Empty;
                SkillgriddingIntroduceSkillEnergyNum.GetComponent<UILabel>().text = string.Empty;
                SkillgriddingIntroduceSkillCoolTime.GetComponent<UILabel>().text = string.Empty;
                SkillgriddingIntroduceExplain.GetComponent<UILabel>().text = string.Empty;
                SkillgriddingIntroduceSkillDestoryNum.GetComponent<UILabel>().text = string.Empty;
                return;
            }

            // Scans all slots. A toggled slot with a placeholder name sets id to -1 and the scan
            // continues, while a toggled slot with a numeric name sets id and stops. For example,
            // if slot 0 is toggled with the name "Skill_Configuration_1" and slot 2 is toggled
            // with the name "1005", id ends up as 1005. If no slot is toggled, id keeps whatever
            // value an earlier frame left in it.
            for (int i = 0; i < SkillsConfiguration.transform.childCount; i++)
            {
                if (SkillsConfiguration.transform.GetChild(i).GetComponent<UIToggle>().value == true)
                {
                    GameObject SkillUISprite = SkillsConfiguration.transform.GetChild(i).gameObject;
                    if (
                    SkillUISprite.name != "Skill_Configuration_1" &&
                    SkillUISprite.name != "Skill_Configuration_2" &&
                    SkillUISprite.name != "Skill_Configuration_3" &&
                    SkillUISprite.name != "Skill_Configuration_4"
                    )
                    {
                        id = int.Parse(SkillUISprite.name);
                        break;
                    }
                    else
                    {
                        id = -1;
                    }
                    
                }
            }
            // This branch has no UseOne gate, so the panel is rewritten every frame while this
            // operation is active.
            if (id != -1)
            {
                // The lookup uses ESkills only. The slot names it reads are written from ESkills
                // IDs by the rebuild further down.
                ESkills skillInfo = LBase.Get<ESkills>(id);
                SkillgriddingIntroducePanel.SetActive(true);
                SkillgriddingIntroducePanel.transform.GetChild(1).gameObject.SetActive(false);
                SkillgriddingIntroduceName.GetComponent<UILabel>().text = skillInfo.Name;
                SkillgriddingIntroduceSkillKinds.GetComponent<UILabel>().text = skillInfo.SkillKinds;
                SkillgriddingIntroduceSkillInstruct.GetComponent<UILabel>().text = UIGlobCtr.ReturnSkillCodeString(skillInfo.SkillInstruct, "ffae00");
                SkillgriddingIntroduceSkillEnergyNum.GetComponent<UILabel>().text = skillInfo.SkillEnergyNum;
                SkillgriddingIntroduceSkillCoolTime.GetComponent<UILabel>().text = skillInfo.SkillCoolTime;
                SkillgriddingIntroduceExplain.GetComponent<UILabel>().text = skillInfo.Description;
                SkillgriddingIntroduceSkillDestoryNum.GetComponent<UILabel>().text = skillInfo.SkillDestoryNum;
                SkillgriddingIntroduceName.transform.localPosition = new Vector3(SkillgriddingIntroduceName.GetComponent<UILabel>().width / 2 - 4, 0, 0);
                SkillgriddingIntroduceName.transform.parent.GetChild(1).GetComponent<UILabel>().text = string.Empty;
            }
            else
            {
                SkillgriddingIntroducePanel.SetActive(false);
                SkillgriddingIntroduceName.GetComponent<UILabel>().text = string.Empty;
                SkillgriddingIntroduceSkillKinds.GetComponent<UILabel>().text = string.Empty;
                SkillgriddingIntroduceSkillInstruct.GetComponent<UILabel>().text = string.Empty;
                SkillgriddingIntroduceSkillEnergyNum.GetComponent<UILabel>().text = string.Empty;
                SkillgriddingIntroduceSkillCoolTime.GetComponent<UILabel>().text = string.Empty;
                SkillgriddingIntroduceExplain.GetComponent<UILabel>().text = string.Empty;
                SkillgriddingIntroduceSkillDestoryNum.GetComponent<UILabel>().text = string.Empty;
            }
        }

        // NoBodySkills mode. The grid is found by a fixed path under NewUICtr's
        // SkillsConfiguration object, at child 2, then its child 0, then that child's child 0, so
        // the hierarchy must keep that shape.
        if (newUICtr.Operation == NewUICtr.EnumOperation.NoBodySkills)
        {
            GameObject noBodyskill = newUICtr.SkillsConfiguration.transform.GetChild(2).GetChild(0).GetChild(0).gameObject;
            // If the grid is inactive or empty, nothing is written and the panel keeps whatever it
            // showed before.
            if (noBodyskill.activeInHierarchy && noBodyskill.transform.childCount > 0)
            {
                // FindChild returns null when no child has that name. Skillgrid is then null and
                // the check below skips the panel update.
                GameObject Skillgrid = noBodyskill.transform.FindChild(newUICtr.SkillSelect) != null ? noBodyskill.transform.FindChild(newUICtr.SkillSelect).gameObject : null;
                if (Skillgrid != null)
                {
                    // Here newUICtr.SkillSelect must be a numeric ID, or int.Parse throws.
                    EPassiveSkills droleSkill = LBase.Get<EPassiveSkills>(int.Parse(newUICtr.SkillSelect));
                    // A successful display returns at the end, which skips the slot rebuild and
                    // the input check for this frame.
                    SkillgriddingIntroducePanel.SetActive(true);
                    SkillgriddingIntroducePanel.transform.GetChild(1).gameObject.SetActive(false);
                    SkillgriddingIntroduceName.GetComponent<UILabel>().text = droleSkill.Name;
                    SkillgriddingIntroduceSkillKinds.GetComponent<UILabel>().text = droleSkill.SkillKinds;
                    SkillgriddingIntroduceSkillInstruct.GetComponent<UILabel>().text = UIGlobCtr.ReturnSkillCodeString(droleSkill.SkillInstruct,"ffae00");
                    SkillgriddingIntroduceSkillEnergyNum.GetComponent<UILabel>().text = droleSkill.SkillEnergyNum;
                    SkillgriddingIntroduceSkillCoolTime.GetComponent<UILabel>().text = droleSkill.SkillCoolTime;
                    SkillgriddingIntroduceExplain.GetComponent<UILabel>().text = droleSkill.Description;
                    SkillgriddingIntroduceSkillDestoryNum.GetComponent<UILabel>().text = droleSkill.SkillDestoryNum;
                    SkillgriddingIntroduceName.transform.localPosition = new Vector3(SkillgriddingIntroduceName.GetComponent<UILabel>().width / 2 - 4, 0, 0);
                    SkillgriddingIntroduceName.transform.parent.GetChild(1).GetComponent<UILabel>().text = string.Empty;
                    return;
                }
            }
        }

        // BodySkills mode. It uses the same path shape as NoBodySkills, but starts from child 3.
        if (newUICtr.Operation == NewUICtr.EnumOperation.BodySkills)
        {
            GameObject Bodyskill = newUICtr.SkillsConfiguration.transform.GetChild(3).GetChild(0).GetChild(0).gameObject;

            if (Bodyskill.activeInHierarchy && Bodyskill.transform.childCount > 0)
            {
                GameObject Skillgrid = Bodyskill.transform.FindChild(newUICtr.SkillSelect) != null ? Bodyskill.transform.FindChild(newUICtr.SkillSelect).gameObject : null;
                if (Skillgrid != null)
                {
                    // The first child's name chooses which table is tried first. BDSkillName tries
                    // EPassiveSkills and falls back to ESkills, and BodySkillName tries ESkills
                    // and falls back to EPassiveSkills.
                    if (Skillgrid.transform.GetChild(0).name == "BDSkillName")
                    {
                        EPassiveSkills LSkill = LBase.Get<EPassiveSkills>(int.Parse(newUICtr.SkillSelect));
                        // A passive record is used only if it exists and has a non-empty Name.
                        // Otherwise the same ID is looked up as an ESkills record.
                        if (LSkill != null && !string.IsNullOrEmpty(LSkill.Name))
                        {
                            SkillgriddingIntroducePanel.SetActive(true);
                            SkillgriddingIntroducePanel.transform.GetChild(1).gameObject.SetActive(false);
                            SkillgriddingIntroduceName.GetComponent<UILabel>().text = LSkill.Name;
                            SkillgriddingIntroduceSkillKinds.GetComponent<UILabel>().text = LSkill.SkillKinds;
                            SkillgriddingIntroduceSkillInstruct.GetComponent<UILabel>().text = UIGlobCtr.ReturnSkillCodeString(LSkill.SkillInstruct, "ffae00");
                            SkillgriddingIntroduceSkillEnergyNum.GetComponent<UILabel>().text = LSkill.SkillEnergyNum;
                            SkillgriddingIntroduceSkillCoolTime.GetComponent<UILabel>().text = LSkill.SkillCoolTime;
                            SkillgriddingIntroduceExplain.GetComponent<UILabel>().text = LSkill.Description;
                            SkillgriddingIntroduceSkillDestoryNum.GetComponent<UILabel>().text = LSkill.SkillDestoryNum;
                        }
                        else
                        {
                            ESkills Bskill = LBase.Get<ESkills>(int.Parse(newUICtr.SkillSelect));
                            // If neither lookup yields a record, no label is written and the panel
                            // keeps its previous content. The name is still repositioned and the
                            // method still returns.
                            if (Bskill != null)
                            {
                                SkillgriddingIntroducePanel.SetActive(true);
                                SkillgriddingIntroducePanel.transform.GetChild(1).gameObject.SetActive(false);
                                SkillgriddingIntroduceName.GetComponent<UILabel>().text = Bskill.Name;
                                SkillgriddingIntroduceSkillKinds.GetComponent<UILabel>().text = Bskill.SkillKinds;
                                SkillgriddingIntroduceSkillInstruct.GetComponent<UILabel>().text = UIGlobCtr.ReturnSkillCodeString(Bskill.SkillInstruct, "ffae00");
                                SkillgriddingIntroduceSkillEnergyNum.GetComponent<UILabel>().text = Bskill.SkillEnergyNum;
                                SkillgriddingIntroduceSkillCoolTime.GetComponent<UILabel>().text = Bskill.SkillCoolTime;
                                SkillgriddingIntroduceExplain.GetComponent<UILabel>().text = Bskill.Description;
                                SkillgriddingIntroduceSkillDestoryNum.GetComponent<UILabel>().text = Bskill.SkillDestoryNum;
                            }
                        }

                        // These steps run whether or not a record was found, and the return skips
                        // the slot rebuild and the input check.
                        SkillgriddingIntroduceName.transform.localPosition = new Vector3(SkillgriddingIntroduceName.GetComponent<UILabel>().width / 2 - 4, 0, 0);
                        SkillgriddingIntroduceName.transform.parent.GetChild(1).GetComponent<UILabel>().text = string.Empty;
                        return;
                    }
                    else if (Skillgrid.transform.GetChild(0).name == "BodySkillName")
                    {
                        ESkills Bskill = LBase.Get<ESkills>(int.Parse(newUICtr.SkillSelect));
                        // This mirrors the BDSkillName branch with the tables in the opposite
                        // order.
                        if (Bskill != null && !string.IsNullOrEmpty(Bskill.Name))
                        {
                            SkillgriddingIntroducePanel.SetActive(true);
                            SkillgriddingIntroducePanel.transform.GetChild(1).gameObject.SetActive(false);
                            SkillgriddingIntroduceName.GetComponent<UILabel>().text = Bskill.Name;
                            SkillgriddingIntroduceSkillKinds.GetComponent<UILabel>().text = Bskill.SkillKinds;
                            SkillgriddingIntroduceSkillInstruct.GetComponent<UILabel>().text = UIGlobCtr.ReturnSkillCodeString(Bskill.SkillInstruct, "ffae00");
                            SkillgriddingIntroduceSkillEnergyNum.GetComponent<UILabel>().text = Bskill.SkillEnergyNum;
                            SkillgriddingIntroduceSkillCoolTime.GetComponent<UILabel>().text = Bskill.SkillCoolTime;
                            SkillgriddingIntroduceExplain.GetComponent<UILabel>().text = Bskill.Description;
                            SkillgriddingIntroduceSkillDestoryNum.GetComponent<UILabel>().text = Bskill.SkillDestoryNum;
                        }
                        else
                        {
                            EPassiveSkills LSkill = LBase.Get<EPassiveSkills>(int.Parse(newUICtr.SkillSelect));
                            if (LSkill != null)
                            {
                                SkillgriddingIntroducePanel.SetActive(true);
                                SkillgriddingIntroducePanel.transform.GetChild(1).gameObject.SetActive(false);
                                SkillgriddingIntroduceName.GetComponent<UILabel>().text = LSkill.Name;
                                SkillgriddingIntroduceSkillKinds.GetComponent<UILabel>().text = LSkill.SkillKinds;
                                SkillgriddingIntroduceSkillInstruct.GetComponent<UILabel>().text = UIGlobCtr.ReturnSkillCodeString(LSkill.SkillInstruct, "ffae00");
                                SkillgriddingIntroduceSkillEnergyNum.GetComponent<UILabel>().text = LSkill.SkillEnergyNum;
                                SkillgriddingIntroduceSkillCoolTime.GetComponent<UILabel>().text = LSkill.SkillCoolTime;
                                SkillgriddingIntroduceExplain.GetComponent<UILabel>().text = LSkill.Description;
                                SkillgriddingIntroduceSkillDestoryNum.GetComponent<UILabel>().text = LSkill.SkillDestoryNum;
                            }
                        }

                        SkillgriddingIntroduceName.transform.localPosition = new Vector3(SkillgriddingIntroduceName.GetComponent<UILabel>().width / 2 - 4, 0, 0);
                        SkillgriddingIntroduceName.transform.parent.GetChild(1).GetComponent<UILabel>().text = string.Empty;
                        return;
                    }
                    else
                    {
                        // If the grid child's first child has neither name, the panel is hidden
                        // and blanked. This path does not return, so the slot rebuild and the
                        // input check still run.
                        SkillgriddingIntroducePanel.SetActive(false);
                        SkillgriddingIntroduceName.GetComponent<UILabel>().text = string.Empty;
                        SkillgriddingIntroduceSkillKinds.GetComponent<UILabel>().text = string.Empty;
                        SkillgriddingIntroduceSkillInstruct.GetComponent<UILabel>().text = string.Empty;
                        SkillgriddingIntroduceSkillEnergyNum.GetComponent<UILabel>().text = string.Empty;
                        SkillgriddingIntroduceSkillCoolTime.GetComponent<UILabel>().text = string.Empty;
                        SkillgriddingIntroduceExplain.GetComponent<UILabel>().text = string.Empty;
                        SkillgriddingIntroduceSkillDestoryNum.GetComponent<UILabel>().text = string.Empty;
                    }

             
                }
            }
        }

        // Slot rebuild. It runs while this class's SkillsConfiguration object is active and Refsh
        // is set, then waits for a key press. Four passes fill slots 0 to 3 from the cast entries
        // whose CommandID is 3, 4, 9 and 12, in that order.
        if (SkillsConfiguration.activeInHierarchy && Refsh)
        {
            // If this list is empty, none of the four loops runs and the slots keep their current
            // names, labels and icons.
            List<IMRoleSkillCast> cast = newUICtr.RoleStatus.SkillCastList;
            for (int i = 0; i < cast.Count; i++)
            {
                // Only the first entry with CommandID 3 is used, because of the break.
                if (cast[i].CommandID == 3)
                {
                    int NewskillId = cast[i].SkillID;
                    ESkills NewcommandSkill = LBase.Get<ESkills>(NewskillId);
                    GameObject skillStene = this.SkillsConfiguration.transform.GetChild(0).gameObject;
                    for (int j = 0; j < this.SkillsConfiguration.transform.childCount; j++)
                    {
                        // Any slot whose name already equals this skill's ID is reset to its
                        // placeholder, with its first label and icon cleared. This keeps a skill
                        // from appearing in two slots. For example, if skill 1005 sat in slot 2,
                        // slot 2 becomes "Skill_Configuration_3" and slot 0 then takes "1005". The
                        // comparison also includes slot 0 itself.
                        if (this.SkillsConfiguration.transform.GetChild(j).gameObject.name == NewcommandSkill.ID.ToString())
                        {
                            this.SkillsConfiguration.transform.GetChild(j).gameObject.name = "Skill_Configuration_"+(j+1).ToString();
                            this.SkillsConfiguration.transform.GetChild(j).GetChild(0).GetComponent<UILabel>().text = string.Empty;
                            this.SkillsConfiguration.transform.GetChild(j).GetChild(2).GetComponent<UISprite>().spriteName = string.Empty;
                        }
                    }
                    // The slot is named with the skill ID so that the configuration branch can
                    // parse it back with int.Parse.
                    skillStene.name = NewcommandSkill.ID.ToString();
                    skillStene.transform.GetChild(0).GetComponent<UILabel>().text = NewcommandSkill.Name;
                    // The second label is blanked in both the filled and the empty state.
                    skillStene.transform.GetChild(1).GetComponent<UILabel>().text = string.Empty;
                    skillStene.transform.GetChild(2).GetComponent<UISprite>().spriteName = NewcommandSkill.Icon;
                    break;
                }
                else
                {
                    // Runs for each entry before the first match, and on every entry when nothing
                    // matches. For example, with entries [CommandID 9, CommandID 3], the first
                    // iteration clears slot 0 and the second fills it. With no CommandID 3 entry
                    // at all, slot 0 ends up empty under its placeholder name.
                    GameObject skillStene = this.SkillsConfiguration.transform.GetChild(0).gameObject;
                    skillStene.name = "Skill_Configuration_1";
                    skillStene.transform.GetChild(0).GetComponent<UILabel>().text = string.Empty;
                    skillStene.transform.GetChild(1).GetComponent<UILabel>().text = string.Empty;
                    skillStene.transform.GetChild(2).GetComponent<UISprite>().spriteName = string.Empty;
                }
            }

            // Same pattern for CommandID 4 and slot 1. Its duplicate check runs after slot 0 is
            // filled, so an ID shared with the CommandID 3 entry empties slot 0 again.
            for (int i = 0; i < cast.Count; i++)
            {
                if (cast[i].CommandID == 4)
                {
                    int NewskillId = cast[i].SkillID;
                    ESkills NewcommandSkill = LBase.Get<ESkills>(NewskillId);
                    GameObject skillStene = this.SkillsConfiguration.transform.GetChild(1).gameObject;
                    for (int j = 0; j < this.SkillsConfiguration.transform.childCount; j++)
                    {
                        if (this.SkillsConfiguration.transform.GetChild(j).gameObject.name == NewcommandSkill.ID.ToString())
                        {
                            this.SkillsConfiguration.transform.GetChild(j).gameObject.name = "Skill_Configuration_" + (j+1).ToString();
                            this.SkillsConfiguration.transform.GetChild(j).GetChild(0).GetComponent<UILabel>().text = string.Empty;
                            this.SkillsConfiguration.transform.GetChild(j).GetChild(2).GetComponent<UISprite>().spriteName = string.Empty;
                        }
                    }
                    skillStene.name = NewcommandSkill.ID.ToString();
                    skillStene.transform.GetChild(0).GetComponent<UILabel>().text = NewcommandSkill.Name;
                    skillStene.transform.GetChild(1).GetComponent<UILabel>().text = string.Empty;
                    skillStene.transform.GetChild(2).GetComponent<UISprite>().spriteName = NewcommandSkill.Icon;
                    break;
                }
                else
                {
                    GameObject skillStene = this.SkillsConfiguration.transform.GetChild(1).gameObject;
                    skillStene.name = "Skill_Configuration_2";
                    skillStene.transform.GetChild(0).GetComponent<UILabel>().text = string.Empty;
                    skillStene.transform.GetChild(1).GetComponent<UILabel>().text = string.Empty;
                    skillStene.transform.GetChild(2).GetComponent<UISprite>().spriteName = string.Empty;
                }
            }

            // Same pattern for CommandID 9 and slot 2, whose placeholder is
            // "Skill_Configuration_3".
            for (int i = 0; i < cast.Count; i++)
            {
                if (cast[i].CommandID == 9)
                {
                    int NewskillId = cast[i].SkillID;
                    ESkills NewcommandSkill = LBase.Get<ESkills>(NewskillId);
                    GameObject skillStene = this.SkillsConfiguration.transform.GetChild(2).gameObject;
                    for (int j = 0; j < this.SkillsConfiguration.transform.childCount; j++)
                    {
                        if (this.SkillsConfiguration.transform.GetChild(j).gameObject.name == NewcommandSkill.ID.ToString())
                        {
                            this.SkillsConfiguration.transform.GetChild(j).gameObject.name = "Skill_Configuration_" + (j+1).ToString();
                            this.SkillsConfiguration.transform.GetChild(j).GetChild(0).GetComponent<UILabel>().text = string.Empty;
                            this.SkillsConfiguration.transform.GetChild(j).GetChild(2).GetComponent<UISprite>().spriteName = string.Empty;
                        }
                    }
                    skillStene.name = NewcommandSkill.ID.ToString();
                    skillStene.transform.GetChild(0).GetComponent<UILabel>().text = NewcommandSkill.Name;
                    skillStene.transform.GetChild(1).GetComponent<UILabel>().text = string.Empty;
                    skillStene.transform.GetChild(2).GetComponent<UISprite>().spriteName = NewcommandSkill.Icon;
                    break;
                }
                else
                {
                    GameObject skillStene = this.SkillsConfiguration.transform.GetChild(2).gameObject;
                    skillStene.name = "Skill_Configuration_3";
                    skillStene.transform.GetChild(0).GetComponent<UILabel>().text = string.Empty;
                    skillStene.transform.GetChild(1).GetComponent<UILabel>().text = string.Empty;
                    skillStene.transform.GetChild(2).GetComponent<UISprite>().spriteName = string.Empty;
                }
            }

            // Same pattern for CommandID 12 and slot 3, which is the last pass, so its duplicate
            // check can empty any of slots 0 to 2.
            for (int i = 0; i < cast.Count; i++)
            {
                if (cast[i].CommandID == 12)
                {
                    int NewskillId = cast[i].SkillID;
                    ESkills NewcommandSkill = LBase.Get<ESkills>(NewskillId);
                    GameObject skillStene = this.SkillsConfiguration.transform.GetChild(3).gameObject;
                    for (int j = 0; j < this.SkillsConfiguration.transform.childCount; j++)
                    {
                        if (this.SkillsConfiguration.transform.GetChild(j).gameObject.name == NewcommandSkill.ID.ToString())
                        {
                            this.SkillsConfiguration.transform.GetChild(j).gameObject.name = "Skill_Configuration_" + (j+1).ToString();
                            this.SkillsConfiguration.transform.GetChild(j).GetChild(0).GetComponent<UILabel>().text = string.Empty;
                            this.SkillsConfiguration.transform.GetChild(j).GetChild(2).GetComponent<UISprite>().spriteName = string.Empty;
                        }
                    }
                    skillStene.name = NewcommandSkill.ID.ToString();
                    skillStene.transform.GetChild(0).GetComponent<UILabel>().text = NewcommandSkill.Name;
                    skillStene.transform.GetChild(1).GetComponent<UILabel>().text = string.Empty;
                    skillStene.transform.GetChild(2).GetComponent<UISprite>().spriteName = NewcommandSkill.Icon;
                    break;
                }
                else
                {
                    GameObject skillStene = this.SkillsConfiguration.transform.GetChild(3).gameObject;
                    skillStene.name = "Skill_Configuration_4";
                    skillStene.transform.GetChild(0).GetComponent<UILabel>().text = string.Empty;
                    skillStene.transform.GetChild(1).GetComponent<UILabel>().text = string.Empty;
                    skillStene.transform.GetChild(2).GetComponent<UISprite>().spriteName = string.Empty;
                }
            }

            // Cleared only after all four passes, so the slots are rebuilt once and then left
            // alone until the next qualifying key press.
            Refsh = false;
        }

        // A key-down on Up, Down, UIEnter or UICancel sets both flags, so the grid display and the
        // slot rebuild run again on the next frame. Frames that returned early above never reach
        // this check.
        if (InputManager.HaveInput(InputCode.Up, KeyPressType.Down) ||
            InputManager.HaveInput(InputCode.Down, KeyPressType.Down) ||
            InputManager.HaveInput(InputCode.UIEnter, KeyPressType.Down) ||
            InputManager.HaveInput(InputCode.UICancel, KeyPressType.Down))
        {
            UseOne = true;
            Refsh = true;
        }
    }
}
