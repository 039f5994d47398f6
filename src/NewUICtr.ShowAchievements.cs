/*
 * Fills the achievement details list row by row and, when its container is still empty, the
 * illustrated roster, pausing briefly in real time so the spawning is spread over several resumes.
 * Entries from EachievementList are matched by ID to the player's records from
 * LAchievement.AchievementList(). Finished entries are drawn first, then unfinished and untracked
 * ones, each group sorted by ID. Rows come from the object pool under CJXQUI's first grandchild
 * and are positioned by hand at 80-unit steps; the UIGrid there is enabled only after the last
 * row. The roster under PictureCJAllUI lists lit entries, then placeholders for unlit monsters,
 * and sets its scroll bar to 0.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Model;
using Assets.Scripts.Model.DAL;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.InstanceModel;
using Assets.Scripts.Model.Logic;
using DG.Tweening;
using Lemon;
using UnityEngine;
using UnityEngine.UI;

public partial class NewUICtr : MonoBehaviour
{
    /// <summary>
    /// Every yield is a fixed real-time wait, so when Unity runs this as a coroutine, each resume
    /// comes at least 0.006 s after the previous one. EachievementList must be non-null before the
    /// first step runs.
    /// </summary>
    private IEnumerator ShowCJXQ()
    {
        // The rows are sorted into groups in three passes over EachievementList. An ID matched in
        // the player records goes to finished or unfinished by IsFinished, and an ID with no
        // record at all counts as unfinished.
        List<EAchievement> finished = new List<EAchievement>();
        List<EAchievement> unfinished = new List<EAchievement>();
        List<IMAchievement> achievementlist = LAchievement.AchievementList();
        for (int i = 0; i < this.EachievementList.Count; i++)
        {
            EAchievement ecment = this.EachievementList[i];
            // FirstOrDefault returns null when no record has this ID, and if several records share
            // the ID, the first one wins.
            IMAchievement imachievement = achievementlist.FirstOrDefault((IMAchievement c) => c.ID == ecment.ID);
            if (imachievement != null && imachievement.IsFinished)
            {
                finished.Add(ecment);
            }
        }
        // OrderBy is stable, so entries sharing an ID keep their EachievementList order; for
        // example, finished IDs 7, 3, 5 become 3, 5, 7.
        finished = finished.OrderBy((EAchievement c) => c.ID).ToList<EAchievement>();
        for (int i = 0; i < this.EachievementList.Count; i++)
        {
            EAchievement ecment = this.EachievementList[i];
            IMAchievement imachievement = achievementlist.FirstOrDefault((IMAchievement c) => c.ID == ecment.ID);
            if (imachievement != null && !imachievement.IsFinished)
            {
                unfinished.Add(ecment);
            }
        }
        // This pass appends achievements with no player record after the tracked unfinished ones.
        // The sort below then interleaves both groups by ID, so tracked 4 and untracked 2 end up
        // as 2, 4.
        for (int i = 0; i < this.EachievementList.Count; i++)
        {
            EAchievement ecment = this.EachievementList[i];
            IMAchievement imachievement = achievementlist.FirstOrDefault((IMAchievement c) => c.ID == ecment.ID);
            if (imachievement == null)
            {
                unfinished.Add(ecment);
            }
        }
        unfinished = unfinished.OrderBy((EAchievement c) => c.ID).ToList<EAchievement>();
        // A pause follows every tenth spawned row, which limits how many pool spawns happen per
        // resume.
        int rowsPerPause = 10;
        // This row counter runs across both achievement loops, so the second list continues below
        // the first. For example, the 12th row overall (rowCount = 11) is placed at y = -880.
        int rowCount = 0;
        for (int j = 0; j < finished.Count; j++)
        {
            // Each row is placed by the explicit localPosition below rather than by the grid,
            // which is only enabled after the last row.
            GameObject row = ObjectPoolManager.Instance.SpawnObject("CJXQObj", this.CJXQUI.transform.GetChild(0).GetChild(0));
            row.transform.localScale = new Vector3(1f, 1f, 1f);
            // The position uses rowCount before it is incremented, so the first row sits at y = 0
            // and the second at y = -80.
            row.transform.localPosition = new Vector3(0f, (float)(rowCount * -80), 0f);
            rowCount++;
            EAchievement ecment = finished[j];
            row.name = ecment.ID.ToString();
            // The row prefab needs children 0 to 4 in this order: icon sprite, description label,
            // award label, progress label, and a child that is shown only for finished rows.
            row.transform.GetChild(0).GetComponent<UISprite>().spriteName = ecment.Icon;
            row.transform.GetChild(1).GetComponent<UILabel>().text = ecment.Description;
            // An AwardPropsID of 0 means there is no reward. The award label is then emptied, so
            // the row shows no leftover text whatever state it was spawned in.
            if (ecment.AwardPropsID != 0)
            {
                // The result of LBase.Get is used for Name without a null check, so AwardPropsID
                // must name an existing EProps.
                EProps eprops = LBase.Get<EProps>(ecment.AwardPropsID);
                IMRole currentPlayerStatus = LPlayerStatus.GetCurrentPlayerStatus();
                // The reward counts as already owned if its prop ID appears in either the player's
                // props list or equipment list. This only switches which label text is shown.
                bool alreadyOwned = currentPlayerStatus.PropsList.Any((IMRoleProps c) => c.PropID == ecment.AwardPropsID) || currentPlayerStatus.EquipmentList.Any((IMRoleEquipment c) => c.PropsID == ecment.AwardPropsID);
                string awardText = string.Empty;
                // The comparison is an exact string match, so any value other than "EN" takes the
                // else branch. The bracketed prefixes are NGUI colour markup closed by [-]: green
                // while the reward is still to be had, red with a suffix once it is owned.
                if (LGame.CurrentLanguage == "EN")
                {
                    awardText = "[00ff00]Obter " + eprops.Name + "[-]";
                    if (alreadyOwned)
                    {
                        awardText = "[ff0000]Obter " + eprops.Name + "(Foi obtido)[-]";
                    }
                }
                else
                {
                    awardText = "[00ff00]奖励 " + eprops.Name + "[-]";
                    if (alreadyOwned)
                    {
                        awardText = "[ff0000]奖励 " + eprops.Name + "(已获得)[-]";
                    }
                }
                row.transform.GetChild(2).GetComponent<UILabel>().text = awardText;
            }
            else
            {
                row.transform.GetChild(2).GetComponent<UILabel>().text = string.Empty;
            }
            // The record is looked up again here instead of being carried over from the sorting
            // passes.
            IMAchievement imachievement = achievementlist.FirstOrDefault((IMAchievement c) => c.ID == ecment.ID);
            if (imachievement != null)
            {
                // Only these six counting types show progress as current/target; for example, a
                // record Value of 3 against a target Value of 10 reads 3/10. All other types leave
                // the label empty.
                if (ecment.Type == AchievementType.AchievementNum || ecment.Type == AchievementType.DeadNum || ecment.Type == AchievementType.GetBookNum || ecment.Type == AchievementType.GetGlodNum || ecment.Type == AchievementType.GetUselessPropsNum || ecment.Type == AchievementType.OpenBoxNum)
                {
                    row.transform.GetChild(3).GetComponent<UILabel>().text = imachievement.Value.ToString() + "/" + ecment.Value.ToString();
                }
                else
                {
                    row.transform.GetChild(3).GetComponent<UILabel>().text = string.Empty;
                }
            }
            else
            {
                // Without a record, the counting types show zero progress against the target, for
                // example 0/10.
                if (ecment.Type == AchievementType.AchievementNum || ecment.Type == AchievementType.DeadNum || ecment.Type == AchievementType.GetBookNum || ecment.Type == AchievementType.GetGlodNum || ecment.Type == AchievementType.GetUselessPropsNum || ecment.Type == AchievementType.OpenBoxNum)
                {
                    row.transform.GetChild(3).GetComponent<UILabel>().text = "0/" + ecment.Value.ToString();
                }
                else
                {
                    row.transform.GetChild(3).GetComponent<UILabel>().text = string.Empty;
                }
            }
            if (imachievement != null)
            {
                // Finished rows show child 4 and use full white. Other rows hide child 4 and tint
                // the icon, description and award to grey (0.505) at full alpha. This method does
                // not set the progress label's colour.
                if (imachievement.IsFinished)
                {
                    row.transform.GetChild(4).gameObject.SetActive(true);
                    row.transform.GetChild(0).GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 1f);
                    row.transform.GetChild(1).GetComponent<UILabel>().color = new Color(1f, 1f, 1f, 1f);
                    row.transform.GetChild(2).GetComponent<UILabel>().color = new Color(1f, 1f, 1f, 1f);
                }
                else
                {
                    row.transform.GetChild(4).gameObject.SetActive(false);
                    row.transform.GetChild(0).GetComponent<UISprite>().color = new Color(0.505f, 0.505f, 0.505f, 1f);
                    row.transform.GetChild(1).GetComponent<UILabel>().color = new Color(0.505f, 0.505f, 0.505f, 1f);
                    row.transform.GetChild(2).GetComponent<UILabel>().color = new Color(0.505f, 0.505f, 0.505f, 1f);
                }
            }
            else
            {
                row.transform.GetChild(4).gameObject.SetActive(false);
                row.transform.GetChild(0).GetComponent<UISprite>().color = new Color(0.505f, 0.505f, 0.505f, 1f);
                row.transform.GetChild(1).GetComponent<UILabel>().color = new Color(0.505f, 0.505f, 0.505f, 1f);
                row.transform.GetChild(2).GetComponent<UILabel>().color = new Color(0.505f, 0.505f, 0.505f, 1f);
            }
            // rowCount has already been incremented, so the pause falls after the 10th, 20th, … row.
            // WaitForSecondsRealtime ignores Time.timeScale, so the fill still progresses while
            // the game is paused.
            if (rowCount % rowsPerPause == 0)
            {
                yield return new WaitForSecondsRealtime(0.006f);
            }
        }
        // Unfinished and untracked rows continue the layout from the same rowCount. With 12
        // finished rows, the first unfinished row sits at y = -960.
        for (int j = 0; j < unfinished.Count; j++)
        {
            GameObject row = ObjectPoolManager.Instance.SpawnObject("CJXQObj", this.CJXQUI.transform.GetChild(0).GetChild(0));
            row.transform.localScale = new Vector3(1f, 1f, 1f);
            row.transform.localPosition = new Vector3(0f, (float)(rowCount * -80), 0f);
            rowCount++;
            EAchievement ecment = unfinished[j];
            row.name = ecment.ID.ToString();
            row.transform.GetChild(0).GetComponent<UISprite>().spriteName = ecment.Icon;
            row.transform.GetChild(1).GetComponent<UILabel>().text = ecment.Description;
            if (ecment.AwardPropsID != 0)
            {
                EProps eprops = LBase.Get<EProps>(ecment.AwardPropsID);
                IMRole currentPlayerStatus = LPlayerStatus.GetCurrentPlayerStatus();
                string awardText = string.Empty;
                // Unfinished rows get a plain award label, with no colour markup and no ownership
                // check.
                if (LGame.CurrentLanguage == "EN")
                {
                    awardText = "ganho " + eprops.Name;
                }
                else
                {
                    awardText = "奖励 " + eprops.Name;
                }
                row.transform.GetChild(2).GetComponent<UILabel>().text = awardText;
            }
            else
            {
                row.transform.GetChild(2).GetComponent<UILabel>().text = string.Empty;
            }
            IMAchievement imachievement = achievementlist.FirstOrDefault((IMAchievement c) => c.ID == ecment.ID);
            if (imachievement != null)
            {
                if (ecment.Type == AchievementType.AchievementNum || ecment.Type == AchievementType.DeadNum || ecment.Type == AchievementType.GetBookNum || ecment.Type == AchievementType.GetGlodNum || ecment.Type == AchievementType.GetUselessPropsNum || ecment.Type == AchievementType.OpenBoxNum)
                {
                    row.transform.GetChild(3).GetComponent<UILabel>().text = imachievement.Value.ToString() + "/" + ecment.Value.ToString();
                }
                else
                {
                    row.transform.GetChild(3).GetComponent<UILabel>().text = string.Empty;
                }
            }
            else
            {
                if (ecment.Type == AchievementType.AchievementNum || ecment.Type == AchievementType.DeadNum || ecment.Type == AchievementType.GetBookNum || ecment.Type == AchievementType.GetGlodNum || ecment.Type == AchievementType.GetUselessPropsNum || ecment.Type == AchievementType.OpenBoxNum)
                {
                    row.transform.GetChild(3).GetComponent<UILabel>().text = "0/" + ecment.Value.ToString();
                }
                else
                {
                    row.transform.GetChild(3).GetComponent<UILabel>().text = string.Empty;
                }
            }
            if (imachievement != null)
            {
                if (imachievement.IsFinished)
                {
                    row.transform.GetChild(4).gameObject.SetActive(true);
                    row.transform.GetChild(0).GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 1f);
                    row.transform.GetChild(1).GetComponent<UILabel>().color = new Color(1f, 1f, 1f, 1f);
                    row.transform.GetChild(2).GetComponent<UILabel>().color = new Color(1f, 1f, 1f, 1f);
                }
                else
                {
                    row.transform.GetChild(4).gameObject.SetActive(false);
                    row.transform.GetChild(0).GetComponent<UISprite>().color = new Color(0.505f, 0.505f, 0.505f, 1f);
                    row.transform.GetChild(1).GetComponent<UILabel>().color = new Color(0.505f, 0.505f, 0.505f, 1f);
                    row.transform.GetChild(2).GetComponent<UILabel>().color = new Color(0.505f, 0.505f, 0.505f, 1f);
                }
            }
            else
            {
                row.transform.GetChild(4).gameObject.SetActive(false);
                row.transform.GetChild(0).GetComponent<UISprite>().color = new Color(0.505f, 0.505f, 0.505f, 1f);
                row.transform.GetChild(1).GetComponent<UILabel>().color = new Color(0.505f, 0.505f, 0.505f, 1f);
                row.transform.GetChild(2).GetComponent<UILabel>().color = new Color(0.505f, 0.505f, 0.505f, 1f);
            }
            // The pause count carries over from the finished list. With 12 finished rows, the next
            // pause comes after the 8th unfinished row, when rowCount reaches 20.
            if (rowCount % rowsPerPause == 0)
            {
                yield return new WaitForSecondsRealtime(0.006f);
            }
        }
        // The UIGrid is enabled only after every row exists, so it works on the complete list.
        this.CJXQUI.transform.GetChild(0).GetChild(0).GetComponent<UIGrid>().enabled = true;
        // The roster is built only while its container has no children, so a later run leaves an
        // already filled roster as it is.
        GameObject roleParent = this.PictureCJAllUI.transform.GetChild(1).GetChild(3).GetChild(0).gameObject;
        if (roleParent.transform.childCount <= 0)
        {
            List<EIllustrated> IllustratedAllList = LBase.ListAllObject<EIllustrated>();
            List<int> IllustratedList = AchievementManager.Instance.AchievementData.IllustratedList;
            List<EIllustrated> alreadyLight = new List<EIllustrated>();
            List<EIllustrated> noneLight = new List<EIllustrated>();
            // A catalogue entry is lit when its ID appears in AchievementManager's
            // IllustratedList, and the Contains checks add it only once even if the ID repeats.
            // For example, catalogue IDs 1, 2, 3 with the list 3, 1, 3 give lit 1, 3 and unlit 2.
            for (int roleIndex = 0; roleIndex < IllustratedAllList.Count; roleIndex++)
            {
                bool none = true;
                for (int i = 0; i < IllustratedList.Count; i++)
                {
                    if (IllustratedList[i] == IllustratedAllList[roleIndex].ID && !alreadyLight.Contains(IllustratedAllList[roleIndex]))
                    {
                        alreadyLight.Add(IllustratedAllList[roleIndex]);
                        none = false;
                    }
                }
                if (none && !noneLight.Contains(IllustratedAllList[roleIndex]))
                {
                    noneLight.Add(IllustratedAllList[roleIndex]);
                }
            }
            // rowCount is reused here as the roster's slot index, with 55-unit spacing.
            rowCount = 0;
            for (int j = 0; j < alreadyLight.Count; j++)
            {
                // Each lit entry takes slot j, so entry j = 2 sits at y = -110. The pause check
                // fires after the 1st, 11th and 21st lit entries.
                rowCount = j;
                GameObject entry = ObjectPoolManager.Instance.SpawnObject("TJRoleUIObj", roleParent.transform);
                // Lit entries show their own Face sprite and Name.
                entry.transform.GetChild(1).GetComponent<UISprite>().spriteName = alreadyLight[j].Face;
                entry.transform.GetChild(2).GetComponent<UILabel>().text = alreadyLight[j].Name;
                entry.name = alreadyLight[j].ID.ToString();
                entry.transform.localScale = new Vector3(1f, 1f, 1f);
                entry.transform.localPosition = new Vector3(1f, (float)rowCount * -55f, 1f);
                if (rowCount % rowsPerPause == 0)
                {
                    yield return new WaitForSecondsRealtime(0.006f);
                }
            }
            for (int j = 0; j < noneLight.Count; j++)
            {
                // Only Monster entries get an unlit placeholder with a generic sprite and a masked
                // name. Unlit entries of other types are left out of the roster.
                if (noneLight[j].Type == IllustratedType.Monster)
                {
                    GameObject entry = ObjectPoolManager.Instance.SpawnObject("TJRoleUIObj", roleParent.transform);
                    entry.transform.GetChild(1).GetComponent<UISprite>().spriteName = "DontKnow";
                    entry.transform.GetChild(2).GetComponent<UILabel>().text = "? ? ? ?";
                    entry.name = noneLight[j].ID.ToString();
                    entry.transform.localScale = new Vector3(1f, 1f, 1f);
                    // Incrementing before placement puts the first placeholder one slot below the
                    // last lit entry. With 4 lit entries, the last has rowCount 3, so the
                    // placeholder lands in slot 4 at y = -220.
                    rowCount++;
                    entry.transform.localPosition = new Vector3(1f, (float)rowCount * -55f, 1f);
                }
                // This check runs for every unlit entry, including the non-monster ones that were
                // skipped, using the current rowCount.
                if (rowCount % rowsPerPause == 0)
                {
                    yield return new WaitForSecondsRealtime(0.006f);
                }
            }
            // As with the achievement list, the grid is enabled only after all entries exist. The
            // scroll bar under PictureCJAllUI's first child is then set to 0.
            roleParent.GetComponent<UIGrid>().enabled = true;
            this.PictureCJAllUI.transform.GetChild(0).GetComponent<UIScrollBar>().value = 0f;
        }
        yield break;
    }
}
