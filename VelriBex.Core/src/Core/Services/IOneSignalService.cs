/*
 * Push-notification device registration and tags: sends tags built from favourites, reads them
 * back, and adds or removes single tags by id.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using VelriBex.Core.Model;

namespace VelriBex.Core.Services
{
    public interface IOneSignalService
    {
        void Register();
        Task SendTags(List<Favorite> favorites);
        Task<List<string>> GetTags();
        void RemoveTag(string id);
        void AddTag(string id);
    }
}
