// Stand-in for the league's account/competition API and the blog/events CMS: the data they hold
// (data.json, embedded) and the rules they apply. Changes live in memory and in a state file in a
// folder outside the repository, so data.json itself never changes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace LeagueServer
{
    public class LeagueData
    {
        public string ClientToken { get; set; }
        public CmsSettings Cms { get; set; }
        public List<JsonObject> Clubs { get; set; }
        public List<JsonObject> Teams { get; set; }
        public List<PoolData> Pools { get; set; }
        public List<GameData> Games { get; set; }
        public List<JsonObject> Relations { get; set; }
        public List<UserData> Users { get; set; }
        public CmsList Blog { get; set; }
        public CmsList Events { get; set; }
    }

    public class CmsSettings
    {
        public string User { get; set; }
        public string Password { get; set; }
        public int PageSize { get; set; }
    }

    public class CmsList
    {
        public List<JsonObject> Categories { get; set; }
        public List<JsonObject> Items { get; set; }
    }

    public class PoolData
    {
        public string Guid { get; set; }
        public string Naam { get; set; }
        public string Categorie { get; set; }
        public string Sort { get; set; }
        public string RegioGUID { get; set; }
        public string RegioNaam { get; set; }
        public List<string> TeamGuids { get; set; }
    }

    public class GameData
    {
        public string Guid { get; set; }
        public string WedID { get; set; }
        public string PouleGUID { get; set; }
        public string Home { get; set; }
        public string Away { get; set; }
        // Days after the server's start day, so the calendar always has games around today.
        public int Day { get; set; }
        public string BeginTijd { get; set; }
        public string Accomm { get; set; }
        public string[] WedOff { get; set; }
        public string Uitslag { get; set; }
        public string Pin { get; set; }
    }

    public class UserData
    {
        public string Id { get; set; }
        public string Username { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
        public string Firstname { get; set; }
        public string Lastname { get; set; }
        public string Phone { get; set; }
        public JsonNode Address { get; set; }
        public string DateOfBirth { get; set; }
        public int Weight { get; set; }
        public int Length { get; set; }
        public string Position { get; set; }
        public string RelationGuid { get; set; }
        public List<FavoriteData> Favorites { get; set; } = new List<FavoriteData>();
    }

    public class FavoriteData
    {
        public int Entity { get; set; }
        public string Guid { get; set; }
        public string Name { get; set; }
    }

    public class SavedState
    {
        public List<UserData> Users { get; set; }
        public Dictionary<string, string> Results { get; set; }
    }

    public class LeagueStore
    {
        public static readonly JsonSerializerOptions Json = new JsonSerializerOptions(JsonSerializerDefaults.Web) { WriteIndented = true };

        private readonly string _stateFile;

        public LeagueData Data { get; }
        public DateTime StartDay { get; } = DateTime.Today;

        public LeagueStore(string stateFolder)
        {
            using (var stream = typeof(LeagueStore).Assembly.GetManifestResourceStream("LeagueServer.data.json"))
            {
                Data = JsonSerializer.Deserialize<LeagueData>(stream, Json);
            }

            Directory.CreateDirectory(stateFolder);
            _stateFile = Path.Combine(stateFolder, "state.json");
            if (File.Exists(_stateFile))
            {
                var state = JsonSerializer.Deserialize<SavedState>(File.ReadAllText(_stateFile), Json);
                Data.Users = state.Users ?? Data.Users;
                foreach (var result in state.Results ?? new Dictionary<string, string>())
                {
                    var game = Data.Games.SingleOrDefault(g => g.Guid == result.Key);
                    if (game != null) game.Uitslag = result.Value;
                }
            }
        }

        public void Save()
        {
            var state = new SavedState
            {
                Users = Data.Users,
                Results = Data.Games.Where(g => !string.IsNullOrEmpty(g.Uitslag)).ToDictionary(g => g.Guid, g => g.Uitslag)
            };
            File.WriteAllText(_stateFile, JsonSerializer.Serialize(state, Json));
        }

        #region Authentication

        private static string DecodeBasic(string header)
        {
            if (header == null || !header.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase)) return null;
            try
            {
                return Encoding.UTF8.GetString(Convert.FromBase64String(header.Substring(6).Trim()));
            }
            catch (FormatException)
            {
                return null;
            }
        }

        /// <summary>"login:password:clienttoken": the login runs to the first colon, the token from the last.</summary>
        public bool HasClientToken(string header, out string login, out string password)
        {
            login = password = null;
            var value = DecodeBasic(header);
            if (value == null) return false;
            var first = value.IndexOf(':');
            var last = value.LastIndexOf(':');
            if (first < 0 || last == first) return false;
            login = value.Substring(0, first);
            password = value.Substring(first + 1, last - first - 1);
            return value.Substring(last + 1) == Data.ClientToken;
        }

        public UserData Authenticate(string header)
        {
            if (!HasClientToken(header, out var login, out var password) || string.IsNullOrEmpty(login)) return null;
            return Data.Users.SingleOrDefault(u => string.Equals(u.Username, login, StringComparison.OrdinalIgnoreCase) && u.Password == password);
        }

        public bool IsCmsClient(string header)
        {
            return DecodeBasic(header) == $"{Data.Cms.User}:{Data.Cms.Password}";
        }

        #endregion

        #region League data

        public JsonObject Club(string guid) => Data.Clubs.SingleOrDefault(c => (string)c["guid"] == guid);
        public JsonObject Team(string guid) => Data.Teams.SingleOrDefault(t => (string)t["guid"] == guid);
        public PoolData Pool(string guid) => Data.Pools.SingleOrDefault(p => p.Guid == guid);
        public GameData Game(string guid) => Data.Games.SingleOrDefault(g => g.Guid == guid);

        private JsonObject Accommodation(string guid)
        {
            return Data.Clubs.SelectMany(c => c["accomms"].AsArray()).Select(a => a.AsObject()).SingleOrDefault(a => (string)a["guid"] == guid);
        }

        public JsonArray Games(Func<GameData, bool> filter)
        {
            return new JsonArray(Data.Games.Where(filter).OrderBy(g => g.Day).ThenBy(g => g.BeginTijd).Select(g => (JsonNode)GameJson(g)).ToArray());
        }

        /// <summary>A game with both key sets the app reads: the list keys (tT/tU/acc) and the detail keys.</summary>
        public JsonObject GameJson(GameData g)
        {
            var homeName = (string)Team(g.Home)?["naam"];
            var awayName = (string)Team(g.Away)?["naam"];
            var accommodation = Accommodation(g.Accomm);
            var date = StartDay.AddDays(g.Day);
            var time = TimeSpan.ParseExact(g.BeginTijd, @"hh\.mm", CultureInfo.InvariantCulture);
            return new JsonObject
            {
                ["guid"] = g.Guid,
                ["wedID"] = g.WedID,
                ["tTGUID"] = g.Home,
                ["tTNaam"] = homeName,
                ["tUGUID"] = g.Away,
                ["tUNaam"] = awayName,
                ["teamThuisGUID"] = g.Home,
                ["teamThuisNaam"] = homeName,
                ["teamUitGUID"] = g.Away,
                ["teamUitNaam"] = awayName,
                ["datumString"] = date.ToString("dd-MM-yyyy", CultureInfo.InvariantCulture),
                ["beginTijd"] = g.BeginTijd,
                ["jsDTCode"] = new DateTimeOffset(date + time).ToUnixTimeMilliseconds(),
                ["accGUID"] = g.Accomm,
                ["accNaam"] = (string)accommodation?["naam"],
                ["accommGUID"] = g.Accomm,
                ["accommOmschr"] = (string)accommodation?["naam"],
                ["accommodatieDoc"] = accommodation?.DeepClone(),
                ["pouleGUID"] = g.PouleGUID,
                ["pouleNaam"] = Pool(g.PouleGUID)?.Naam,
                ["uitslag"] = g.Uitslag ?? "",
                ["wedOff"] = new JsonArray((g.WedOff ?? new string[0]).Select(x => (JsonNode)x).ToArray())
            };
        }

        private static bool TryScore(string result, out int home, out int away)
        {
            home = away = 0;
            var parts = (result ?? "").Split('-');
            return parts.Length == 2 && int.TryParse(parts[0].Trim(), out home) && int.TryParse(parts[1].Trim(), out away);
        }

        private class Row
        {
            public string Guid;
            public int Played, Won, Drawn, Lost, Points, For, Against;
        }

        /// <summary>Standings from the entered results: win 3, draw 2, loss 1 point.</summary>
        public JsonArray Standings(PoolData pool)
        {
            var rows = pool.TeamGuids.ToDictionary(t => t, t => new Row { Guid = t });
            foreach (var g in Data.Games.Where(g => g.PouleGUID == pool.Guid))
            {
                if (!TryScore(g.Uitslag, out var home, out var away) || !rows.ContainsKey(g.Home) || !rows.ContainsKey(g.Away)) continue;
                Tally(rows[g.Home], home, away);
                Tally(rows[g.Away], away, home);
            }

            var ordered = rows.Values
                .OrderByDescending(r => r.Points)
                .ThenByDescending(r => r.For - r.Against)
                .ThenBy(r => (string)Team(r.Guid)?["naam"], StringComparer.Ordinal)
                .ToList();
            return new JsonArray(ordered.Select((r, i) => (JsonNode)new JsonObject
            {
                ["guid"] = r.Guid,
                ["naam"] = (string)Team(r.Guid)?["naam"],
                ["categorie"] = (string)Team(r.Guid)?["categorie"],
                ["organisationGUID"] = r.Guid.Substring(0, 8),
                ["rangNr"] = (i + 1).ToString(),
                ["wedAant"] = r.Played.ToString(),
                ["wedWinst"] = r.Won.ToString(),
                ["wedGelijk"] = r.Drawn.ToString(),
                ["wedVerloren"] = r.Lost.ToString(),
                ["wedPunt"] = r.Points.ToString(),
                ["ptVoor"] = r.For.ToString(),
                ["ptTegen"] = r.Against.ToString(),
                ["opmerk"] = ""
            }).ToArray());
        }

        private static void Tally(Row row, int own, int other)
        {
            row.Played++;
            row.For += own;
            row.Against += other;
            if (own > other) { row.Won++; row.Points += 3; }
            else if (own < other) { row.Lost++; row.Points += 1; }
            else { row.Drawn++; row.Points += 2; }
        }

        public JsonObject PoolJson(PoolData p, bool withGames)
        {
            var json = new JsonObject
            {
                ["guid"] = p.Guid,
                ["naam"] = p.Naam,
                ["categorie"] = p.Categorie,
                ["sort"] = p.Sort,
                ["regioGUID"] = p.RegioGUID,
                ["regioNaam"] = p.RegioNaam,
                ["key"] = "6" + p.Guid,
                ["type"] = "6",
                ["teams"] = Standings(p)
            };
            if (withGames) json["wedstrijden"] = Games(g => g.PouleGUID == p.Guid);
            return json;
        }

        public JsonObject TeamJson(JsonObject team, bool withGames)
        {
            var guid = (string)team["guid"];
            var json = team.DeepClone().AsObject();
            json["organisationGUID"] = guid.Substring(0, 8);
            json["key"] = "3" + guid;
            json["type"] = "3";
            json["poules"] = new JsonArray(Data.Pools.Where(p => p.TeamGuids.Contains(guid)).Select(p => (JsonNode)PoolJson(p, false)).ToArray());
            if (withGames) json["wedstrijden"] = Games(g => g.Home == guid || g.Away == guid);
            return json;
        }

        public JsonObject ClubJson(JsonObject club)
        {
            var guid = (string)club["guid"];
            var json = club.DeepClone().AsObject();
            json.Remove("logo");
            json["teams"] = new JsonArray(Data.Teams.Where(t => ((string)t["guid"]).StartsWith(guid, StringComparison.Ordinal))
                .Select(t => (JsonNode)TeamJson(t, false)).ToArray());
            return json;
        }

        public static bool IsOfClub(string teamGuid, string clubGuid)
        {
            return teamGuid.Length >= 8 && teamGuid.Substring(0, 8) == clubGuid;
        }

        /// <summary>Checks the game, its teams and the pin, then stores the score as sent ("hhh-aaa").</summary>
        public string EnterResult(string guid, string result, string pin, string homeTeam, string awayTeam)
        {
            var game = Game(guid);
            if (game == null) return "UNKNOWN_GAME";
            if (game.Home != homeTeam || game.Away != awayTeam) return "TEAM_MISMATCH";
            if (game.Pin != pin) return "WRONG_PIN";
            if (result == null || !Regex.IsMatch(result, @"^\s{0,2}\d{1,3}-\s{0,2}\d{1,3}$")) return "BAD_SCORE";
            game.Uitslag = result;
            Save();
            return "OK";
        }

        #endregion

        #region Accounts

        public JsonObject UserJson(UserData u)
        {
            return new JsonObject
            {
                ["id"] = u.Id,
                ["issGuid"] = u.Id,
                ["username"] = u.Username,
                ["email"] = u.Email,
                ["firstname"] = u.Firstname,
                ["lastname"] = u.Lastname,
                ["phone"] = u.Phone,
                ["address"] = u.Address?.DeepClone(),
                ["dateOfBirth"] = u.DateOfBirth,
                ["weight"] = u.Weight,
                ["length"] = u.Length,
                ["position"] = u.Position,
                ["relationGuid"] = u.RelationGuid,
                ["favorites"] = JsonSerializer.SerializeToNode(u.Favorites, Json)
            };
        }

        public string Register(string userName, string email, string password, string lastName, string firstName, string relationNr)
        {
            if (new[] { userName, email, password, lastName, firstName }.Any(string.IsNullOrWhiteSpace)) return "WRONGINPUT";
            if (Data.Users.Any(u => string.Equals(u.Username, userName, StringComparison.OrdinalIgnoreCase)
                                    || string.Equals(u.Email, email, StringComparison.OrdinalIgnoreCase)))
                return "ACCOUNTALREADYEXISTS";

            var relation = Data.Relations.FirstOrDefault(r => !string.IsNullOrEmpty(relationNr) && (string)r["memberNr"] == relationNr);
            Data.Users.Add(new UserData
            {
                Id = "U" + Guid.NewGuid().ToString("N").Substring(0, 7).ToUpperInvariant(),
                Username = userName,
                Email = email,
                Password = password,
                Firstname = firstName,
                Lastname = lastName,
                RelationGuid = (string)relation?["relationGuid"]
            });
            Save();
            return "OK";
        }

        public string ForgotPassword(string userName)
        {
            if (string.IsNullOrWhiteSpace(userName)) return "WRONGINPUT";
            var user = Data.Users.FirstOrDefault(u => string.Equals(u.Username, userName, StringComparison.OrdinalIgnoreCase)
                                                      || string.Equals(u.Email, userName, StringComparison.OrdinalIgnoreCase));
            if (user == null) return "ERROR";
            user.Password = Guid.NewGuid().ToString("N").Substring(0, 10);
            Save();
            Console.WriteLine($"[mail] aan {user.Email}: Je nieuwe wachtwoord is {user.Password}");
            return "OK";
        }

        public bool ChangePassword(UserData user, string newPassword)
        {
            if (user == null || string.IsNullOrEmpty(newPassword)) return false;
            user.Password = newPassword;
            Save();
            return true;
        }

        public bool UpdateUser(UserData user, string issGuid, string email, string firstname, string lastname, int length, int weight, string position)
        {
            if (!string.IsNullOrEmpty(issGuid) && issGuid != user.Id) return false;
            user.Email = email;
            user.Firstname = firstname;
            user.Lastname = lastname;
            user.Length = length;
            user.Weight = weight;
            user.Position = position;
            Save();
            return true;
        }

        /// <summary>Replaces the favourites; entries of an unknown kind (100 club, 102 team, 103 pool) or id are dropped.</summary>
        public void SetFavorites(UserData user, List<FavoriteData> favorites)
        {
            user.Favorites = (favorites ?? new List<FavoriteData>()).Where(f =>
                (f.Entity == 100 && Club(f.Guid) != null) ||
                (f.Entity == 102 && Team(f.Guid) != null) ||
                (f.Entity == 103 && Pool(f.Guid) != null)).ToList();
            Save();
        }

        public bool LinkAccount(UserData user, string memberNr)
        {
            var relation = Data.Relations.FirstOrDefault(r => !string.IsNullOrEmpty(memberNr) && (string)r["memberNr"] == memberNr);
            if (relation == null) return false;
            user.RelationGuid = (string)relation["relationGuid"];
            Save();
            return true;
        }

        #endregion

        #region CMS

        public long UnixSeconds(int day) => new DateTimeOffset(StartDay.AddDays(day).AddHours(10)).ToUnixTimeSeconds();

        public JsonObject BlogJson(JsonObject item)
        {
            var json = item.DeepClone().AsObject();
            json.Remove("day");
            json["publish_on"] = UnixSeconds((int)item["day"]).ToString();
            return json;
        }

        public JsonObject EventJson(JsonObject item)
        {
            var json = item.DeepClone().AsObject();
            json.Remove("day");
            json.Remove("endDay");
            json["starts_on"] = UnixSeconds((int)item["day"]).ToString();
            json["ends_on"] = item["endDay"] == null ? null : UnixSeconds((int)item["endDay"]).ToString();
            return json;
        }

        #endregion
    }
}
