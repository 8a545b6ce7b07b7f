/*
 * Copies the period and interval type the user enters into the shared wizard model, and disposes
 * that model when the control unloads.
 */
using System.Windows;
using System.Windows.Controls;
using HistoryStorage.Model;

namespace BelbeNor.Models.View.WizardAddNewData
{
    public partial class UcSelectIntervalAndTypeInterval : UserControl
    {
        private DataSourceItemModel _data;

        public UcSelectIntervalAndTypeInterval(DataSourceItemModel data)
        {
            this.InitializeComponent();
            this._data = data;
        }

        private void TxbxPeriod_TextChanged(object sender, TextChangedEventArgs e)
        {
            int period;
            // Text that does not parse as an int, such as an empty box mid-edit, leaves Period at
            // its last good value.
            if (int.TryParse(this.TxbxPeriod.Text, out period))
                this._data.Period = period;
        }

        private void CmbxTypeInterval_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var comboBox = sender as ComboBox;

            if (comboBox == null)
                return;

            // SelectedIndex is cast straight to the enum, so the combo box items must follow the
            // order of the enum's numeric values.
            this._data.TypeInterval = 
                (DataSourceItemModel.EnumTypeInterval) comboBox.SelectedIndex;
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
           => this._data.Dispose();
    }
}
