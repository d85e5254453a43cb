/*
 * Completes Android dependency registration in the shared SimpleInjector container after the
 * shared setup has run. It reads the service types already registered and adds an Android
 * singleton only for each listed interface that has no registration yet. A registration made by
 * the shared setup therefore takes precedence over these defaults.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelriBex.Core.Infrastructure;
using VelriBex.Core.Interfaces;
using VelriBex.Core.Services;
using VelriBex.Droid.Helpers;
using VelriBex.Droid.Services;

namespace VelriBex.Droid.Infrastructure
{
    public class Setup
    {
        public static void Init()
        {
            // The shared Init must run first, so that its registrations appear in the list checked
            // below.
            VelriBex.Infrastructure.Setup.Init();

            var currentInjections = Injector.Container.GetCurrentRegistrations();

            // The list holds only service types; the checks below ask whether an interface is
            // registered, not which class implements it.
            var types = new List<Type>();

            foreach (var injection in currentInjections)
            {
                types.Add(injection.ServiceType);
            }

            if (!types.Contains(typeof(ILogService)))
                Injector.Container.Register<ILogService, LogService>(SimpleInjector.Lifestyle.Singleton);

            if (!types.Contains(typeof(IDialogService)))
                Injector.Container.Register<IDialogService, DialogService>(SimpleInjector.Lifestyle.Singleton);

            if (!types.Contains(typeof(IMapsService)))
                Injector.Container.Register<IMapsService, MapsService>(SimpleInjector.Lifestyle.Singleton);

            if (!types.Contains(typeof(IDeviceService)))
                Injector.Container.Register<IDeviceService, DeviceService>(SimpleInjector.Lifestyle.Singleton);

            if (!types.Contains(typeof(IOneSignalService)))
                Injector.Container.Register<IOneSignalService, OneSignalService>(SimpleInjector.Lifestyle.Singleton);

            // EnrichedMessageHandler is the class that provides IHttpMessageHandlerProvider.
            if (!types.Contains(typeof(IHttpMessageHandlerProvider)))
                Injector.Container.Register<IHttpMessageHandlerProvider, EnrichedMessageHandler>(SimpleInjector.Lifestyle.Singleton);

            if (!types.Contains(typeof(IHttpRequestEnricherProvider)))
                Injector.Container.Register<IHttpRequestEnricherProvider, RequestEnricherProvider>(SimpleInjector.Lifestyle.Singleton);
        }
    }
}
