namespace WindowsPriderix.Services
{
    using System.Windows.Input;

    /// <summary>
    /// The global hot key that opens Quick Add Task.
    /// </summary>
    public class QuickAddTaskHotKey : HotKey
    {
        /// <summary>
        /// The hot key used while no valid one is stored: Ctrl+Alt+T.
        /// </summary>
        public static readonly QuickAddTaskHotKey Default = new QuickAddTaskHotKey(KeyModifiers.Control | KeyModifiers.Alt, Keys.T);

        public QuickAddTaskHotKey(KeyModifiers modifiers, Keys key)
            : base("QuickAddTask", modifiers, key)
        {
        }

        public QuickAddTaskHotKey(ModifierKeys modifiers, Key key)
            : base("QuickAddTask", modifiers, key)
        {
        }
    }
}
