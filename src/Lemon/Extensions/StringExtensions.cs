namespace Lemon.Extensions
{
    /// <summary>
    /// Conversions of text values read from tables.
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// The text as an int, or defaultValue when it is not a whole number.
        /// </summary>
        public static int ToInt(this string s, int defaultValue = 0)
        {
            int result;
            return int.TryParse(s, out result) ? result : defaultValue;
        }
    }
}
