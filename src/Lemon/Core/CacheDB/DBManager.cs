using System;
using System.Collections.Generic;
using Lemon.Extensions;

namespace Lemon.Core.CacheDB
{
    /// <summary>
    /// In-memory cache of table rows, kept per area (e.g. a language or region) and per entity type.
    /// Rows are found by their int ID property.
    /// </summary>
    public class DBManager : SingletonBase<DBManager>
    {
        private readonly Dictionary<string, Dictionary<Type, List<object>>> areas =
            new Dictionary<string, Dictionary<Type, List<object>>>();

        /// <summary>
        /// Registers the type's table in the area with these rows, replacing any table loaded before.
        /// An empty list still counts as a loaded table.
        /// </summary>
        public void LoadAreaTable(string area, Type type, List<object> data)
        {
            GetArea(area)[type] = new List<object>(data);
        }

        public void UnLoadAreaTable(string area, Type type)
        {
            GetArea(area).Remove(type);
        }

        /// <summary>
        /// The types whose tables are loaded in the area (a copy).
        /// </summary>
        public List<Type> GetAreaAllType(string area)
        {
            return new List<Type>(GetArea(area).Keys);
        }

        /// <summary>
        /// A copy of the type's rows, so callers may change the list without touching the cache; empty
        /// when the table is not loaded.
        /// </summary>
        public List<object> GetAreaALLData(string area, Type type)
        {
            List<object> table;
            if (!GetArea(area).TryGetValue(type, out table))
            {
                return new List<object>();
            }
            return new List<object>(table);
        }

        /// <summary>
        /// The cached row with this ID, or null.
        /// </summary>
        public object GetObject(string area, Type type, int id)
        {
            List<object> table;
            if (!GetArea(area).TryGetValue(type, out table))
            {
                return null;
            }
            int index = IndexOf(table, id);
            return index < 0 ? null : table[index];
        }

        /// <summary>
        /// Replaces the cached row with the same ID in place, or appends the object when no row has it.
        /// Nothing happens when the object's table is not loaded.
        /// </summary>
        public void SaveObject(string area, object obj)
        {
            List<object> table;
            if (!GetArea(area).TryGetValue(obj.GetType(), out table))
            {
                return;
            }
            int index = IndexOf(table, Convert.ToInt32(obj.GetProperty("ID")));
            if (index < 0)
            {
                table.Add(obj);
            }
            else
            {
                table[index] = obj;
            }
        }

        /// <summary>
        /// Removes the cached row with this ID, if any.
        /// </summary>
        public void DeleteObject(string area, Type type, int id)
        {
            List<object> table;
            if (!GetArea(area).TryGetValue(type, out table))
            {
                return;
            }
            int index = IndexOf(table, id);
            if (index >= 0)
            {
                table.RemoveAt(index);
            }
        }

        private Dictionary<Type, List<object>> GetArea(string area)
        {
            Dictionary<Type, List<object>> tables;
            if (!areas.TryGetValue(area, out tables))
            {
                tables = new Dictionary<Type, List<object>>();
                areas.Add(area, tables);
            }
            return tables;
        }

        private static int IndexOf(List<object> table, int id)
        {
            for (int i = 0; i < table.Count; i++)
            {
                if (table[i] != null && Convert.ToInt32(table[i].GetProperty("ID")) == id)
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
