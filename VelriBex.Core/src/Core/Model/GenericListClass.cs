using VelriBex.Core.Model.Enum;

namespace VelriBex.Core.Model
{
    /// <summary>
    /// A named list row: a team or pool of a club or profile, or a blog or event category.
    /// </summary>
    public class GenericListClass
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public FavType Type { get; set; }

        public ApiItemType ApiItemType { get; set; }
    }
}
