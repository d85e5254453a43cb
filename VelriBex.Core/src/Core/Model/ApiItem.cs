using VelriBex.Core.Model.Enum;

namespace VelriBex.Core.Model
{
    /// <summary>
    /// A blog post or event as the lists and the detail page show it. The dates are Unix
    /// timestamps in seconds, as the CMS sends them.
    /// </summary>
    public class ApiItem
    {
        public string ID { get; set; }

        public string Title { get; set; }

        public string Category { get; set; }

        public string Image { get; set; }

        public string Text { get; set; }

        public string Intro { get; set; }

        public ApiItemType ItemType { get; set; }

        public string StartsOn { get; set; }

        public string EndsOn { get; set; }

        public string PublishedOn { get; set; }

        public string Location { get; set; }

        public GenericListClass Generic { get; set; }
    }
}
