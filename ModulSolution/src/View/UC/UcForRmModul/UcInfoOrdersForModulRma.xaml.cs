using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ModulSolution.Model;
using DralaTec.Model.OrderAndStopOrderModels;
using StyleAndControls.Utils;
using StyleAndControls.WindowsScript;

namespace ModulSolution.View.UC.UcForRmModul
{
    /// <summary>
    /// Логика взаимодействия для UcInfoOrdersForModulRm.xaml
    /// </summary>
    public partial class UcInfoOrdersForModulRm
    {
        #region Fileds

        /// <summary>
        /// Strategy for the orders shown in this table. It is kept on the control so later calls
        /// can reach it.
        /// </summary>
        private StratetgyItem _stratetgy;
        #endregion

        #region Ctor
        /// <summary>
        /// InitializeComponent also attaches the selection and mouse handlers declared in the XAML,
        /// so no row behaviour exists before it runs.
        /// </summary>
        public UcInfoOrdersForModulRm()
        {
            InitializeComponent();
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Установка параметров таблицы открытых заявок
        /// </summary>
        /// <param name="trade"></param>
        /// <param name="stratetgy"></param>
        public void SetParam(ObservableCollection<TradesOpen> trade, StratetgyItem stratetgy)
        {
        
        }
       #endregion

        #region Events

        /// <summary>
        /// При выделении строки выделяется вся строчка
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DtgdOrders_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var table = sender as DataGrid;
            table.MyLineUnclickMultiSelect();
        }

        /// <summary>
        /// При клике на строку она выделяется 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DtgdOrders_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var table = sender as DataGrid;
            // OriginalSource is the innermost element clicked, so the search walks up to its
            // DataGridRow. The result is null for headers or empty space.
            var row = StyleAndControls.Utils.ControlsHelper.FindParant<DataGridRow>(e.OriginalSource as DependencyObject);
            // An already selected row stays as it is, and clicks outside rows do nothing.
            if (row != null && table != null && !row.IsSelected)
            {
                // Clearing first makes the clicked row the only selection.
                table.UnselectAll();
                // The guard ensures the row was unselected, so this always sets it to selected.
                row.IsSelected = !row.IsSelected;
            }
        }
     #endregion
    }
}
