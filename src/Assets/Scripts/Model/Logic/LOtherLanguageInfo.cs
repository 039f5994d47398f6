/*
 * Returns the Value of the first EOtherLanguageInfo that LBase lists whose Name equals the given
 * name, or an empty string when none matches.
 */
namespace Assets.Scripts.Model.Logic
{
    using Assets.Scripts.Model.Entity;
    using System.Linq;
    using System.Runtime.CompilerServices;

    public class LOtherLanguageInfo
    {
        public static string GetValue(string name)
        {
            EOtherLanguageInfo info = LBase.ListAllObject<EOtherLanguageInfo>().FirstOrDefault<EOtherLanguageInfo>(c => c.Name == name);
            if (info == null)
            {
                return string.Empty;
            }
            return info.Value;
        }
    }
}
