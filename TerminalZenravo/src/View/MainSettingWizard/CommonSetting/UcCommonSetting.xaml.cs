/*
 * Edits general settings: the auto-update and debug-update flags, saving trade lists and cluster
 * candles, the cluster price depth, and auto-loading a script file with its path. The constructor
 * loads the model into the controls. On Unloaded, Save writes the controls back and calls the
 * model's Save, and then the control drops its model reference. The debug-update checkbox and the
 * recovery button are enabled only from the auto-update value read at load, and toggling the
 * auto-update box does not change them here.
 */
using System;
using System.Windows;
using BelbeNor.CgateInitialization;
using TerminalZenravo.ViewModel.Converter;

namespace TerminalZenravo.View.MainSettingWizard.CommonSetting
{
    /// <summary>
    /// Логика взаимодействия для UcCommonSetting.xaml
    /// </summary>
    public partial class UcCommonSetting
    {
        private MainSetting _main;
        private BelbeNor.CommonSettings.MainSettingsModel _mainSettingsModel;
        public UcCommonSetting(BelbeNor.CommonSettings.MainSettingsModel setting, MainSetting main)
        {
            InitializeComponent();

            this.Unloaded += UcCommonSetting_OnUnloaded;

            _mainSettingsModel = setting;
            _main = main;

            LoadSetting();
        }

        private void UcCommonSetting_OnUnloaded(object sender, RoutedEventArgs e)
        {
            CloseUcTrading();
        }

        private void LoadSetting()
        {
            try
            {
                ChbxCheckAutoUpdate.IsChecked = _mainSettingsModel.ComSetting.CheckAutoUpdate;
                ChbxDebugUpdate.IsChecked = _mainSettingsModel.ComSetting.CheckDebugUpdate;

                ChbxSaveTradeList.IsChecked = _mainSettingsModel.ComSetting.IsSaveTradeListInRobot;
                ChbxSaveClasterVolume.IsChecked = _mainSettingsModel.ComSetting.IsSaveClasterVolume;
                // The depth is shown as plain integer text, which Save parses back with
                // int.TryParse.
                TxbxDeepSaveClaster.Text = $"{_mainSettingsModel.DeepSaveClasterPrice}";

                ChbxAutoLoadScirpt.IsChecked = _mainSettingsModel.AutoLoadScirpt;
                TxbxNameCsFile.Text = _mainSettingsModel.PathToCsFile;

                // Used as a flag: it is Visible exactly when auto-update is on. BtnRecovery is
                // therefore enabled under the same condition as ChbxDebugUpdate.
                var visibilityUpdated = Visibility.Collapsed;
                if (_mainSettingsModel.ComSetting.CheckAutoUpdate)
                    visibilityUpdated = Visibility.Visible;

                ChbxDebugUpdate.IsEnabled = _mainSettingsModel.ComSetting.CheckAutoUpdate;

                BtnRecovery.IsEnabled = visibilityUpdated == Visibility.Visible;
            }
            catch (Exception exception)
            {
                _main.Logger.Error($"Ошибка загрузки настроек во вкладке Общие настроки: {exception.Message}, {exception.StackTrace}");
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
            catch (Exception exception)
            {
                _main.Logger.Error($"Ошибка в работе метода CloseUcTrading() : {exception.Message}{exception.StackTrace}");
            }
        }

        /// <summary>
        /// сохранение настроек
        /// </summary>
        private void Save()
        {
            try
            {
                // IsChecked.Value throws when a checkbox state is null. The catch then skips every
                // later assignment and the model Save.
                _mainSettingsModel.ComSetting.CheckAutoUpdate = ChbxCheckAutoUpdate.IsChecked.Value;
                _mainSettingsModel.ComSetting.CheckDebugUpdate = ChbxDebugUpdate.IsChecked.Value;

                _mainSettingsModel.ComSetting.IsSaveTradeListInRobot = ChbxSaveTradeList.IsChecked.Value;     //сохранять записи о сделках в отдельный файл (только по включенным роботам)
                _mainSettingsModel.ComSetting.IsSaveClasterVolume = ChbxSaveClasterVolume.IsChecked.Value;  // сохранять кластерные свечи в файл
                // Empty or non-numeric text, or a value past int range, keeps the stored depth,
                // so the remaining settings and the model's own Save still run.
                if (int.TryParse(TxbxDeepSaveClaster.Text, out var deepSaveClaster))
                    _mainSettingsModel.DeepSaveClasterPrice = deepSaveClaster; //глубина сохранения цены в кластерные свечи
                else
                    _main.Logger.Error($"Некорректное значение глубины сохранения кластеров: {TxbxDeepSaveClaster.Text}");

                _mainSettingsModel.AutoLoadScirpt = ChbxAutoLoadScirpt.IsChecked.Value; // автоматическая загрязка .cs файла
                // Only an exactly empty text falls back to StartScript.cs in the application's
                // base directory. Whitespace-only text is stored as typed.
                _mainSettingsModel.PathToCsFile = TxbxNameCsFile.Text != string.Empty
                    ? TxbxNameCsFile.Text
                    : $"{AppDomain.CurrentDomain.BaseDirectory}StartScript.cs";        // путь к .cs файлу

                _mainSettingsModel.Save();
            }
            catch (Exception exception)
            {
                _main.Logger.Error($"Ошибка сохранения данных в классе {GetType().Name} : {exception.Message}, {exception.StackTrace}");
            }
        }
    }
}
