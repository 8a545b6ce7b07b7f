using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ModulSolution.Model;
using DralaTec.Model.OrderAndStopOrderModels;
using StyleAndControls.Utils;
using StyleAndControls.WindowsScript;

namespace ModulSolution.View.UC.UcForStopModul
{
    /// <summary>
    /// Логика взаимодействия для UcInfoOrdersForModulStop.xaml
    /// </summary>
    public partial class UcInfoOrdersForModulStop
    {
        #region Field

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
        public UcInfoOrdersForModulStop()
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
            // OriginalSource is the innermost element under the cursor, such as a cell's text, so
            // the search walks up from there to its DataGridRow. The result is null when the click
            // lands on a header or on empty grid space.
            var row = StyleAndControls.Utils.ControlsHelper.FindParant<DataGridRow>(e.OriginalSource as DependencyObject);
            // A click on an already selected row changes nothing, so it never toggles that row
            // off. A click outside any row also changes nothing.
            if (row != null && table != null && !row.IsSelected)
            {
                // Clearing first leaves the clicked row as the only selected one, even if several
                // were selected before.
                table.UnselectAll();
                // The guard above ensures IsSelected is false here, so this always selects the
                // row.
                row.IsSelected = !row.IsSelected;
            }
        }

        #endregion
    }
}
