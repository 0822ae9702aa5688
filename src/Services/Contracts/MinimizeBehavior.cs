namespace WindowsPriderix.Services.Contracts
{
    /// <summary>
    /// Where the window goes when it is minimized; the values are the Configuration combo box's
    /// item indexes.
    /// </summary>
    public enum MinimizeBehavior
    {
        MinimizeToTaskbar = 0,

        MinimizeToSystemTray = 1
    }
}
