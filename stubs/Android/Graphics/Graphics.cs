// Stand-in for Android.Graphics and Android.Graphics.Drawables (Mono.Android): Color, PorterDuff
// modes and a Drawable that keeps the colour filter set on it.
namespace Android.Graphics
{
    public struct Color
    {
        public Color(byte r, byte g, byte b, byte a)
        {
            R = r;
            G = g;
            B = b;
            A = a;
        }

        public byte R { get; }

        public byte G { get; }

        public byte B { get; }

        public byte A { get; }

        public static Color Red => new Color(255, 0, 0, 255);

        public static Color Black => new Color(0, 0, 0, 255);

        public override string ToString()
        {
            return $"#{A:X2}{R:X2}{G:X2}{B:X2}";
        }
    }

    public class PorterDuff : Java.Lang.Object
    {
        public sealed class Mode : Java.Lang.Object
        {
            private readonly string _name;

            private Mode(string name)
            {
                _name = name;
            }

            public static Mode SrcIn { get; } = new Mode("SRC_IN");

            public static Mode Multiply { get; } = new Mode("MULTIPLY");

            public override string ToString()
            {
                return _name;
            }
        }
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object
    {
        /// <summary>
        /// The colour of the filter set last, null when there is none.
        /// </summary>
        public Color? FilterColor { get; private set; }

        public PorterDuff.Mode FilterMode { get; private set; }

        public void SetColorFilter(Color color, PorterDuff.Mode mode)
        {
            FilterColor = color;
            FilterMode = mode;
        }
    }
}
