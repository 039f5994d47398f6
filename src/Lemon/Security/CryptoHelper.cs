using System;
using System.Text;

namespace Lemon.Security
{
    /// <summary>
    /// Text encodings for URLs and save files.
    /// </summary>
    public static class CryptoHelper
    {
        /// <summary>
        /// URL-safe base64 (RFC 4648 base64url: '-' and '_' for '+' and '/', no '=' padding) of the
        /// text's UTF-8 bytes.
        /// </summary>
        public static string HttpBase64Encode(string text)
        {
            string base64 = Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
            return base64.TrimEnd('=').Replace('+', '-').Replace('/', '_');
        }

        /// <summary>
        /// The text HttpBase64Encode encoded; padding may be present or left out.
        /// </summary>
        public static string HttpBase64Decode(string text)
        {
            string base64 = text.Replace('-', '+').Replace('_', '/').TrimEnd('=');
            base64 = base64.PadRight(base64.Length + (4 - base64.Length % 4) % 4, '=');
            return Encoding.UTF8.GetString(Convert.FromBase64String(base64));
        }
    }
}
