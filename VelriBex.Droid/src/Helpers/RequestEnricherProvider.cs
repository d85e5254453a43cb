using System.Collections.Generic;
using VelriBex.Core.API.Enrichers;
using VelriBex.Core.Interfaces;

namespace VelriBex.Droid.Helpers
{
    /// <summary>
    /// The enrichers every request of the app goes through: the Basic authentication header.
    /// </summary>
    public class RequestEnricherProvider : IHttpRequestEnricherProvider
    {
        public IEnumerable<IHttpRequestEnricher> RequestEnrichers { get; } = new IHttpRequestEnricher[]
        {
            new AuthenticationEnricher()
        };
    }
}
