/*
 * Hosts a CefSharp WebView as the content of the WPF application's main window and exposes it
 * through IBrowserService. The constructor starts CEF with a cache folder under local application
 * data. Initialize must run before Load, Reload or GetLocation, because they use _browser, and
 * Dispose does nothing while _browser is null. Browser property changes and the request handler's
 * update counts are passed on as this service's own events. Load blocks until the browser is
 * initialized, for at most ten seconds, and the navigation has been queued on the UI dispatcher.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using CefSharp;
using CefSharp.Wpf;
using WindowsPriderix.Exceptions;
using WindowsPriderix.Services.Contracts;

namespace WindowsPriderix.Services
{
    internal class WpfBrowserService : IBrowserService, IDisposable
    {
        /// <summary>
        /// Null until Initialize creates it and puts it into the main window.
        /// </summary>
        private WebView _browser;
        private readonly Application _host;
        private readonly ILoggingService _loggingService;

        public event EventHandler<BrowserAddressChangesEventArgs> AddressChanged;
        public event EventHandler<UpdateCountChangedEventArgs> UpdateCountChanged;
        public event EventHandler<BrowserTitleChangedEventArgs> TitleChanged;

        public WpfBrowserService(Application host, ILoggingService loggingService)
        {
            _host = host;
            _loggingService = loggingService;

            InitializeCef();
        }

        public void Initialize(Uri startupUri)
        {
            _loggingService.LogInfo("Initializing browser with start-up URI " + startupUri.AbsoluteUri);
            _browser = CreateBrowserInstance(startupUri);
            _host.MainWindow.Content = _browser;
        }

        private void InitializeCef()
        {
            // CEF reads these settings only once, in the CEF.Initialize call below, so they must
            // be complete before it.
            Settings settings = new Settings() { UserAgent = "Priderix Windows Client", AutoDetectProxySettings = true };

            string applicationDataFolderPath =
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            // Gives e.g. "<LocalAppData>\PriderixCache\". The folder is created before CEF starts
            // if it is missing.
            settings.CachePath = System.IO.Path.Combine(applicationDataFolderPath, @"PriderixCache\");

            if (!System.IO.Directory.Exists(settings.CachePath))
            {
                System.IO.Directory.CreateDirectory(settings.CachePath);
            }

            try
            {
                // A false from CEF.Initialize, like any exception from CEF, is rethrown wrapped in
                // InitializeBrowserException.
                _loggingService.LogInfo("CEF initializing");
                if (!CEF.Initialize(settings))
                    throw new Exception("CEF.Initialize returned false");
                _loggingService.LogInfo("CEF initialized");
            }
            catch (Exception exception)
            {
                // Callers only ever see InitializeBrowserException, which wraps the original
                // exception, including the one thrown for a false return.
                throw new InitializeBrowserException(exception);
            }
        }

        private WebView CreateBrowserInstance(Uri startupUri)
        {
            BrowserSettings browserSettings = new BrowserSettings();
            // The start-up page is given to the constructor, so the first page needs no Load call.
            WebView webView = new WebView(startupUri.AbsoluteUri, browserSettings);
            // Each handler gets its own LoggingService, so its log lines carry the handler's type.
            webView.LifeSpanHandler = new LifeSpanHandler(new LoggingService(typeof(LifeSpanHandler)));

            var requestHandler = new RequestHandler(new LoggingService(typeof(RequestHandler)));
            // Re-raises the handler's event with this service as the sender, so subscribers never
            // deal with the RequestHandler directly.
            requestHandler.UpdateCountChanged += (sender, e) =>
                {
                    if (UpdateCountChanged != null)
                        UpdateCountChanged(this, e);
                };

            webView.RequestHandler = requestHandler;

            // IsBrowserInitialized is only logged here. Title and Address are read from _browser,
            // which Initialize sets to this same WebView.
            webView.PropertyChanged += (propertyChangedSender, propertyChangedEventArgs) =>
            {
                if (propertyChangedEventArgs.PropertyName == "IsBrowserInitialized")
                {
                    _loggingService.LogInfo("Browser initialized");
                }
                else if (propertyChangedEventArgs.PropertyName == "Title")
                {
                    if (TitleChanged != null)
                        TitleChanged(this, new BrowserTitleChangedEventArgs(_browser.Title));
                }
                else if (propertyChangedEventArgs.PropertyName == "Address")
                {
                    _loggingService.LogInfo("Browser Address changed to " + _browser.Address);
                    
                    if (AddressChanged != null)
                        AddressChanged(this, new BrowserAddressChangesEventArgs(new Uri(_browser.Address)));
                }
            };
            
            webView.Loaded += (initializedSender, initializedEventArgs) =>
                {
                };

            return webView;
        }

        private void ExecuteOnUIThread(Action action)
        {
            // BeginInvoke only queues the action and returns, so the caller does not wait for it
            // to run on the UI thread.
            _host.Dispatcher.BeginInvoke(action);
        }

        private System.Threading.Tasks.Task LoadAsync(Uri resourceUri)
        {
            if (resourceUri == null)
                throw new ArgumentNullException("resourceUri");

            var resourceUriAsString = resourceUri.AbsoluteUri;
            // The wait for initialization runs inside a thread-pool task, and Load blocks on that
            // task.
            var loadTask =
                System.Threading.Tasks.Task.Factory.StartNew(() =>
                        {
                            if (!_browser.IsBrowserInitialized)
                            {
                                _loggingService.LogWarn(
                                    "Cannot load URI {0} because browser is not yet initialized",
                                    resourceUriAsString);

                                Stopwatch stopWatch = new Stopwatch();

                                using (var isBrowserInitializedEvent = new System.Threading.AutoResetEvent(false))
                                {
                                    // Sets the event only for IsBrowserInitialized. Any other
                                    // property change leaves the waiting thread asleep.
                                    PropertyChangedEventHandler onBrowserPropertyChanged = (propertyChangedSender, propertyChangedEventArgs) =>
                                        {
                                            if (propertyChangedEventArgs.PropertyName == "IsBrowserInitialized")
                                            {
                                                _loggingService.LogInfo("Waking up waiting LoadAsync thread because browser is now initialized");
                                                isBrowserInitializedEvent.Set();
                                            }
                                        };
                                    _browser.PropertyChanged += onBrowserPropertyChanged;

                                    _loggingService.LogInfo("Loading of URI {0} is waiting on the browser to initialize", resourceUriAsString);
                                    stopWatch.Start();

                                    // Returns false if ten seconds pass without a signal.
                                    var isSignaled = isBrowserInitializedEvent.WaitOne(TimeSpan.FromSeconds(10));
                                    // Unsubscribed before the using block disposes the event, so a
                                    // later property change cannot call Set on a disposed event.
                                    _browser.PropertyChanged -= onBrowserPropertyChanged;
                                    // The property is read again, so a timeout is an error only if
                                    // the browser is still uninitialized. This covers a browser
                                    // that finished before the handler was attached.
                                    if (!isSignaled && !_browser.IsBrowserInitialized)
                                    {
                                        // TimeSpan.FromSeconds(10).Seconds is 10, giving "longer
                                        // than 10 seconds". The exception faults the task, and
                                        // Load's Wait rethrows it inside an AggregateException.
                                        throw new Exception("Browser took longer than " + TimeSpan.FromSeconds(10).Seconds + " seconds to initialize");
                                    }
                                }

                                stopWatch.Stop();
                                _loggingService.LogInfo("Continuing to load URI {0} after waiting for {1}", resourceUriAsString, stopWatch.Elapsed.ToString());
                            }

                            _loggingService.LogInfo("Loading URI {0}", resourceUriAsString);
                            // The task completes once the load is queued, not when the page has
                            // finished loading.
                            ExecuteOnUIThread(() =>
                                {
                                    _browser.Load(resourceUriAsString);
                                });
                        });
            return loadTask;
        }

        public void Load(Uri resourceUri)
        {
            // Blocks until the browser is initialized and the load is queued. Any failure in the
            // task, including a null resourceUri, surfaces here as an AggregateException.
            LoadAsync(resourceUri).Wait();
        }

        public void Reload()
        {
            _browser.Reload(false);
        }

        public void ClearCookies()
        {
            _loggingService.LogInfo("Deleting all cookies");
            var deleteAllCookies = new DeleteAllCookies();

            // A false return is only logged; the method still goes on to wait on the result below.
            if (!CEF.VisitAllCookies(deleteAllCookies))
                _loggingService.LogWarn("Could not visit cookies for deletion");

            var maximumWaitTime = TimeSpan.FromSeconds(3);
            // Waits at most three seconds for the cookie visitor to finish. A timeout is logged as
            // a warning and never thrown.
            var isWithinTimeLimit = deleteAllCookies.Result.Wait(maximumWaitTime);
            if (isWithinTimeLimit)
            {
                _loggingService.LogInfo("Deleted all cookies");
            }
            else
            {
                _loggingService.LogWarn("Took longer than {0} to delete all cookies", maximumWaitTime.ToString());
            }
        }

        public Uri GetLocation()
        {
            // Throws UriFormatException if the current address is not an absolute URI.
            return new Uri(_browser.Address);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // With disposing false, or before Initialize has run, nothing is released.
            if (disposing && _browser != null)
            {
                _loggingService.LogInfo("Disposing browser");
                
                _browser.Dispose();

                // CEF is shut down only after the WebView has been disposed.
                CEF.Shutdown();

                _loggingService.LogInfo("Disposed browser");
            }
        }
    }
}
