/*
 * Sets the app up at launch. It gives the image loader an HttpClient built on the handler from the
 * injector's container, maps each view model name to its view type in the navigation service,
 * installs a global label style, and shows the login page inside a NavigationPage. Lifecycle
 * overrides record in Preferences whether the app is awake. When the app starts or resumes without
 * internet access, they swap MainPage for a new login page.
 */
using System.Net.Http;
using VelriBex.Constants;
using VelriBex.Views;
using VelriBex.Core.Infrastructure;
using VelriBex.Core.Interfaces;
using VelriBex.Core.Services;
using Xamarin.Forms;
using VelriBex.Core.ViewModels;
using Xamarin.Essentials;

namespace VelriBex
{
    public class App : Application
    {
		/// <summary>
		/// Resolves the log service on first use and caches it in the field below, so the container
		/// is queried only once.
		/// </summary>
		public ILogService Logger => _logger ?? (_logger = Injector.Container.GetInstance<ILogService>());
		private ILogService _logger;
		public App ()
        {
			// Runs before any page is created, so every image loaded through this service goes
			// through the handler the container supplies.
			FFImageLoading.ImageService.Instance.Initialize(new FFImageLoading.Config.Configuration
			{
				HttpClient = new HttpClient(Injector.Container.GetInstance<IHttpMessageHandlerProvider>().Create())
			});

            // Registration has to come before the GetPage call below, so that the name of
            // LoginViewModel already maps to LoginView when the page is requested.
            RegisterViewModels();
            AddStyles();
			var loginPage = Injector.Container.GetInstance<INavigationService>().GetPage(nameof(LoginViewModel), false);
			MainPage = new NavigationPage((Page)loginPage)
            {
                BarBackgroundColor = DefaultColors.MainColor,
                BarTextColor = DefaultColors.MainTextColor
            };
        }

        private void RegisterViewModels()
        {
            INavigationService ns = Injector.Container.GetInstance<INavigationService>();

            ns.Register(nameof(GameCalendarViewModel), typeof(GameCalendarViewModel), typeof(MainTabView));
			// On iOS, club and team details use their iOS views. Every other platform gets the
			// Android tab views.
			if (Device.RuntimePlatform == "iOS")
			{
				ns.Register(nameof(ClubDetailViewModel), typeof(ClubDetailViewModel), typeof(ClubDetailIOsView));
			}
			else
			{
				ns.Register(nameof(ClubDetailViewModel), typeof(ClubDetailViewModel), typeof(ClubDetailAndroidTabView));
			}
			if (Device.RuntimePlatform == "iOS")
			{
				ns.Register(nameof(TeamDetailViewModel), typeof(TeamDetailViewModel), typeof(TeamDetailIOsView));
			}
			else
			{
				ns.Register(nameof(TeamDetailViewModel), typeof(TeamDetailViewModel), typeof(TeamDetailAndroidTabView));
			}
			// These four view models are registered only on iOS. On other platforms this method
			// gives their names no mapping.
			if (Device.RuntimePlatform == "iOS")
			{
				ns.Register(nameof(AgendaViewModel), typeof(AgendaViewModel), typeof(AgendaView));
				ns.Register(nameof(ProfileViewModel), typeof(ProfileViewModel), typeof(ProfileView));
				ns.Register(nameof(SettingsViewModel), typeof(SettingsViewModel), typeof(SettingsView));
				ns.Register(nameof(ContactViewModel), typeof(ContactViewModel), typeof(ContactView));
			}

			ns.Register(nameof(GameDetailViewModel), typeof(GameDetailViewModel), typeof(GameDetailView));
			ns.Register(nameof(RankingViewModel), typeof(RankingViewModel), typeof(RankingView));
			ns.Register(nameof(FavoritesViewModel), typeof(FavoritesViewModel), typeof(FavoritesView));
			ns.Register(nameof(FavoritesTeamsViewModel), typeof(FavoritesTeamsViewModel), typeof(FavoritesTeamsView));
			ns.Register(nameof(LoginViewModel), typeof(LoginViewModel), typeof(LoginView));
			ns.Register(nameof(BlogItemDetailViewModel), typeof(BlogItemDetailViewModel), typeof(ItemDetailView));
			ns.Register(nameof(CategoryFilterViewModel), typeof(CategoryFilterViewModel), typeof(CategoryFilterView));
			ns.Register(nameof(RegisterViewModel), typeof(RegisterViewModel), typeof(RegisterView));
			ns.Register(nameof(EditProfileViewModel), typeof(EditProfileViewModel), typeof(EditProfileView));
			ns.Register(nameof(HistoryViewModel), typeof(HistoryViewModel), typeof(HistoryView));
		}
        private void AddStyles()
        {
            var labelStyle = new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.FontSizeProperty, Value = 12 }
                }
            };

            // Replaces the whole resource dictionary, so any resources set earlier are dropped.
            // The style has no key, so it applies implicitly to every Label.
            Current.Resources = new ResourceDictionary {labelStyle};
        }


		protected override void OnSleep()
		{
			base.OnSleep();
			// Stays false while the app sleeps, until OnStart or OnResume sets it back to true.
			Preferences.Set("IS_AWAKE_KEY", false);
		}
		protected override void OnStart()
		{
			base.OnStart();
			Preferences.Set("IS_AWAKE_KEY", true);
			Logger.Log("In ONSTART");
			// om te testen of er geen internet is er uit kicken op het moment van opstarten
			if (Connectivity.NetworkAccess != Xamarin.Essentials.NetworkAccess.Internet)
			{
				var loginPage = Injector.Container.GetInstance<INavigationService>().GetPage(nameof(LoginViewModel), false);
				MainPage = new NavigationPage((Page)loginPage)
				{
					BarBackgroundColor = DefaultColors.MainColor,
					BarTextColor = DefaultColors.MainTextColor
				};
			}
			// Indien user al logged on was hij al in onstart
			else if (Preferences.Get("HAS_LOGGED_ON_KEY", false))
			{
				// The preference defaults to false, so on a first run nothing is logged here. This
				// branch only logs and does not change navigation.
				Logger.Log("In ONSTART: Already logged in");
			}
		}
		protected override void OnResume()
		{
			base.OnResume();
			Preferences.Set("IS_AWAKE_KEY", true);
			Logger.Log("In ONRESUME");
			// Unlike OnStart, this has no logged-on branch. Any resume without internet resets
			// navigation to a new login page and discards the current stack.
			if (Connectivity.NetworkAccess != Xamarin.Essentials.NetworkAccess.Internet)
			{
				var loginPage = Injector.Container.GetInstance<INavigationService>().GetPage(nameof(LoginViewModel), false);
				MainPage = new NavigationPage((Page)loginPage)
				{
					BarBackgroundColor = DefaultColors.MainColor,
					BarTextColor = DefaultColors.MainTextColor
				};
			}
		}
	}
}
