/*
 * Event data that carries a new update count as a read-only integer set in the constructor.
 */
namespace WindowsPriderix.Services
{
    using System;

    public class UpdateCountChangedEventArgs : EventArgs
    {
        public int UpdateCount { get; private set; }

        public UpdateCountChangedEventArgs(int updateCount)
        {
            UpdateCount = updateCount;
        }
    }
}
