/*
 * Provides static, type-generic access to entity records held by DBase. Reads come from DBase's
 * per-type cache. A save or delete first takes the cached list for the type and edits it by
 * appending, replacing at an index or removing by ID. It then passes the whole list to SaveAll,
 * which writes it to file with DBase.SaveToFile and afterwards refreshes the cache entry of each
 * touched object. Records are matched by comparing the string form of their ID property, read
 * through EBase.GetValue.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.DAL;
using System.Linq;
namespace Assets.Scripts.Model.Logic
{
    public class LBase
    {
        #region 相关查询

        /// <summary>
        /// 带条件查询
        /// </summary>
        public static List<T> Query<T>(Func<T, bool> predicate)where T : class
        {
            // The predicate runs in memory over the full cached list, so every query is one pass
            // over all records of the type.
            return ListAll<T>().Where(predicate).ToList();
        }

        /// <summary>
        /// 获取所有对象
        /// </summary>
        public static List<T> ListAll<T>() where T : class
        {
            List<object> _Temp = DBase.ListAllFromCache(typeof(T));

            // Each cached object is cast with as, so an entry that is not a T shows up as null in
            // the result instead of throwing.
            return _Temp.Select(c => c as T).ToList();
        }

        /// <summary>
        /// Gives the same result as ListAll&lt;T&gt;.
        /// </summary>
        public static List<T> ListAllObject<T>() where T : class
        {
            List<object> _Temp = DBase.ListAllFromCache(typeof(T));

            return _Temp.Select(c => c as T).ToList();
        }
        
        /// <summary>
        /// 获取所有的对象
        /// </summary>
        public static List<object> ListAll(Type type)
        {
            // Returns the cache list for the type without conversion, for callers that only have a
            // Type at run time.
            return DBase.ListAllFromCache(type);
        }

        /// <summary>
        /// 获取一个对象
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="id"></param>
        /// <returns></returns>
        public static T Get<T>(int id) where T : class
        {
            // The as cast yields null both when the returned object is null and when it is not a
            // T.
            return DBase.Get(typeof(T), id) as T;
        }

        /// <summary>
        /// 获取对象根据Type
        /// </summary>
        public static object Get(Type type, int id)
        {
            return DBase.Get(type, id);
        }
        #endregion

        #region 操作相关
        /// <summary>
        /// 根据ID保存对象
        /// </summary>
        public static int Save<T>(T obj, List<string> notWriteCol = null)where T : EBase
        {
            return SaveObj(obj, notWriteCol);
        }

        /// <summary>
        /// 保存对象，根据具体对对象；
        /// </summary>
        public static int SaveObj(object obj, List<string> notWriteCol = null)
        {
            //先获取TYPE对应的缓存里的所有对象；
            List<object> _Temp = DBase.ListAllFromCache(obj.GetType());

            // The cache list is chosen by obj.GetType(), so a subclass instance is looked up in
            // its own type's list, not its base type's.
            string _Id = ((EBase)obj).GetValue("ID").ToString();
            object _Object = _Temp.FirstOrDefault(c => ((EBase)c).GetValue("ID").ToString() == _Id);//用于判断是否已存在这个对象
            // No cached record shares the ID, so the object gets a fresh ID from
            // EditorGlobal.GetGateObjectNextID, computed against the current list, and is
            // appended.
            if (_Object == null)//则表示还没创建对象
            {
                ((EBase)obj).SetValue("ID", EditorGlobal.GetGateObjectNextID(obj.GetType(), _Temp));
                _Temp.Add(obj);
            }
            else//这个对象已创建了
            {
                // Replacing at the same index keeps the record's position, so the written list
                // keeps its order.
                int _index = _Temp.IndexOf(_Object);
                _Temp.RemoveAt(_index);
                _Temp.Insert(_index, (EBase)obj);
            }
            // isDelete is false, so the cache refresh treats obj as added or updated.
            SaveOne(obj.GetType(), _Temp, obj, false, notWriteCol);

            // Returns the ID as it stands after the save, which for a newly created object is the
            // ID assigned above.
            return int.Parse(((EBase)obj).GetValue("ID").ToString());
            
        }

        /// <summary>
        /// 删除对象
        /// </summary>
        public static void Delete<T>(int id, List<string> notWriteCol = null)where T : class
        {
            Delete(typeof(T), id, notWriteCol);
        }

        public static void Delete(Type type, int id, List<string> notWriteCol = null)
        {
            List<object> _Temp = DBase.ListAllFromCache(type);

            object _Object = _Temp.FirstOrDefault(c => ((EBase)c).GetValue("ID").ToString() == id.ToString());
            // An unknown ID returns before anything is written, so deleting a missing record
            // leaves both file and cache untouched.
            if (_Object == null)
            {
                return;
            }
            _Temp.Remove(_Object);

            // The removed object is passed along so SaveAll can refresh its cache entry with
            // isDelete true.
            SaveOne(type, _Temp, _Object, true, notWriteCol);
        }

        /// <summary>
        /// 对象家族删除
        /// </summary>
        public static void DeleteAll<T>(List<int> ids, List<string> notWriteCol = null)where T : class
        {
            DeleteAll(typeof(T), ids, notWriteCol);
        }

        public static void DeleteAll(Type type, List<int> ids, List<string> notWriteCol = null)
        {
            List<object> _Temp = DBase.ListAllFromCache(type);

            List<object> _Objects = new List<object>();
            // IDs that are not found are skipped, including repeats already removed earlier in
            // this loop.
            foreach (int id in ids)
            {
                object _ObjectTemp = _Temp.FirstOrDefault(c => ((EBase)c).GetValue("ID").ToString() == id.ToString());
                if (_ObjectTemp == null) continue;
                _Temp.Remove(_ObjectTemp);
                _Objects.Add(_ObjectTemp);
            }

            // SaveAll runs even when no ID matched, in which case the file is rewritten with the
            // unchanged list.
            SaveAll(type, _Temp, _Objects, true, notWriteCol);
        }


        /// <summary>
        /// 保存一个对象
        /// 
        /// </summary>
        private static void SaveOne(Type type, List<object> objlist, object obj, bool isDelete, List<string> notWriteCol = null)
        {
            // Wraps the single object in a list so that adds, updates and deletes all share
            // SaveAll's path.
            List<object> _Temp = new List<object>();
            _Temp.Add(obj);
            SaveAll(type, objlist, _Temp, isDelete, notWriteCol);
        }
    
        public static void SaveAll(Type type, List<object> objlist, List<object> objs, bool isDelete, List<string> notWriteCol = null)
        {
            // The default exclusions apply only when the caller passes null. A list supplied by
            // the caller is used as is, so it must name IsChange itself if that column is to be
            // skipped.
            if (notWriteCol == null)
            {
                notWriteCol = new List<string>();
                notWriteCol.Add("IsChange");
                // These are per-type columns kept out of the file. For example, saving an ERole
                // with no list excludes IsChange, FightAttribute and LevelModelList.
                if (type == typeof(EModelEvents))
                {
                    notWriteCol.Add("Paramets");
                    notWriteCol.Add("ParamList");
                    notWriteCol.Add("ToWard");
                    notWriteCol.Add("RangeList");
                }
                else if (type == typeof(ETips))
                {
                    notWriteCol.Add("Conditions");
                    notWriteCol.Add("Events");
                }
                else if (type == typeof(ERole))
                {
                    notWriteCol.Add("FightAttribute");
                    notWriteCol.Add("LevelModelList");
                }
                else if (type == typeof(ECharStatusModel))
                {
                    notWriteCol.Add("FightAttribute");
                }
                else if (type == typeof(EDrama))
                {
                    notWriteCol.Add("DramaItems");
                    notWriteCol.Add("Conditions");
                    notWriteCol.Add("Events");
                }
                else if (type == typeof(EDramaItem))
                {
                    notWriteCol.Add("Events");
                    notWriteCol.Add("Conditions");
                }
                else if (type == typeof(EGameObject))
                {
                    notWriteCol.Add("Events");
                }
                else if (type == typeof(ETask))
                {
                    notWriteCol.Add("ExcuteList");
                    notWriteCol.Add("ConditionList");
                    notWriteCol.Add("EventList");
                }
                else if (type == typeof(EProps))
                {
                    notWriteCol.Add("ConditionList");
                    notWriteCol.Add("EventList");
                }
            }

            // Select and ToList build a new list, so SaveToFile receives a separate list object
            // from the one the caller edited.
            List<object> _Temp = objlist.Select(c => c as object).ToList();
            // The whole list for the type is written first, and only then is each changed object
            // refreshed in the cache.
            DBase.SaveToFile(type, _Temp, notWriteCol);

            for (int i = 0; i < objs.Count; i++)
            {
                DBase.RefreshCache(objs[i] as EBase, isDelete);
            }
        }
        #endregion
    }
}
