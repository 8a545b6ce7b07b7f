/*
 * Shows the main view model's robots and logs in two grids and, once a row is selected in both,
 * lists the strategies of the row just picked in the strategy box.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ModulSolution.ViewModel;
using BelbeNor.Terminals;
using Utils;
using Bars = Terminal.Terminal.Bars;

namespace TerminalZenravo.View
{
    /// <summary>
    /// Логика взаимодействия для CreateLog.xaml
    /// </summary>
    public partial class CreateLog
    {
        public CreateLog()
        {
            InitializeComponent();
            
           // The main window's DataContext must be a MainWindowViewModel, or this cast throws.
           var mainVM= ((MainWindowViewModel) Application.Current.MainWindow.DataContext);

            DtgdRobot.ItemsSource = mainVM.Robots;
            DtgdLog.ItemsSource = mainVM.Logs ;
        }

        private void DtgdRobot_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if(DtgdLog.SelectedIndex!=-1 && DtgdRobot.SelectedIndex!=-1)
            {
                // Strategies come from the robot row here, so picking a robot after a log replaces
                // the log's list.
                CmbxStratetgy.ItemsSource =
                    ((TerminalSystem) ((DataGrid) sender).SelectedItem).Selections.Select(_ => _.Strategy);
            }
        }

        private void DtgdLog_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (DtgdRobot.SelectedIndex != -1 && DtgdLog.SelectedIndex != -1)
            {
                CmbxStratetgy.ItemsSource =
                    ((Bars.StateBar) ((DataGrid) sender).SelectedItem).Selections.
                        Select(_ => _.Strategy);
            }
        }
    }
}
