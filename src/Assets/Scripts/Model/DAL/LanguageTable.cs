/*
 * Keeps a fixed list of translatable table fields and answers whether a given table name appears
 * in it. The static constructor fills TableFields once, before IsLanguageTable or any other first
 * use of the class. Every entry joins a table name, the literal ID and a field name with
 * underscores, and some entries add a suffix after a bar.
 */
using Lemon;
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.Logic;

namespace Assets.Scripts.Model.DAL
{
    public class LanguageTable
    {
        #region 可翻译的表字段列表
        /// <summary>
        /// Public and mutable, so anything added or removed at runtime changes what IsLanguageTable
        /// reports. Duplicates do no harm because lookups only test membership.
        /// </summary>
        public static List<string> TableFields;

        static LanguageTable()
        {
            TableFields = new List<string>();
            TableFields.Add("FormulaStoreName_ID_FormulaStoreName");
            TableFields.Add("Gate_ID_Description");
            TableFields.Add("MainInterface_ID_Text");
            TableFields.Add("MainInterface_ID_Text1");
            TableFields.Add("MainInterface_ID_Text2");
            TableFields.Add("PassiveSkills_ID_Name");
            TableFields.Add("PassiveSkills_ID_Description");
            TableFields.Add("Props_ID_Name");
            TableFields.Add("Props_ID_Description");
            TableFields.Add("Props_ID_Notes");
            TableFields.Add("PropsFormula_ID_Name");
            TableFields.Add("PropsFormula_ID_Description");
            TableFields.Add("Role_ID_Tag");
            TableFields.Add("Skills_ID_Name");
            TableFields.Add("Skills_ID_Description");
            TableFields.Add("Store_ID_StoreName");
            TableFields.Add("StoreProps_ID_Description");
            TableFields.Add("Greeting_ID_Context");
            TableFields.Add("OtherLanguageInfo_ID_Value");
            TableFields.Add("SkillMastery_ID_Name");
            TableFields.Add("SkillMastery_ID_Description");
            TableFields.Add("SkillMastery_ID_SkillKinds");
            TableFields.Add("SkillMastery_ID_SkillInstruct");
            TableFields.Add("SkillMastery_ID_OtherName");
            TableFields.Add("SkillMastery_ID_OtherType");
            TableFields.Add("SkillMastery_ID_OtherDescription");
            TableFields.Add("Drama_ID_Content");
            TableFields.Add("DramaItem_ID_Content");
            TableFields.Add("Task_ID_Name");
            TableFields.Add("Task_ID_Description");
            TableFields.Add("TaskExcute_ID_Description");
            TableFields.Add("TelnetDialog_ID_Text");
            TableFields.Add("Tips_ID_Content");
            TableFields.Add("Achievement_ID_Name");
            TableFields.Add("Achievement_ID_Description");
            TableFields.Add("Illustrated_ID_Name");
            TableFields.Add("Illustrated_ID_Description");
            TableFields.Add("NPCSayContent_ID_Context");

            TableFields.Add("Prompt_ID_Content");

            TableFields.Add("AttributeDefind_ID_AttrDefind");

            // IsLanguageTable does not read the part after the bar, since it compares only the
            // text before the first underscore; this entry counts as the table CharPartEvent.
            TableFields.Add("CharPartEvent_ID_Paramet1|EventName=StorySay");
            TableFields.Add("CharPartEvent_ID_Paramet3|EventName=StorySay");
            TableFields.Add("StoryEvent_ID_Paramet1|EventName=StorySay");
            TableFields.Add("StoryEvent_ID_Paramet3|EventName=StorySay");
            TableFields.Add("GameEvent_ID_Paramet1|EventName=StorySay");
            TableFields.Add("GameEvent_ID_Paramet3|EventName=StorySay");
            TableFields.Add("GateGameEvent_ID_Paramet1|EventName=StorySay");
            TableFields.Add("GateGameEvent_ID_Paramet3|EventName=StorySay");
            TableFields.Add("ActionEvent_ID_Paramet1|EventName=StorySay");
            TableFields.Add("ActionEvent_ID_Paramet3|EventName=StorySay");
            TableFields.Add("PromptKeyEvent_ID_Paramet1|EventName=StorySay");
            TableFields.Add("PromptKeyEvent_ID_Paramet3|EventName=StorySay");
        }
        #endregion

        /// <summary>
        /// Splits every entry again on each call and keeps the first segment. "Props" matches three
        /// entries and returns true, while a field name such as "Name" or a different case such as
        /// "props" returns false. Null or empty input returns false because no entry yields an
        /// empty first segment.
        /// </summary>
        public static bool IsLanguageTable(string tableName)
        {
            return TableFields.Select(c => c.Split('_').FirstOrDefault()).Contains(tableName);
        }
    }
}
