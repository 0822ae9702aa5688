/*
 * Drives PriderixController with a fake browser and a real ConfigurationService over reset
 * settings. The fake records each loaded address and each ClearCookies call in Calls, in order,
 * and can throw on one load. Its Raise methods call the browser events directly, so the tests can
 * check what the controller forwards and what it stores. Location is set by the tests and does not
 * follow Load.
 */
using System;
using System.Collections.Generic;
using WindowsPriderix.Services;
using WindowsPriderix.Services.Contracts;
using Xunit;

namespace WindowsPriderix.Tests
{
    public class PriderixControllerTests : StoredSettingsTest
    {
        /// <summary>
        /// The tests expect both the start-up URI and the logout URI to be this address while no
        /// start-up URI is stored.
        /// </summary>
        private const string MainPage = "http://win.priderix.com/main?mini=1&native_app=win";

        private readonly FakeBrowserService browser = new FakeBrowserService();
        private readonly ConfigurationService configuration = new ConfigurationService(new LoggingService(typeof(PriderixControllerTests)));
        private readonly PriderixController controller;

        public PriderixControllerTests()
        {
            controller = new PriderixController(browser, configuration, new LoggingService(typeof(PriderixController)));
        }

        [Fact]
        public void InitializeLoadsTheStartupUri()
        {
            controller.Initialize();

            Assert.Equal(new[] { MainPage }, browser.Calls);
        }

        [Fact]
        public void InitializeLoadsTheErrorPageWhenTheLoadFails()
        {
            browser.FailNextLoad = true;

            controller.Initialize();

            // The first load throws, and the controller logs the failure and then loads the error
            // page, so both addresses appear in that order.
            Assert.Equal(new[] { MainPage, configuration.GetErrorPageUri().AbsoluteUri }, browser.Calls);
        }

        [Fact]
        public void LogoutClearsTheCookiesBeforeItLoadsTheLogoutUri()
        {
            controller.Logout();

            // Cookies are cleared before the logout page loads, so that page opens with no session
            // left.
            Assert.Equal(new[] { "ClearCookies", MainPage }, browser.Calls);
        }

        [Fact]
        public void QuickAddAndSyncRefuseUntilTheMainPageShows()
        {
            // A file address fails the http(s) check, so both calls return false and nothing is
            // loaded.
            browser.Location = new Uri("file:///C:/Priderix/Loading.html");
            Assert.False(controller.OpenQuickAddTask());
            Assert.False(controller.Sync());
            Assert.Empty(browser.Calls);

            // The path /main matches the logout URI's path, so both calls pass. GetLeftPart(Query)
            // drops "#sync" before the new fragment is added, which gives MainPage#quickadd and
            // then MainPage#sync.
            browser.Location = new Uri(MainPage + "#sync");
            Assert.True(controller.OpenQuickAddTask());
            Assert.True(controller.Sync());
            Assert.Equal(new[] { MainPage + "#quickadd", MainPage + "#sync" }, browser.Calls);
        }

        [Fact]
        public void TitleAndUpdateCountArePassedOn()
        {
            string title = null;
            var updateCount = 0;
            controller.TitleChanged += (s, e) => title = e.Title;
            controller.UpdateCountChanged += (s, e) => updateCount = e.UpdateCount;
            // Initialize must come first because it subscribes to the fake's events; the Raise
            // methods call the events without a null check and would throw NullReferenceException.
            controller.Initialize();

            browser.RaiseTitleChanged("Inbox");
            browser.RaiseUpdateCountChanged(3);

            Assert.Equal("Inbox", title);
            Assert.Equal(3, updateCount);
        }

        [Fact]
        public void APriderixAddressIsKeptWithoutItsFragmentForTheNextStart()
        {
            controller.Initialize();

            // An https address that is not external is kept in the store. Because the event is
            // raised directly and nothing is loaded, Calls holds only Initialize's load.
            browser.RaiseAddressChanged(new Uri("https://win.priderix.com/main/projects?id=2#sync"));

            // GetLeftPart(Query) keeps "?id=2" and drops "#sync".
            Assert.Equal("https://win.priderix.com/main/projects?id=2", configuration.GetStartupPriderixUri().AbsoluteUri);
        }

        private class FakeBrowserService : IBrowserService
        {
            public event EventHandler<BrowserAddressChangesEventArgs> AddressChanged;

            public event EventHandler<UpdateCountChangedEventArgs> UpdateCountChanged;

            public event EventHandler<BrowserTitleChangedEventArgs> TitleChanged;

            /// <summary>
            /// Each entry is either a loaded absolute URI or the word ClearCookies.
            /// </summary>
            public List<string> Calls { get; } = new List<string>();

            public bool FailNextLoad { get; set; }

            public Uri Location { get; set; }

            public void Initialize(Uri startupUri)
            {
            }

            /// <summary>
            /// The address is recorded before the throw, so a failed load still shows up in Calls.
            /// </summary>
            public void Load(Uri resourceUri)
            {
                Calls.Add(resourceUri.AbsoluteUri);
                if (FailNextLoad)
                {
                    FailNextLoad = false;
                    // FailNextLoad is cleared first so that only this one load fails; the
                    // controller catches any Exception, so the AggregateException wrapper does not
                    // matter.
                    throw new AggregateException(new Exception("Browser took longer than 10 seconds to initialize"));
                }
            }

            public void Reload()
            {
            }

            public void ClearCookies()
            {
                Calls.Add("ClearCookies");
            }

            public Uri GetLocation()
            {
                return Location;
            }

            public void RaiseAddressChanged(Uri address)
            {
                AddressChanged(this, new BrowserAddressChangesEventArgs(address));
            }

            public void RaiseUpdateCountChanged(int count)
            {
                UpdateCountChanged(this, new UpdateCountChangedEventArgs(count));
            }

            public void RaiseTitleChanged(string title)
            {
                TitleChanged(this, new BrowserTitleChangedEventArgs(title));
            }
        }
    }
}
