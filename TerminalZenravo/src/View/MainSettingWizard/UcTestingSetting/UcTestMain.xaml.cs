/*
 * Edits the testing and commission settings. LoadSetting copies values from the shared
 * MainSettingsModel into the controls. When the page unloads, Save copies them back and
 * MainSetting writes the model to file. Until then, edits live only in the controls.
 */
using System.Windows.Controls;
using BelbeNor.CommonSettings;

namespace TerminalZenravo.View.MainSettingWizard.UcTestingSetting
{
    /// <summary>
    /// Логика взаимодействия для UcTestMain.xaml
    /// </summary>
    public partial class UcTestMain
    {
        #region Поля =======================================================================
        /// <summary>
        /// The owning window; CloseUcTrading calls it to write the file.
        /// </summary>
        private MainSetting _main;
        /// <summary>
        /// The shared model, the same object the window and the other pages hold.
        /// </summary>
        private MainSettingsModel _mainSettingsModel;
        #endregion

        #region Конструктор ==============================================================================================

        /// <summary>
        /// The parameterless overload leaves _mainSettingsModel null and never calls LoadSetting.
        /// </summary>
        public UcTestMain()
        {
            // Used without arguments, this overload leaves _main null as well.
            InitializeComponent();
        }

        public UcTestMain(MainSettingsModel setting, MainSetting main)
        {
            InitializeComponent();
            DataContext = setting;
            _main = main;
            _mainSettingsModel = setting;
            // Must run after _mainSettingsModel is assigned because LoadSetting reads from it.
            LoadSetting();
            // Unloaded is this page's only save trigger, and each unload saves again.
            Unloaded += UcTestMain_OnUnloaded;
        }

        private void UcTestMain_OnUnloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            CloseUcTrading();
        }
        #endregion

        #region Обработчики назначенные в XMLетс

        #region Загрузка данных об настройках

        private void LoadSetting()
        {
            // Both are sub-objects of the shared model, so assigning their members in Save changes
            // the model itself.
            var test = _mainSettingsModel.TestingSetting;
            var comis = _mainSettingsModel.ComisTestSetting;
            ChbxUseSaveTimeFrame.IsChecked = test.UseSaveTimeFrame;
            TxbxStartCandleForTest.Value = test.StartCandleForTest;
            TxbxCountCandleVisible.Value = test.CountCandleVisibleOnChart;
            ChbxVisibleStepTesting.IsChecked = test.IsVisibleStepTesing;
            TxbxRiskFeeRate.Value = test.RiskFeeRate;
            ChbxUseTestComiss.IsChecked = comis.UseTestComiss;
            TxbxKomissOneContract.Value = comis.ComissOneContract;
            ChbxUsePrivateComis.IsChecked = comis.UsePrivateComis;
            ChbxUseTestSlippage.IsChecked = comis.UseTestSlippage;
            TxbxSlippage.Value = comis.Slippage;
            ChbxUsePrivateSliping.IsChecked = comis.UsePrivateSliping;
            ChbxUseRepo.IsChecked = comis.IsUseRepo;
            TxbxRepo.Value = comis.RepoRate;
            // Save writes nothing back for this check box, so IsUseLockSymbol keeps the value it
            // had.
            ChbxLockInstr.IsChecked = comis.IsUseLockSymbol;
            TxbxStartCandleForTest.IsZeroEnable = false;
            TxbxCountCandleVisible.IsZeroEnable = false;
            TxbxKomissOneContract.IsZeroEnable = false;
            TxbxSlippage.IsZeroEnable = false;
            TxbxRiskFeeRate.IsZeroEnable = false;
            TxbxRepo.IsZeroEnable = false;
            // The lock check box is always disabled here.
            ChbxLockInstr.IsEnabled = false;
        }
        #endregion

        #region CloseUcInstrForTesting - Закрытие SettingsWindow
        /// <summary>
        /// Save must run first so that the file written by ReloaderControlMainSetting already holds
        /// this page's values.
        /// </summary>
        private void CloseUcTrading()
        {
            Save();
            _main.ReloaderControlMainSetting();
        }
        #endregion

        #region Обработчик кнопки сохранения и применения настроек и закрытия окна
        private void Save()
        {
            var test = _mainSettingsModel.TestingSetting;
            var comis = _mainSettingsModel.ComisTestSetting;
            test.UseSaveTimeFrame = ChbxUseSaveTimeFrame.IsChecked == true;
            // If Value holds a fraction, the (int) cast drops it; for example, 12.9 is stored as
            // 12.
            test.StartCandleForTest = (int)TxbxStartCandleForTest.Value;
            test.CountCandleVisibleOnChart = (int)TxbxCountCandleVisible.Value;
            test.IsVisibleStepTesing = ChbxVisibleStepTesting.IsChecked == true;
            // Rate and commission values are stored without an int cast, so fractions are kept.
            test.RiskFeeRate = TxbxRiskFeeRate.Value;
            comis.UseTestComiss = ChbxUseTestComiss.IsChecked == true;
            comis.ComissOneContract = TxbxKomissOneContract.Value;
            comis.UsePrivateComis = ChbxUsePrivateComis.IsChecked == true;
            comis.UseTestSlippage = ChbxUseTestSlippage.IsChecked == true;
            // Slippage is truncated like the candle counts; for example, 2.7 is stored as 2.
            comis.Slippage = (int)TxbxSlippage.Value;
            comis.UsePrivateSliping = ChbxUsePrivateSliping.IsChecked == true;
            comis.IsUseRepo = ChbxUseRepo.IsChecked == true;
            comis.RepoRate = TxbxRepo.Value;
        }
        #endregion
        #endregion
    }
}
