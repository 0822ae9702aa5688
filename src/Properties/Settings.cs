/*
 * Holds the per-user values behind ConfigurationService, each read and written through the
 * ApplicationSettingsBase indexer under the property's own name. One synchronized instance serves
 * the whole program, and the tests reset it around each case. After a reset the zero defaults give
 * KeyModifiers.None, Keys.None and MinimizeToTaskbar, and ConfigurationServiceTests then reads the
 * hot keys' Default values and a 480 by 630 window.
 */
namespace WindowsPriderix.Properties
{
    using System;
    using System.Configuration;

    /// <summary>
    /// The user's stored settings, as ConfigurationService reads and saves them.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the instance so that each call on it takes a lock, which lets several
        /// threads share Default.
        /// </summary>
        private static readonly Settings DefaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return DefaultInstance; }
        }

        /// <summary>
        /// Has no DefaultSettingValue, so nothing is stored until PriderixController saves the last
        /// Priderix address it showed.
        /// </summary>
        [UserScopedSetting]
        public Uri StartupPriderixUri
        {
            // The key must match the property name, because ApplicationSettingsBase finds the
            // setting by it; a misspelt key throws SettingsPropertyNotFoundException.
            get { return (Uri)this["StartupPriderixUri"]; }
            set { this["StartupPriderixUri"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int ShowHidePriderixHotKeyModifier
        {
            get { return (int)this["ShowHidePriderixHotKeyModifier"]; }
            set { this["ShowHidePriderixHotKeyModifier"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int ShowHidePriderixHotKeyKey
        {
            get { return (int)this["ShowHidePriderixHotKeyKey"]; }
            set { this["ShowHidePriderixHotKeyKey"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int QuickAddTaskHotKeyModifier
        {
            get { return (int)this["QuickAddTaskHotKeyModifier"]; }
            set { this["QuickAddTaskHotKeyModifier"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int QuickAddTaskHotKeyKey
        {
            get { return (int)this["QuickAddTaskHotKeyKey"]; }
            set { this["QuickAddTaskHotKeyKey"] = value; }
        }

        /// <summary>
        /// 0 is MinimizeToTaskbar, so setting that value right after a reset is not a change and
        /// raises no event.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int MinimizeBehavior
        {
            get { return (int)this["MinimizeBehavior"]; }
            set { this["MinimizeBehavior"] = value; }
        }

        /// <summary>
        /// Width and height stay 0 until SetWindowSize stores a size, and GetWindowSize gives 480
        /// by 630 in the meantime.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public double WindowWidth
        {
            get { return (double)this["WindowWidth"]; }
            set { this["WindowWidth"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public double WindowHeight
        {
            get { return (double)this["WindowHeight"]; }
            set { this["WindowHeight"] = value; }
        }
    }
}
