namespace WindowsPriderix.Services
{
    using System;
    using System.IO;
    using System.Windows;
    using Properties;

    /// <summary>
    /// Service for saving and loading configuration information
    /// </summary>
    internal class ConfigurationService : Contracts.IConfigurationService
    {
        private readonly Contracts.ILoggingService loggingService;

        #region IConfigurationService Members

        /// <summary>
        /// An event raised when the show/hide Priderix hot key changes.
        /// </summary>
        public event EventHandler ShowHidePriderixHotKeyChanged;

        /// <summary>
        /// An event raised when the quick add task hot key changes.
        /// </summary>
        public event EventHandler QuickAddTaskHotKeyChanged;

        /// <summary>
        /// An event raised when the minimize behavior changes.
        /// </summary>
        public event EventHandler MinimizeBehaviorChanged;

        /// <summary>Initializes a new instance of the <see cref="ConfigurationService"/> class.</summary>
        /// <param name="loggingService">The logging service.</param>
        public ConfigurationService(Contracts.ILoggingService loggingService)
        {
            this.loggingService = loggingService;
        }

        /// <summary>
        /// Get saved application Uri.
        /// </summary>
        /// <returns>The Uri to use when starting the application.</returns>
        public Uri GetStartupPriderixUri()
        {
            // A null stored value means nothing was saved yet, so the built-in start-up address is
            // used.
            var uri = Settings.Default.StartupPriderixUri;

            if (uri != null)
            {
                return uri;
            }
            else
            {
                return new Uri("http://win.priderix.com/main?mini=1&native_app=win");
            }
        }

        /// <summary>
        /// Set fixed application Uri.
        /// </summary>
        /// <param name="uri">New Uri.</param>
        public void SetStartupPriderixUri(Uri uri)
        {
            if (uri != null)
            {
                var currentUri = this.GetStartupPriderixUri();
                // Compares absolute URI strings so settings are written and logged only on a real
                // change. A null uri is ignored.
                if (currentUri == null || uri.AbsoluteUri != currentUri.AbsoluteUri)
                {
                    Settings.Default.StartupPriderixUri = uri;
                    Settings.Default.Save();

                    this.loggingService.LogInfo("Saved new start-up Priderix URI of " + uri.AbsoluteUri);
                }
            }
        }

        /// <summary>
        /// Get Uri of Priderix website.
        /// </summary>
        /// <returns>The Priderix website Uri.</returns>
        public Uri GetPriderixWebsiteUri()
        {
            return new Uri("http://win.priderix.com");
        }

        /// <summary>
        /// Get the logout Uri.
        /// </summary>
        /// <returns>The logout Uri.</returns>
        public Uri GetLogoutPriderixUri()
        {
            return new Uri("http://win.priderix.com/main?mini=1&native_app=win");
        }

        /// <summary>
        /// Gets Uri used when navigation error occurs.
        /// </summary>
        /// <returns>The error Uri.</returns>
        public Uri GetErrorPageUri()
        {
            // An empty host yields a local file URI pointing to Error.html in the application base
            // directory.
            return new UriBuilder
                          {
                              Scheme = Uri.UriSchemeFile,
                              Host = string.Empty,
                              Path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Error.html")
                          }.Uri;
        }

