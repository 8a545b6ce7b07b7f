/*
 * Help window that keeps the main settings model it is given, after the constructor builds its
 * XAML view.
 */
using System.Windows;
using BelbeNor.CommonSettings;

namespace TerminalZenravo.View
{
    /// <summary>
    /// Логика взаимодействия для HelpWindow.xaml
    /// </summary>
    public partial class HelpWindow
    {
        private MainSettingsModel _mainSetting;
        public HelpWindow(MainSettingsModel mainSetting)
        {
            InitializeComponent();
            _mainSetting = mainSetting;
        }
    }
}
