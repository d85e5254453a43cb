/*
 * Gathers the app's fixed values: server addresses and API credentials, key/default pairs for
 * stored settings, and string names for view models. The league and CMS base URLs are computed
 * once, when the type is initialised, from the VELRIBEX_SERVER environment variable, while the
 * image URLs are fixed. AuthenticationEnricher reads the client token, the blog credentials and
 * the email, password and auth header keys.
 */
namespace VelriBex.Core
{
    public static class Constants
    {
        public static class ApiResources
        {
            /// <summary>
            /// Sent as the third colon-separated part of the Basic credential that is built for
            /// league requests when no auth header is stored.
            /// </summary>
            public const string ClientTokenKey = "YOUR_CLIENT_TOKEN";

            // The league/account API (its URL must contain "bridator", see AuthenticationEnricher)
            // and the CMS, both served by the stand-in server on this machine (setting VELRIBEX_SERVER).
            public static readonly string ServerUrl = System.Environment.GetEnvironmentVariable("VELRIBEX_SERVER") ?? "http://127.0.0.1:5080";
            public static readonly string LeagueApiBaseUrl = ServerUrl + "/bridator/api/";
            /// <summary>
            /// Contains no "bridator", so requests to this base receive the blog credentials rather
            /// than user credentials.
            /// </summary>
            public static readonly string CmsApiBaseUrl = ServerUrl + "/cms/api/";

            /// <summary>
            /// Used for every request whose URL lacks "bridator", joined as username:password
            /// before Base64 encoding.
            /// </summary>
            public const string BlogApiUsername = "YOUR_BLOG_API_USERNAME";
            public const string BlogApiPassword = "YOUR_BLOG_API_PASSWORD";
            /// <summary>
            /// Not derived from ServerUrl, so image links ignore VELRIBEX_SERVER.
            /// </summary>
            public const string BlogApiImageBaseUrl = "http://www.league.example/src/Frontend/Files/blog/images/800x500/";
            public const string EventApiImageBaseUrl = "http://www.league.example/src/Frontend/Files/events/images/800x500/";
        }

        /// <summary>
        /// Each key pairs with the default that Preferences.Get returns when nothing is stored. The
        /// password key is read from SecureStorage instead, and its default replaces a null result
        /// there.
        /// </summary>
        public static class PreferencesKeys
        {
            public const string SettingsKey = "settings_key";
            public const string SettingsDefault = "";

            public const string IsAwakeKey = "IS_AWAKE_KEY";
            public const bool IsAwakeDefault = false;

            public const string DeviceTokenKey = "DEVICE_TOKEN_KEY";
            public const string DeviceTokenDefault = "";

            public const string HasLoggedOnKey = "HAS_LOGGED_ON_KEY";
            public const bool HasLoggedDefault = false;

            public const string HasPickedFavoritesKey = "HAS_PICKED_FAVORITES_KEY";
            public const bool HasPickedFavoritesDefault = false;

            //Api keys

            public const string EmailKey = "EMAIL_KEY";
            public const string EmailDefault = "";

            public const string PasswordKey = "PASSWORD_KEY";
            public const string PasswordDefault = "";

            //Other
            public const string PushesEnabledKey = "PUSHES_ENABLED_KEY";
            public const bool PushesEnabledDefault = false;

            /// <summary>
            /// A non-empty value under this key is sent verbatim as the Basic credential, bypassing
            /// the email and password.
            /// </summary>
            public const string AuthHeaderKey = "AUTH_HEADER_KEY";
            public const string AuthHeaderDefault = "";

            public const string RegisteredToOneSignalKey = "ONE_SIGNAL_REGISTERED_KEY";
            public const bool RegisteredToOneSignalDefault = false;

            public const string FromSkipKey = "FROM_SKIP_KEY";
            public const bool FromSkipDefault = false;

            public const string HasDorrezoNumberEnteredKey = "DORREZO_NUMBER_ENTERED";
            public const bool DorrezoNumberEnteredDefault = false;

            public const string DorrezoNumberKey = "DORREZO_NUMBER";
            public const string DorrezoNumberDefault = "";

            public const string DorrezoGuidKey = "DORREZO_GUID_KEY";
            public const string DorrezoGuidDefault = "";

            public const string UserNameKey = "USER_NAME_KEY";
            public const string UserNameDefault = "";
        }

        /// <summary>
        /// Each value equals its constant's own name through nameof, so renaming a constant also
        /// changes the string it holds.
        /// </summary>
        public static class ViewModelKeys
        {
            public const string MainViewModel = nameof(MainViewModel);
            public const string ClubDetailViewModel = nameof(ClubDetailViewModel);
            public const string TeamDetailViewModel = nameof(TeamDetailViewModel);
            public const string GameCalendarViewModel = nameof(GameCalendarViewModel);
            public const string GameDetailViewModel = nameof(GameDetailViewModel);
            public const string RankingViewModel = nameof(RankingViewModel);
            public const string ContactViewModel = nameof(ContactViewModel);
            public const string FavoritesViewModel = nameof(FavoritesViewModel);
            public const string FavoritesTeamsViewModel = nameof(FavoritesTeamsViewModel);
            public const string LoginViewModel = nameof(LoginViewModel);
            public const string BlogItemDetailViewModel = nameof(BlogItemDetailViewModel);
            public const string CategoryFilterViewModel = nameof(CategoryFilterViewModel);
            public const string AgendaViewModel = nameof(AgendaViewModel);
            public const string ProfileViewModel = nameof(ProfileViewModel);
            public const string SettingsViewModel = nameof(SettingsViewModel);
            public const string RegisterViewModel = nameof(RegisterViewModel);
            public const string EditProfileViewModel = nameof(EditProfileViewModel);
            public const string HistoryViewModel = nameof(HistoryViewModel);

        }
    }
}
