/*
 * Menu destinations numbered 1 to 15 explicitly, so the values stay fixed if members are
 * reordered; the default value 0 matches no member.
 */
namespace VelriBex.Core.Model
{
    public enum MenuItemsEnum
    {
        Nieuws = 1,
        Clubs = 2,
        Wedstrijdkalender = 3,
        Uitslagen = 4,
        Rangschikking = 5,
        Favorieten = 6,
        Contact = 7,
        Detail = 8,
        Teams = 9,
        TeamDetail = 10,
        Competities = 11,
        Profiel = 12,
        Instellingen = 13,
        Agenda = 14,
        Meer = 15,
    }
}
