using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using VelriBex.Core.API.Enrichers;
using VelriBex.Core.Interfaces;

namespace VelriBex.Droid.Helpers
{
    /// <summary>
    /// Gives every HttpClient of the app a handler that lets each request enricher (e.g. the
    /// authentication header) work on a request before it is sent, in HttpRequestEnricherComparer
    /// order: lowest priority first.
    /// </summary>
    public class EnrichedMessageHandler : IHttpMessageHandlerProvider
    {
        private readonly IHttpRequestEnricherProvider _enricherProvider;

        public EnrichedMessageHandler(IHttpRequestEnricherProvider enricherProvider)
        {
            _enricherProvider = enricherProvider;
        }

        /// <summary>
        /// A new handler per call, so each HttpClient owns (and may dispose) its own.
        /// </summary>
        public HttpMessageHandler Create()
        {
            return new EnrichingHandler(_enricherProvider, new HttpClientHandler());
        }

        private class EnrichingHandler : DelegatingHandler
        {
            private readonly IHttpRequestEnricherProvider _enricherProvider;

            public EnrichingHandler(IHttpRequestEnricherProvider enricherProvider, HttpMessageHandler innerHandler)
                : base(innerHandler)
            {
                _enricherProvider = enricherProvider;
            }

            protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                foreach (var enricher in _enricherProvider.RequestEnrichers.OrderBy(e => e, HttpRequestEnricherComparer.Comparer))
                {
                    await enricher.Enrich(request, cancellationToken).ConfigureAwait(false);
                }
                return await base.SendAsync(request, cancellationToken).ConfigureAwait(false);
            }
        }
    }
}
