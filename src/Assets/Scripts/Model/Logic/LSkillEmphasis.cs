/*
 * Filters every loaded ESkillEmphasis record down to those whose Role exactly equals the given
 * name, returning a new list.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Model.Entity;

namespace Assets.Scripts.Model.Logic
{
    public class LSkillEmphasis
    {
        public static List<ESkillEmphasis> ListByRoleName(string roleName)
        {
            return LBase.ListAllObject<ESkillEmphasis>().Where(c => c.Role == roleName).ToList();
        }
    }
}
