namespace WindowsPriderix
{
    using System;
    using Services;
    using Services.Contracts;

    /// <summary>
    /// Loads the Priderix web app in the browser and carries out the tray menu's browser actions.
    /// </summary>
    public class PriderixController
    {
        private readonly IBrowserService browserService;
        private readonly IConfigurationService configurationService;
        private readonly ILoggingService loggingService;

        public PriderixController(IBrowserService browserService, IConfigurationService configurationService, ILoggingService loggingService)
        {
            this.browserService = browserService;
            this.configurationService = configurationService;
            this.loggingService = loggingService;
        }

        public event EventHandler<BrowserTitleChangedEventArgs> TitleChanged;

        public event EventHandler<UpdateCountChangedEventArgs> UpdateCountChanged;

        /// <summary>
        /// Passes the browser's events on and loads the start-up Priderix URI, or the error page
        /// when that load fails.
        /// </summary>
        public void Initialize()
        {
            this.browserService.TitleChanged += (sender, e) =>
            {
                if (this.TitleChanged != null)
                {
                    this.TitleChanged(this, e);
                }
            };
            this.browserService.UpdateCountChanged += (sender, e) =>
            {
                if (this.UpdateCountChanged != null)
                {
                    this.UpdateCountChanged(this, e);
                }
            };
            this.browserService.AddressChanged += this.BrowserAddressChanged;

            try
            {
                this.browserService.Load(this.configurationService.GetStartupPriderixUri());
            }
            catch (Exception exception)
            {
                this.loggingService.LogException(exception, "Could not load the start-up Priderix URI");
                this.browserService.Load(this.configurationService.GetErrorPageUri());
            }
        }

        public void Reload()
        {
            this.browserService.Reload();
        }

        public void OpenPriderixWebsite()
        {
            ExternalResource.StartExternalResource(this.configurationService.GetPriderixWebsiteUri().AbsoluteUri, this.loggingService);
        }

        public void Logout()
        {
            this.browserService.ClearCookies();
            this.browserService.Load(this.configurationService.GetLogoutPriderixUri());
        }

        /// <returns>false when the user is not logged in.</returns>
        public bool OpenQuickAddTask()
        {
            return this.AskPage("quickadd");
        }

        /// <returns>false when the user is not logged in.</returns>
        public bool Sync()
        {
            return this.AskPage("sync");
        }

        private static bool IsPriderixPage(Uri uri)
        {
            return (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps) && !ExternalResource.IsExternalResource(uri);
        }

        /// <summary>
        /// Asks the main page to act by loading its own address with the fragment; the user is
        /// logged in only while the browser shows the main page.
        /// </summary>
        private bool AskPage(string fragment)
        {
            var location = this.browserService.GetLocation();
            if (!IsPriderixPage(location) || location.AbsolutePath != this.configurationService.GetLogoutPriderixUri().AbsolutePath)
            {
                this.loggingService.LogInfo("Not logged in at {0}, #{1} not asked for", location.AbsoluteUri, fragment);
                return false;
            }

            this.browserService.Load(new Uri(location.GetLeftPart(UriPartial.Query) + "#" + fragment));
            return true;
        }

        /// <summary>
        /// Opens an external address outside and goes back to Priderix; keeps a Priderix address,
        /// without its fragment, for the next start.
        /// </summary>
        private void BrowserAddressChanged(object sender, BrowserAddressChangesEventArgs e)
        {
            if (ExternalResource.IsExternalResource(e.NewAddress))
            {
                ExternalResource.StartExternalResource(e.NewAddress.AbsoluteUri, this.loggingService);
                this.browserService.Load(this.configurationService.GetStartupPriderixUri());
            }
            else if (IsPriderixPage(e.NewAddress))
            {
                this.configurationService.SetStartupPriderixUri(new Uri(e.NewAddress.GetLeftPart(UriPartial.Query)));
            }
        }
    }
}
