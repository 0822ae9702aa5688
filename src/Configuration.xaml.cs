/*
 * A settings window that records two hot key combinations and a minimize behavior, and saves each
 * change to the configuration service as soon as it is made. The constructor fills the controls
 * from the stored values. Key-up events from both hot key boxes go through one shared handler.
 * That handler ignores a modifier pressed alone, then calls a delegate for the box, which builds
 * the matching hot key type, saves it and returns it for display.
 */
using WindowsPriderix.Services;
using WindowsPriderix.Services.Contracts;

namespace WindowsPriderix
{
	using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;

	public partial class Configuration
    {
        private readonly IConfigurationService configuration;
        private readonly ILoggingService loggingService;


		public Configuration( IConfigurationService configuration, ILoggingService loggingService )
		{
			this.configuration = configuration;
            this.loggingService = loggingService;
			// The named controls are null until InitializeComponent creates them, so it must run
			// before the text boxes are filled.
			this.InitializeComponent();
			ShowHideTextBox.Text = configuration.GetShowHidePriderixHotKey().ToString();
			QuickAddTaskTextBox.Text = configuration.GetQuickAddTaskHotKey().ToString();
			// The combo box index is the enum's integer value, so the item order in the markup
			// must match the order of MinimizeBehavior. The selection-changed handler uses the
			// same mapping.
			MinimizeBehaviorComboBox.SelectedIndex = (int) configuration.GetMinimizeBehavior();
		}

      private void TextBox_PreviewKeyUp(TextBox previewTextBox, KeyEventArgs e, Func<ModifierKeys, Key, HotKey> setHotKey)
      {
         // Marking the event handled stops the pressed key from being typed into the box, which
         // shows only the formatted combination.
         e.Handled = true;
         // While Alt is held, WPF reports Key.System and puts the real key in SystemKey, so Alt+S
         // gives S here.
         Key key = (e.Key == Key.System ? e.SystemKey : e.Key);

         // Releasing a modifier on its own is not a full combination, so nothing is saved.
         if (key == Key.LeftShift
             || key == Key.RightShift
             || key == Key.LeftCtrl || key == Key.RightCtrl
             || key == Key.LeftAlt || key == Key.RightAlt
             || key == Key.LWin || key == Key.RWin)
         {
            return;
         }

         // A key pressed with no modifier is ignored: F5 alone saves nothing, while Ctrl+F5 is
         // saved.
         if (Keyboard.Modifiers == ModifierKeys.None)
         {
            return;
         }

         // The delegate saves the hot key and returns it, so the text and the log use the stored
         // value.
         var keyCombination = setHotKey(Keyboard.Modifiers, key);
         previewTextBox.Text = keyCombination.ToString();
          loggingService.LogInfo("Saved hot key {0} configuration with combination {1}", keyCombination.Name, keyCombination.ToString());
      }

      private void ShowHideTextBox_PreviewKeyUp(object sender, KeyEventArgs e)
      {
          TextBox_PreviewKeyUp(
              (TextBox)sender,
              e,
              (modifier, key) =>
              {
                  var hotKey = new ShowHidePriderixHotKey(modifier, key);
                  configuration.SetShowHidePriderixHotKey(hotKey);
                  return hotKey;
              });
      }

      private void QuickAddTaskTextBox_PreviewKeyUp(object sender, KeyEventArgs e)
      {
          TextBox_PreviewKeyUp(
            (TextBox)sender,
            e,
            (modifier, key) =>
            {
                var hotKey = new QuickAddTaskHotKey(modifier, key);
                configuration.SetQuickAddTaskHotKey(hotKey);
                return hotKey;
            });
      }

      private void TextBox_GotFocus(object sender, RoutedEventArgs e)
      {
          var textBox = (TextBox)sender;
          textBox.Background = new SolidColorBrush(Color.FromRgb(255,255,204));
      }

      private void TextBox_LostFocus(object sender, RoutedEventArgs e)
      {
          var textBox = (TextBox)sender;
          textBox.Background = new SolidColorBrush(Color.FromRgb(255, 255, 255));
      }

      private void MinimizeBehaviorComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
      {
          // Converts the selected index back to the enum member with that value (index 1 gives the
          // member whose value is 1) and saves it at once.
          var minimizeBehavior = (MinimizeBehavior) Enum.ToObject(typeof (MinimizeBehavior), MinimizeBehaviorComboBox.SelectedIndex);
          configuration.SetMinimizeBehavior(minimizeBehavior);
      }
   }
}
