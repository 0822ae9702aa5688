namespace WindowsPriderix.Services
{
    using System;
    using System.Linq;
    using System.Net;
    using CefSharp;
    using Contracts;

    /// <summary>
    /// Class used for implementing IRequestHandler interface methods.
    /// </summary>
    internal class RequestHandler : IRequestHandler
    {
        #region Member Variables

        /// <summary>
        /// The logging service.
        /// </summary>
        private readonly ILoggingService loggingService;

        #endregion

        #region Constructors & Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="RequestHandler"/> class.
        /// </summary>
        /// <param name="loggingService">The logging service.</param>
        public RequestHandler(ILoggingService loggingService)
        {
            this.loggingService = loggingService;
        }

        /// <summary>
        /// An event raised when the page reports a new update count.
        /// </summary>
        public event EventHandler<UpdateCountChangedEventArgs> UpdateCountChanged;

        #endregion

        #region IRequestHandler Members

        /// <summary>
        /// Event triggered before browsing a new URL
        /// </summary>
        /// <param name="browser">The browser.</param>
        /// <param name="request">The request.</param>
        /// <param name="navigationType">Type of the navigation.</param>
        /// <param name="isRedirect">if set to <c>true</c> [is redirect].</param>
        /// <returns>
        /// return false to allow it to navigate to the page, otherwise true
        /// </returns>
        public bool OnBeforeBrowse(IWebBrowser browser, IRequest request, NavigationType navigationType, bool isRedirect)
        {
            // Build headers string for message
            var httpHeaders = request.GetHeaders();
            // Header values for Cookie and Authorization are masked before logging, e.g.
            // "Cookie=***, Accept=text/html".
            var httpHeadersString = string.Join(
                ", ", 
                httpHeaders.Select(v => v.Key + "=" + (IsSensitiveHeader(v.Key) ? "***" : v.Value))
                .ToArray());
            this.loggingService.LogInfo("[{0}] {1}, IsRedirect={2}, Headers: {3}", request.Method, request.Url, isRedirect.ToString(), httpHeadersString);

            // Set update count
            if (request.Url.StartsWith("js-frame:updateCount/", StringComparison.InvariantCultureIgnoreCase))
            {
                var count = int.Parse(request.Url.Replace("js-frame:updateCount/", string.Empty));
                if (this.UpdateCountChanged != null)
                {
                    this.loggingService.LogInfo("Raising event UpdateCountChanged: {0}", count.ToString());
                    this.UpdateCountChanged(browser, new UpdateCountChangedEventArgs(count));
                }

                // Returning true cancels the pseudo navigation, so the current page stays loaded.
                // The count is dropped when nobody has subscribed.
                return true;
            }

            // Every other navigation is allowed.
            return false;
        }

        /// <summary>
        /// Called before a resource is loaded.
        /// </summary>
        /// <param name="browser">The browser.</param>
        /// <param name="requestResponse">The request response.</param>
        /// <returns>return true to handle the request or false to allow default handling to take place.</returns>
        public bool OnBeforeResourceLoad(IWebBrowser browser, IRequestResponse requestResponse)
        {
            // False leaves every resource to default handling.
            return false;
        }

        /// <summary>
        /// Event called after a response is received.
        /// </summary>
        /// <param name="browser">The browser.</param>
        /// <param name="url">The URL.</param>
        /// <param name="status">The status.</param>
        /// <param name="statusText">The status text.</param>
        /// <param name="mimeType">The MIME type.</param>
        /// <param name="headers">The headers.</param>
        public void OnResourceResponse(IWebBrowser browser, string url, int status, string statusText, string mimeType, WebHeaderCollection headers)
        {
            // do nothing
        }

        #endregion

        /// <summary>
        /// Determines whether a header carries credentials that must not be logged.
        /// </summary>
        /// <param name="name">The header name.</param>
        /// <returns><c>true</c> if the header value must be hidden.</returns>
        private static bool IsSensitiveHeader(string name)
        {
            // Header names are matched case-insensitively, so "cookie" is masked too.
            return string.Equals(name, "Cookie", StringComparison.OrdinalIgnoreCase)
                || string.Equals(name, "Authorization", StringComparison.OrdinalIgnoreCase);
        }
    }
}
