// Stand-in for Unity's UnityEngine.ColorUtility: colours to and from HTML hex strings.
using System.Globalization;

namespace UnityEngine
{
    public static class ColorUtility
    {
        /// <summary>"RRGGBBAA" in upper-case hex, each channel clamped to 0..1 and rounded to 0..255.</summary>
        public static string ToHtmlStringRGBA(Color color)
        {
            return ToByte(color.r).ToString("X2") + ToByte(color.g).ToString("X2") + ToByte(color.b).ToString("X2") + ToByte(color.a).ToString("X2");
        }

        /// <summary>Reads "#RGB", "#RGBA", "#RRGGBB" or "#RRGGBBAA"; alpha is 1 when absent.</summary>
        public static bool TryParseHtmlString(string htmlString, out Color color)
        {
            color = new Color(0f, 0f, 0f, 0f);
            // A string without a leading '#' fails here, even a colour name such as "red", which
            // Unity parses as a named colour.
            if (string.IsNullOrEmpty(htmlString) || htmlString[0] != '#')
            {
                return false;
            }
            string hex = htmlString.Substring(1);
            if (hex.Length == 3 || hex.Length == 4)
            {
                string wide = string.Empty;
                foreach (char c in hex)
                {
                    wide += new string(c, 2);
                }
                hex = wide;
            }
            if (hex.Length == 6)
            {
                hex += "FF";
            }
            uint value;
            if (hex.Length != 8 || !uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value))
            {
                return false;
            }
            color = new Color((value >> 24) / 255f, ((value >> 16) & 0xFF) / 255f, ((value >> 8) & 0xFF) / 255f, (value & 0xFF) / 255f);
            return true;
        }

        private static int ToByte(float channel)
        {
            return (int)Mathf.Round(Mathf.Clamp01(channel) * 255f);
        }
    }
}
