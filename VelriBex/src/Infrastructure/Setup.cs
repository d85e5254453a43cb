/*
 * Registers the app's navigation, API and geocoder services as singletons in the shared container.
 * It adds each service only if no registration for that interface exists yet.
 */
using System;
using System.Collections.Generic;
using VelriBex.Core.API;
using VelriBex.Core.Infrastructure;
using VelriBex.Core.Services;
using VelriBex.Services;
using SimpleInjector;

namespace VelriBex.Infrastructure
{
    public class Setup
    {
        public static void Init()
        {
            // Collects the service types that are already registered, so the checks below can skip
            // them.
            var registrations = Injector.Container.GetCurrentRegistrations();
            List<Type> registratedItems = new List<Type>();
            foreach (var item in registrations)
            {
                registratedItems.Add(item.ServiceType);
            }

            // An earlier registration of the same interface wins. Because SimpleInjector rejects a
            // duplicate registration by default, this check also lets Init run more than once.
            if (!registratedItems.Contains(typeof(INavigationService)))
            {
                Injector.Container.Register<INavigationService, NavigationService>(Lifestyle.Singleton);
            }
            if (!registratedItems.Contains(typeof(IApiService)))
            {
                Injector.Container.Register<IApiService, ApiService>(Lifestyle.Singleton);
            }
            if (!registratedItems.Contains(typeof(IGeoCoderService)))
            {
                Injector.Container.Register<IGeoCoderService, GeoCoderService>(Lifestyle.Singleton);
            }
        }
    }
}
