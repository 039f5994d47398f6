/*
 * Loads CSV tables into typed entity lists, keeps them in the default area of DBManager's cache,
 * and writes edited lists back to CSV. Lookups go through MakeSureToCache, which loads a type's
 * table from file the first time it is needed. Gate-scoped types are read as one CSV per gate
 * folder and joined into one list; other types come from a single CSV. In the editor, files are
 * read from disk under the working directory; elsewhere they come through GameResource as text
 * assets. SaveToFile keeps only the selected gate's records, writes them, then clears LObjectIndex
 * for the type. A separate per-language path skips DBManager and caches lists in two static
 * dictionaries.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.Logic;
using Lemon;
using Lemon.Core.CacheDB;
using Lemon.Extensions;
using UnityEngine;

namespace Assets.Scripts.Model.DAL
{
    public class DBase
    {
        /// <summary>
        /// Relative to Environment.CurrentDirectory. Gate CSVs sit in a subfolder named after the
        /// gate, and backslash is the separator throughout.
        /// </summary>
        public static string DBDir = @"\Assets\Csv\Resources\csv\";

        /// <summary>
        /// Per-language caches used by ListAll. "EN" lists go in enTypeList. Every other language
        /// shares chTypeList, keyed only by type, so later calls return whichever non-EN language
        /// was loaded first for that type.
        /// </summary>
        private static Dictionary<Type, List<object>> enTypeList = new Dictionary<Type, List<object>>();
        private static Dictionary<Type, List<object>> chTypeList = new Dictionary<Type, List<object>>();

        static DBase()
        {
            // 确保EConfig和EGate一定会被预加载
            MakeSureToCache(typeof(EConfig));
            // EGate has to be cached before any gate-scoped type loads, because ListAllFromFile
            // walks the gates through ListAllFromCache<EGate>.
            MakeSureToCache(typeof(EGate));
        }

        /// <summary>
        /// Loads the type's table on first use, then asks the default area for the record with this
        /// ID.
        /// </summary>
        public static object Get(Type type, int id)
        {
            MakeSureToCache(type);
            return DBManager.Instance.GetObject(ConfigManager.DefaultArea, type, id);
        }

        public static List<object> ListAllFromCache(Type type)
        {
            MakeSureToCache(type);
            return DBManager.Instance.GetAreaALLData(ConfigManager.DefaultArea, type);
        }

        private static List<T> ListAllFromCache<T>() where T : class
        {
            var objs = ListAllFromCache(typeof(T));
            // The as cast turns an element of another type into null instead of throwing.
            return objs.Select(c => c as T).ToList();
        }

        /// <summary>
        /// Does nothing unless the type's table is already cached, so it never triggers a load.
        /// </summary>
        public static void RefreshCache(EBase obj, bool isDelete)
        {
            if (!DBManager.Instance.GetAreaAllType(ConfigManager.DefaultArea).Contains(obj.GetType()))
            {
                return;
            }
            // IsChange is cleared on the object itself before it is deleted or saved back into the
            // area.
            obj.SetValue("IsChange", false);
            if (isDelete)
            {
                // The ID property is turned into a string and parsed back, so any value whose text
                // is an integer works here.
                DBManager.Instance.DeleteObject(ConfigManager.DefaultArea, obj.GetType(), int.Parse(obj.GetValue("ID").ToString()));
            }
            else
            {
                DBManager.Instance.SaveObject(ConfigManager.DefaultArea, obj);
            }
        }

        /// <summary>
        /// Reads straight from CSV and leaves the DBManager cache untouched.
        /// </summary>
        public static List<T> ListAllFromFile<T>() where T : class
        {
            var objs = ListAllFromFile(typeof(T));
            return objs == null ? null : objs.Select(c => c as T).ToList();
        }

        /// <summary>
        /// Gate-scoped types read one CSV per cached gate and join the results. A gate whose file
        /// is missing is skipped, and a gate that throws is logged and skipped, so the remaining
        /// gates still load. Other types read one CSV and give an empty list if it cannot be
        /// opened.
        /// </summary>
        private static List<object> ListAllFromFile(Type type)
        {
            if (EditorGlobal.IsGateObject(type))
            {
                var objs = new List<object>();
                var gates = ListAllFromCache<EGate>();
                foreach (var gate in gates)
                {
                    try
                    {
                        var gateCsv = LoadCsv(type, gate.Name);
                        if (gateCsv == null)
                            continue;

                        objs.AddRange(DBHelper.ConvertToObject(gateCsv, type));
                    }
                    catch (Exception ex)
                    {
                        Debug.Log(gate.Name + " " + ex.Message+" "+ex.StackTrace);
                    }
                }

                return objs;
            }
            else
            {
                var objs = new List<object>();
                var csv = LoadCsv(type, null);
                if (csv == null)
                    return objs;

                return DBHelper.ConvertToObject(csv, type);
            }
        }

        public static void SaveToFile<T>(List<T> data, List<string> notWriteCol = null)
        {
            SaveToFile(typeof(T), data.Select(c => (object)c).ToList(), notWriteCol);
        }

        public static void SaveToFile(Type type, List<object> data, List<string> notWriteCol = null)
        {
            // Drops records outside the selected gate's ID block before writing. The file goes
            // into that gate's folder, or into the root folder when no gate is selected or the
            // type is not gate-scoped.
            data = FilterGateData(type, data);
            // create is true, so a missing folder and file are made before the writer saves.
            var path = GetRealPath(type, EditorGlobal.GetGateName(type), true);
            var csv = new CsvLib.CsvStreamWriter();
            csv.FileEncoding = Encoding.UTF8;
            csv.AddData(data, type, 1, notWriteCol);
            csv.Save(path);

            // Runs only after the file has been written.
            LObjectIndex.ClearIndex(type);
        }

        public static List<object> FilterGateData(Type type, List<object> data)
        {
            if (!EditorGlobal.IsGateObject(type))
            {
                return data;
            }
            var gate = EditorGlobal.GetSelectedGate();
            if (gate == null)
            {
                return data;
            }

            // Keeps IDs in [gate.ID * GateStep, (gate.ID + 1) * GateStep). With GateStep 1000000
            // and gate ID 3, that is 3000000 to 3999999. Each element must be an EBase whose ID is
            // a boxed int, or the unboxing cast throws.
            return data.Where(d => (int)(d as EBase).GetValue("ID") >= gate.ID * EditorGlobal.GateStep
                                   && (int)(d as EBase).GetValue("ID") < (gate.ID + 1) * EditorGlobal.GateStep).ToList();
        }

        public static List<T> FilterGateData<T>(List<T> data)
        {
            if (!EditorGlobal.IsGateObject(typeof(T)))
            {
                // A non-gate type, or no selected gate, returns the same list instance unchanged.
                return data;
            }
            var gate = EditorGlobal.GetSelectedGate();
            if (gate == null)
            {
                return data;
            }

            return data.Where(d => (int)(d as EBase).GetValue("ID") >= gate.ID * EditorGlobal.GateStep
                                   && (int)(d as EBase).GetValue("ID") < (gate.ID + 1) * EditorGlobal.GateStep).ToList();
        }

        public static void UnLoad<T>()
        {
            DBManager.Instance.UnLoadAreaTable(ConfigManager.DefaultArea, typeof(T));
        }

        private static CsvLib.CsvStreamReader LoadCsv(Type type, string gateName)
        {
            CsvLib.CsvStreamReader csv = null;
            // TrimStart removes every leading 'E', so ETask becomes Task.
            string typeName = type.Name.TrimStart('E');

            if (Application.isEditor)
            {
                // In the editor the file on disk is opened. Any failure to open it gives null.
                string path = GetRealPath(type, gateName);
                try
                {
                    csv = new CsvLib.CsvStreamReader(path);
                }
                catch
                {
                    return null;
                }

            }
            else
            {
                // At runtime the resource name is gate\Type, or just Type, under csv\\. A missing
                // asset leaves text null, so text.bytes throws and the catch returns null.
                var name = (!string.IsNullOrEmpty(gateName)) ? (gateName + @"\" + typeName) : typeName;
                try
                {
                    var text = Model.Logic.GameResource.Load("csv\\" + name, typeof(TextAsset)) as TextAsset;
                    var reader = new StreamReader(new MemoryStream(text.bytes));

                    csv = new CsvLib.CsvStreamReader(reader);

                    // The stream is closed and the asset unloaded right after the CSV reader is
                    // built.
                    reader.Close();
                    Resources.UnloadAsset(text);
                    text = null;
                }
                catch
                {

                    return null;
                }

            }
            return csv;
        }

        /// <summary>
        /// Builds root + DBDir + [gate\] + Type[_Language].csv. For example, ETask with gate G1
        /// gives ...\csv\G1\Task.csv.
        /// </summary>
        private static string GetRealPath(Type type, string gateName = null, bool create = false)
        {
            string typeName = type.Name.TrimStart('E');
            string root = Environment.CurrentDirectory;

            string path = string.Empty;
            if(!string.IsNullOrEmpty(gateName))
            {
                path = (root + DBDir + gateName + "\\");
            }
            else
            {
                path = (root + DBDir);
            }

            // Language tables, Story and PromptKey get a suffix with LGame.CurrentLanguage, e.g.
            // Story_EN.csv, so each language keeps its own file.
            if (LanguageTable.IsLanguageTable(typeName)|| typeName=="Story" || typeName == "PromptKey")
            {
                path += typeName + "_" + LGame.CurrentLanguage + ".csv";
            }
            else
            {
                path += typeName + ".csv";
            }

            
            // With create set, a missing directory and an empty file are made so the CSV writer
            // has a target. Without it the path may point to nothing.
            if (create && !File.Exists(path))
            {
                string dir = Path.GetDirectoryName(path);
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }
                var fs = File.Create(path);
                fs.Close();
            }

            return path;
        }

        private static void MakeSureToCache(Type type)
        {
            var types = DBManager.Instance.GetAreaAllType(ConfigManager.DefaultArea);
            // The table loads only when the type is not yet in the area. A failed load is logged,
            // not rethrown, so the caller goes on to read whatever the area holds.
            if (!types.Any(c => c != null && c == type))
            {
                try
                {
                    DBManager.Instance.LoadAreaTable(ConfigManager.DefaultArea, type, ListAllFromFile(type));
                }
                catch (Exception e)
                {
                    UnityEngine.Debug.LogError(e);
                }
            }
        }

        #region 支持多语言的处理
        public static T Get<T>(int id, string language) where T : class
        {
            var objs = ListAll<T>(language);
            // Linear search over the per-language list. IDs are compared through Convert.ToInt32
            // on the ID property.
            return objs.FirstOrDefault(c => Convert.ToInt32(c.GetProperty("ID")) == id);
        }

        public static List<T> ListAll<T>(string language) where T : class
        {
            Type type = typeof(T);

            if (language == "EN")
            {
                if (!enTypeList.ContainsKey(type))
                {
                    List<object> objs = ListAllFromFileByLanguage(typeof(T), language);
                    enTypeList.Add(type, objs);
                }

                var typeList = enTypeList[type];
                return typeList == null ? null : typeList.Select(c => c as T).ToList();
            }
            else
            {
                if (!chTypeList.ContainsKey(type))
                {
                    List<object> objs = ListAllFromFileByLanguage(typeof(T), language);
                    chTypeList.Add(type, objs);
                }

                var typeList = chTypeList[type];
                return typeList == null ? null : typeList.Select(c => c as T).ToList();
            }
        }

        /// <summary>
        /// Same gate and non-gate handling as ListAllFromFile, but it always loads through
        /// GameResource, even in the editor, and uses language-suffixed resource names.
        /// </summary>
        private static List<object> ListAllFromFileByLanguage(Type type, string language)
        {
            if (EditorGlobal.IsGateObject(type))
            {
                var objs = new List<object>();
                var gates = ListAllFromCache<EGate>();
                foreach (var gate in gates)
                {
                    try
                    {
                        var gateCsv = LoadCsvByLanguage(type, gate.Name, language);
                        if (gateCsv == null)
                            continue;

                        objs.AddRange(DBHelper.ConvertToObject(gateCsv, type));
                    }
                    catch (Exception ex)
                    {
                        Debug.Log(gate.Name + " " + ex.Message + " " + ex.StackTrace);
                    }
                }

                return objs;
            }
            else
            {
                var objs = new List<object>();
                var csv = LoadCsvByLanguage(type, null, language);
                if (csv == null)
                    return objs;

                return DBHelper.ConvertToObject(csv, type);
            }
        }

        private static CsvLib.CsvStreamReader LoadCsvByLanguage(Type type, string gateName, string language)
        {
            CsvLib.CsvStreamReader csv = null;
            string typeName = type.Name.TrimStart('E');

            // For example, gate G1, ETask and language EN give csv\\G1\\Task_EN. A null or empty
            // language adds no suffix.
            var name = (!string.IsNullOrEmpty(gateName)) ? (gateName + @"\" + typeName) : typeName;
            if (!string.IsNullOrEmpty(language))
            {
                name = name + "_" + language;
            }

            try
            {
                var text = Model.Logic.GameResource.Load("csv\\" + name, typeof(TextAsset)) as TextAsset;
                var reader = new StreamReader(new MemoryStream(text.bytes));

                csv = new CsvLib.CsvStreamReader(reader);

                reader.Close();
                Resources.UnloadAsset(text);
                text = null;
            }
            catch
            {
                // A missing resource is logged by name and gives null, which callers treat as
                // having no rows.
                UnityEngine.Debug.Log("文件不存在:" + name);
                return null;
            }

            return csv;
        }
        #endregion
    }
}
