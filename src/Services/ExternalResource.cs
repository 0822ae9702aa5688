/*
 * Decides whether a link points off-site and opens such links outside the app, logging each one
 * first.
 */
using System;
using System.Diagnostics;
using WindowsPriderix.Services.Contracts;

namespace WindowsPriderix.Services
{
    class ExternalResource
    {
        public static bool IsExternalResource(Uri requestUri)
        {
            // The IsAbsoluteUri check comes first so Host is never read on a relative URI, which
            // would throw. Matching ignores case and also covers any subdomain, and only http,
            // https or mailto count.
            return requestUri.IsAbsoluteUri &&
                   !requestUri.Host.Equals("priderix.com", StringComparison.InvariantCultureIgnoreCase) &&
                   !requestUri.Host.EndsWith(".priderix.com", StringComparison.InvariantCultureIgnoreCase) &&
                   (requestUri.Scheme == Uri.UriSchemeHttp || requestUri.Scheme == Uri.UriSchemeHttps || requestUri.Scheme == Uri.UriSchemeMailto);
        }

        public static void StartExternalResource(string request, ILoggingService loggingService)
        {
            // Logging before starting means the request is recorded even if Process.Start throws.
            loggingService.LogInfo("Starting request " + request + " in a process");
            Process.Start(request);
        }
    }
}
