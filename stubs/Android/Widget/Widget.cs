// Stand-in for Android.Widget (Mono.Android): TextView keeping its text, hint, colours, size and input
// settings; EditText (with its underline background) and Button. Text is never null, as on Android.
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public class TextView : View
    {
        private string _text = string.Empty;

        public TextView(Context context) : base(context)
        {
        }

        public string Text
        {
            get => _text;
            set
            {
                var text = value ?? string.Empty;
                if (text == _text)
                {
                    return;
                }
                _text = text;
                TextChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Raised when Text changes.
        /// </summary>
        public event EventHandler TextChanged;

        public string Hint { get; set; }

        /// <summary>
        /// The text size in sp.
        /// </summary>
        public float TextSize { get; set; }

        public GravityFlags Gravity { get; set; }

        public IKeyListener KeyListener { get; set; }

        private InputTypes _inputType;

        /// <summary>
        /// A number class brings the digits key listener with it, as on Android (no sign, no decimals).
        /// </summary>
        public InputTypes InputType
        {
            get => _inputType;
            set
            {
                _inputType = value;
                if (value == InputTypes.ClassNumber)
                    KeyListener = DigitsKeyListener.GetInstance("0123456789");
            }
        }

        public Color? CurrentTextColor { get; private set; }

        public Color? CurrentHintTextColor { get; private set; }

        public void SetTextColor(Color color)
        {
            CurrentTextColor = color;
        }

        public void SetHintTextColor(Color color)
        {
            CurrentHintTextColor = color;
        }

        public void SetTextSize(ComplexUnitType unit, float size)
        {
            TextSize = unit == ComplexUnitType.Px ? size / Resources.DisplayMetrics.Density : size;
        }

        /// <summary>
        /// The user's typing: appends the characters, dropping those a DigitsKeyListener refuses. A
        /// field whose input type has no class brings up no keyboard, so nothing can be typed.
        /// </summary>
        public void Type(string characters)
        {
            if ((InputType & (InputTypes.ClassText | InputTypes.ClassNumber)) == 0)
            {
                return;
            }
            foreach (var c in characters ?? string.Empty)
            {
                if (KeyListener is DigitsKeyListener digits && digits.Accepted.IndexOf(c) < 0)
                {
                    continue;
                }
                Text += c;
            }
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context)
        {
            Background = new Drawable();
            InputType = InputTypes.ClassText;
        }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context)
        {
        }
    }
}
