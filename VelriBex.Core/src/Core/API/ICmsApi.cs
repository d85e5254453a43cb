/*
 * Declares the CMS's read-only endpoints for Refit: paged and category-filtered lists, detail by
 * url, and category lists, each for blog posts and for events. ApiService.Execute calls each one
 * through Call, so failures become null.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Refit;
using VelriBex.Core.Model;

namespace VelriBex.Core.API
{
    /// <summary>
    /// The blog/events CMS (Constants.ApiResources.CmsApiBaseUrl); AuthenticationEnricher sends
    /// the CMS credentials.
    /// </summary>
    public interface ICmsApi
    {
        /// <summary>
        /// The plain and by-category methods share one route; Refit adds the unbound argument as a
        /// query parameter named after it, page or category.
        /// </summary>
        [Get("/blog/items")]
        Task<List<BlogItem>> GetBlogItems(int page);

        [Get("/blog/items")]
        Task<List<BlogItem>> GetBlogItemsByCategory(string category);

        [Get("/blog/items/detail")]
        Task<BlogItem> GetBlogItemDetail(string url);

        [Get("/blog/categories")]
        Task<List<CmsCategory>> GetBlogCategories();

        [Get("/events/items")]
        Task<List<EventItem>> GetEventItems();

        [Get("/events/items")]
        Task<List<EventItem>> GetEventItemsByCategory(string category);

        [Get("/events/items/detail")]
        Task<EventItem> GetEventItemDetail(string url);

        [Get("/events/categories")]
        Task<List<CmsCategory>> GetEventCategories();
    }

    /// <summary>A blog or event category; its url is the category_url of the items.</summary>
    public class CmsCategory
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("url")]
        public string Url { get; set; }
    }
}
