namespace WindowsPriderix.Services
{
    using System;

    /// <summary>
    /// Browser address changed event arguments.
    /// </summary>
    public class BrowserAddressChangesEventArgs : EventArgs
    {
        /// <summary>Gets the new address of the browser.</summary>
        public Uri NewAddress { get; private set; }

        /// <summary>Initializes a new instance of the <see cref="BrowserAddressChangesEventArgs"/> class.</summary>
        /// <param name="address">The new address.</param>
        public BrowserAddressChangesEventArgs(Uri address)
        {
            // Stored as given; a null address is not rejected.
            this.NewAddress = address;
        }
    }
}
