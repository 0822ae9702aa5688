/*
 * Wraps Win32 calls on the application's main window: removing the maximize box, registering
 * system-wide hot keys, and hiding or restoring the window. A hot key needs two things: a
 * RegisterHotKey call, and a handler on ComponentDispatcher.ThreadPreprocessMessage that matches
 * WM_HOTKEY messages by id. The returned subscription holds both, so RemoveWindowHotKey can undo
 * them. The stored minimize behavior controls both how HideWindow hides the window and how
 * ApplicationShowing judges whether it is shown. Each operation reads the handle of MainWindow, so
 * the main window must exist first.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;
using WindowsPriderix.Services;
using WindowsPriderix.Services.Contracts;

namespace WindowsPriderix.Helpers
{
    internal class AppHelper
    {
        /// <summary>
        /// Static, so all instances draw hot key ids from one generator.
        /// </summary>
        private static readonly Random randomNumberGenerator = new Random();
        private readonly Application application;
        private readonly ILoggingService loggingService;
        /// <summary>
        /// Holds the enum's zero value until SetWindowMinimizeBehavior is called.
        /// </summary>
        private MinimizeBehavior minimizeBehavior;


        public AppHelper(Application application, ILoggingService loggingService)
        {
            this.application = application;
            this.loggingService = loggingService;
        }


        /// <summary>
        /// Clears the WS_MAXIMIZEBOX style bit while keeping all other window style bits.
        /// </summary>
        public void DisableWindowMaximizeButton()
        {
            var handleRef = new HandleRef(application, new WindowInteropHelper(application.MainWindow).Handle);
            var oldStyle = NativeMethods.GetWindowLongPtr(handleRef, NativeMethods.WindowLongFlags.GWL_STYLE);
            // Clears only the maximize-box bit and keeps every other style bit. The mask is
            // applied through long so the full pointer width is kept.
            var newStyle = new IntPtr(oldStyle.ToInt64() & ~(long)NativeMethods.WindowStyles.WS_MAXIMIZEBOX);
            NativeMethods.SetWindowLongPtr(handleRef, NativeMethods.WindowLongFlags.GWL_STYLE, newStyle);
        }


        public HotKeySubscription SetWindowHotKey(HotKey hotKey, Action hotKeyPressed)
        {
            var hWnd = new WindowInteropHelper(this.application.MainWindow).Handle;
            // A random id that identifies this registration in WM_HOTKEY messages. The
            // subscription keeps it so the same id can be unregistered later.
            var hotKeyId = randomNumberGenerator.Next();

            // A failed registration is only logged. The handler is still installed and a
            // subscription is still returned.
            var registered = NativeMethods.RegisterHotKey(hWnd, hotKeyId, (int) hotKey.Modifiers, (int) hotKey.Key);
            if (registered)
            {
                loggingService.LogInfo("Registered hot key {0} with combination {1} and key {2}", hotKey.Name, hotKey.ToString(), hotKeyId.ToString());
            }
            else
            {
                loggingService.LogError("Failed to register hot key {0} with combination {1} and key {2}, key combination already used", hotKey.Name, hotKey.ToString(), hotKeyId.ToString());
            }

            ThreadMessageEventHandler messageProcessor = (ref MSG msg, ref bool handled) =>
            {
                const int WM_HOTKEY = 0x0312;

                // Messages already handled by another preprocessor are skipped. For WM_HOTKEY,
                // wParam carries the id of the pressed hot key, so each subscription reacts only
                // to its own registration.
                if (!handled && msg.message == WM_HOTKEY)
                {
                    if (msg.wParam.ToInt32() == hotKeyId)
                    {
                        this.loggingService.LogInfo("Hot key {0} with combination {1} pressed", hotKey.Name, hotKey.ToString());
                        hotKeyPressed();
                        // Setting handled stops later preprocessors from acting on this message.
                        handled = true;
                    }
                }
            };
            ComponentDispatcher.ThreadPreprocessMessage += messageProcessor;
            
            // The subscription must be kept: removing the hot key later needs both the id and this
            // same delegate instance to detach it.
            return new HotKeySubscription { HotKey = hotKey, Key = hotKeyId, MessageProcessor = messageProcessor };
        }


        public void RemoveWindowHotKey(HotKeySubscription hotKeySubscription)
        {
            var hWnd = new WindowInteropHelper(this.application.MainWindow).Handle;
            NativeMethods.UnregisterHotKey(hWnd, hotKeySubscription.Key);
            ComponentDispatcher.ThreadPreprocessMessage -= hotKeySubscription.MessageProcessor;
            loggingService.LogInfo("Unregistered hot key {0} with combination {1} and key {2}", hotKeySubscription.HotKey.Name, hotKeySubscription.HotKey.ToString(), hotKeySubscription.Key.ToString());
        }

        public void HideWindow()
        {
            loggingService.LogInfo("Hiding window with behavior=" + minimizeBehavior);

            // The WPF minimize always happens first. For any behavior other than the two checked
            // below, it is the only step taken.
            application.MainWindow.WindowState = WindowState.Minimized;
            var hWnd = new WindowInteropHelper(this.application.MainWindow).Handle;

            if (minimizeBehavior == MinimizeBehavior.MinimizeToTaskbar)
            {
                // Taskbar mode: the window stays on the taskbar and does not take focus.
                NativeMethods.ShowWindow(hWnd, NativeMethods.WindowShowStyle.ShowNoActivate);
            }
            else if (minimizeBehavior == MinimizeBehavior.MinimizeToSystemTray)
            {
                // Tray mode: the window is hidden at both the WPF and the Win32 level.
                application.MainWindow.Visibility = Visibility.Hidden;
                NativeMethods.ShowWindow(hWnd, NativeMethods.WindowShowStyle.Hide);
            }
        }

        public void ShowWindow()
        {
            loggingService.LogInfo("Showing window");

            // Reverses both hide paths, window state and visibility, before the Win32 restore.
            application.MainWindow.WindowState = WindowState.Normal;
            application.MainWindow.Visibility = Visibility.Visible;
            var hWnd = new WindowInteropHelper(this.application.MainWindow).Handle;
            NativeMethods.ShowWindow(hWnd, NativeMethods.WindowShowStyle.Restore);
            application.MainWindow.UpdateLayout();

            // Activate returns false when the window cannot be brought to the front. That case is
            // only logged.
            if (!application.MainWindow.Activate())
            {
                loggingService.LogError("[App.ShowWindow] Unable to activate window");
            }
        }

        public Stream GetApplicationIconStream()
        {
            var uri = new Uri("/Priderix;component/priderix.ico", UriKind.Relative);
            // Reads the icon embedded as a component resource in the Priderix assembly.
            return Application.GetResourceStream(uri).Stream;
        }

        public bool ApplicationShowing
        {
            get
            {
                // In taskbar mode a minimized window stays Visible, so the window state decides.
                // In every other mode, visibility decides.
                if (minimizeBehavior == MinimizeBehavior.MinimizeToTaskbar)
                {
                    return application.MainWindow.WindowState == WindowState.Normal;
                }
                return application.MainWindow.Visibility == Visibility.Visible;
            }
        }

        public void SetWindowMinimizeBehavior(MinimizeBehavior minimizeBehavior)
        {
            this.minimizeBehavior = minimizeBehavior;
        }

        /// <summary>
        /// Holds what RemoveWindowHotKey needs: the hot key for logging, the registered id and the
        /// message handler to detach.
        /// </summary>
        public class HotKeySubscription
        {
            public HotKey HotKey { get; set; }
            public int Key { get; set; }
            public ThreadMessageEventHandler MessageProcessor { get; set; }
        }
    }
}
