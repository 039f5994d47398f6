/*
 * Holds a named ID/Value row whose Value field is listed as translatable.
 */
using Lemon;
namespace Assets.Scripts.Model.Entity
{
    public class EOtherLanguageInfo : EBase
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public string Value { get; set; }
    }
}
