// Stand-in for the two remote servers the app calls: the league's account/competition API (under
// /bridator/api/, so the app's AuthenticationEnricher sends Basic "email:password:clienttoken")
// and the blog/events CMS (under /cms/api/, Basic "user:password"). Listens on
// http://127.0.0.1:5080 unless given --urls; keeps its changes in a state folder given by
// --data-folder or env VELRIBEX_SERVER_DATA (default <temp>/velribex-server).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.Logging;

namespace LeagueServer
{
    public static class Program
    {
        public static readonly string DefaultUrl = Environment.GetEnvironmentVariable("VELRIBEX_SERVER") ?? "http://127.0.0.1:5080";

        public static async Task Main(string[] args)
        {
            var app = Build(args, null, null);
            await app.RunAsync();
        }

        /// <summary>Starts the server in-process (for tests) on the given URL with its state in the given folder.</summary>
        public static async Task<WebApplication> StartAsync(string url, string stateFolder)
        {
            var app = Build(new string[0], url, stateFolder);
            await app.StartAsync();
            return app;
        }

        private static WebApplication Build(string[] args, string url, string stateFolder)
        {
            var builder = WebApplication.CreateBuilder(args);
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            url ??= string.IsNullOrEmpty(builder.Configuration["urls"]) ? DefaultUrl : builder.Configuration["urls"];
            builder.WebHost.UseUrls(url);
            stateFolder ??= builder.Configuration["data-folder"]
                            ?? Environment.GetEnvironmentVariable("VELRIBEX_SERVER_DATA")
                            ?? Path.Combine(Path.GetTempPath(), "velribex-server");

            var store = new LeagueStore(stateFolder);
            var app = builder.Build();
            Console.WriteLine($"LeagueServer op {url}, status in {stateFolder}");

            // One request at a time: the store is plain in-memory data.
            var gate = new SemaphoreSlim(1, 1);
            app.Use(async (context, next) =>
            {
                await gate.WaitAsync();
                try { await next(context); }
                finally { gate.Release(); }
            });

            MapLeague(app.MapGroup("/bridator/api"), store);
            MapCms(app.MapGroup("/cms/api"), store);
            return app;
        }

        private static string Auth(HttpContext context) => context.Request.Headers.Authorization.ToString();

        private static readonly JsonSerializerOptions Output = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        private static IResult Json(JsonNode node) => node == null ? Results.NotFound() : Results.Text(node.ToJsonString(Output), "application/json");

        private static void MapLeague(RouteGroupBuilder api, LeagueStore store)
        {
            // Every call carries the client token; public data needs no account ("::token").
            api.AddEndpointFilter(async (context, next) =>
                store.HasClientToken(Auth(context.HttpContext), out _, out _) ? await next(context) : Results.Unauthorized());

            api.MapGet("/clubs", () => Json(new JsonArray(store.Data.Clubs.Select(c => (JsonNode)new JsonObject
            {
                ["guid"] = (string)c["guid"], ["stamNr"] = (string)c["stamNr"], ["naam"] = (string)c["naam"],
                ["plaats"] = (string)c["plaats"], ["regionaam"] = (string)c["regionaam"]
            }).ToArray())));
            api.MapGet("/clubs/detail", (string guid) => Json(store.Club(guid) is { } c ? store.ClubJson(c) : null));
            api.MapGet("/clubs/games", (string guid) => Json(store.Games(g => LeagueStore.IsOfClub(g.Home, guid) || LeagueStore.IsOfClub(g.Away, guid))));
            api.MapGet("/clubs/logo", (string guid) => store.Club(guid) is { } c ? Results.Text((string)c["logo"] ?? "icon.png") : Results.NotFound());
            api.MapGet("/teams/detail", (string guid) => Json(store.Team(guid) is { } t ? store.TeamJson(t, true) : null));
            api.MapGet("/teams/games", (string guid) => Json(store.Games(g => g.Home == guid || g.Away == guid)));
            api.MapGet("/pools", () => Json(new JsonArray(store.Data.Pools.Select(p => (JsonNode)new JsonObject
            {
                ["guid"] = p.Guid, ["naam"] = p.Naam, ["categorie"] = p.Categorie, ["regioNaam"] = p.RegioNaam
            }).ToArray())));
            api.MapGet("/pools/detail", (string guid) => Json(store.Pool(guid) is { } p ? store.PoolJson(p, true) : null));
            api.MapGet("/pools/games", (string guid) => Json(store.Games(g => g.PouleGUID == guid)));
            api.MapGet("/games/detail", (string guid) => Json(store.Game(guid) is { } g ? new JsonObject { ["doc"] = store.GameJson(g) } : null));

            // The pin code of the game is the check here, not an account.
            api.MapPost("/games/result", (ResultRequest r) => Results.Text(store.EnterResult(r.Guid, r.Uitslag, r.Pin, r.TeamThuisGUID, r.TeamUitGUID)));
            api.MapPost("/push", (PushRequest r) =>
            {
                Console.WriteLine($"[push] {r.Tag}={r.TagVal}: {r.MsgText}");
                return Results.Json(new { success = true });
            });

            api.MapPost("/account/register", (RegisterRequest r) =>
                Results.Json(new { result = store.Register(r.UserName, r.Email, r.Password, r.LastName, r.FirstName, r.RelationNr) }));
            api.MapPost("/account/forgot-password", (ForgotRequest r) => Results.Json(new { result = store.ForgotPassword(r.UserName) }));

            // The rest needs the account of the Basic header.
            api.MapGet("/account", (HttpContext c) => store.Authenticate(Auth(c)) is { } u ? Json(store.UserJson(u)) : Results.Unauthorized());
            api.MapPut("/account", (HttpContext c, UpdateUserRequest r) => store.Authenticate(Auth(c)) is { } u
                ? Results.Json(new { success = store.UpdateUser(u, r.IssGuid, r.Email, r.Firstname, r.Lastname, r.Length, r.Weight, r.Position) })
                : Results.Unauthorized());
            api.MapPut("/account/favorites", (HttpContext c, List<FavoriteData> favorites) =>
            {
                if (store.Authenticate(Auth(c)) is not { } u) return Results.Unauthorized();
                store.SetFavorites(u, favorites);
                return Results.Json(new { success = true });
            });
            api.MapPost("/account/password", (HttpContext c, PasswordRequest r) =>
            {
                var user = string.IsNullOrEmpty(r.UserName) || string.IsNullOrEmpty(r.OldPassword)
                    ? store.Authenticate(Auth(c))
                    : store.Data.Users.FirstOrDefault(u => string.Equals(u.Username, r.UserName, StringComparison.OrdinalIgnoreCase) && u.Password == r.OldPassword);
                return user == null ? Results.Unauthorized() : Results.Json(new { success = store.ChangePassword(user, r.NewPassword) });
            });
            api.MapPost("/account/link", (HttpContext c, LinkRequest r) => store.Authenticate(Auth(c)) is { } u
                ? Results.Json(new { success = store.LinkAccount(u, r.MemberNr) })
                : Results.Unauthorized());
            api.MapGet("/relations/detail", (HttpContext c, string guid) =>
            {
                if (store.Authenticate(Auth(c)) == null) return Results.Unauthorized();
                return Json(store.Data.Relations.SingleOrDefault(r => (string)r["relationGuid"] == guid)?.DeepClone());
            });
        }

