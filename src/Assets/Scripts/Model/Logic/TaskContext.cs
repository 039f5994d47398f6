/*
 * Stores named condition parameters as plain objects in a private dictionary, next to a role
 * record, and returns them converted to whatever type the caller asks for. SetParamsValue inserts
 * a value or overwrites the existing one, so each name holds only its latest value. GetParamsValue
 * returns the type's default for a name that was never set.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Model.InstanceModel;

namespace Assets.Scripts.Model.Logic
{
    /// <summary>
    /// 条件和挂起信息上下文
    /// </summary>
    public class TaskContext
    {
        /// <summary>
        /// The dictionary is created here, so Get and Set work before any parameter has been
        /// stored.
        /// </summary>
        public TaskContext()
        {
            _ParamsList = new Dictionary<string, object>();
        }

        /// <summary>
        /// 条件主角色数据体
        /// </summary>
        public IMRole RoleData { get; set; }

        /// <summary>
        /// 条件参数列表
        /// </summary>
        private Dictionary<string, object> _ParamsList { get; set; }

        /// <summary>
        /// 取得条件参数
        /// </summary>
        /// <param name="name"></param>
        /// <returns>参数值</returns>
        public T GetParamsValue<T>(string name)
        {
            if (!_ParamsList.ContainsKey(name))
            {
                return default(T);
            }

            // Conversion goes through Convert.ChangeType. For example, a stored int 5 read as
            // string gives "5", and a stored "3" read as int gives 3. A value that cannot be
            // converted throws.
            return (T)Convert.ChangeType(_ParamsList[name], typeof(T));
        }

        /// <summary>
        /// 设置条件参数
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        public void SetParamsValue(string name, object value)
        {
            if (!_ParamsList.ContainsKey(name))
            {
                _ParamsList.Add(name, value);
                return;
            }

            _ParamsList[name] = value;
        }
    }
}
