/*
 * Resolves an address asynchronously into a pair of coordinate strings.
 */
using System;
using System.Threading.Tasks;

namespace VelriBex.Core.Services
{
    public interface IGeoCoderService
    {
        Task<Tuple<string, string>> GetCoordinates(string address);
    }
}
