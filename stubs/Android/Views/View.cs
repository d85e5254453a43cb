// Stand-in for Android.Views (Mono.Android): View and ViewGroup with the state the app sets on them,
// Xamarin.Android's event wiring (subscribing Click or FocusChange installs the view's single
// listener, replacing the one set before), the view tree observer and the window types.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.Util;

namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8
    }

    [Flags]
    public enum GravityFlags
    {
        NoGravity = 0,
        Center = 17
    }

    [Flags]
    public enum SoftInput
    {
        AdjustResize = 16,
        AdjustNothing = 48
    }

    public class View : Java.Lang.Object
    {
        private ViewTreeObserver _viewTreeObserver;
        private Action _onClickListener;
        private EventHandler _clickHandlers;
        private Action _clickDispatcher;
        private EventHandler<FocusChangeEventArgs> _focusChangeHandlers;

        public View(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        public Resources Resources => Context.Resources;

        public Drawable Background { get; set; }

        public Java.Lang.Object Tag { get; set; }

        public ViewStates Visibility { get; set; }

        public ViewGroup Parent { get; internal set; }

        public ViewGroup.LayoutParams LayoutParameters { get; set; }

        public bool IsFocused { get; private set; }

        public int PaddingLeft { get; private set; }

        public int PaddingTop { get; private set; }

        public int PaddingRight { get; private set; }

        public int PaddingBottom { get; private set; }

        /// <summary>
        /// Each view has its own observer here, whereas an attached Android view shares the one
        /// observer of its window.
        /// </summary>
        public ViewTreeObserver ViewTreeObserver => _viewTreeObserver ?? (_viewTreeObserver = new ViewTreeObserver());

        public void SetPadding(int left, int top, int right, int bottom)
        {
            PaddingLeft = left;
            PaddingTop = top;
            PaddingRight = right;
            PaddingBottom = bottom;
        }

        /// <summary>
        /// As in Xamarin.Android: the first handler added installs a dispatcher as the view's click
        /// listener, replacing the listener set before (e.g. an AlertDialog's dismissing one); later
        /// handlers join that dispatcher.
        /// </summary>
        public event EventHandler Click
        {
            add
            {
                if (_clickDispatcher == null || _onClickListener != _clickDispatcher)
                {
                    _clickHandlers = null;
                    _clickDispatcher = () => _clickHandlers?.Invoke(this, EventArgs.Empty);
                    _onClickListener = _clickDispatcher;
                }
                _clickHandlers += value;
            }
            remove
            {
                _clickHandlers -= value;
            }
        }

        /// <summary>
        /// The single focus listener, as in Xamarin.Android.
        /// </summary>
        public event EventHandler<FocusChangeEventArgs> FocusChange
        {
            add => _focusChangeHandlers += value;
            remove => _focusChangeHandlers -= value;
        }

        internal void SetOnClickListener(Action listener)
        {
            _onClickListener = listener;
        }

        /// <summary>
        /// The user's tap: runs the click listener; false when the view has none.
        /// </summary>
        public bool PerformClick()
        {
            if (_onClickListener == null)
            {
                return false;
            }
            _onClickListener();
            return true;
        }

        /// <summary>
        /// This always takes focus and returns true, and it leaves any other focused view focused.
        /// Android returns false for a view that cannot take focus and keeps only one focused view
        /// per window.
        /// </summary>
        public bool RequestFocus()
        {
            SetFocused(true);
            return true;
        }

        public void ClearFocus()
        {
            SetFocused(false);
        }

        private void SetFocused(bool hasFocus)
        {
            if (IsFocused == hasFocus)
            {
                return;
            }
            IsFocused = hasFocus;
            _focusChangeHandlers?.Invoke(this, new FocusChangeEventArgs(hasFocus));
        }

        /// <summary>
        /// Delivers a configuration change (e.g. a rotation the activity handles itself) to this view
        /// and, for a ViewGroup, its children.
        /// </summary>
        public virtual void DispatchConfigurationChanged(Configuration newConfig)
        {
            OnConfigurationChanged(newConfig);
        }

        protected virtual void OnConfigurationChanged(Configuration newConfig)
        {
        }

        /// <summary>
        /// One frame: the tree observer's PreDraw, then the view draws (lays out its content).
        /// </summary>
        public virtual void DispatchFrame()
        {
            // The result is dropped, so a listener that cancels the frame does not stop this view
            // or its children from drawing. Android would skip the draw and schedule another pass.
            _viewTreeObserver?.DispatchOnPreDraw();
            OnDrawFrame();
        }

        internal virtual void OnDrawFrame()
        {
        }

        public class FocusChangeEventArgs : EventArgs
        {
            public FocusChangeEventArgs(bool hasFocus)
            {
                HasFocus = hasFocus;
            }

            public bool HasFocus { get; }
        }
    }

    public class ViewGroup : View
    {
        private readonly List<View> _children = new List<View>();

        public ViewGroup(Context context) : base(context)
        {
        }

        public int ChildCount => _children.Count;

        public View GetChildAt(int index)
        {
            return index >= 0 && index < _children.Count ? _children[index] : null;
        }

        /// <summary>
        /// A child that already has a parent is added anyway and stays in the old parent's list.
        /// Android throws IllegalStateException until the child is removed from its old parent
        /// first.
        /// </summary>
        public void AddView(View child)
        {
            _children.Add(child);
            child.Parent = this;
        }

        public void AddView(View child, LayoutParams @params)
        {
            child.LayoutParameters = @params;
            AddView(child);
        }

        public void RemoveView(View view)
        {
            if (_children.Remove(view))
            {
                view.Parent = null;
            }
        }

        public void RemoveAllViews()
        {
            foreach (var child in _children)
            {
                child.Parent = null;
            }
            _children.Clear();
        }

        public override void DispatchConfigurationChanged(Configuration newConfig)
        {
            base.DispatchConfigurationChanged(newConfig);
            foreach (var child in _children.ToArray())
            {
                child.DispatchConfigurationChanged(newConfig);
            }
        }

        public override void DispatchFrame()
        {
            base.DispatchFrame();
            foreach (var child in _children.ToArray())
            {
                child.DispatchFrame();
            }
        }

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public int Width { get; set; }

            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height)
            {
            }

            public int LeftMargin { get; set; }

            public int TopMargin { get; set; }

            public int RightMargin { get; set; }

            public int BottomMargin { get; set; }

            public void SetMargins(int left, int top, int right, int bottom)
            {
                LeftMargin = left;
                TopMargin = top;
                RightMargin = right;
                BottomMargin = bottom;
            }
        }
    }

    public sealed class ViewTreeObserver : Java.Lang.Object
    {
        public event EventHandler<PreDrawEventArgs> PreDraw;

        /// <summary>
        /// Raises PreDraw; false when a listener cancelled the frame (Handled = false).
        /// </summary>
        public bool DispatchOnPreDraw()
        {
            var args = new PreDrawEventArgs();
            PreDraw?.Invoke(this, args);
            // This is the opposite of Android's dispatchOnPreDraw, which returns true when a
            // listener cancelled the draw. Handlers here also share one args object, so a later
            // handler can set Handled back to true.
            return args.Handled;
        }

        public class PreDrawEventArgs : EventArgs
        {
            public bool Handled { get; set; } = true;
        }
    }

    public class Window : Java.Lang.Object
    {
        public SoftInput SoftInputMode { get; private set; }

        public void SetSoftInputMode(SoftInput mode)
        {
            SoftInputMode = mode;
        }
    }

    public interface IWindowManager
    {
        Display DefaultDisplay { get; }
    }

    public class Display : Java.Lang.Object
    {
        private readonly Context _context;

        internal Display(Context context)
        {
            _context = context;
        }

        public void GetMetrics(DisplayMetrics outMetrics)
        {
            var metrics = _context.Resources.DisplayMetrics;
            outMetrics.Density = metrics.Density;
            outMetrics.WidthPixels = metrics.WidthPixels;
            outMetrics.HeightPixels = metrics.HeightPixels;
        }
    }

    public class LayoutInflater : Java.Lang.Object
    {
        private LayoutInflater(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        public static LayoutInflater From(Context context)
        {
            return new LayoutInflater(context);
        }
    }
}
