using System.Collections.ObjectModel;

namespace VelriBex.Core.Model
{
    /// <summary>
    /// One titled group of a grouped list.
    /// </summary>
    public class GroupedClubList<T> : ObservableCollection<T>
    {
        public string Title { get; set; }
    }
}
