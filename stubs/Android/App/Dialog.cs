// Stand-in for Android.App.Dialog, Android.App.AlertDialog and Android.App.ProgressDialog
// (Mono.Android), with AlertController's buttons: they exist once the dialog is first shown; a click
// runs the builder's handler (if any) and then dismisses the dialog, unless the app replaced the
// button's listener (Click +=) after Show. A dialog on screen is listed in AndroidHost.Dialogs.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.StandIn;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public class Dialog : Java.Lang.Object
    {
        private readonly List<(int Which, string Text, EventHandler<DialogClickEventArgs> Handler)> _buttonSpecs =
            new List<(int, string, EventHandler<DialogClickEventArgs>)>();
        private readonly SortedDictionary<int, Button> _buttons = new SortedDictionary<int, Button>(
            Comparer<int>.Create((x, y) => y.CompareTo(x)));
        private bool _created;

        public Dialog(Context context, int themeResId)
        {
            Context = context;
            ThemeResId = themeResId;
        }

        public Context Context { get; }

        public int ThemeResId { get; }

        public string Title { get; internal set; }

        public string Message { get; internal set; }

        /// <summary>
        /// The view set into the dialog (below its message), null when none.
        /// </summary>
        public View ContentView { get; internal set; }

        public bool Cancelable { get; private set; } = true;

        /// <summary>
        /// True while the dialog is on screen (shown, neither hidden nor dismissed).
        /// </summary>
        public bool IsShowing { get; private set; }

        /// <summary>
        /// The buttons, positive, negative, neutral; empty until the dialog is first shown.
        /// </summary>
        public IReadOnlyList<Button> Buttons => _buttons.Values.ToList();

        /// <summary>
        /// ContentView and all views inside it, depth first (e.g. the EditText fields to type into).
        /// </summary>
        public IEnumerable<View> Views => Flatten(ContentView);

        public void SetCancelable(bool flag)
        {
            Cancelable = flag;
        }

        public void Show()
        {
            if (!_created)
            {
                _created = true;
                CreateButtons();
            }
            if (IsShowing)
            {
                return;
            }
            IsShowing = true;
            lock (AndroidHost.Dialogs)
            {
                AndroidHost.Dialogs.Add(this);
            }
        }

        public void Hide()
        {
            TakeOffScreen();
        }

        public void Dismiss()
        {
            TakeOffScreen();
        }

        /// <summary>
        /// The user presses the button with this text; false when the dialog is not on screen or has
        /// no such button.
        /// </summary>
        public bool Press(string buttonText)
        {
            if (!IsShowing)
            {
                return false;
            }
            var button = Buttons.FirstOrDefault(b => b.Text == buttonText);
            return button != null && button.PerformClick();
        }

        /// <summary>
        /// The back key or a touch outside: a cancelable dialog is dismissed, another stays.
        /// </summary>
        public bool PressBack()
        {
            if (!IsShowing || !Cancelable)
            {
                return false;
            }
            Dismiss();
            return true;
        }

        internal void SetButton(int which, string text, EventHandler<DialogClickEventArgs> handler)
        {
            _buttonSpecs.RemoveAll(b => b.Which == which);
            _buttonSpecs.Add((which, text, handler));
        }

        internal Button GetButtonInternal(int whichButton)
        {
            return _buttons.TryGetValue(whichButton, out var button) ? button : null;
        }

        private void CreateButtons()
        {
            foreach (var spec in _buttonSpecs.Where(b => !string.IsNullOrEmpty(b.Text)))
            {
                var which = spec.Which;
                var handler = spec.Handler;
                var button = new Button(Context) { Text = spec.Text };
                button.SetOnClickListener(() =>
                {
                    handler?.Invoke(this, new DialogClickEventArgs(which));
                    Dismiss();
                });
                _buttons[which] = button;
            }
        }

        private void TakeOffScreen()
        {
            if (!IsShowing)
            {
                return;
            }
            IsShowing = false;
            lock (AndroidHost.Dialogs)
            {
                AndroidHost.Dialogs.Remove(this);
            }
        }

        private static IEnumerable<View> Flatten(View view)
        {
            if (view == null)
            {
                yield break;
            }
            yield return view;
            if (view is ViewGroup group)
            {
                for (var i = 0; i < group.ChildCount; i++)
                {
                    foreach (var child in Flatten(group.GetChildAt(i)))
                    {
                        yield return child;
                    }
                }
            }
        }
    }

    public class AlertDialog : Dialog
    {
        protected AlertDialog(Context context, int themeResId) : base(context, themeResId)
        {
        }

        public void SetMessage(string message)
        {
            Message = message;
        }
    }

    public enum ProgressDialogStyle
    {
        Spinner = 0,
        Horizontal = 1
    }

    public class ProgressDialog : AlertDialog
    {
        public ProgressDialog(Context context, int theme) : base(context, theme)
        {
        }

        public bool Indeterminate { get; set; }

        public ProgressDialogStyle ProgressStyle { get; private set; }

        public void SetProgressStyle(ProgressDialogStyle style)
        {
            ProgressStyle = style;
        }
    }
}
