// Stand-in for the AppLimit.NetSparkle updater, which no registry here serves: its loop runs
// until Dispose, and it fetches no appcast and downloads and installs nothing.
namespace AppLimit.NetSparkle
{
    using System;
    using System.Threading;

    public class Sparkle : IDisposable
    {
        private static readonly TimeSpan CheckInterval = TimeSpan.FromHours(24);

        private Timer loop;

        public Sparkle(string appcastUrl)
        {
        }

        public void StartLoop(bool doInitialCheck)
        {
            // Each check of the stand-in finds no update.
            this.loop = new Timer(_ => { }, null, doInitialCheck ? TimeSpan.Zero : CheckInterval, CheckInterval);
        }

        public void Dispose()
        {
            if (this.loop != null)
            {
                this.loop.Dispose();
                this.loop = null;
            }
        }
    }
}
