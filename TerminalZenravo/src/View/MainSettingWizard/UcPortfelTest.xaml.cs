/*
 * Code-behind for a user control that only loads its XAML layout; its Unloaded handler does
 * nothing.
 */
using System.Windows;
using System.Windows.Controls;

namespace TerminalZenravo.View.MainSettingWizard
{
    /// <summary>
    /// Логика взаимодействия для UcPortfelTest.xaml
    /// </summary>
    public partial class UcPortfelTest : UserControl
    {
        public UcPortfelTest()
        {
            InitializeComponent();
        }

        private void UcTestMain_OnUnloaded(object sender, RoutedEventArgs e)
        {
        }
    }
}
