using SimpleInjector;

namespace VelriBex.Core.Infrastructure
{
    /// <summary>
    /// Holds the app's one container. The platform and Forms Setup classes fill it before the app
    /// runs; everything else resolves its services from it.
    /// </summary>
    public static class Injector
    {
        public static Container Container { get; set; } = new Container();
    }
}
