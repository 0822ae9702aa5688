/*
 * Gives the controller and the tests every stored setting and fixed address: getters return the
 * stored value or a fallback, and setters store the value.
 */
namespace WindowsPriderix.Services.Contracts
{
    using System;
    using System.Windows;

    /// <summary>
    /// Saves and loads configuration information.
    /// </summary>
    public interface IConfigurationService
    {
        /// <summary>
        /// The tests see these three events only after a setter stores a changed value, and none
        /// for a rejected hot key or an unchanged minimize behavior.
        /// </summary>
        event EventHandler ShowHidePriderixHotKeyChanged;

        event EventHandler QuickAddTaskHotKeyChanged;

        event EventHandler MinimizeBehaviorChanged;

        Uri GetStartupPriderixUri();

        void SetStartupPriderixUri(Uri uri);

        Uri GetPriderixWebsiteUri();

        Uri GetLogoutPriderixUri();

        Uri GetErrorPageUri();

        void SetShowHidePriderixHotKey(HotKey hotKey);

        HotKey GetShowHidePriderixHotKey();

        void SetQuickAddTaskHotKey(HotKey hotKey);

        HotKey GetQuickAddTaskHotKey();

        MinimizeBehavior GetMinimizeBehavior();

        void SetMinimizeBehavior(MinimizeBehavior minimizeBehavior);

        Size GetWindowSize();

        void SetWindowSize(Size windowSize);
    }
}
