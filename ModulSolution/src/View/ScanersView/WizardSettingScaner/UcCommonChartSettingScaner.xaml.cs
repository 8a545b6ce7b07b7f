/*
 * Binds the common settings page's three controls to the scanner model and saves it through
 * ChangeSettingScaner.
 */
using System.Windows;
using System.Windows.Controls;
using DralaTec.ScanerModel;

namespace ModulSolution.View.ScanersView.WizardSettingScaner
{
    /// <summary>
    /// Interaction logic for UcCommonChartSettingScaner.xaml
    /// </summary>
    public partial class UcCommonChartSettingScaner
    {
        public UcCommonChartSettingScaner(BaseScanerModel bsm)
        {
            InitializeComponent();

            // With a null model, no DataContext is set here, so the constructor does not throw.
            if(bsm != null)
            {
                TxbxCountVisiblePoint.DataContext = bsm;
                ChbxAutoEncrement.DataContext = bsm;
                ChbxRefreshLogs.DataContext = bsm;
            }
        }

        public void Save(BaseScanerModel bsm)
        {
            // The whole model goes to ChangeSettingScaner, which does the saving.
            ChangeSettingScaner changeSettingScaner = new ChangeSettingScaner(bsm);
            changeSettingScaner.Save();
        }
    }
}
