namespace VelriBex.Core.Model
{
    /// <summary>
    /// A row of the "Meer" tab.
    /// </summary>
    public class MoreTabItem
    {
        public string Image { get; set; }

        public MenuItemsEnum Title { get; set; }
    }
}
