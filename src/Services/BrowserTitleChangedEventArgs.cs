/*
 * Event data that carries a browser's new title as a read-only string set in the constructor.
 */
namespace WindowsPriderix.Services
{
    using System;

    public class BrowserTitleChangedEventArgs : EventArgs
    {
        public string Title { get; private set; }
        
        public BrowserTitleChangedEventArgs(string title)
        {
            Title = title;
        }
    }
}
