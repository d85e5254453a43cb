// Stand-in for Android.App.Activity, ActivityAttribute and Android.Content.PM.ConfigChanges
// (Mono.Android): the window, window manager and finishing, and the lifecycle the host (the stand-in
// phone) drives through the Perform* methods, as Android would.
using System;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.StandIn;
using Android.Views;

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges
    {
        Orientation = 128,
        ScreenSize = 1024
    }
}

namespace Android.App
{
    /// <summary>
    /// Declares an activity for the manifest.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }

        public string Icon { get; set; }

        public string Theme { get; set; }

        public bool MainLauncher { get; set; }

        public ConfigChanges ConfigurationChanges { get; set; }
    }

    public class Activity : Context
    {
        private bool _stopped;

        public Activity()
        {
            WindowManager = new WindowManagerImpl(this);
        }

        public Window Window { get; } = new Window();

        public IWindowManager WindowManager { get; }

        public bool IsFinishing { get; private set; }

        public void PerformCreate(Bundle savedInstanceState)
        {
            OnCreate(savedInstanceState);
        }

        /// <summary>
        /// Starts the activity; after a stop, OnRestart runs first, as on Android.
        /// </summary>
        public void PerformStart()
        {
            if (_stopped)
            {
                _stopped = false;
                OnRestart();
            }
            OnStart();
        }

        public void PerformResume()
        {
            OnResume();
        }

        public void PerformPause()
        {
            OnPause();
        }

        public void PerformStop()
        {
            _stopped = true;
            OnStop();
        }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnRestart()
        {
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnStop()
        {
        }

        /// <summary>
        /// The back key: by default the activity finishes.
        /// </summary>
        public virtual void OnBackPressed()
        {
            Finish();
        }

        public virtual void OnConfigurationChanged(Configuration newConfig)
        {
        }

        /// <summary>
        /// Recorded as "finish" in AndroidHost.Opened.
        /// </summary>
        public void Finish()
        {
            IsFinishing = true;
            AndroidHost.Record("finish");
        }

        /// <summary>
        /// Finishes this activity and those below it in its task; recorded as "finish".
        /// </summary>
        public void FinishAffinity()
        {
            Finish();
        }

        private class WindowManagerImpl : Java.Lang.Object, IWindowManager
        {
            public WindowManagerImpl(Context context)
            {
                DefaultDisplay = new Display(context);
            }

            public Display DefaultDisplay { get; }
        }
    }
}
