using System;

namespace Lemon
{
    /// <summary>
    /// Marks an entity property that is not a column of its table (computed, or filled at run time).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class NotDataFieldAttribute : Attribute
    {
    }
}
