/*
 * Names the virtual-key codes so that a hot key's key can be stored as an int and shown by name,
 * for example Keys.T, which is 0x54, appears as "T" in "Ctrl+Alt+T".
 */
namespace WindowsPriderix.Services
{
    /// <summary>
    /// The Win32 virtual-key codes of the keyboard's keys, as RegisterHotKey takes them. Every code
    /// that KeyInterop.VirtualKeyFromKey gives is named, since HotKey shows a key by its name.
    /// </summary>
    public enum Keys
    {
        None = 0,
        Cancel = 0x03,
        /// <summary>
        /// A member with no value takes the previous value plus one, so Tab is 0x09 and Return is
        /// 0x0D, and each explicit value restarts the count after a gap in the table.
        /// </summary>
        Back = 0x08, Tab,
        Clear = 0x0C, Return,
        /// <summary>
        /// Escape falls at 0x1B, and the count runs on through ModeChange at 0x1F, Space at 0x20
        /// and Help at 0x2F.
        /// </summary>
        Shift = 0x10, Control, Menu, Pause, Capital, Kana, ImeOn, Junja, Final, Kanji, ImeOff, Escape,
        Convert, NonConvert, Accept, ModeChange,
        Space, PageUp, PageDown, End, Home, Left, Up, Right, Down, Select, Print, Execute, Snapshot,
        Insert, Delete, Help,
        D0 = 0x30, D1, D2, D3, D4, D5, D6, D7, D8, D9,
        /// <summary>
        /// A to Z fill 0x41 to 0x5A, and LWin, RWin and Apps continue at 0x5B to 0x5D.
        /// </summary>
        A = 0x41, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        LWin, RWin, Apps,
        Sleep = 0x5F,
        /// <summary>
        /// After Sleep at 0x5F, NumPad0 is 0x60, F1 is 0x70 and F24 is 0x87.
        /// </summary>
        NumPad0, NumPad1, NumPad2, NumPad3, NumPad4, NumPad5, NumPad6, NumPad7, NumPad8, NumPad9,
        Multiply, Add, Separator, Subtract, Decimal, Divide,
        F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        F13, F14, F15, F16, F17, F18, F19, F20, F21, F22, F23, F24,
        NumLock = 0x90, Scroll,
        LShift = 0xA0, RShift, LControl, RControl, LMenu, RMenu,
        BrowserBack, BrowserForward, BrowserRefresh, BrowserStop, BrowserSearch, BrowserFavorites,
        BrowserHome, VolumeMute, VolumeDown, VolumeUp, MediaNextTrack, MediaPreviousTrack, MediaStop,
        MediaPlayPause, LaunchMail, LaunchMediaSelect, LaunchApplication1, LaunchApplication2,
        Oem1 = 0xBA, OemPlus, OemComma, OemMinus, OemPeriod, Oem2, Oem3, AbntC1, AbntC2,
        Oem4 = 0xDB, Oem5, Oem6, Oem7, Oem8,
        Oem102 = 0xE2,
        ProcessKey = 0xE5,
        Packet = 0xE7,
        /// <summary>
        /// This run ends with OemClear at 0xFE.
        /// </summary>
        OemAttn = 0xF0, OemFinish, OemCopy, OemAuto, OemEnlw, OemBackTab, Attn, CrSel, ExSel, EraseEof,
        Play, Zoom, NoName, Pa1, OemClear
    }
}
