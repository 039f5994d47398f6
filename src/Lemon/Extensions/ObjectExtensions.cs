namespace Lemon.Extensions
{
    /// <summary>
    /// Reflection helpers on any object.
    /// </summary>
    public static class ObjectExtensions
    {
        /// <summary>
        /// Value of the object's public property of that name; the property must exist.
        /// </summary>
        public static object GetProperty(this object obj, string name)
        {
            return obj.GetType().GetProperty(name).GetValue(obj, null);
        }
    }
}
