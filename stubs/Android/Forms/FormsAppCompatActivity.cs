// Stand-in for Xamarin.Forms.Platform.Android.FormsAppCompatActivity: holds the Forms Application,
// passes the activity lifecycle on to it as Forms does (first start: SendStart; start after a stop:
// SendResume; stop after a pause: SendSleep), hands the back key to the shown page (the top modal page
// or MainPage) and finishes when the page leaves it unhandled, and hands a rotation of the display to
// the shown page's renderers (the activity handles orientation changes itself).
using System;
using System.Linq;
using Xamarin.Essentials;
using ABundle = Android.OS.Bundle;
using AConfiguration = Android.Content.Res.Configuration;

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : global::Android.Support.V7.App.AppCompatActivity
    {
        private Application _application;
        private LifecycleState _previousState = LifecycleState.Uninitialized;
        private LifecycleState _currentState = LifecycleState.Uninitialized;

        private enum LifecycleState
        {
            Uninitialized,
            OnCreate,
            OnRestart,
            OnStart,
            OnResume,
            OnPause,
            OnStop
        }

        /// <summary>
        /// Unlike Forms, where Android itself calls OnConfigurationChanged on a rotation, this stub
        /// calls it from a change of Xamarin.Essentials' display info, subscribed here.
        /// </summary>
        protected override void OnCreate(ABundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            DeviceDisplay.MainDisplayInfoChanged += OnMainDisplayInfoChanged;
            SetState(LifecycleState.OnCreate);
        }

        protected void LoadApplication(Application application)
        {
            // Unlike Forms, whose LoadApplication also puts MainPage on screen, this stub only
            // stores the application and makes it current; pages reach the screen through
            // Platform.RenderPage.
            _application = application ?? throw new ArgumentNullException(nameof(application));
            Application.SetCurrentApplication(application);
        }

        protected override void OnRestart()
        {
            base.OnRestart();
            SetState(LifecycleState.OnRestart);
        }

        protected override void OnStart()
        {
            base.OnStart();
            SetState(LifecycleState.OnStart);
        }

        protected override void OnResume()
        {
            base.OnResume();
            SetState(LifecycleState.OnResume);
        }

        protected override void OnPause()
        {
            base.OnPause();
            SetState(LifecycleState.OnPause);
        }

        protected override void OnStop()
        {
            base.OnStop();
            SetState(LifecycleState.OnStop);
        }

        public override void OnBackPressed()
        {
            var mainPage = _application?.MainPage;
            if (mainPage != null)
            {
                var modalStack = mainPage.Navigation.ModalStack;
                var shownRoot = modalStack.Count > 0 ? modalStack.Last() : mainPage;
                if (shownRoot.SendBackButtonPressed())
                {
                    return;
                }
            }
            base.OnBackPressed();
        }

        public override void OnConfigurationChanged(AConfiguration newConfig)
        {
            base.OnConfigurationChanged(newConfig);
            Platform.DispatchConfigurationChanged(this, newConfig);
        }

        private void OnMainDisplayInfoChanged(object sender, DisplayInfoChangedEventArgs e)
        {
            OnConfigurationChanged(new AConfiguration());
        }

        private void SetState(LifecycleState state)
        {
            _previousState = _currentState;
            _currentState = state;
            if (_application == null)
            {
                return;
            }
            if (_previousState == LifecycleState.OnCreate && _currentState == LifecycleState.OnStart)
            {
                _application.SendStart();
            }
            else if (_previousState == LifecycleState.OnRestart && _currentState == LifecycleState.OnStart)
            {
                _application.SendResume();
            }
            else if (_previousState == LifecycleState.OnPause && _currentState == LifecycleState.OnStop)
            {
                _application.SendSleep();
            }
        }
    }
}
