/*
 * Contract for asynchronously altering an outgoing request; HttpRequestEnricherComparer orders
 * implementations by Priority, lowest first.
 */
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace VelriBex.Core.Interfaces
{
    public interface IHttpRequestEnricher
    {
        int Priority { get; }
        Task Enrich(HttpRequestMessage request, CancellationToken cancellationToken);
    }
}
