using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Docking;
using ModulSolution.Model;
using ModulSolution.ViewFCL;
using DralaTec.Model;
using Adapter;

namespace ModulSolution.View.Service
{
    /// <summary>
    /// Окно с настройками управления портфелями
    /// </summary>
    public partial class ManagePortfel : DocumentPanel
    {
        /// <summary>
        /// Kept for the handlers; the terminal argument is not stored.
        /// </summary>
        DataRobots _dataRobots;

        /// <summary>
        /// Data is assigned before InitializeComponent, so it is already set if any handler fires
        /// while the XAML loads.
        /// </summary>
        public ManagePortfel(DataRobots dataRobots, AllTerminals terminal)
        {
            _dataRobots = dataRobots;

            InitializeComponent();
        }

        /// <summary>
        /// The handlers below are wired from the XAML buttons, context menu and grid events, so
        /// their names must match it.
        /// </summary>
        private void BtnDelete_OnClicktnDelete_Click(object sender, RoutedEventArgs e)
        {
           
        }



        private void BtnAddRow_Click(object sender, RoutedEventArgs e)
        {
           
        }

        private void BtnCopy_OnClicktnCopy_Click(object sender, RoutedEventArgs e)
        {
           
        }

        private void DtgdPortfels_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            
        }

        private void ChbxCheckPortfels_OnClick(object sender, RoutedEventArgs e)
        {
            
        }

        private void MnitEditPortfel_OnClick(object sender, RoutedEventArgs e)
        {
           
        }

        private void MnitCopyPortfel_OnClick(object sender, RoutedEventArgs e)
        {
           
        }

        private void MnitDelPortfel_OnClick(object sender, RoutedEventArgs e)
        {
           
        }

        private void DtgdPortfels_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {



        }

    }
}
