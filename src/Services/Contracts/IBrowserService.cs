namespace WindowsPriderix.Services.Contracts
{
    using System;

    /// <summary>
    /// The embedded browser that shows the Priderix web app.
    /// </summary>
    public interface IBrowserService
    {
        event EventHandler<BrowserAddressChangesEventArgs> AddressChanged;

        event EventHandler<UpdateCountChangedEventArgs> UpdateCountChanged;

        event EventHandler<BrowserTitleChangedEventArgs> TitleChanged;

        void Initialize(Uri startupUri);

        void Load(Uri resourceUri);

        void Reload();

        void ClearCookies();

        Uri GetLocation();
    }
}
