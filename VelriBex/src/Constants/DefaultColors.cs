/*
 * Holds the shared colour palette as static readonly Xamarin.Forms colours parsed from hex
 * strings, so pages read them through the type itself.
 */
using Xamarin.Forms;

namespace VelriBex.Constants
{
    public class DefaultColors
    {
        /// <summary>
        /// Each field is parsed once, when the type is first used, and every reader shares that
        /// value.
        /// </summary>
        public static readonly Color SeparatorColor = Color.FromHex("#979797");
        public static readonly Color AccentColor = Color.FromHex("#F68712");
        public static readonly Color MainTextColor = Color.FromHex("#F9F9F9");
        public static readonly Color MainColor = Color.FromHex("#141414");
        public static readonly Color DarkGrayColor = Color.FromHex("#A3A3A3");
        public static readonly Color LightGrayColor = Color.FromHex("#D8D8D8");
        public static readonly Color MainDarkColor = Color.FromHex("#3F3F3F");
        public static readonly Color TabColor = Color.FromHex("#434341");

        public DefaultColors()
        {
        }
    }
}
