// Stand-in for Android.Support.V7.App (AppCompatActivity, AlertDialog and its Builder) and
// Android.Support.V7.Widget (LinearLayoutCompat, AppCompatTextView, AppCompatEditText, SwitchCompat)
// from the Android Support libraries. The dialog behaviour is Android.App.Dialog's.
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;

namespace Android.Support.V7.App
{
    /// <summary>
    /// These AppCompat types keep plain properties without the real widgets' drawing or events, and
    /// dialogs built here act as Android.App.Dialog does.
    /// </summary>
    public class AppCompatActivity : Activity
    {
        public FragmentManager SupportFragmentManager { get; } = new FragmentManager();
    }

    public class AlertDialog : Dialog
    {
        protected internal AlertDialog(Context context, int themeResId) : base(context, themeResId)
        {
        }

        public void SetView(View view)
        {
            ContentView = view;
        }

        /// <summary>
        /// The button for DialogButtonType -1 (positive), -2 (negative) or -3 (neutral); null before
        /// the dialog is first shown or when it has no such button.
        /// </summary>
        public Button GetButton(int whichButton)
        {
            return GetButtonInternal(whichButton);
        }

        public class Builder : Java.Lang.Object
        {
            private readonly Context _context;
            private readonly int _themeResId;
            private readonly List<(int Which, string Text, EventHandler<DialogClickEventArgs> Handler)> _buttons =
                new List<(int, string, EventHandler<DialogClickEventArgs>)>();
            private string _title;
            private string _message;
            private bool _cancelable = true;

            public Builder(Context context) : this(context, 0)
            {
            }

            public Builder(Context context, int themeResId)
            {
                _context = context;
                _themeResId = themeResId;
            }

            public Builder SetTitle(string title)
            {
                _title = title;
                return this;
            }

            public Builder SetMessage(string message)
            {
                _message = message;
                return this;
            }

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                _buttons.Add(((int)DialogButtonType.Positive, text, handler));
                return this;
            }

            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                _buttons.Add(((int)DialogButtonType.Negative, text, handler));
                return this;
            }

            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                _buttons.Add(((int)DialogButtonType.Neutral, text, handler));
                return this;
            }

            public Builder SetCancelable(bool cancelable)
            {
                _cancelable = cancelable;
                return this;
            }

            public AlertDialog Create()
            {
                var dialog = new AlertDialog(_context, _themeResId) { Title = _title, Message = _message };
                foreach (var button in _buttons)
                {
                    dialog.SetButton(button.Which, button.Text, button.Handler);
                }
                dialog.SetCancelable(_cancelable);
                return dialog;
            }

            public AlertDialog Show()
            {
                var dialog = Create();
                dialog.Show();
                return dialog;
            }
        }
    }
}

namespace Android.Support.V7.Widget
{
    public class LinearLayoutCompat : ViewGroup
    {
        public const int Horizontal = 0;
        public const int Vertical = 1;

        public LinearLayoutCompat(Context context) : base(context)
        {
        }

        public int Orientation { get; set; }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }
        }
    }

    public class AppCompatTextView : TextView
    {
        public AppCompatTextView(Context context) : base(context)
        {
        }
    }

    public class AppCompatEditText : EditText
    {
        public AppCompatEditText(Context context) : base(context)
        {
        }
    }

    public class SwitchCompat : View
    {
        public SwitchCompat(Context context) : base(context)
        {
        }

        /// <summary>
        /// Setting Checked raises no event here, unlike SwitchCompat, a CompoundButton that
        /// notifies its checked-change listener whenever the state changes.
        /// </summary>
        public bool Checked { get; set; }

        public Drawable ThumbDrawable { get; } = new Drawable();

        public Drawable TrackDrawable { get; } = new Drawable();
    }
}