        private static void MapCms(RouteGroupBuilder api, LeagueStore store)
        {
            api.AddEndpointFilter(async (context, next) =>
                store.IsCmsClient(Auth(context.HttpContext)) ? await next(context) : Results.Unauthorized());

            api.MapGet("/blog/items", (int? page, string category) =>
            {
                var items = store.Data.Blog.Items.OrderByDescending(b => (int)b["day"]).AsEnumerable();
                items = category != null
                    ? items.Where(b => (string)b["category_url"] == category)
                    : items.Skip(((page ?? 1) - 1) * store.Data.Cms.PageSize).Take(store.Data.Cms.PageSize);
                return Json(new JsonArray(items.Select(b => (JsonNode)store.BlogJson(b)).ToArray()));
            });
            api.MapGet("/blog/items/detail", (string url) =>
                Json(store.Data.Blog.Items.SingleOrDefault(b => (string)b["url"] == url) is { } b ? store.BlogJson(b) : null));
            api.MapGet("/blog/categories", () => Json(new JsonArray(store.Data.Blog.Categories.Select(c => c.DeepClone()).ToArray())));
            api.MapGet("/events/items", (string category) => Json(new JsonArray(store.Data.Events.Items
                .Where(e => category == null || (string)e["category_url"] == category)
                .OrderBy(e => (int)e["day"])
                .Select(e => (JsonNode)store.EventJson(e)).ToArray())));
            api.MapGet("/events/items/detail", (string url) =>
                Json(store.Data.Events.Items.SingleOrDefault(e => (string)e["url"] == url) is { } e ? store.EventJson(e) : null));
            api.MapGet("/events/categories", () => Json(new JsonArray(store.Data.Events.Categories.Select(c => c.DeepClone()).ToArray())));
        }

        public class ResultRequest
        {
            public string Guid { get; set; }
            public string Uitslag { get; set; }
            public string Pin { get; set; }
            public string TeamThuisGUID { get; set; }
            public string TeamUitGUID { get; set; }
        }

        public class PushRequest
        {
            public string Tag { get; set; }
            public string TagVal { get; set; }
            public string MsgText { get; set; }
        }

        public class RegisterRequest
        {
            public string UserName { get; set; }
            public string Email { get; set; }
            public string Password { get; set; }
            public string LastName { get; set; }
            public string FirstName { get; set; }
            public string RelationNr { get; set; }
        }

        public class ForgotRequest
        {
            public string UserName { get; set; }
        }

        public class UpdateUserRequest
        {
            public string IssGuid { get; set; }
            public string Email { get; set; }
            public string Firstname { get; set; }
            public string Lastname { get; set; }
            public int Length { get; set; }
            public int Weight { get; set; }
            public string Position { get; set; }
        }

        public class PasswordRequest
        {
            public string NewPassword { get; set; }
            public string UserName { get; set; }
            public string OldPassword { get; set; }
        }

        public class LinkRequest
        {
            public string MemberNr { get; set; }
        }
    }
}
