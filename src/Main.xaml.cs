/*
 * The main window applies saved settings, owns the tray icon and ties user input to the browser
 * controller. The constructor checks its two dependencies, sets the window size and icon, and
 * subscribes to title and update-count changes. Window_SourceInitialized runs once the native
 * handle exists; it registers the global hot-keys, sets minimize behavior and hooks window
 * messages. Window_Loaded then starts the controller. Hot-keys, tray menu items and window events
 * all route through AppHelper for showing and hiding, or through the controller for browser
 * actions.
 */
namespace WindowsPriderix
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Interop;
    using Helpers;
    using Services;
    using Services.Contracts;

    /// <summary>Interaction logic for Main.xaml</summary>
    public partial class Main : Window, IDisposable
    {
        private readonly ILoggingService loggingService = new LoggingService(typeof(Main));
        /// <summary>
        /// Every visibility check and show, hide and hot-key call in this class goes through this
        /// helper, so its ApplicationShowing flag is the single source of truth for whether the
        /// window is shown.
        /// </summary>
        private readonly AppHelper helper = new AppHelper(Application.Current, new LoggingService(typeof(AppHelper)));
        private readonly PriderixController priderixController;
        private readonly IConfigurationService configurationService;

        /// <summary>
        /// This is the page title last reported by the controller, kept apart from updateCount so
        /// that either event can rebuild the combined text.
        /// </summary>
        private string title = "Priderix";
        private int updateCount;

        public Main(PriderixController priderixController, IConfigurationService configurationService)
        {
            if (priderixController == null)
            {
                throw new ArgumentNullException("priderixController");
            }

            if (configurationService == null)
            {
                throw new ArgumentNullException("configurationService");
            }

            this.priderixController = priderixController;
            this.configurationService = configurationService;

            // InitializeComponent must run first, because the XAML-named TaskbarIcon used below is
            // only assigned inside it.
            this.InitializeComponent();

            // Set window size
            var windowSize = configurationService.GetWindowSize();
            this.Height = windowSize.Height;
            this.Width = windowSize.Width;
            this.loggingService.LogInfo("Window size set to " + windowSize.ToString());

            // Set tool tray icon
            using (var iconStream = this.helper.GetApplicationIconStream())
            {
                this.TaskbarIcon.Icon = new System.Drawing.Icon(iconStream, new System.Drawing.Size(16, 16));
            }

            // The browser replaces the Grid that holds the icon before it loads, so it is created now
            this.TaskbarIcon.ForceCreate(false);

            // Update titles
            priderixController.TitleChanged += (sender, e) =>
            {
                // These handlers only store the new value and delegate, because UpdateTitle
                // marshals the UI update itself.
                this.title = e.Title;
                this.UpdateTitle();
            };
            priderixController.UpdateCountChanged += (sender, e) =>
            {
                this.updateCount = e.UpdateCount;
                this.UpdateTitle();
            };
        }

        private void UpdateTitle()
        {
            // Prefix the title with the update count
            var title = this.title;
            // For example, a title of "Inbox" with a count of 3 gives "(3) Inbox". A count of zero
            // or less leaves the title bare.
            if (this.updateCount > 0)
            {
                // The result goes into a local so the queued lambda uses this value even if the
                // fields change before it runs.
                title = "(" + updateCount + ") " + title;
            }

            // Only thread that created the window can update UI
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                this.Title = title;
                this.TaskbarIcon.ToolTipText = title;
            }));
        }

        /// <summary>
        /// The first layout pass reports a previous size of zero, so that call is skipped and the
        /// saved size survives startup. Every later resize is saved at once through SetWindowSize.
        /// </summary>
        private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Don't save default size
            if (e.PreviousSize != new Size(0, 0)
                && e.PreviousSize != Size.Empty)
            {
                this.configurationService.SetWindowSize(e.NewSize);
            }
        }


        /// <summary>
        /// Hot-key registration and the message hook both need the native window handle, which
        /// exists from this event onward and not yet in the constructor.
        /// </summary>
        private void Window_SourceInitialized(object sender, EventArgs e)
        {
            // Disable maximize button in menu, but leave in title bar so behavior is normal
            this.helper.DisableWindowMaximizeButton();

            // Populate global hot-keys
            var trayMenu = (ContextMenu)this.Resources["TrayMenu"];
            var showHidePriderixHotKey = this.configurationService.GetShowHidePriderixHotKey();
            var showHidePriderixHotKeySubscription = this.helper.SetWindowHotKey(showHidePriderixHotKey, () => this.ToggleWindowVisibility());
            // This depends on the menu order in the TrayMenu resource: item 0 is Show/Hide and
            // item 1 is Quick Add Task.
            var showHideMenuItem = (MenuItem)trayMenu.Items[0];
            showHideMenuItem.Header = "Show/Hide (" + showHidePriderixHotKey + ")";
            this.configurationService.ShowHidePriderixHotKeyChanged += (_1, _2) =>
            {
                // The old registration is removed before the new one is made. Reassigning the
                // captured subscription variable makes the next change remove the current key, not
                // the first one.
                this.helper.RemoveWindowHotKey(showHidePriderixHotKeySubscription);
                var hotKey = this.configurationService.GetShowHidePriderixHotKey();
                showHidePriderixHotKeySubscription = this.helper.SetWindowHotKey(hotKey, () => this.ToggleWindowVisibility());
                showHideMenuItem.Header = "Show/Hide (" + hotKey + ")";
            };

            // Populate quick hot-keys
            var quickAddTaskHotKey = this.configurationService.GetQuickAddTaskHotKey();
            var quickAddTaskHotKeySubscription = this.helper.SetWindowHotKey(quickAddTaskHotKey, () => this.QuickAddTask());
            var quickAddTaskMenuItem = (MenuItem)trayMenu.Items[1];
            quickAddTaskMenuItem.Header = "Quick Add Task (" + quickAddTaskHotKey + ")";
            this.configurationService.QuickAddTaskHotKeyChanged += (_1, _2) =>
            {
                this.helper.RemoveWindowHotKey(quickAddTaskHotKeySubscription);
                var hotKey = this.configurationService.GetQuickAddTaskHotKey();
                quickAddTaskHotKeySubscription = this.helper.SetWindowHotKey(hotKey, () => this.QuickAddTask());
                quickAddTaskMenuItem.Header = "Quick Add Task (" + hotKey + ")";
            };

            // Set minimize behavior
            var minimizeBehavior = this.configurationService.GetMinimizeBehavior();
            // The behavior is applied now and reapplied whenever the configuration raises
            // MinimizeBehaviorChanged.
            this.helper.SetWindowMinimizeBehavior(minimizeBehavior);

            this.configurationService.MinimizeBehaviorChanged += (_1, _2) =>
            {
                this.helper.SetWindowMinimizeBehavior(this.configurationService.GetMinimizeBehavior());
            };

            // Handle global hot-key events
            var source = (HwndSource)PresentationSource.FromVisual(this);
            // This hook lets WndProc see raw window messages that WPF events don't expose.
            source.AddHook(this.WndProc);
        }

        private void ToggleWindowVisibility()
        {
            if (this.helper.ApplicationShowing)
            {
                this.helper.HideWindow();
            }
            else
            {
                this.helper.ShowWindow();
            }
        }

        private void TaskbarIcon_TrayLeftMouseUp(object sender, RoutedEventArgs e)
        {
            var trayMenu = (ContextMenu)this.Resources["TrayMenu"];
            // A left click on the tray icon toggles the context menu, so a second click closes it.
            trayMenu.IsOpen = !trayMenu.IsOpen;
        }

        private void Window_StateChanged(object sender, EventArgs e)
        {
            this.loggingService.LogInfo("[MainWindow.StateChanged] " + this.WindowState);
            // Minimizing a visible window hides it through the helper. The ApplicationShowing
            // check skips this when the helper's own hide triggers the state change.
            if (this.helper.ApplicationShowing && this.WindowState == WindowState.Minimized)
            {
                this.helper.HideWindow();
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Start everything up
            this.priderixController.Initialize();
        }

        public void Dispose()
        {
            // The null check lets Dispose be called more than once without failing.
            if (this.TaskbarIcon != null)
            {
                this.TaskbarIcon.Dispose();
                this.TaskbarIcon = null;
            }
        }

        private void MenuItem_Reload_Click(object sender, RoutedEventArgs e)
        {
            this.loggingService.LogInfo("[Main] Reload clicked");
            this.priderixController.Reload();
        }

        private void MenuItem_OpenPriderix_Click(object sender, RoutedEventArgs e)
        {
            this.loggingService.LogInfo("[Main] OpenPriderix clicked");
            this.priderixController.OpenPriderixWebsite();
        }

        private void MenuItem_Logout_Click(object sender, RoutedEventArgs e)
        {
            this.loggingService.LogInfo("[Main] Logout clicked");
            this.priderixController.Logout();
        }

        private void MenuItem_ShowHide_Click(object sender, RoutedEventArgs e)
        {
            this.loggingService.LogInfo("[Main] ShowHide clicked");
            this.ToggleWindowVisibility();
        }

        private void MenuItem_QuickAddTask_Click(object sender, RoutedEventArgs e)
        {
            this.loggingService.LogInfo("[Main] QuickAddTask clicked");
            this.QuickAddTask();
        }

        private void QuickAddTask()
        {
            // The window is shown first so the quick-add form opened in the browser is visible.
            if (this.helper.ApplicationShowing == false)
            {
                this.helper.ShowWindow();
            }

            // A false result is reported to the user as not being logged in.
            if (this.priderixController.OpenQuickAddTask() == false)
            {
                MessageBox.Show(this, "Cannot Quick Add a task because you are not logged in.", "Cannot Quick Add Task", MessageBoxButton.OK,
                    MessageBoxImage.Information);
            }
        }

        private void MenuItem_Configuration_Click(object sender, RoutedEventArgs e)
        {
            this.loggingService.LogInfo("[Main] Configuration clicked");
            // The dialog is modal and owned by this window, so it stays on top of it and blocks
            // until closed.
            new Configuration(this.configurationService, new LoggingService(typeof(Configuration))) { Owner = this }.ShowDialog();
        }

        private void MenuItem_Sync_Click(object sender, RoutedEventArgs e)
        {
            this.loggingService.LogInfo("[Main] Sync clicked");
            if (this.helper.ApplicationShowing == false)
            {
                this.helper.ShowWindow();
            }

            // This follows the same pattern as QuickAddTask: show the window, then report a false
            // result as not logged in.
            if (this.priderixController.Sync() == false)
            {
                MessageBox.Show(this, "Cannot Sync because you are not logged in.", "Cannot Sync", MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }

        private void MenuItem_Quit_Click(object sender, RoutedEventArgs e)
        {
            this.loggingService.LogInfo("[Main] Quit clicked");
            // Shutdown ends the application rather than just closing this window.
            Application.Current.Shutdown();
        }

        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            const int WM_SYSCOMMAND = 0x0112;

            // This system command arriving while the app is hidden shows the window through the
            // helper, so its showing state stays in step.
            if (msg == WM_SYSCOMMAND && wParam == new IntPtr(0xF120) && this.helper.ApplicationShowing == false)
            {
                this.helper.ShowWindow();
            }

            // The handled flag is never set, so WPF still processes every message normally after
            // this hook.
            return IntPtr.Zero;
        }
    }
}
