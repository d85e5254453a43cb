/*
 * Associates string keys with a view model type and a view type. Navigation, modal navigation and
 * page lookup then go by key, with extra arguments passed as params.
 */
using System;
using System.Threading.Tasks;

namespace VelriBex.Core.Services
{
    public interface INavigationService
    {
        string CurrentPageKey { get; }
        void Register(string key, Type viewModel, Type view);
        Task NavigateTo(string key, params object[] parameters);
        Task NavigateModalTo(string key, params object[] parameters);
        object GetPage(string key, params object[] parameters);
        Task GoBack();
        void ClearBackStack();
    }
}
