// Stand-in for the CefSharp Chromium engine, which no registry here serves: only what Priderix calls.
// It starts no engine and fetches nothing, so it holds no cookies and renders no page.
namespace CefSharp
{
    using System.Collections.Generic;
    using System.Net;

    public enum NavigationType
    {
        Other
    }

    public interface IWebBrowser
    {
    }

    public interface IRequest
    {
        string Url { get; }

        string Method { get; }

        IDictionary<string, string> GetHeaders();
    }

    public interface IRequestResponse
    {
    }

    /// <summary>Return true from OnBeforeBrowse to cancel the navigation.</summary>
    public interface IRequestHandler
    {
        bool OnBeforeBrowse(IWebBrowser browser, IRequest request, NavigationType navigationType, bool isRedirect);

        bool OnBeforeResourceLoad(IWebBrowser browser, IRequestResponse requestResponse);

        void OnResourceResponse(IWebBrowser browser, string url, int status, string statusText, string mimeType, WebHeaderCollection headers);
    }

    public interface ILifeSpanHandler
    {
        bool OnBeforePopup(IWebBrowser browser, string url, ref int x, ref int y, ref int width, ref int height);
    }

    public class Cookie
    {
    }

    /// <summary>Visit is called once a cookie: count is its zero-based index, total the number of cookies.</summary>
    public interface ICookieVisitor
    {
        bool Visit(Cookie cookie, int count, int total, ref bool deleteCookie);
    }

    public class Settings
    {
        public string UserAgent { get; set; }

        public bool AutoDetectProxySettings { get; set; }

        public string CachePath { get; set; }
    }

    public class BrowserSettings
    {
    }

    public static class CEF
    {
        public static bool Initialize(Settings settings)
        {
            return true;
        }

        /// <summary>Visits the cookies it holds: none, since nothing is fetched.</summary>
        public static bool VisitAllCookies(ICookieVisitor visitor)
        {
            return true;
        }

        public static void Shutdown()
        {
        }
    }
}
