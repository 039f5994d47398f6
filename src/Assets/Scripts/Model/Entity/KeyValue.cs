/*
 * A plain string key/value pair. The parameterless constructor leaves both values null, and the
 * other constructor sets both.
 */
using Lemon;

namespace Assets.Scripts.Model.Entity
{
    public class KeyValue
    {
        public KeyValue()
        {
        }

        public KeyValue(string key, string value)
        {
            Key = key;
            Value = value;
        }

        public string Key { get; set; }

        public string Value { get; set; }
    }
}
