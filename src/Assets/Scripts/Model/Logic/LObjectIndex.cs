/*
 * Builds lookup tables over the objects that LBase.ListAllObject returns, so entity records can be
 * found by one or more attribute values without scanning them. GetObjectBy does the work. The
 * first query for a given type and key label scans that type's objects, groups them by a key made
 * of the chosen attribute values joined with '_', and stores the groups in the static objectIndex.
 * Later queries with the same type and label are dictionary lookups. The public Get and List
 * methods each fix a type, a label and the attribute selectors. InitAllIndex warms the tables up
 * front, and ClearIndex and ClearAll drop them so the next query rebuilds from current data.
 */
using Assets.Scripts.Model.Entity;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Model.Logic
{
    /// <summary>
    /// 对象索引，对象管理器会缓存所有对象，索引是建立在所有对象缓存之上的
    /// 索引数据不限制对象，通过泛型特化动态建立。使用方法同 LObject.ListObjectByAttributeName(string, string[])
    /// </summary>
    public class LObjectIndex
    {
        /// <summary>
        /// Guards only the parameterless InitAllIndex. The coroutine overload neither reads nor
        /// sets it, and ClearIndex and ClearAll do not reset it. After a clear, tables come back
        /// lazily on the next query, not through InitAllIndex().
        /// </summary>
        private static bool IsInit = false;
        /// <summary>
        /// 对象索引字典 - 使用函数运行时创建
        /// Key: 'TypeName_HowToGetThisKey'
        /// Value: Dictionary of all objects
        ///     -- Key: Value of key attributes, separated by '_'
        ///     -- Value: list of object that has same key attributes values
        /// </summary>
        /// <example> for class Apple:Fruit, has propertys: Name, Kind, Size, Weight
        /// an example of how to get this structure with C# 3.0 LINQ: 
        /// <code>
        /// var srcDict = new Dictionary&lt; string, List&lt; GameObject &gt; &gt;();
        /// var key = "Apple_Kind_Size";
        /// var ret = new Dictionary&lt;string, List&lt;object&gt; &gt;();
        /// if (srcDict.ContainsKey(key))
        /// {
        ///     var subDict = srcDict[key];
        ///     var bakDict = new List&lt; KeyValuePair&lt; string, Apple &gt; &gt;();
        ///     subDict.ForEach(s => {
        ///         var fruitKey = s.Kind + "_" + s.Size;
        ///         s.ForEach(t => { 
        ///             bakDict.Add(new KeyValuePair&lt; string, Apple &gt;(fruitKey, t));
        ///         });
        ///     });
        ///     // 按key分组
        ///     foreach(var itemGroup in bakDict.GroupBy(c => c.Key))
        ///     {
        ///         ret.Add(itemGroup.Key, itemGroup.Select(x => x.Value).ToList().Cast&lt;object&gt;().ToList());
        ///     }
        /// }
        /// </code>
        /// </example>
        private static Dictionary<string, Dictionary<string, List<object>>> objectIndex = new Dictionary<string, Dictionary<string, List<object>>>();
        /// <summary>
        /// Builds the tables up front by calling each query method once and throwing the result
        /// away. The calls run in sequence on the caller's thread, so this blocks until every scan
        /// has finished. A second call returns at once because of IsInit.
        /// </summary>
        public static void InitAllIndex()
        {
            if (IsInit) return;
            // The flag is set before the calls rather than after them. If any query throws partway
            // through, later calls still return immediately, and the tables that were not built
            // come back lazily on first use instead.
            IsInit = true;
            // 在这里调用所有我们喜欢得方法
            GetRoleByRoleName(string.Empty);
	        // The arguments here are placeholders whose only job is to reach GetObjectBy. The
	        // build scans every object of the type no matter what key is asked for, so these
	        // lookups usually miss and return null or an empty list. This is harmless.
	        GetGateObjectByNameAndType(string.Empty, GateObjectType.None);
	        GetGateObjectByName(string.Empty);
	        GetRoleBaseAttributeByRoleName(string.Empty);
	        GetSkillEndParamByRoleNameAndClipName(string.Empty, string.Empty);
	        // CharPartDeath and 0 are just some valid values. The EStatusFightAttribute table is
	        // built with every Type/OwnerID combination found in the data, not only this one.
	        GetStatusFightAttributeByTypeAndOwnerID(ModelType.CharPartDeath, 0);
	        GetFightRoleAttributeByTypeAndOwnerID(ModelType.CharPartDeath, 0);
	        GetCharActionModelByModelName(string.Empty);
	        GetSkillByCode(0);
	        GetSkillByClipName(string.Empty);
	        GetSkillByCharNameCode(string.Empty, 0);
	        GetDropModeByPropsID(0);
	        ListDramaItemByDramaID(0);
	        ListFBXEffectByCharName(string.Empty);
	        ListGameConditionByTypeAndOwnerID(ModelType.CharPartDeath, 0);
	        ListGameEventByTypeAndOwnerID(ModelType.CharPartDeath, 0);
	        ListGateGameConditionByTypeAndOwnerID(GateModelType.CharEnterFight, 0);
	        ListGateGameEventByTypeAndOwnerID(GateModelType.CharEnterFight, 0);
	        ListRoleSkillCastInitByCharName(string.Empty);
	        ListGateObjByGateID(0);
	        ListTaskExcuteByTaskID(0);
	        ListGameObjectEventByObjectID(0);
	        ListRoleLevelByModelName(string.Empty);
	        ListCharActionByModelID(0);
	        ListCharFightActionStepByModelID(0);
	        ListGreetingByOwnerID(0);
	        ListStoryEventByOwnerIDAndFrame(0, 0);
	        ListActionEventByOwnerIDAndFrame(0, 0);
            // This builds the "ESkills_CharName" table. GetSkillByCharName uses the same label and
            // selector, so it needs no call of its own here.
            ListSkillByCharName(string.Empty);
	        ListDropModelByModelName(string.Empty);
	        ListStatusFuncByModelID(0);
	        ListStatusEventByEventTypeAndOwnerId(string.Empty, 0);
	        // ListCharGroupEventByOwnerIDAndFrame is not among these calls, so its table is built
	        // by the first real query for it.
	        ListStatusEventByEventTypeAndOwnerIdAndLayer(string.Empty, 0, 0);
    	}

        /// <summary>
        /// Coroutine form of the warm-up, meant to be driven by Unity's StartCoroutine. It runs the
        /// same 33 queries in the same order. After each one it waits 0.02 s of scaled game time,
        /// so the whole run takes at least 0.66 s. Only then does it report progress, so a loading
        /// screen can update between scans. It does not touch IsInit. A later InitAllIndex()
        /// therefore still runs its calls, but they find the tables already built.
        /// </summary>
        public static IEnumerator InitAllIndex(Action<int> onProgress)
        {
	        // Must equal the number of steps below so that the last report reaches exactly 100. If
	        // a step is added or removed, both this count and every step's numerator must change.
	        int count = 33;
            // Progress is integer percent, step n reporting 100*n/33 with integer division. Step 1
            // gives 100/33 = 3 and step 2 gives 200/33 = 6. onProgress is first invoked here,
            // after the first wait, so a null callback throws at that point.
            GetRoleByRoleName(string.Empty); yield return new WaitForSeconds(0.02f); onProgress(100 / count);
            GetGateObjectByNameAndType(string.Empty, GateObjectType.None); yield return new WaitForSeconds(0.02f); onProgress(200 / count);
            GetGateObjectByName(string.Empty); yield return new WaitForSeconds(0.02f); onProgress(300 / count);
            GetRoleBaseAttributeByRoleName(string.Empty); yield return new WaitForSeconds(0.02f); onProgress(400 / count);
            GetSkillEndParamByRoleNameAndClipName(string.Empty, string.Empty); yield return new WaitForSeconds(0.02f); onProgress(500 / count);
            GetStatusFightAttributeByTypeAndOwnerID(ModelType.CharPartDeath, 0); yield return new WaitForSeconds(0.02f); onProgress(600 / count);
            GetFightRoleAttributeByTypeAndOwnerID(ModelType.CharPartDeath, 0); yield return new WaitForSeconds(0.02f); onProgress(700 / count);
            GetCharActionModelByModelName(string.Empty); yield return new WaitForSeconds(0.02f); onProgress(800 / count);
            GetSkillByCode(0); yield return new WaitForSeconds(0.02f); onProgress(900 / count);
            GetSkillByClipName(string.Empty); yield return new WaitForSeconds(0.02f); onProgress(1000 / count);
            GetSkillByCharNameCode(string.Empty, 0); yield return new WaitForSeconds(0.02f); onProgress(1100 / count);
            GetDropModeByPropsID(0); yield return new WaitForSeconds(0.02f); onProgress(1200 / count);
            ListDramaItemByDramaID(0); yield return new WaitForSeconds(0.02f); onProgress(1300 / count);
            ListFBXEffectByCharName(string.Empty); yield return new WaitForSeconds(0.02f); onProgress(1400 / count);
            ListGameConditionByTypeAndOwnerID(ModelType.CharPartDeath, 0); yield return new WaitForSeconds(0.02f); onProgress(1500 / count);
            ListGameEventByTypeAndOwnerID(ModelType.CharPartDeath, 0); yield return new WaitForSeconds(0.02f); onProgress(1600 / count);
            ListGateGameConditionByTypeAndOwnerID(GateModelType.CharEnterFight, 0); yield return new WaitForSeconds(0.02f); onProgress(1700 / count);
            ListGateGameEventByTypeAndOwnerID(GateModelType.CharEnterFight, 0); yield return new WaitForSeconds(0.02f); onProgress(1800 / count);
            ListRoleSkillCastInitByCharName(string.Empty); yield return new WaitForSeconds(0.02f); onProgress(1900 / count);
            ListGateObjByGateID(0); yield return new WaitForSeconds(0.02f); onProgress(2000 / count);
            ListTaskExcuteByTaskID(0); yield return new WaitForSeconds(0.02f); onProgress(2100 / count);
            ListGameObjectEventByObjectID(0); yield return new WaitForSeconds(0.02f); onProgress(2200 / count);
            ListRoleLevelByModelName(string.Empty); yield return new WaitForSeconds(0.02f); onProgress(2300 / count);
            ListCharActionByModelID(0); yield return new WaitForSeconds(0.02f); onProgress(2400 / count);
            ListCharFightActionStepByModelID(0); yield return new WaitForSeconds(0.02f); onProgress(2500 / count);
            ListGreetingByOwnerID(0); yield return new WaitForSeconds(0.02f); onProgress(2600 / count);
            ListStoryEventByOwnerIDAndFrame(0, 0); yield return new WaitForSeconds(0.02f); onProgress(2700 / count);
            ListActionEventByOwnerIDAndFrame(0, 0); yield return new WaitForSeconds(0.02f); onProgress(2800 / count);
            ListSkillByCharName(string.Empty); yield return new WaitForSeconds(0.02f); onProgress(2900 / count);
            ListDropModelByModelName(string.Empty); yield return new WaitForSeconds(0.02f); onProgress(3000 / count);
            ListStatusFuncByModelID(0); yield return new WaitForSeconds(0.02f); onProgress(3100 / count);
            ListStatusEventByEventTypeAndOwnerId(string.Empty, 0); yield return new WaitForSeconds(0.02f); onProgress(3200 / count);
            // The last step reports 3300/33 = 100 after its wait. Callers can treat 100 as the
            // signal that every table is built.
            ListStatusEventByEventTypeAndOwnerIdAndLayer(string.Empty, 0, 0); yield return new WaitForSeconds(0.02f); onProgress(3300 / count);
    	}
        /// <summary>
        /// 泛型继承，数据索引，数据量越大作用越明显
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="byName">将按此方法获取对象集合内的所有属性名的集合</param>
        /// <param name="keys">实际查找时，keys的参数，keys的顺序可以变化，但是key的数量不能发生变化，此数量就是由经过attrFunc内的方法返回的属性集合</param>
        /// <param name="attrFunc">将该对象的指定属性，返回为obj，可以不同转换，但obj应该是属性原来的值</param>
        /// <returns></returns>
        private static List<T> GetObjectBy<T>(string byName, string[] keys, params Func<T, object>[] attrFunc) where T : class 
        {
            // The cache key combines the type name with byName, so two types can reuse the same
            // label without clashing. For example, ListGameEventByTypeAndOwnerID and
            // ListGameConditionByTypeAndOwnerID both use "ModelType_OwnerID" but get
            // "EGameEvent_ModelType_OwnerID" and "EGameCondition_ModelType_OwnerID". byName is
            // only a label: the attrFunc selectors decide how objects are grouped. Two callers
            // using the same label for one type must therefore pass the same selectors, or
            // whichever builds first decides the grouping.
            var type = typeof(T);
            // 计算键
            var key = type.Name + "_" + byName;
            // The empty sub-dictionary registered here is what the Count check below treats as
            // "not built yet".
            if (!objectIndex.ContainsKey(key))
            {
                // 初始化
                objectIndex.Add(key, new Dictionary<string, List<object>>());
            }
            var srcDict = objectIndex[key];

            // 实际查找时的键
            var lookupKey = string.Empty;
            // The lookup key appends '_' after every value, mirroring how build keys are formed.
            // Keys ("5", "12") give "5_12_". Order matters: keys must appear in the same order as
            // attrFunc. Each key string must also equal the ToString() of the matching attribute
            // value. A null key concatenates as empty, so null and string.Empty both look up "_"
            // for a single key.
            for (int i = 0; i < keys.Length; i++)
            {
                lookupKey += keys[i] + "_";
            }

            // Builds only while the table is empty. If the type has no objects at all, nothing is
            // added and the table stays empty. Each later call then scans again and returns an
            // empty list.
            if (srcDict.Count ==  0)
            {
                // 数据索引字典 字典，用于以后检索 压缩后的内容
                var list = LBase.ListAllObject<T>();
                var bakDict = new List<KeyValuePair<string, T>>();
                for (int i = 0; i < list.Count; i++)
                {
                    var item = list[i];
                    var buildKey = string.Empty;
                    // Each selector's value is stringified and followed by '_'. An item with
                    // OwnerID 5 and Frame 12 gets "5_12_", matching the lookup key built above. A
                    // selector returning null makes ToString throw a NullReferenceException, which
                    // aborts the build.
                    for (int j = 0; j < attrFunc.Length; j++ )
                    {
                        buildKey += attrFunc[j](item).ToString() + "_";
                    }
                    bakDict.Add(new KeyValuePair<string, T>(buildKey, item));
                }
                // 按key分组
                foreach (var itemGroup in bakDict.GroupBy(c => c.Key))
                {
                    // GroupBy keeps items in their original list order within each group. This is
                    // why FirstOrDefault in the public methods returns the earliest object that
                    // LBase listed for a key.
                    srcDict.Add(itemGroup.Key, itemGroup.Select(x => x.Value).Cast<object>().ToList());
                }
            }

            // A miss returns a new empty list rather than null. The single-object methods then
            // yield null through FirstOrDefault.
            if (!srcDict.ContainsKey(lookupKey))
            {
                return new List<T>();
            }

            // ToList makes a new list on every call, so callers may change the returned list
            // without affecting the index. The elements themselves are the same object references
            // stored in the index.
            return srcDict[lookupKey].Select(x => x as T).ToList();
        }

        /// <summary>
        /// 清楚T的所有索引
        /// </summary>
        /// <param name="type"></param>
        public static void ClearIndex(Type type)
        {
            // Matching keys are collected first and removed afterwards. Removing from a Dictionary
            // while enumerating its Keys throws InvalidOperationException.
            var keys = new List<string>();
            foreach (var key in objectIndex.Keys)
            {
                // The trailing '_' limits the match to this exact type name. Clearing a type named
                // "EGameEvent" removes "EGameEvent_ModelType_OwnerID" but would not match a key
                // for a type whose name merely starts with "EGameEvent". Every table of the type
                // is removed, whatever its label.
                if (key.StartsWith(type.Name + "_"))
                {
                    keys.Add(key);
                }
            }
            for (int i = 0; i < keys.Count; i++ )
            {
                objectIndex.Remove(keys[i]);
            }
        }

        /// <summary>
        /// 清楚所有对象的所有索引
        /// </summary>
        public static void ClearAll()
        {
            // Drops every table of every type. Each one is rebuilt by its next query. IsInit stays
            // true, so InitAllIndex() will not rebuild them.
            objectIndex.Clear();
        }

        /// <summary>
        /// 根据RoleName，获取Role，数据量增大时，优势明显
        /// </summary>
        /// <param name="roleName"></param>
        /// <returns></returns>
        public static ERole GetRoleByRoleName(string roleName)
        {
            // With several roles sharing a name, the first in LBase order is returned. With none,
            // the result is null.
            var list = GetObjectBy<ERole>("RoleName", new[]{roleName}, c => c.RoleName);
            return list.FirstOrDefault();
        }

        /// <summary>
        /// 根据 Name - Type，获取GateObject，数据量增大时，优势明显
        /// </summary>
        /// <param name="name"></param>
        /// <param name="type">0，其他类别</param>
        /// <returns></returns>
        public static EGateObject GetGateObjectByNameAndType(string name, GateObjectType type)
        {
            // Two-attribute index on Name and Type. The lookup key is name, then '_', then
            // type.ToString(), then '_'. It only matches when c.Type stringifies to the same text
            // as the enum name passed in.
            var list = GetObjectBy<EGateObject>("Name_Type", new[]{name, type.ToString()}, c => c.Name, c => c.Type);
            return list.FirstOrDefault();
        }

        /// <summary>
        /// 根据 Name，获取GateObject，数据量增大时，优势明显
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public static EGateObject GetGateObjectByName(string name)
        {
            var list = GetObjectBy<EGateObject>("Name", new[]{name}, c => c.Name);
            // Separate from the Name_Type table. Here objects are grouped by Name alone, so this
            // table needs its own full scan of EGateObject on first use.
            return list.FirstOrDefault();
        }

        /// <summary>
        /// 根据RoleName，获取RoleBaseAttributeList，数据量增大时，优势明显
        /// </summary>
        /// <param name="roleName"></param>
        /// <returns></returns>
        public static ERoleBaseAttributeList GetRoleBaseAttributeByRoleName(string roleName)
        {
            var list = GetObjectBy<ERoleBaseAttributeList>("RoleName", new[]{roleName}, c => c.RoleName);
            return list.FirstOrDefault();
        }

        /// <summary>
        /// 根据RoleName - ClipName，获取SkillEndParam，数据量增大时，优势明显
        /// </summary>
        /// <param name="roleName"></param>
        /// <param name="clipName"></param>
        /// <returns></returns>
        public static ESkillEndParam GetSkillEndParamByRoleNameAndClipName(string roleName, string clipName)
        {
            // The label says RoleName, but grouping is by CharName and ClipName. The roleName
            // argument is therefore compared with each object's CharName.
            var list = GetObjectBy<ESkillEndParam>("RoleName_ClipName", new[]{roleName, clipName}, c => c.CharName, c => c.ClipName);
            return list.FirstOrDefault();
        }

        /// <summary>
        /// 根据Type - OwnerID，获取StatusFightAttribute，数据量增大时，优势明显
        /// </summary>
        /// <param name="type"></param>
        /// <param name="ownerID"></param>
        /// <returns></returns>
        public static EStatusFightAttribute GetStatusFightAttributeByTypeAndOwnerID(ModelType type, int ownerID)
        {
            // EStatusFightAttribute and EFightRoleAttribute use the same label but are stored
            // under different type-name prefixes. Each gets its own table.
            var list = GetObjectBy<EStatusFightAttribute>("Type_OwnerID", new[]{type.ToString(), ownerID.ToString()}, c => c.Type, c => c.OwnerID);
            return list.FirstOrDefault();
        }

        /// <summary>
        /// 根据Type - OwnerID，获取FightRoleAttribute，数据量增大时，优势明显
        /// </summary>
        /// <param name="type"></param>
        /// <param name="ownerID"></param>
        /// <returns></returns>
        public static EFightRoleAttribute GetFightRoleAttributeByTypeAndOwnerID(ModelType type, int ownerID)
        {
            var list = GetObjectBy<EFightRoleAttribute>("Type_OwnerID", new[]{type.ToString(), ownerID.ToString()}, c => c.Type, c => c.OwnerID);
            return list.FirstOrDefault();
        }

        /// <summary>
        /// 根据ModelName，获取CharActionModel，数据量增大时，优势明显
        /// </summary>
        /// <param name="modelName"></param>
        /// <returns></returns>
        public static ECharActionModel GetCharActionModelByModelName(string modelName)
        {
            var list = GetObjectBy<ECharActionModel>("ModelName", new[]{modelName}, c => c.ModelName);
            return list.FirstOrDefault();
        }

        /// <summary>
        /// 根据Code，获取Skill，数据量增大时，优势明显
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public static ESkills GetSkillByCode(int code)
        {
            // Grouping uses the result of GetSkillCode(), evaluated once per skill while the table
            // is built. A skill whose code changes afterwards stays filed under the old value
            // until the ESkills tables are cleared.
            var list = GetObjectBy<ESkills>("Code", new[]{code.ToString()}, c => c.GetSkillCode());
            return list.FirstOrDefault();
        }

        /// <summary>
        /// 根据ClipName，获取Skill，数据量增大时，优势明显
        /// </summary>
        /// <param name="clipName"></param>
        /// <returns></returns>
        public static ESkills GetSkillByClipName(string clipName)
        {
            var list = GetObjectBy<ESkills>("ClipName", new[]{clipName}, c => c.ClipName);
            return list.FirstOrDefault();
        }

        /// <summary>
        /// 根据CharName - Code，获取Skill，数据量增大时，优势明显
        /// </summary>
        /// <param name="charName"></param>
        /// <param name="code"></param>
        /// <returns></returns>
        public static ESkills GetSkillByCharNameCode(string charName, int code)
        {
            // Key order is CharName then code, matching the selector order. Asking for charName
            // "X" and code 3 looks up "X_3_".
            var list = GetObjectBy<ESkills>("CharName_Code", new[]{charName, code.ToString()}, c => c.CharName, c => c.GetSkillCode());
            return list.FirstOrDefault();
        }

        /// <summary>
        /// 根据CharName，获取Skill列表，数据量增大时，优势明显
        /// </summary>
        /// <param name="charName"></param>
        /// <returns></returns>
        public static List<ESkills> GetSkillByCharName(string charName)
        {
            // Shares the "ESkills_CharName" table with ListSkillByCharName, since label and
            // selector are identical. Whichever of the two runs first builds it for both.
            var list = GetObjectBy<ESkills>("CharName", new[]{charName}, c => c.CharName);
            return list;
        }

        /// <summary>
        /// 根据PropsID，获取DropModel，数据量增大时，优势明显
        /// </summary>
        /// <param name="propsID"></param>
        /// <returns></returns>
        public static EDropModel GetDropModeByPropsID(int propsID)
        {
            var list = GetObjectBy<EDropModel>("PropsID", new[]{propsID.ToString()}, c => c.PropsID);
            // Returns the first drop model listed for the given PropsID, or null when none has it.
            return list.FirstOrDefault();
        }

        /// <summary>
        /// 根据DramaID，获取DramaItem，数据量增大时，优势明显
        /// </summary>
        /// <param name="dramaID"></param>
        /// <returns></returns>
        public static List<EDramaItem> ListDramaItemByDramaID(int dramaID)
        {
            var list = GetObjectBy<EDramaItem>("DramaID", new[]{dramaID.ToString()}, c => c.DramaID);
            return list;
        }

        /// <summary>
        /// 根据CharName，获取FBX，数据量增大时，优势明显
        /// </summary>
        /// <param name="charName"></param>
        /// <returns></returns>
        public static List<EFBX> ListFBXEffectByCharName(string charName)
        {
            // The label is CharName, but the selector reads each EFBX object's Name. charName is
            // compared with that Name value.
            var list = GetObjectBy<EFBX>("CharName", new[]{charName}, c => c.Name);
            return list;
        }

        /// <summary>
        /// 根据Type - OwnerID，获取GameCondition，数据量增大时，优势明显
        /// </summary>
        /// <param name="type"></param>
        /// <param name="ownerID"></param>
        /// <returns></returns>
        public static List<EGameCondition> ListGameConditionByTypeAndOwnerID(ModelType type, int ownerID)
        {
            // The type is stringified on both sides: the argument with type.ToString() and each
            // object's Type through the selector. Lookups match only when both give identical
            // text.
            var list = GetObjectBy<EGameCondition>("ModelType_OwnerID", new[]{type.ToString(), ownerID.ToString()}, c => c.Type, c => c.OwnerID);
            return list;
        }

        /// <summary>
        /// 根据Type - OwnerID，获取GameEvent，数据量增大时，优势明显
        /// </summary>
        /// <param name="type"></param>
        /// <param name="ownerID"></param>
        /// <returns></returns>
        public static List<EGameEvent> ListGameEventByTypeAndOwnerID(ModelType type, int ownerID)
        {
            var list = GetObjectBy<EGameEvent>("ModelType_OwnerID", new[]{type.ToString(), ownerID.ToString()}, c => c.Type, c => c.OwnerID);
            return list;
        }

        /// <summary>
        /// 根据Type - OwnerID，获取GateGameCondition，数据量增大时，优势明显
        /// </summary>
        /// <param name="type"></param>
        /// <param name="ownerID"></param>
        /// <returns></returns>
        public static List<EGateGameCondition> ListGateGameConditionByTypeAndOwnerID(GateModelType type, int ownerID)
        {
            var list = GetObjectBy<EGateGameCondition>("ModelType_OwnerID", new[]{type.ToString(), ownerID.ToString()}, c => c.Type, c => c.OwnerID);
            return list;
        }

        /// <summary>
        /// 根据Type - OwnerID，获取GateGameEvent，数据量增大时，优势明显
        /// </summary>
        /// <param name="type"></param>
        /// <param name="ownerID"></param>
        /// <returns></returns>
        public static List<EGateGameEvent> ListGateGameEventByTypeAndOwnerID(GateModelType type, int ownerID)
        {
            var list = GetObjectBy<EGateGameEvent>("ModelType_OwnerID", new[]{type.ToString(), ownerID.ToString()}, c => c.Type, c => c.OwnerID);
            return list;
        }

        /// <summary>
        /// 根据CharName，获取RoleSkillCastInit，数据量增大时，优势明显
        /// </summary>
        /// <param name="charName"></param>
        /// <returns></returns>
        public static List<ERoleSkillCastInit> ListRoleSkillCastInitByCharName(string charName)
        {
            // Grouped by RoleName under the label "RoleName", so charName is compared with each
            // object's RoleName.
            var list = GetObjectBy<ERoleSkillCastInit>("RoleName", new[]{charName}, c => c.RoleName);
            return list;
        }

        /// <summary>
        /// 根据GateID，获取GateObj，数据量增大时，优势明显
        /// </summary>
        /// <param name="gateID"></param>
        /// <returns></returns>
        public static List<EGateObject> ListGateObjByGateID(int gateID)
        {
            // A third EGateObject table, this one keyed by GateID. Together with the Name and
            // Name_Type tables, the first use of each scans the gate objects separately.
            var list = GetObjectBy<EGateObject>("GateID", new[]{gateID.ToString()}, c => c.GateID);
            return list;
        }

        /// <summary>
        /// 根据TaskID，获取TaskExcute，数据量增大时，优势明显
        /// </summary>
        /// <param name="taskID"></param>
        /// <returns></returns>
        public static List<ETaskExcute> ListTaskExcuteByTaskID(int taskID)
        {
            var list = GetObjectBy<ETaskExcute>("TaskID", new[]{taskID.ToString()}, c => c.TaskID);
            return list;
        }

        /// <summary>
        /// 根据ObjectID，获取GameObjectEvent，数据量增大时，优势明显
        /// </summary>
        /// <param name="objectID"></param>
        /// <returns></returns>
        public static List<EGameObjectEvent> ListGameObjectEventByObjectID(int objectID)
        {
            var list = GetObjectBy<EGameObjectEvent>("ObjectID", new[]{objectID.ToString()}, c => c.ObjectID);
            return list;
        }

        /// <summary>
        /// 根据ModelName，获取RoleLevel，数据量增大时，优势明显
        /// </summary>
        /// <param name="modelName"></param>
        /// <returns></returns>
        public static List<ERoleLevel> ListRoleLevelByModelName(string modelName)
        {
            var list = GetObjectBy<ERoleLevel>("ModelName", new[]{modelName}, c => c.ModelName);
            return list;
        }

        /// <summary>
        /// 根据ModelID，获取CharAction，数据量增大时，优势明显
        /// </summary>
        /// <param name="modelID"></param>
        /// <returns></returns>
        public static List<ECharActionList> ListCharActionByModelID(int modelID)
        {
            // The parameter is called modelID, but it is compared with each ECharActionList's
            // ConfigID.
            var list = GetObjectBy<ECharActionList>("ConfigID", new[]{modelID.ToString()}, c => c.ConfigID);
            return list;
        }

        /// <summary>
        /// 根据ModelID，获取CharFightActionStep，数据量增大时，优势明显
        /// </summary>
        /// <param name="modelID"></param>
        /// <returns></returns>
        public static List<ECharFightActionStep> ListCharFightActionStepByModelID(int modelID)
        {
            var list = GetObjectBy<ECharFightActionStep>("ModelID", new[]{modelID.ToString()}, c => c.ModelID);
            return list;
        }

        /// <summary>
        /// 根据OwnerID，获取Greeting，数据量增大时，优势明显
        /// </summary>
        /// <param name="ownerID"></param>
        /// <returns></returns>
        public static List<EGreeting> ListGreetingByOwnerID(int ownerID)
        {
            var list = GetObjectBy<EGreeting>("OwnerID", new[]{ownerID.ToString()}, c => c.OwnerID);
            return list;
        }

        /// <summary>
        /// 根据OwnerID - Frame，获取StoryEvent，数据量增大时，优势明显
        /// </summary>
        /// <param name="ownerID"></param>
        /// <param name="frame"></param>
        /// <returns></returns>
        public static List<EStoryEvent> ListStoryEventByOwnerIDAndFrame(int ownerID, int frame)
        {
            // Owner 5 at frame 12 looks up "5_12_" in the "EStoryEvent_OwnerID_Frame" table. Only
            // events whose OwnerID and Frame both match are returned.
            var list = GetObjectBy<EStoryEvent>("OwnerID_Frame", new[]{ownerID.ToString(), frame.ToString()}, c => c.OwnerID, c => c.Frame);
            return list;
        }

        /// <summary>
        /// 根据OwnerID - Frame，获取CharGroupEvent，数据量增大时，优势明显
        /// </summary>
        /// <param name="ownerID"></param>
        /// <param name="frame"></param>
        /// <returns></returns>
        public static List<ECharGroupEvent> ListCharGroupEventByOwnerIDAndFrame(int ownerID, int frame)
        {
            // Not warmed by either InitAllIndex form, so the first call pays for the full
            // ECharGroupEvent scan.
            var list = GetObjectBy<ECharGroupEvent>("OwnerID_Frame", new[]{ownerID.ToString(), frame.ToString()}, c => c.OwnerID, c => c.Frame);
            return list;
        }

        /// <summary>
        /// 根据OwnerID - Frame，获取ActionEvent，数据量增大时，优势明显
        /// </summary>
        /// <param name="ownerID"></param>
        /// <param name="frame"></param>
        /// <returns></returns>
        public static List<EActionEvent> ListActionEventByOwnerIDAndFrame(int ownerID, int frame)
        {
            var list = GetObjectBy<EActionEvent>("OwnerID_Frame", new[]{ownerID.ToString(), frame.ToString()}, c => c.OwnerID, c => c.Frame);
            return list;
        }

        /// <summary>
        /// 根据CharName，获取Skill，数据量增大时，优势明显
        /// </summary>
        /// <param name="charName"></param>
        /// <returns></returns>
        public static List<ESkills> ListSkillByCharName(string charName)
        {
            var list = GetObjectBy<ESkills>("CharName", new[]{charName}, c => c.CharName);
            return list;
        }

        /// <summary>
        /// 根据ModelName，获取DropModel，数据量增大时，优势明显
        /// </summary>
        /// <param name="modelName"></param>
        /// <returns></returns>
        public static List<EDropModel> ListDropModelByModelName(string modelName)
        {
            var list = GetObjectBy<EDropModel>("ModelName", new[]{modelName}, c => c.ModelName);
            return list;
        }

        /// <summary>
        /// 根据OwnerID，获取StatusFunc，数据量增大时，优势明显
        /// </summary>
        /// <param name="ownerID"></param>
        /// <returns></returns>
        public static List<EStatusFuncEvent> ListStatusFuncByModelID(int ownerID)
        {
            // The parameter is named ownerID despite the method name. It is compared with each
            // EStatusFuncEvent's OwnerID.
            var list = GetObjectBy<EStatusFuncEvent>("OwnerID", new[]{ownerID.ToString()}, c => c.OwnerID);
            return list;
        }

        /// <summary>
        /// 根据EventType - OwnerId - LayerCount，获取StatusEvent，数据量增大时，优势明显
        /// </summary>
        /// <param name="type"></param>
        /// <param name="ownerID"></param>
        /// <param name="layerCount"></param>
        /// <returns></returns>
        public static List<EStatusEvent> ListStatusEventByEventTypeAndOwnerIdAndLayer(string type, int ownerID, int layerCount)
        {
            // Three-part key in selector order Type, OwnerID, IndexID. layerCount is matched
            // against IndexID, so type "A", owner 7 and layer 2 look up "A_7_2_".
            var list = GetObjectBy<EStatusEvent>("Type_OwnerID_IndexID", new[]{type, ownerID.ToString(), layerCount.ToString()}, c => c.Type, c => c.OwnerID, c => c.IndexID);
            return list;
        }

        /// <summary>
        /// 根据EventType - OwnerId，获取StatusEvent，数据量增大时，优势明显
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static List<EStatusEvent> ListStatusEventByEventTypeAndOwnerId(string type, int ownerID)
        {
            // Uses its own "EStatusEvent_Type_OwnerID" table, separate from the three-part one
            // above. It returns every layer for the type and owner in a single list.
            var list = GetObjectBy<EStatusEvent>("Type_OwnerID", new[]{type, ownerID.ToString()}, c => c.Type, c => c.OwnerID);
            return list;
        }

    }
}
