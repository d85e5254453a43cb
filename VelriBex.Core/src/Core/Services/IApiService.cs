/*
 * Declares the app's asynchronous calls to the league and account services. Execute is the general
 * entry: it takes an id and an APIMethods value and returns a plain object, so each caller must
 * know the type that operation yields and cast to it. The other members are typed operations for
 * accounts, favourites and pushes.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using VelriBex.Core.API;
using VelriBex.Core.Model;
using VelriBex.Core.Model.API;
using VelriBex.Core.Model.Enum;

namespace VelriBex.Core.Services
{
    public interface IApiService
    {
        Task<object> Execute(string id, APIMethods methodToExecute);
        Task<string> GetLogo(string id);
        Task<string> EnterGameResult(string id, string score, string pinCode, string teamId1, string teamId2);
        Task<ApiErrorMessageType> Register(string userName, string email, string password, string lastName, string firstName, string relationNr = "");
        Task<UserInfo> GetUser();
        Task<bool> ChangePassWord(string newPassWord, string userName = "", string oldPassWord = "");
        Task<ApiErrorMessageType> ForgotPassword(string userName);
        Task<bool> UpdateUserFavorites(ObservableCollection<Favorite> favorites);
        Task<bool> UpdateUser(UserInfo user);
        Task<bool> SendPush(string tag, string tagVal, string msgText);
        Task<RelationDetail> GetUserRelationDetails(string id);
        Task<bool> LinkAccount(string memberNr);
    }
}
