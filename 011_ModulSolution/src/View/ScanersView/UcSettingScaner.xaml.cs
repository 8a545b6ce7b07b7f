using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using ModulSolution.View.ScanersView.WizardSettingScaner;
using DralaTec.ScanerModel;

namespace ModulSolution.View.ScanersView
{
    /// <summary>
    /// Interaction logic for UcSettingScaner.xaml
    /// </summary>
    public partial class UcSettingScaner
    {
        public UcSettingScaner()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Load always starts on the common settings page, whatever tree item is selected.
        /// </summary>
        public void Load(BaseScanerModel bsm)
        {
           GridWizard.Children.Add(new UcCommonChartSettingScaner(bsm));
        }


        public void Save(BaseScanerModel bsm)
        {
            SaveColumn(bsm.ColumnsFp1, bsm.ColumnsFp1);
            SaveColumn(bsm.ColumnsFp2, bsm.ColumnsFp2);
            SaveColumn(bsm.ColumnsFp3, bsm.ColumnsFp3);
            SaveColumn(bsm.ColumnsFp4, bsm.ColumnsFp4);

            SaveLine(bsm.ChartSettingFp1, bsm.ChartSettingFp1);
            SaveLine(bsm.ChartSettingFp2, bsm.ChartSettingFp2);
            SaveLine(bsm.ChartSettingFp3, bsm.ChartSettingFp3);
            SaveLine(bsm.ChartSettingFp4, bsm.ChartSettingFp4);
        }

        private void SaveLine(ObservableCollection<ChartLineSettingScanerModel> baseBsm, ObservableCollection<ChartLineSettingScanerModel> curBsm)
        {
        }

        private void SaveColumn(List<ScanerParamModel> baseBsm, List<ScanerParamModel> curBsm)
        {
        }

        /// <summary>
        /// Rebuilds the right-hand page for each tree selection, so each editor is created fresh
        /// over the model's live collections. TrvOrders.Tag must hold a BaseScanerModel before a
        /// panel or chart item is picked, because those editors read members of bsm directly.
        /// </summary>
        private void TrvSetting_OnSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            var selecteItem = e.NewValue as TreeViewItem;
            BaseScanerModel bsm = TrvOrders.Tag as BaseScanerModel;
            // Selection can change to null, for example when items are cleared; the current page
            // is then kept.
            if (selecteItem != null)
            {
                // Only one editor is shown at a time; without clearing, pages would stack in the
                // grid.
                GridWizard.Children.Clear();

                switch (selecteItem.Name)
                {
                    case "TwiCommon":
                        GridWizard.Children.Add(new UcCommonChartSettingScaner(bsm));
                        break;
                    case "TwiPanel1":
                        GridWizard.Children.Add(new UcColumnsScaner(bsm, bsm.ColumnsFp1));
                        break;
                    case "TwiPanel2":
                        GridWizard.Children.Add(new UcColumnsScaner(bsm, bsm.ColumnsFp2));
                        break;
                    case "TwiPanel3":
                        GridWizard.Children.Add(new UcColumnsScaner(bsm, bsm.ColumnsFp3));
                        break;
                    case "TwiPanel4":
                        GridWizard.Children.Add(new UcColumnsScaner(bsm, bsm.ColumnsFp4));
                        break;
                    case "TwiChart1":
                        GridWizard.Children.Add(new UcChartSettingScaner(bsm, bsm.ChartSettingFp1));
                        break;
                    case "TwiChart2":
                        GridWizard.Children.Add(new UcChartSettingScaner(bsm, bsm.ChartSettingFp2));
                        break;
                    case "TwiChart3":
                        GridWizard.Children.Add(new UcChartSettingScaner(bsm, bsm.ChartSettingFp3));
                        break;
                    case "TwiChart4":
                        GridWizard.Children.Add(new UcChartSettingScaner(bsm, bsm.ChartSettingFp4));
                        break;
                    // Any item not named above falls back to the Panel 1 column editor.
                    default:
                        GridWizard.Children.Add(new UcColumnsScaner(bsm, bsm.ColumnsFp1));
                        break;
                }
            }
        }
    }
}
