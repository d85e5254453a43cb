/*
 * Exposes a sequence of request enrichers, such as AuthenticationEnricher.
 */
using System.Collections.Generic;

namespace VelriBex.Core.Interfaces
{
    public interface IHttpRequestEnricherProvider
    {
        IEnumerable<IHttpRequestEnricher> RequestEnrichers { get; }
    }
}
