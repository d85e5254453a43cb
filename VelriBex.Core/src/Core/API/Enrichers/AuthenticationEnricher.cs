/*
 * Adds an HTTP Basic Authorization header to each request it enriches. League requests, recognised
 * by "bridator" in the URL, carry an auth header value stored in preferences. If none is stored,
 * they carry one built from the saved email, the securely stored password and the client token.
 * Every other request carries the fixed blog API credentials. Priority int.MinValue sorts it ahead
 * of any enricher with a higher priority under HttpRequestEnricherComparer.
 */
using System;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using VelriBex.Core.Interfaces;
using Xamarin.Essentials;

namespace VelriBex.Core.API.Enrichers
{
    public class AuthenticationEnricher : IHttpRequestEnricher
    {
        public int Priority => int.MinValue;

        public async Task Enrich(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            string encodedValue;

            if (request.RequestUri.AbsoluteUri.Contains("bridator"))
            {
                if (string.IsNullOrEmpty(Preferences.Get(Constants.PreferencesKeys.AuthHeaderKey, Constants.PreferencesKeys.AuthHeaderDefault)))
                {
                    // With email E and password P this encodes "E:P:" followed by ClientTokenKey;
                    // a password that SecureStorage returns as null is replaced by
                    // PasswordDefault.
                    var value = $"{Preferences.Get(Constants.PreferencesKeys.EmailKey, Constants.PreferencesKeys.EmailDefault)}:{await SecureStorage.GetAsync(Constants.PreferencesKeys.PasswordKey) ?? Constants.PreferencesKeys.PasswordDefault}:{Constants.ApiResources.ClientTokenKey}";
                    encodedValue = Convert.ToBase64String(Encoding.UTF8.GetBytes(value));
                }
                else
                {
                    // A stored value is sent as is, without encoding, so it must already be
                    // Base64.
                    encodedValue = Preferences.Get(Constants.PreferencesKeys.AuthHeaderKey, Constants.PreferencesKeys.AuthHeaderDefault);
                }
            }
            else
            {
                var value = $"{Constants.ApiResources.BlogApiUsername}:{Constants.ApiResources.BlogApiPassword}";
                encodedValue = Convert.ToBase64String(Encoding.UTF8.GetBytes(value));
            }

      
            request.Headers.Add("Authorization", "Basic " + encodedValue);
        }
    }
}
