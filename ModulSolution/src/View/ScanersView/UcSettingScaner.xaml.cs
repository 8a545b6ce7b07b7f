/*
 * Hosts the scanner settings wizard: a tree of named items on the left and a GridWizard area that
 * always holds one page for the chosen item. Load shows the common settings page at first. After
 * that, each tree selection clears the grid and builds a fresh page, passing it the scanner model
 * and the matching column list or chart line collection. Every page gets the model's own
 * collections, not copies, so edits land on the model directly.
 */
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
        /// Adds the common page without clearing GridWizard; the tree handler clears before every
        /// swap, so later selections replace it.
        /// </summary>
        public void Load(BaseScanerModel bsm)
        {
           GridWizard.Children.Add(new UcCommonChartSettingScaner(bsm));
        }


        public void Save(BaseScanerModel bsm)
        {
            SaveColumn(bsm.ScanerParamList, bsm.ScanerParamList);
            SaveColumn(bsm.ScanerParamList2, bsm.ScanerParamList2);
            SaveColumn(bsm.ScanerParamList3, bsm.ScanerParamList3);
            SaveColumn(bsm.ScanerParamList4, bsm.ScanerParamList4);

            // The null-conditional access passes null when a chart is absent instead of throwing.
            SaveLine(bsm.ScanerChart1?.ChartSettings, bsm.ScanerChart1?.ChartSettings);
            SaveLine(bsm.ScanerChart2?.ChartSettings, bsm.ScanerChart2?.ChartSettings);
            SaveLine(bsm.ScanerChart3?.ChartSettings, bsm.ScanerChart3?.ChartSettings);
            SaveLine(bsm.ScanerChart4?.ChartSettings, bsm.ScanerChart4?.ChartSettings);
        }

        private void SaveLine(ObservableCollection<ChartLineSettingScanerModel> baseBsm, ObservableCollection<ChartLineSettingScanerModel> curBsm)
        {
        }

        private void SaveColumn(List<ScanerParamModel> baseBsm, List<ScanerParamModel> curBsm)
        {
        }

        private void TrvSetting_OnSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Only TreeViewItem selections are handled; any other new value, such as null when the
            // selection is cleared, leaves the current page in place.
            var selecteItem = e.NewValue as TreeViewItem;
            // The model is read from the tree's Tag, not from the Load argument, so the Tag must
            // hold the model the pages should edit.
            BaseScanerModel bsm = TrvOrders.Tag as BaseScanerModel;
            if (selecteItem != null)
            {
                // Clearing first keeps exactly one wizard page in the grid.
                GridWizard.Children.Clear();

                // Pages are chosen by the item's x:Name, so renaming an item in XAML sends it to
                // the default branch.
                switch (selecteItem.Name)
                {
                    case "TwiCommon":
                        GridWizard.Children.Add(new UcCommonChartSettingScaner(bsm));
                        break;
                    case "TwiPanel1":
                        GridWizard.Children.Add(new UcColumnsScaner(bsm, bsm.ScanerParamList));
                        break;
                    case "TwiPanel2":
                        GridWizard.Children.Add(new UcColumnsScaner(bsm, bsm.ScanerParamList2));
                        break;
                    case "TwiPanel3":
                        GridWizard.Children.Add(new UcColumnsScaner(bsm, bsm.ScanerParamList3));
                        break;
                    case "TwiPanel4":
                        GridWizard.Children.Add(new UcColumnsScaner(bsm, bsm.ScanerParamList4));
                        break;
                    case "TwiChart1":
                        // When ScanerChart1 is null, the chart page receives a null line
                        // collection.
                        GridWizard.Children.Add(new UcChartSettingScaner(bsm, bsm.ScanerChart1?.ChartSettings));
                        break;
                    case "TwiChart2":
                        GridWizard.Children.Add(new UcChartSettingScaner(bsm, bsm.ScanerChart2?.ChartSettings));
                        break;
                    case "TwiChart3":
                        GridWizard.Children.Add(new UcChartSettingScaner(bsm, bsm.ScanerChart3?.ChartSettings));
                        break;
                    case "TwiChart4":
                        GridWizard.Children.Add(new UcChartSettingScaner(bsm, bsm.ScanerChart4?.ChartSettings));
                        break;
                    default:
                        // Any unrecognised item falls back to the first column panel, the same
                        // page as TwiPanel1.
                        GridWizard.Children.Add(new UcColumnsScaner(bsm, bsm.ScanerParamList));
                        break;
                }
            }
        }
    }
}
