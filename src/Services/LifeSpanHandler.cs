namespace WindowsPriderix.Services
{
    using System;
    using System.Diagnostics;
    using CefSharp;
    using Contracts;

    /// <summary>
    /// Class used for implementing <see cref="ILifeSpanHandler"/> interface methods.
    /// </summary>
    internal class LifeSpanHandler : ILifeSpanHandler
    {
        #region Member Variables

        /// <summary>
        /// The logging service.
        /// </summary>
        private readonly ILoggingService loggingService;

        #endregion

        #region Constructors & Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="LifeSpanHandler"/> class.
        /// </summary>
        /// <param name="loggingService">The logging service.</param>
        public LifeSpanHandler(ILoggingService loggingService)
        {
            this.loggingService = loggingService;
        }

        #endregion

        #region ILifeSpanHandler Members

        /// <summary>
        /// Called before a popup window is created.
        /// </summary>
        /// <returns>
        /// return false to allow it.
        /// </returns>
        /// <param name="browser">The browser.</param>
        /// <param name="url">The URL.</param>
        /// <param name="x">The x</param>
        /// <param name="y">The y</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        public bool OnBeforePopup(IWebBrowser browser, string url, ref int x, ref int y, ref int width, ref int height)
        {
            // Always returns true, so the embedded browser never opens a popup itself. Absolute
            // http and https URLs open through the system's default handler. Any other URL is only
            // logged, and a null logger is tolerated.
            Uri uri;
            if (Uri.TryCreate(url, UriKind.Absolute, out uri)
                && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
            {
                Process.Start(uri.AbsoluteUri);
            }
            else if (this.loggingService != null)
            {
                this.loggingService.LogInfo("Popup not opened for unsupported URL: " + url);
            }

            return true;
        }

        #endregion
    }
}
