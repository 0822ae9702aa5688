/*
 * Entry point for a WPF desktop app. Main exits at once if another instance is already running;
 * otherwise it builds an App, runs it, and logs any exception that escapes Run before showing an
 * error box. The constructor wires the browser, configuration and controller services, each with
 * its own logger, and starts an update-check loop against a feed URL. OnStartup creates the main
 * window, points the browser service at Loading.html next to the executable, then shows the
 * window.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Windows;
using AppLimit.NetSparkle;
using WindowsPriderix.Helpers;
using WindowsPriderix.Services;
using WindowsPriderix.Services.Contracts;

namespace WindowsPriderix
{
    [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable", Justification = "Disposed to intercept XAML StartupURI.")]
    public class App : Application, IDisposable
    {
        private readonly IBrowserService browserService;

        private readonly IConfigurationService configurationService;

        private readonly ILoggingService loggingService = new LoggingService(typeof(App));

        private readonly PriderixController priderixController;

        private Sparkle _sparkle;

        public App()
        {
            NativeMethods.LoggingService = new LoggingService(typeof(NativeMethods));
            browserService = new WpfBrowserService(this, new LoggingService(typeof(WpfBrowserService)));
            configurationService = new ConfigurationService(new LoggingService(typeof(ConfigurationService)));
            priderixController = new PriderixController(browserService, configurationService, new LoggingService(typeof(PriderixController)));
            _sparkle = new Sparkle("https://updates.example/static/native_apps/app.xml");
            // The argument asks for an update check straight away as well as on the loop.
            _sparkle.StartLoop(true);
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            MainWindow = new Main(priderixController, configurationService);

            var uriBuilder = new UriBuilder
            {
                Scheme = Uri.UriSchemeFile,
                Host = string.Empty,
                Path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Loading.html")
            };

            // The browser service is initialised before Show, so the loading page is requested
            // before the window appears.
            browserService.Initialize(uriBuilder.Uri);

            MainWindow.Show();
        }

        [STAThread]
        [SuppressMessage("Microsoft.Performance", "CA1821:RemoveEmptyFinalizers", Justification = "For debug purposes.")]
        public static void Main()
        {
            // A second instance returns before any App exists, so it creates no services and no
            // update loop.
            if (ApplicationRunningHelper.AlreadyRunning())
            {
                return;
            }

            ILoggingService baseLoggingService = new LoggingService(typeof(App));

            // The using block disposes the App whether Run returns normally or the catch handles
            // an exception.
            using (var application = new App())
            {
                try
                {
                    baseLoggingService.LogInfo("Starting application");
                    application.Run();
                    baseLoggingService.LogInfo("Ending application");
                }
#pragma warning disable CA1031 // Do not catch general exception types
                catch (Exception ex)
#pragma warning restore CA1031 // Do not catch general exception types
                {
                    baseLoggingService.LogException(ex, "Unexpected application error");
                    _ = MessageBox.Show("An unexpected error has occurred.\nPlease restart the application and if the problem persists contact us.", "Error occurred", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~App()
        {
            Dispose(false);
        }

        /// <summary>
        /// The browser service is released only when called from Dispose(). The update checker is
        /// disposed on both the Dispose and finaliser paths.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (browserService is IDisposable disposableBrowserService)
                {
                    disposableBrowserService.Dispose();
                }
            }

            _sparkle.Dispose();
        }
    }
}
