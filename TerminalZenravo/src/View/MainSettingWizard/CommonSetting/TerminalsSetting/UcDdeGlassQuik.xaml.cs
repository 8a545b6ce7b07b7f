/*
 * Shows DDE glass entries for the terminals passed in and lets the user start their automatic
 * generation. The constructor fills the grid once from a new DdeGlassQuik, asking
 * GetListDdeGlasses for the list with the flag true. LoadSetting and Save contain no field logic,
 * so unloading only clears the settings model reference. The generation button reads a session
 * number from TwcInfo and passes TwcInfo a flag chosen by the button's CommandParameter.
 */
using System;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using Adapter;
using BelbeNor.Table;
using TerminalZenravo.ViewModel.Converter;

namespace TerminalZenravo.View.MainSettingWizard.CommonSetting.TerminalsSetting
{
    public partial class UcDdeGlassQuik
    {
        private MainSetting _main;
        private BelbeNor.CommonSettings.MainSettingsModel _mainSettingsModel;
        public UcDdeGlassQuik(AllTerminals allTerminals, BelbeNor.CommonSettings.MainSettingsModel setting, MainSetting main)
        {
            InitializeComponent();

            this.Unloaded += UcChartSetting_OnUnloaded;

            _mainSettingsModel = setting;
            _main = main;

            // The list is read once here. Nothing in this class rebinds the grid after a
            // generation run.
            DtgdDdeGlass.ItemsSource = new DdeGlassQuik().GetListDdeGlasses(allTerminals, true);

            LoadSetting();
        }

        private void UcChartSetting_OnUnloaded(object sender, RoutedEventArgs e)
        {
            CloseUcTrading();
        }

        private void LoadSetting()
        {
            try
            {
            }
            catch (Exception exception)
            {
                _main.Logger.Error($"Ошибка загрузки настроек во вкладке Подключение Quik : {exception.Message}, {exception.StackTrace}");
            }
        }

        /// <summary>
        /// Save is empty in this control, so unloading only drops the model reference. Errors are
        /// logged through the host.
        /// </summary>
        private void CloseUcTrading()
        {
            try
            {
                Save();
                _mainSettingsModel = null;
            }
            catch (Exception exception)
            {
                _main.Logger.Error($"Ошибка в работе метода CloseUcTrading() : {exception.Message}{exception.StackTrace}");
            }
        }

        private void Save()
        {

        }

        /// <summary>
        /// Автогенерации Dde Glass
        /// </summary>
        private void BtnAutoGenerationDdeGlas_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // A session string that is not an integer makes int.Parse throw. The catch logs
                // it, and no generation is started.
                var seance = int.Parse(TwcInfo.GetSeance());

                // формирование DdeGlass
                var result = BtnAutoGenerationDdeGlas.CommandParameter.ToString();
                // A CommandParameter of "1" passes true. Any other value, for example "0", passes
                // false. A null parameter throws in ToString and is logged.
                switch (result)
                {
                    case "1":
                        TwcInfo.GenerationDdeGlasses(true, seance);
                        break;
                    default:
                        TwcInfo.GenerationDdeGlasses(false, seance);
                        break;
                }
            }
            catch (Exception exception)
            {
                _main.Logger.Error($"Ошибка при попытке автоматической генерации ссылок стаканов {exception.Message}{exception.StackTrace}");
            }
        }
    }
}
