/*
 * Navigates between pages by string key. Register pairs each key with a page type and a view-model
 * type. GetPage builds both through reflection and sets the view model as the page's
 * BindingContext. NavigateTo and NavigateModalTo push the result onto the Navigation of the
 * current MainPage. GoBack pops modal pages first. ClearBackStack trims the normal stack down to
 * its top page.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using VelriBex.Core.Services;
using Xamarin.Forms;
using Application = Xamarin.Forms.Application;

namespace VelriBex.Services
{
    public class NavigationService : INavigationService
    {
        private string _currentPageKey;
        /// <summary>
        /// Only NavigateTo updates this, so it keeps the last pushed key even after modal pushes or
        /// GoBack.
        /// </summary>
        public string CurrentPageKey
        {
            get
            {
                return _currentPageKey;
            }
            set
            {
                _currentPageKey = value;
            }
        }

        /// <summary>
        /// Register fills both dictionaries with the same keys, so any key found in one is found in
        /// the other.
        /// </summary>
        Dictionary<string, Type> _pages = new Dictionary<string, Type>();
        Dictionary<string, Type> _viewModels = new Dictionary<string, Type>();

        /// <summary>
        /// Resolved again from Application.Current.MainPage on every access, so a new MainPage
        /// takes effect at once.
        /// </summary>
        INavigation Navigation
        {
            get
            {
                if (Application.Current.MainPage is TabbedPage)
                {
                    return (Application.Current.MainPage as TabbedPage).Navigation;
                }
                return Application.Current.MainPage.Navigation;
            }
        }

        /// <summary>
        /// The first registration of a key wins, and later calls with the same key are ignored.
        /// </summary>
        public void Register(string key, Type viewModel, Type view)
        {
            if (!_viewModels.ContainsKey(key))
            {
                _viewModels.Add(key, viewModel);
                _pages.Add(key, view);
            }
        }

        public async Task NavigateTo(string key, params object[] parameters)
        {
            var page = GetPage(key, parameters);
            CurrentPageKey = key;
            // The cast holds because GetPage returns either the created page or an empty Page.
            await Navigation.PushAsync((Page)page);
        }
        public async Task NavigateModalTo(string key, params object[] parameters)
        {
            var page = GetPage(key, parameters);
            await Navigation.PushModalAsync((Page)page);
        }

        public async Task GoBack()
        {
            // An open modal is closed before the normal stack is touched.
            if (Navigation.ModalStack.Count > 0)
            {
                await Navigation.PopModalAsync();
            }
            else
            {
                await Navigation.PopAsync();
            }
        }
        public void ClearBackStack()
        {
            //clear page that was called
            while (Navigation.NavigationStack.Count > 1)
            {
                // Removes the bottom page each pass. For example, a stack of A, B, C loses A, then
                // B, and only C is left.
                Navigation.RemovePage(Navigation.NavigationStack.ElementAt(0));
            }
        }
        /// <summary>
        /// Builds the view with its parameterless constructor and the view model with the
        /// constructor matching the given parameters.
        /// </summary>
        public object GetPage(string key, params object[] parameters)
        {
            try
            {
                var page = Activator.CreateInstance(_pages[key]);
                (page as Page).BindingContext = Activator.CreateInstance(_viewModels[key], parameters);
                return page;
            }
            catch (Exception ex)
            {
                // Errors such as an unknown key or a missing constructor are swallowed. The
                // debugger breaks only when one is attached.
                if (Debugger.IsAttached)
                {
                    var innerException = ex.InnerException;
                    Debugger.Break();
                }
            }
            // Any failure yields an empty Page, so navigation shows a blank page instead of
            // throwing.
            return new Page();
        }
    }
}
