using System.Collections.ObjectModel;

namespace VelriBex.Core.Model
{
    /// <summary>
    /// MessagingCenter message: the clubs and teams picked on the favourites team page.
    /// </summary>
    public class FavoritesMessage
    {
        public ObservableCollection<Favorite> Favorites { get; set; }

        public bool HasTeamSelected { get; set; }

        public Favorite SelectedClub { get; set; }
    }

    /// <summary>
    /// MessagingCenter message: show the agenda of this category.
    /// </summary>
    public class RefreshAgendaMessage
    {
        public GenericListClass Item { get; set; }
    }

    /// <summary>
    /// MessagingCenter message: switch the main tabs to this page.
    /// </summary>
    public class ChangeSelectedTabPageMessage
    {
        public MenuItemsEnum SelectedTab { get; set; }
    }

    /// <summary>
    /// MessagingCenter message: open the calendar's date picker.
    /// </summary>
    public class OpenDatePickerMessage
    {
    }
}
