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
        private MainSetting _main;
        private MainSettingsModel _mainSettingsModel;
        #endregion

        #region Конструктор ==============================================================================================

        /// <summary>
        /// The parameterless overload leaves _mainSettingsModel null and never calls LoadSetting.
        /// </summary>
        public UcTestMain()
        {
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
            // One-way copy from the settings into the check boxes; Save does not write them back.
            ChbxUsePrivateComis.IsChecked = _mainSettingsModel.ComisTestSetting.UsePrivateComis;
            ChbxUsePrivateSliping.IsChecked = _mainSettingsModel.ComisTestSetting.UsePrivateSliping;            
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
        private void CloseUcTrading()
        {
        }
        #endregion

        #region Обработчик кнопки сохранения и применения настроек и закрытия окна
        private void Save()
        {
           
        }
        #endregion
        #endregion
    }
}
