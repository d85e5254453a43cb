/*
 * Numbers the remote operations that IApiService.Execute can be asked to run, from 1 to 27 with no
 * gaps. The values are explicit, so they stay fixed if members are reordered, and the default
 * value 0 matches no member.
 */
namespace VelriBex.Core.API
{
    public enum APIMethods
    {
        GetClubDetail = 1,
        GetClubGames = 2,
        GetClubMembers = 3,
        GetTeamDetail = 4,
        GetTeamGames = 5,
        GetAllClubs = 6,
        GetMatchDetail = 7,
        GetCompetitionGames = 8,
        GetAllPools = 9,
        GetBlogItems = 10,
        GetBlogItemDetail = 11,
        GetBlogCategories = 12,
        GetBlogItemsByCategory = 13,
        GetEventItems = 14,
        GetEventItemDetail = 15,
        GetEventCategories = 16,
        GetEventItemsByCategory = 17,
        Register = 18,
        Login = 19,
        GetUserInfo = 20,
        ChangePassword = 21,
        ForgotPassword = 22,
        UpdateUserFavorites = 23,
        UpdateUser = 24,
        GetPoolDetail = 25,
        SendPush = 26,
        LinkAccount = 27
    }
}