        /// <summary>
        /// Save show/hide Priderix hot key.
        /// </summary>
        /// <param name="hotKey">The hot key.</param>
        /// <seealso cref="GetShowHidePriderixHotKey"/>
        public void SetShowHidePriderixHotKey(HotKey hotKey)
        {
            // An invalid hot key is dropped silently: nothing is saved and no event is raised.
            if (hotKey.IsValid)
            {
                Settings.Default.ShowHidePriderixHotKeyModifier = (int)hotKey.Modifiers;
                Settings.Default.ShowHidePriderixHotKeyKey = (int)hotKey.Key;
                Settings.Default.Save();

                // Raised after Save so handlers reading the getter see the new key. Unlike the
                // minimize behavior, the event fires even if the key is unchanged.
                if (this.ShowHidePriderixHotKeyChanged != null)
                {
                    this.ShowHidePriderixHotKeyChanged(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets show/hide Priderix hot key.
        /// </summary>
        /// <returns>The hot key.</returns>
        public HotKey GetShowHidePriderixHotKey()
        {
            // Enum.ToObject accepts any stored integer, so validity is checked through IsValid,
            // with a fallback to the default hot key.
            var modifiers = (KeyModifiers)Enum.ToObject(
                                                     typeof(KeyModifiers), 
                                                     Settings.Default.ShowHidePriderixHotKeyModifier);
            var key = (Keys)Enum.ToObject(typeof(Keys), Settings.Default.ShowHidePriderixHotKeyKey);

            HotKey hotKey = new ShowHidePriderixHotKey(modifiers, key);
            if (hotKey.IsValid)
            {
                return hotKey;
            }
            else
            {
                return ShowHidePriderixHotKey.Default;
            }
        }

        /// <summary>
        /// Save quick add task hot key.
        /// </summary>
        /// <param name="hotKey">The hot key.</param>
        /// <seealso cref="GetQuickAddTaskHotKey"/>
        public void SetQuickAddTaskHotKey(HotKey hotKey)
        {
            if (hotKey.IsValid)
            {
                Settings.Default.QuickAddTaskHotKeyModifier = (int)hotKey.Modifiers;
                Settings.Default.QuickAddTaskHotKeyKey = (int)hotKey.Key;
                Settings.Default.Save();

                if (this.QuickAddTaskHotKeyChanged != null)
                {
                    this.QuickAddTaskHotKeyChanged(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets quick add task hot key.
        /// </summary>
        /// <returns>The hot key.</returns>
        public HotKey GetQuickAddTaskHotKey()
        {
            var modifiers = (KeyModifiers)Enum.ToObject(
                                                     typeof(KeyModifiers), 
                                                     Settings.Default.QuickAddTaskHotKeyModifier);
            var key = (Keys)Enum.ToObject(typeof(Keys), Settings.Default.QuickAddTaskHotKeyKey);

            HotKey hotKey = new QuickAddTaskHotKey(modifiers, key);
            if (hotKey.IsValid)
            {
                return hotKey;
            }
            else
            {
                return QuickAddTaskHotKey.Default;
            }
        }

        /// <summary>
        /// Get minimize behavior.
        /// </summary>
        /// <returns>The minimize behavior.</returns>
        public Contracts.MinimizeBehavior GetMinimizeBehavior()
        {
            return (Contracts.MinimizeBehavior)Enum.ToObject(
                                                               typeof(Contracts.MinimizeBehavior), 
                                                               Settings.Default.MinimizeBehavior);
        }

        /// <summary>
        /// Set minimize behavior.
        /// </summary>
        /// <param name="minimizeBehavior">The minimize behavior.</param>
        public void SetMinimizeBehavior(Contracts.MinimizeBehavior minimizeBehavior)
        {
            // Saves and raises MinimizeBehaviorChanged only when the value differs from the stored
            // one.
            if (this.GetMinimizeBehavior() != minimizeBehavior)
            {
                Settings.Default.MinimizeBehavior = (int)minimizeBehavior;
                Settings.Default.Save();

                this.loggingService.LogInfo("Saved minimize behavior as " + minimizeBehavior);

                if (this.MinimizeBehaviorChanged != null)
                {
                    this.MinimizeBehaviorChanged(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets the window size.
        /// </summary>
        /// <returns>The window size.</returns>
        public Size GetWindowSize()
        {
            var size = new Size(Settings.Default.WindowWidth, Settings.Default.WindowHeight);

            var defaultSize = new Size(0, 0);

            // A stored 0x0 means no size was saved yet, so the default 480x630 is returned.
            if (size != defaultSize && size != Size.Empty)
            {
                return size;
            }
            else
            {
                return new Size(480, 630);
            }
        }

        /// <summary>
        /// Sets the window size.
        /// </summary>
        /// <param name="windowSize">Size of the window.</param>
        public void SetWindowSize(Size windowSize)
        {
            // Stored without checks; GetWindowSize treats 0x0 as unset.
            Settings.Default.WindowHeight = windowSize.Height;
            Settings.Default.WindowWidth = windowSize.Width;
            Settings.Default.Save();

            this.loggingService.LogInfo("Saved window size as " + windowSize.ToString());
        }

        #endregion
    }
}
