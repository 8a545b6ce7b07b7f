/*
 * A docking panel that lists DataRobots.Portfels in a grid and edits that shared collection in
 * place: adding, deleting, copying, setting the check flag and editing each portfolio's nested
 * models. Selecting a portfolio fills the robots grid and the day statistics view. The menu items
 * reuse the button handlers and EditPortfel. No handler here saves; every change lives only in the
 * shared collection.
 */
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;
using DevExpress.Xpf.Docking;
using ModulSolution.Model;
using ModulSolution.ViewFCL;
using DralaTec.Model;
using DralaTec.Model.ModelsForRobots;
using DralaTec.Model.Portfels;
using Adapter;

namespace ModulSolution.View.Service
{
    /// <summary>
    /// Окно с настройками управления портфелями
    /// </summary>
    public partial class ManagePortfel : DocumentPanel
    {
        DataRobots _dataRobots;

        public ManagePortfel(DataRobots dataRobots, AllTerminals terminal)
        {
            _dataRobots = dataRobots;

            InitializeComponent();
            // Because the grid is bound to the shared collection, the handlers below change only
            // the collection.
            DtgdPortfels.ItemsSource = _dataRobots.Portfels;
        }

        /// <summary>
        /// Портфель, выбранный в таблице (null - если не выбран)
        /// </summary>
        private PortfelRobotModel SelectedPortfel => DtgdPortfels.SelectedItem as PortfelRobotModel;

        /// <summary>
        /// The delete menu item also calls this handler. With no selection, nothing happens.
        /// </summary>
        private void BtnDelete_OnClicktnDelete_Click(object sender, RoutedEventArgs e)
        {
            if (SelectedPortfel != null)
                _dataRobots.Portfels.Remove(SelectedPortfel);
        }

        private void BtnAddRow_Click(object sender, RoutedEventArgs e)
        {
            // The number comes from Count + 1 before the add, so names can repeat. For example,
            // with "Портфель 1" and "Портфель 2", deleting the first and then adding a row creates
            // a second "Портфель 2". The nested models are created up front so they start out
            // non-null.
            _dataRobots.Portfels.Add(new PortfelRobotModel
            {
                Name = "Портфель " + (_dataRobots.Portfels.Count + 1),
                ManagePortfel = new PortfelManageModel(),
                MoneyPortfel = new PortfelMoneyModel(),
                RiskPortfel = new RiskRobotModel()
            });
        }

        /// <summary>
        /// Копия - через XML, как портфели сохраняются: настройки без роботов
        /// </summary>
        private void BtnCopy_OnClicktnCopy_Click(object sender, RoutedEventArgs e)
        {
            if (SelectedPortfel == null)
                return;
            // The XML round trip builds a new object graph, so editing the copy leaves the
            // original's serialized members unchanged. Members that are not serialized keep
            // whatever the constructor gives them.
            var serializer = new XmlSerializer(typeof(PortfelRobotModel));
            var writer = new StringWriter();
            serializer.Serialize(writer, SelectedPortfel);
            var copy = (PortfelRobotModel)serializer.Deserialize(new StringReader(writer.ToString()));
            // The suffix stacks: copying a copy gives "Name (копия) (копия)".
            copy.Name += " (копия)";
            _dataRobots.Portfels.Add(copy);
        }

        private void DtgdPortfels_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            EditPortfel();
        }

        /// <summary>
        /// Настройки портфеля (ограничения по инструментам и деньги портфеля) в окне; правки
        /// пишутся прямо в портфель
        /// </summary>
        private void EditPortfel()
        {
            var portfel = SelectedPortfel;
            if (portfel == null)
                return;
            var panel = new StackPanel();
            // The ?? with assignment stores any missing model on the portfolio before it is shown,
            // so dialog edits land on the portfolio itself. Each model is wrapped in a one-element
            // array so it shows as a single row, and CanUserAddRows is off so no blank row
            // appears.
            panel.Children.Add(new DataGrid { ItemsSource = new[] { portfel.ManagePortfel ?? (portfel.ManagePortfel = new PortfelManageModel()) }, CanUserAddRows = false });
            panel.Children.Add(new DataGrid { ItemsSource = new[] { portfel.MoneyPortfel ?? (portfel.MoneyPortfel = new PortfelMoneyModel()) }, CanUserAddRows = false });
            // ShowDialog blocks until the user closes the window.
            new Window { Title = portfel.Name, Content = panel, SizeToContent = SizeToContent.WidthAndHeight }.ShowDialog();
        }

        private void ChbxCheckPortfels_OnClick(object sender, RoutedEventArgs e)
        {
            var checkBox = (CheckBox)sender;
            // A row's checkbox has the portfolio as its DataContext; any other context is ignored.
            // An indeterminate (null) IsChecked counts as false.
            if (checkBox.DataContext is PortfelRobotModel portfel)
                portfel.Check = checkBox.IsChecked == true;
        }

        private void MnitEditPortfel_OnClick(object sender, RoutedEventArgs e)
        {
            EditPortfel();
        }

        private void MnitCopyPortfel_OnClick(object sender, RoutedEventArgs e)
        {
            BtnCopy_OnClicktnCopy_Click(sender, e);
        }

        private void MnitDelPortfel_OnClick(object sender, RoutedEventArgs e)
        {
            BtnDelete_OnClicktnDelete_Click(sender, e);
        }

        /// <summary>
        /// Роботы выбранного портфеля и его дневная статистика
        /// </summary>
        private void DtgdPortfels_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var portfel = SelectedPortfel;
            // With no selection, the robots grid is cleared. The statistics view is updated only
            // when StatisticDay is set; otherwise it keeps showing the previous portfolio's
            // figures.
            DtgdPortfelRobots.ItemsSource = portfel?.BrmList;
            if (portfel?.StatisticDay != null)
                UcDaytatisticView.SetParam(portfel);
        }

    }
}
