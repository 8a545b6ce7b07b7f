/*
 * Edits the auto-connect flag and the reconnect time window of the settings model's CgateSetting
 * section. The full constructor keeps the model and the MainSetting host, copies the values into a
 * checkbox and two text boxes, and hooks Unloaded. When the control unloads, Save writes the
 * controls back and calls the model's Save, and then the control drops its model reference.
 */
using System;
using System.Windows;
using BelbeNor.CgateInitialization;
using TerminalZenravo.ViewModel.Converter;

namespace TerminalZenravo.View.MainSettingWizard.CommonSetting.TerminalsSetting
{
    public partial class UcCgateSetting
    {
        private MainSetting _main;
        private BelbeNor.CommonSettings.MainSettingsModel _mainSettingsModel;

        /// <summary>
        /// Leaves both fields null and does not hook Unloaded, so this instance never loads or
        /// saves settings.
        /// </summary>
        public UcCgateSetting()
        {
            InitializeComponent();
        }

        public UcCgateSetting(BelbeNor.CommonSettings.MainSettingsModel setting, MainSetting main)
        {
            InitializeComponent();

            this.Unloaded += UcChartSetting_OnUnloaded;

            _mainSettingsModel = setting;
            _main = main;

            LoadSetting();
        }

        private void UcChartSetting_OnUnloaded(object sender, RoutedEventArgs e)
        {
            CloseUcTrading();
        }

        /// <summary>
        /// Any failure while reading the section is logged, and the controls keep their XAML
        /// defaults.
        /// </summary>
        private void LoadSetting()
        {
            try
            {
                    ChbxAutoConnectTrCon.IsChecked = _mainSettingsModel.TerminalSettng.CgateSetting.IsAutoConnect;

                    // Times are shown as 24-hour text, for example 09:30:00. Save parses them back
                    // with Convert.ToDateTime, which adds today's date to the time.
                    TxbxStartTimeReconnectTrCon.Text = _mainSettingsModel.TerminalSettng.CgateSetting.TimeStartReconnect.ToString("HH:mm:ss");
                    TxbxStopTimeReconnectTrCon.Text = _mainSettingsModel.TerminalSettng.CgateSetting.TimeStopReconnect.ToString("HH:mm:ss");
            }
            catch (Exception exception)
            {
                _main.Logger.Error($"Ошибка загрузки настроек во вкладке Подключение Tcp : {exception.Message}, {exception.StackTrace}");
            }
        }

        private void CloseUcTrading()
        {
            try
            {
                Save();
                // Cleared only after Save has run, so the final write still sees the model.
                _mainSettingsModel = null;
            }
            catch (Exception)
            {
                // ignored
            }
        }

        private void Save()
        {
            try
            {
                // IsChecked.Value throws when the checkbox state is null. The catch then skips
                // every later assignment and the model Save.
                _mainSettingsModel.TerminalSettng.CgateSetting.IsAutoConnect = ChbxAutoConnectTrCon.IsChecked.Value;

                // Text that does not parse as a time throws here. The auto-connect flag is already
                // set in memory by then, but the model Save is skipped.
                _mainSettingsModel.TerminalSettng.CgateSetting.TimeStartReconnect = Convert.ToDateTime(TxbxStartTimeReconnectTrCon.Text);
                _mainSettingsModel.TerminalSettng.CgateSetting.TimeStopReconnect = Convert.ToDateTime(TxbxStopTimeReconnectTrCon.Text);

                _mainSettingsModel.Save();
            }
            catch (Exception)
            {
                // ignored
            }
        }
    }
}
