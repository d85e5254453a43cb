using System.Windows.Input;
using Xamarin.Forms;

namespace VelriBex.Controls
{
    public partial class CustomSearchBar : StackLayout
    {
        public static readonly BindableProperty TextChangedCommandProperty =
                       BindableProperty.Create(nameof(TextChangedCommand),
                                               typeof(ICommand),
                                               typeof(CustomSearchBar),
                                               null);

        public CustomSearchBar()
        {
            InitializeComponent();

            EntrySearch.TextChanged += EntrySearch_TextChanged;
        }

        /// <summary>
        /// Every non-null change is forwarded, including the empty string left after clearing the
        /// entry.
        /// </summary>
        void EntrySearch_TextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            if (e.NewTextValue != null)
            {
                TextChangedCommand?.Execute(e.NewTextValue);
            }
        }

        public ICommand TextChangedCommand
        {
            get => (ICommand)GetValue(TextChangedCommandProperty);
            set => SetValue(TextChangedCommandProperty, value);
        }

        /// <summary>
        /// The handler is let go when the bar leaves its parent and attached again (once) when the
        /// bar is added again, so text changes are forwarded again.
        /// </summary>
        protected override void OnParentSet()
        {
            base.OnParentSet();

            EntrySearch.TextChanged -= EntrySearch_TextChanged;
            if (Parent != null)
                EntrySearch.TextChanged += EntrySearch_TextChanged;
        }
    }
}
