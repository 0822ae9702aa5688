/*
 * Runs ConfigurationService against the real stored Settings, reset by StoredSettingsTest before
 * and after each test. Parallel runs are switched off for the whole assembly because every test
 * class shares the one Settings.Default. One counter adds up all three change events, so each test
 * can check that a set raised exactly the expected number of events.
 */
using System.Windows;
using WindowsPriderix.Services;
using WindowsPriderix.Services.Contracts;
using Xunit;

// Every test here shares the stored settings.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WindowsPriderix.Tests
{
    public class ConfigurationServiceTests : StoredSettingsTest
    {
        private readonly ConfigurationService configuration = new ConfigurationService(new LoggingService(typeof(ConfigurationServiceTests)));
        /// <summary>
        /// Counts events of all three kinds together; xUnit creates a new instance for each test,
        /// so it starts at 0 each time.
        /// </summary>
        private int changes;

        public ConfigurationServiceTests()
        {
            configuration.ShowHidePriderixHotKeyChanged += (s, e) => changes++;
            configuration.QuickAddTaskHotKeyChanged += (s, e) => changes++;
            configuration.MinimizeBehaviorChanged += (s, e) => changes++;
        }

        [Fact]
        public void HotKeyIsSavedAndAnnounced()
        {
            // Control is shown first, through Order(1) and its "Ctrl" description, followed by
            // Alt, so the text read back is "Ctrl+Alt+T".
            configuration.SetShowHidePriderixHotKey(new ShowHidePriderixHotKey(KeyModifiers.Control | KeyModifiers.Alt, Keys.T));

            Assert.Equal("Ctrl+Alt+T", configuration.GetShowHidePriderixHotKey().ToString());
            Assert.Equal(1, changes);
        }

        [Fact]
        public void HotKeyWithoutModifierIsNeitherSavedNorAnnouncedAndTheDefaultStays()
        {
            // A hot key with no modifier is dropped, so Quick Add keeps its default Ctrl+Alt+T and
            // Show/Hide keeps Ctrl+Alt+P.
            configuration.SetQuickAddTaskHotKey(new QuickAddTaskHotKey(KeyModifiers.None, Keys.Q));

            Assert.Equal("Ctrl+Alt+T", configuration.GetQuickAddTaskHotKey().ToString());
            Assert.Equal("Ctrl+Alt+P", configuration.GetShowHidePriderixHotKey().ToString());
            Assert.Equal(0, changes);
        }

        [Fact]
        public void MinimizeBehaviorIsAnnouncedOnlyWhenItChanges()
        {
            // After the reset the stored value is 0, which is already MinimizeToTaskbar, so this
            // set raises no event.
            configuration.SetMinimizeBehavior(MinimizeBehavior.MinimizeToTaskbar);
            Assert.Equal(0, changes);

            configuration.SetMinimizeBehavior(MinimizeBehavior.MinimizeToSystemTray);
            Assert.Equal(MinimizeBehavior.MinimizeToSystemTray, configuration.GetMinimizeBehavior());
            Assert.Equal(1, changes);
        }

        [Fact]
        public void WindowSizeFallsBackUntilOneIsSaved()
        {
            // Straight after the reset both stored sizes are 0, and the service returns the 480 by
            // 630 fallback.
            Assert.Equal(new Size(480, 630), configuration.GetWindowSize());

            configuration.SetWindowSize(new Size(800, 600));
            Assert.Equal(new Size(800, 600), configuration.GetWindowSize());
        }
    }
}
