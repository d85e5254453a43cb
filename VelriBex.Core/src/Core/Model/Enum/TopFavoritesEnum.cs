/*
 * Seven entries numbered 0 to 6 in order; inserting one shifts Other's value.
 */
namespace VelriBex.Core.Model.Enum
{
    public enum TopFavoritesEnum
    {
        TopDivisionMen1,
        TopDivisionMen2A,
        TopDivisionMen2B,
        TopDivisionWomen1,
        LandelijkeDames1,
        LandelijkeDames2A,
        Other
    }
}
