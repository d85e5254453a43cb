/*
 * Kinds of favourite numbered from 1, so default 0 names none.
 */
namespace VelriBex.Core.Model.Enum
{
    public enum FavType
    {
        Reeks = 1,
        Club = 2,
        Team = 3
    }
}
