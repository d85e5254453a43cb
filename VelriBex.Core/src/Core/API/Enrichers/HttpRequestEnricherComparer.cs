/*
 * Orders request enrichers by ascending Priority, with nulls placed first, and breaks priority
 * ties by ordinal comparison of the full type names. A single shared instance is exposed through
 * Comparer.
 */
using System.Collections.Generic;
using VelriBex.Core.Interfaces;

namespace VelriBex.Core.API.Enrichers
{
    public class HttpRequestEnricherComparer : IComparer<IHttpRequestEnricher>
    {
        public static HttpRequestEnricherComparer Comparer { get; }

        static HttpRequestEnricherComparer()
        {
            Comparer = new HttpRequestEnricherComparer();
        }

        public int Compare(IHttpRequestEnricher x, IHttpRequestEnricher y)
        {
            if (x == null && y != null) return -1;
            if (x != null && y == null) return 1;
            // The same instance gives 0 here; distinct instances of one type with equal priority
            // also reach 0, through the name comparison.
            if (x == null && y == null || x == y) return 0;
            var priorityCompareResult = x.Priority.CompareTo(y.Priority);
            if (priorityCompareResult != 0) return priorityCompareResult;

            return string.Compare(x.GetType().FullName, y.GetType().FullName, System.StringComparison.Ordinal);
        }
    }
}
