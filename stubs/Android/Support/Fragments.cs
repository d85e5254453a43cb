// Stand-in for Android.Support.V4.App (Fragment, FragmentManager, FragmentStatePagerAdapter) and
// Android.Support.V4.View (PagerAdapter, ViewPager) from the Android Support libraries: a pager that
// keeps the current page and its neighbours instantiated through its adapter, follows the adapter's
// data-set changes as ViewPager does (the shown page keeps showing where it moved to), and takes the
// user's swipes.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.Support.V4.View;
using Android.Views;

namespace Android.Support.V4.App
{
    public class Fragment : Java.Lang.Object
    {
        /// <summary>
        /// The view OnCreateView returned, while the fragment is in a container.
        /// </summary>
        public Android.Views.View View { get; internal set; }

        public virtual Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return null;
        }
    }

    public class FragmentManager : Java.Lang.Object
    {
    }

    public abstract class FragmentStatePagerAdapter : PagerAdapter
    {
        /// <summary>
        /// The FragmentManager is not used here. The Support library's adapter adds and removes
        /// each fragment through that manager in a transaction, keeps live fragments for reuse and
        /// saves the state of removed ones. This stub instead asks GetItem for a fragment on every
        /// instantiation and puts that fragment's view into the container itself.
        /// </summary>
        protected FragmentStatePagerAdapter(FragmentManager fm)
        {
        }

        public abstract Fragment GetItem(int position);

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            var fragment = GetItem(position);
            // OnCreateView always gets a null saved state here, whereas the Support library passes
            // the state it saved when that page was destroyed.
            var view = fragment.OnCreateView(LayoutInflater.From(container.Context), container, null);
            fragment.View = view;
            if (view != null)
            {
                container.AddView(view);
            }
            return fragment;
        }

        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
            var fragment = (Fragment)@object;
            if (fragment.View != null)
            {
                container.RemoveView(fragment.View);
                fragment.View = null;
            }
        }

        public override bool IsViewFromObject(Android.Views.View view, Java.Lang.Object @object)
        {
            return ((Fragment)@object).View == view;
        }
    }
}

namespace Android.Support.V4.View
{
    public abstract class PagerAdapter : Java.Lang.Object
    {
        public const int PositionUnchanged = -1;
        public const int PositionNone = -2;

        internal Action DataSetObserver;

        public abstract int Count { get; }

        public abstract bool IsViewFromObject(Android.Views.View view, Java.Lang.Object @object);

        public abstract Java.Lang.Object InstantiateItem(ViewGroup container, int position);

        public abstract void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object);

        public virtual int GetItemPosition(Java.Lang.Object @object)
        {
            return PositionUnchanged;
        }

        public void NotifyDataSetChanged()
        {
            DataSetObserver?.Invoke();
        }
    }

    public class ViewPager : ViewGroup
    {
        private readonly List<(int Position, Java.Lang.Object Object)> _items = new List<(int, Java.Lang.Object)>();
        private PagerAdapter _adapter;
        private int _current;

        public ViewPager(Android.Content.Context context) : base(context)
        {
        }

        public event EventHandler<PageSelectedEventArgs> PageSelected;

        /// <summary>
        /// This property takes any value, unlike ViewPager, which raises a limit below 1 to 1.
        /// </summary>
        public int OffscreenPageLimit { get; set; } = 1;

        public PagerAdapter Adapter
        {
            get => _adapter;
            set
            {
                if (_adapter != null)
                {
                    _adapter.DataSetObserver = null;
                    foreach (var item in _items.ToList())
                    {
                        _adapter.DestroyItem(this, item.Position, item.Object);
                    }
                    _items.Clear();
                }
                _adapter = value;
                _current = 0;
                if (_adapter != null)
                {
                    _adapter.DataSetObserver = DataSetChanged;
                    Populate();
                }
            }
        }

        public int CurrentItem
        {
            get => _current;
            set => SetCurrentItem(value, true);
        }

        /// <summary>
        /// What the adapter instantiated for the page shown now; null when there is none.
        /// </summary>
        public Java.Lang.Object CurrentObject => _items.FirstOrDefault(i => i.Position == _current).Object;

        /// <summary>
        /// smoothScroll is ignored: the page changes at once, with no scroll animation.
        /// </summary>
        public void SetCurrentItem(int item, bool smoothScroll)
        {
            if (_adapter == null || _adapter.Count == 0)
            {
                return;
            }
            item = Math.Max(0, Math.Min(item, _adapter.Count - 1));
            var changed = item != _current;
            _current = item;
            Populate();
            if (changed)
            {
                PageSelected?.Invoke(this, new PageSelectedEventArgs(item));
            }
        }

        /// <summary>
        /// The user swipes to the next (forward) or the previous page; false at either end.
        /// </summary>
        public bool Swipe(bool forward)
        {
            var target = _current + (forward ? 1 : -1);
            if (_adapter == null || target < 0 || target >= _adapter.Count)
            {
                return false;
            }
            SetCurrentItem(target, true);
            return true;
        }

        private void DataSetChanged()
        {
            var newCurrent = _current;
            var kept = new List<(int, Java.Lang.Object)>();
            foreach (var item in _items.ToList())
            {
                var newPosition = _adapter.GetItemPosition(item.Object);
                if (newPosition == PagerAdapter.PositionUnchanged)
                {
                    kept.Add(item);
                    continue;
                }
                if (newPosition == PagerAdapter.PositionNone)
                {
                    _adapter.DestroyItem(this, item.Position, item.Object);
                    continue;
                }
                if (item.Position == _current)
                {
                    newCurrent = newPosition;
                }
                kept.Add((newPosition, item.Object));
            }
            _items.Clear();
            _items.AddRange(kept);

            if (_adapter.Count == 0)
            {
                _current = 0;
                return;
            }
            newCurrent = Math.Max(0, Math.Min(newCurrent, _adapter.Count - 1));
            var changed = newCurrent != _current;
            _current = newCurrent;
            Populate();
            if (changed)
            {
                PageSelected?.Invoke(this, new PageSelectedEventArgs(newCurrent));
            }
        }

        private void Populate()
        {
            var first = Math.Max(0, _current - OffscreenPageLimit);
            var last = Math.Min(_adapter.Count - 1, _current + OffscreenPageLimit);
            foreach (var item in _items.Where(i => i.Position < first || i.Position > last).ToList())
            {
                _items.Remove(item);
                _adapter.DestroyItem(this, item.Position, item.Object);
            }
            for (var position = first; position <= last; position++)
            {
                if (_items.All(i => i.Position != position))
                {
                    _items.Add((position, _adapter.InstantiateItem(this, position)));
                }
            }
        }

        public class PageSelectedEventArgs : EventArgs
        {
            public PageSelectedEventArgs(int position)
            {
                Position = position;
            }

            public int Position { get; }
        }
    }
}
