namespace WindowsPriderix.Services
{
    using System.Windows.Input;

    /// <summary>
    /// The global hot key that shows or hides the Priderix window.
    /// </summary>
    public class ShowHidePriderixHotKey : HotKey
    {
        /// <summary>
        /// The hot key used while no valid one is stored: Ctrl+Alt+P.
        /// </summary>
        public static readonly ShowHidePriderixHotKey Default = new ShowHidePriderixHotKey(KeyModifiers.Control | KeyModifiers.Alt, Keys.P);

        public ShowHidePriderixHotKey(KeyModifiers modifiers, Keys key)
            : base("ShowHidePriderix", modifiers, key)
        {
        }

        public ShowHidePriderixHotKey(ModifierKeys modifiers, Key key)
            : base("ShowHidePriderix", modifiers, key)
        {
        }
    }
}
