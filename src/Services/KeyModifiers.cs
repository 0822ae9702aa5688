namespace WindowsPriderix.Services
{
    using System;
    using System.ComponentModel;

    /// <summary>
    /// The Win32 RegisterHotKey modifier flags; Order sets the order in which HotKey shows them.
    /// </summary>
    [Flags]
    public enum KeyModifiers
    {
        None = 0,

        [Order(2)]
        Alt = 1,

        [Order(1)]
        [Description("Ctrl")]
        Control = 2,

        [Order(3)]
        Shift = 4,

        [Order(4)]
        Win = 8
    }
}
