/*
 * Shows one list of scanner columns in a DataGrid, locked when the model's ColumnVisible flag is
 * true.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using DralaTec.ScanerModel;

namespace ModulSolution.View.ScanersView.WizardSettingScaner
{
    /// <summary>
    /// Interaction logic for UcColumnsScaner.xaml
    /// </summary>
    public partial class UcColumnsScaner
    {
        public UcColumnsScaner(BaseScanerModel bsm, List<ScanerParamModel> columns)
        {
            InitializeComponent();

            DtgdLineSetting.IsReadOnly = bsm.ColumnVisible;
            // The model's own list is bound, so edits in the grid change the model's column
            // objects.
            DtgdLineSetting.ItemsSource = columns;

        }

        private void TxbxNumber_TextChanged(object sender, TextChangedEventArgs e)
        {
        }
    }
}
