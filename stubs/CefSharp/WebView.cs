// Stand-in for CefSharp's WPF browser control: it renders nothing. Load asks the RequestHandler
// and then takes the new address, so the program's address and update count handling runs.
namespace CefSharp.Wpf
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows.Controls;

    public class WebView : ContentControl, IWebBrowser, INotifyPropertyChanged, IDisposable
    {
        public WebView(string address, BrowserSettings browserSettings)
        {
            this.Address = address;
            this.IsBrowserInitialized = true;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public ILifeSpanHandler LifeSpanHandler { get; set; }

        public IRequestHandler RequestHandler { get; set; }

        public bool IsBrowserInitialized { get; private set; }

        public string Title { get; private set; }

        public string Address { get; private set; }

        /// <summary>
        /// Runs synchronously and always succeeds unless OnBeforeBrowse cancels; Title is never set
        /// here, so it stays null.
        /// </summary>
        public void Load(string url)
        {
            if (this.RequestHandler != null
                && this.RequestHandler.OnBeforeBrowse(this, new Request(url), NavigationType.Other, false))
            {
                return;
            }

            this.Address = url;
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs("Address"));
            }
        }

        /// <summary>
        /// ignoreCache is ignored: the current address simply goes through Load again, unlike
        /// CefSharp, which bypasses the cache when it is true.
        /// </summary>
        public void Reload(bool ignoreCache)
        {
            this.Load(this.Address);
        }

        public void Dispose()
        {
        }

        private class Request : IRequest
        {
            public Request(string url)
            {
                this.Url = url;
            }

            public string Url { get; private set; }

            public string Method
            {
                get { return "GET"; }
            }

            public IDictionary<string, string> GetHeaders()
            {
                return new Dictionary<string, string>();
            }
        }
    }
}
