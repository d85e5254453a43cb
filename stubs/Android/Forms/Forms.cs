// Stand-in for Xamarin.Forms.Forms (Forms.Init / Forms.Context) and ExportRendererAttribute from
// Xamarin.Forms.Platform.Android: Init sets up the real Xamarin.Forms core for the stand-in phone
// (platform services, phone idiom, system resources) and registers the [assembly: ExportRenderer]
// renderers through Forms' Registrar.
using System;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using AContext = Android.Content.Context;
using ABundle = Android.OS.Bundle;

namespace Xamarin.Forms
{
    public static class Forms
    {
        /// <summary>
        /// The activity given to Init; dialogs and intents are started on it.
        /// </summary>
        public static AContext Context { get; private set; }

        public static bool IsInitialized { get; private set; }

        public static void Init(AContext activity, ABundle bundle)
        {
            Context = activity;
            Device.PlatformServices = new AndroidPlatformServices(activity);
            Device.Info = new AndroidDeviceInfo(activity);
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
            IsInitialized = true;
        }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target)
        {
        }
    }
}
