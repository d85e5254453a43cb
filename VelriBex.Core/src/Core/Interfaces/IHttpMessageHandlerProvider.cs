/*
 * Declares a factory contract whose Create returns an HttpMessageHandler.
 */
using System.Net.Http;

namespace VelriBex.Core.Interfaces
{
    public interface IHttpMessageHandlerProvider
    {
        HttpMessageHandler Create();
    }
}
