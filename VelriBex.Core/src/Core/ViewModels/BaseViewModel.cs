/*
 * Base class for the view models: it raises PropertyChanged for PageTitle and for the setters of
 * derived view models, which call OnPropertyChanged. Each service property fills its field from
 * Injector.Container on first read and returns that cached instance afterwards.
 */
using System.ComponentModel;
using VelriBex.Core.Infrastructure;
using VelriBex.Core.Services;

namespace VelriBex.Core.ViewModels
{
    /// <summary>
    /// Base of the view models. They are created by the navigation service with only their
    /// navigation arguments, so the services come from Injector.Container, each resolved the
    /// first time it is used.
    /// </summary>
    public abstract class BaseViewModel : INotifyPropertyChanged
    {
        private string _pageTitle;
        /// <summary>
        /// Caches for the service properties below; each stays null until its property is first
        /// read.
        /// </summary>
        private INavigationService _navigation;
        private IDialogService _dialog;
        private IApiService _apiService;
        private IOneSignalService _oneSignalService;
        private ILogService _logger;
        private IDeviceService _deviceService;
        private IGeoCoderService _geoCoderService;
        private IMapsService _mapsService;

        public event PropertyChangedEventHandler PropertyChanged;

        public string PageTitle
        {
            get => _pageTitle;

            set
            {
                _pageTitle = value;
                // The value is stored before the event fires, so a bound view reading PageTitle in
                // its handler gets the new title.
                OnPropertyChanged(nameof(PageTitle));
            }
        }

        /// <summary>
        /// With ??=, a null from GetInstance is not cached, so the next read asks the container
        /// again.
        /// </summary>
        protected INavigationService Navigation => _navigation ??= Injector.Container.GetInstance<INavigationService>();

        protected IDialogService Dialog => _dialog ??= Injector.Container.GetInstance<IDialogService>();

        protected IApiService APIService => _apiService ??= Injector.Container.GetInstance<IApiService>();

        protected IOneSignalService OneSignalService => _oneSignalService ??= Injector.Container.GetInstance<IOneSignalService>();

        protected ILogService Logger => _logger ??= Injector.Container.GetInstance<ILogService>();

        protected IDeviceService DeviceService => _deviceService ??= Injector.Container.GetInstance<IDeviceService>();

        protected IGeoCoderService GeoCoderService => _geoCoderService ??= Injector.Container.GetInstance<IGeoCoderService>();

        protected IMapsService MapsService => _mapsService ??= Injector.Container.GetInstance<IMapsService>();

        protected void OnPropertyChanged(string propertyName)
        {
            // With no subscriber the call is skipped, so setters may run in constructors before
            // any binding exists.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
