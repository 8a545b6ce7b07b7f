/*
 * Hosts the commission test settings view, bound to the given MainSettingsModel, keeping that
 * model and the main setting object and calling its close routine when the control is unloaded.
 */
using System;
using System.Windows.Controls;
using NLog;
using BelbeNor.CommonSettings;

namespace TerminalZenravo.View.MainSettingWizard.UcTestingSetting
{
  
    /// <summary>
    /// Interaction logic for UcTestComiss.xaml
    /// </summary>
    public partial class UcTestComiss
    {
        #region Поля =======================================================================
        private MainSetting _main;
        private MainSettingsModel _mainSettingsModel;
        #endregion

        #region Конструктор ==============================================================================================

        public UcTestComiss(MainSettingsModel setting, MainSetting main)
        {
            // Any exception in these steps is logged through NLog instead of being thrown, so the
            // control is still created. The steps after the failing one, such as setting
            // DataContext or subscribing to Unloaded, are then skipped.
            try
            {
                InitializeComponent();
                DataContext = setting;
                _main = main;
                _mainSettingsModel = setting;
                Unloaded += UcTestComiss_OnUnloaded;
            }
            catch (Exception exception)
            {
                var logger = LogManager.GetCurrentClassLogger();
                logger.Error($"{exception}");
            }
        }

        private void UcTestComiss_OnUnloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            CloseUcTrading();
        }
        #endregion

        #region Обработчики назначенные в XMLетс

        #region Загрузка данных об настройках

        private void LoadSetting()
        {
            TxbxKomissOneContract.IsZeroEnable = false;
        }
        #endregion

        #region CloseUcExecution - Закрытие SettingsWindow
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
