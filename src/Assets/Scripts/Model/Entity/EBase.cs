/*
 * Base for entity classes whose public properties are written and read by name through reflection.
 * SetValue converts the input to the property's type and sets IsChange only when the value's
 * string form differs.
 */
using System;
using Lemon;
using System.Reflection;

namespace Assets.Scripts.Model.Entity
{
    public class EBase
    {
        // Methods
        public EBase(){}

        // Properties
        [NotDataField]
        public bool IsChange { get; set; }

        public void SetValue(string attr, object val)
        {
            PropertyInfo info = this.GetType().GetProperty(attr);
            if (info == null)
                return;

            object oldVal = info.GetValue(this, null);
            string oldStr = null;
            string newStr = null;

            if (oldVal != null)
                oldStr = oldVal.ToString();

            if (val != null)
                newStr = val.ToString();

            // Comparing ToString forms means an int 5 and the string "5" count as equal, so
            // nothing is written or flagged.
            if (oldStr != newStr)
            {
                IsChange = true;

                if (val == null)
                    info.SetValue(this, null, null);
                else
                    info.SetValue(this, Convert.ChangeType(val, info.PropertyType), null);
            }
        }

        public object GetValue(string attr)
        {
            PropertyInfo info = this.GetType().GetProperty(attr);

            return info.GetValue(this, null);
        }
    }
}
