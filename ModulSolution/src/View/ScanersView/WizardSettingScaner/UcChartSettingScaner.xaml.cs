/*
 * Edits the line settings of one scanner chart in a DataGrid. A popup colour editor writes its
 * colour into the selected row. A thickness box writes into the row model carried in its Tag.
 * Check boxes are tinted by their state.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using DralaTec.ScanerModel;

namespace ModulSolution.View.ScanersView.WizardSettingScaner
{
    /// <summary>
    /// Interaction logic for UcChartSettingScaner.xaml
    /// </summary>
    public partial class UcChartSettingScaner
    {
        public UcChartSettingScaner(BaseScanerModel bsm, ObservableCollection<ChartLineSettingScanerModel> lines)
        {
            InitializeComponent();
            DtgdLineSetting.DataContext = lines;
            

            // When the model's LineVisible flag is true, the grid is locked against editing.
            DtgdLineSetting.IsReadOnly = bsm.LineVisible;
        }

        private void BtnColor_Click(object sender, RoutedEventArgs e)
        {
            PopupColorEdit.IsOpen = PopupColorEdit.IsOpen == false;
        }

        private void CledColor_ColorChanged(object sender, RoutedEventArgs e)
        {
            // Colour changes raised while the editor lacks focus are ignored, so only the user's
            // own picks reach the selected row.
            if (CledColor != null && CledColor.IsFocused)
            {
                ChartLineSettingScanerModel chrt = DtgdLineSetting.SelectedItem as ChartLineSettingScanerModel;
                if (chrt != null)
                {
                    // The editor's A, R, G and B channels are copied one by one into a
                    // System.Drawing.Color, the type the model's Color takes.
                    chrt.Color = System.Drawing.Color.FromArgb(CledColor.Color.A, CledColor.Color.R,
                        CledColor.Color.G, CledColor.Color.B);
                }
            }
        }

        private void TxbxThickness_TextChanged(object sender, TextChangedEventArgs e)
        {
            var txbxThickness = sender as TextBox;
            // An emptied box is parsed as "1", so clearing the text sets thickness 1 instead of
            // keeping the old value.
            if (txbxThickness != null)
            {
                // Tag carries the row's model, bound in the cell template. Text that is not a whole
                // number (a letter, a lone minus, a number past int) leaves the thickness as it was.
                if (txbxThickness.Tag is ChartLineSettingScanerModel
                    && int.TryParse(txbxThickness.Text == "" ? "1" : txbxThickness.Text, out var thickness))
                {
                    (txbxThickness.Tag as ChartLineSettingScanerModel).Thickness = thickness;
                }
            }

        }

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            var chbx = sender as CheckBox;
            // Unchecked paints pink; checked or indeterminate (IsChecked null) paints green.
            chbx.Background =
                chbx.IsChecked == false
                    ? Brushes.LightPink
                    : Brushes.LightGreen;
        }
    }
}
