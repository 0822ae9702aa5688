using System;
using WindowsPriderix.Properties;

namespace WindowsPriderix.Tests
{
    /// <summary>
    /// Resets the stored settings around each test that uses them.
    /// </summary>
    public abstract class StoredSettingsTest : IDisposable
    {
        protected StoredSettingsTest()
        {
            Reset();
        }

        public void Dispose()
        {
            Reset();
        }

        private static void Reset()
        {
            Settings.Default.Reset();
            // Mono's Reset stores the start-up URI as white space, which reads back as a relative
            // URI; .NET stores no value, which reads back as null.
            Settings.Default.StartupPriderixUri = null;
        }
    }
}
