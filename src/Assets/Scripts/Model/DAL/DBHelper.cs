/*
 * Turns a parsed CSV table into a list of objects of a runtime type by reflection. Row 0 is read
 * as the header, mapping each column name to its index. Every later row becomes one new instance,
 * and each public property whose name matches a header is set from that row's cell after
 * conversion to the property's type. A cell that fails to convert is logged and skipped without
 * dropping the row.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Reflection;
using CsvLib;
using System.Collections;

namespace Assets.Scripts.Model.DAL
{
    public class DBHelper
    {

        #region 根据CSV对象反映射对象集合
        /// <summary>
        /// 根据CSV对象反映射对象集合
        /// </summary>
        /// <param name="csv">CSV数据</param>
        /// <param name="type">对象类型</param>
        /// <returns>对象集合</returns>
        public static List<object> ConvertToObject(CsvStreamReader csv, Type type)
        {
            List<object> list = new List<object>();

            // 行数
            int rowCount = csv.RowCount;
            // 列数
            int colCount = csv.ColCount;

            // 如果行数与列零则退出
            if (rowCount == 0 || colCount == 0)
            {
                // An empty table yields an empty list, and a table with only a header row also
                // yields none, since the object loop starts at row 1.
                return list;
            }

            // 原始数据
            ArrayList rawData = csv.GetRawData();

            // 提取属性列表
            Dictionary<string, int> propertyHeaders = new Dictionary<string, int>();
            for (int index = 0; index < colCount; index++)
            {
                // Header names become dictionary keys, so matching is case-sensitive, and a
                // repeated header name makes Add throw, which ends the whole conversion.
                propertyHeaders.Add(((ArrayList)rawData[0])[index].ToString(), index);
            }


            // 获取自定义对象类型属性
            PropertyInfo[] properties = type.GetProperties();

            // 生成对象
            for (int rowIndex = 1; rowIndex < rowCount; rowIndex++)
            {
                // 定义生成对象
                object entity = Activator.CreateInstance(type);

                //针对对象的每一个属性进行赋值
                foreach (PropertyInfo property in properties)
                {
                    // A property with no same-named column keeps its default value; for example,
                    // headers ID,Key,Value fill those three EConfig properties.
                    if (!propertyHeaders.ContainsKey(property.Name))
                    {
                        continue;
                    }
                    // 获取列索引
                    int columnIndex = propertyHeaders[property.Name];
                    // 获取当前的值对象
                    object value = ((ArrayList)rawData[rowIndex])[columnIndex];

                    // 如果对象为空字符串
                    if (value != null && value.ToString() == string.Empty)
                    {
                        // Empty cells become null, so the Convert calls below give the type's
                        // default: 0 for numbers, false for bool, DateTime.MinValue for dates, and
                        // an empty string for strings.
                        value = null;
                    }

                    // 赋值
                    try
                    {
                        if (property.PropertyType == typeof(Int32))
                        {
                            property.SetValue(entity, Convert.ToInt32(value), null);
                        }
                        else if (property.PropertyType == typeof(float))
                        {
                            // Floats and doubles parse with the invariant culture, so "1.5" reads
                            // the same on any machine locale; the other Convert calls use the
                            // current culture.
                            property.SetValue(entity, (float)Convert.ToDouble(value, CultureInfo.InvariantCulture), null);
                        }
                        else if (property.PropertyType == typeof(double))
                        {
                            property.SetValue(entity, Convert.ToDouble(value, CultureInfo.InvariantCulture), null);
                        }
                        else if (property.PropertyType == typeof(string))
                        {
                            property.SetValue(entity, Convert.ToString(value), null);
                        }
                        else if (property.PropertyType == typeof(DateTime))
                        {
                            property.SetValue(entity, Convert.ToDateTime(value), null);
                        }
                        else if (property.PropertyType == typeof(bool))
                        {
                            property.SetValue(entity, Convert.ToBoolean(value), null);
                        }
                        else if (property.PropertyType.IsEnum)
                        {
                            // Enum names match case-insensitively; an empty cell, already null
                            // here, makes value.ToString() throw, and the catch below logs it.
                            property.SetValue(entity, Enum.Parse(property.PropertyType, value.ToString(), true), null);
                        }
                        else
                        {
                            // Any other property type receives the raw cell object unchanged,
                            // which only succeeds if the setter accepts that object's runtime
                            // type.
                            property.SetValue(entity, value, null);
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failed conversion leaves that property at its default and the loop
                        // moves on, so the entity is still added to the list.
                        UnityEngine.Debug.Log(type.ToString() + " 表，属性" + property.Name + "值" + value + "转换为" + property.PropertyType + "类型失败！" + ex.Message);
                    }

                }
                //加入对象集合
                list.Add(entity);
            }

            // 返回列表
            return list;
        }
        #endregion
    }
}
