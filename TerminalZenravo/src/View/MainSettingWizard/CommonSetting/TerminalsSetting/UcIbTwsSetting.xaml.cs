/*
 * Edits foreign instruments for the IB TWS terminal in a data grid bound straight to the
 * collection the caller passes in. The constructor makes sure the settings model holds at least
 * one TerminalIbTwsEntitys entry, then binds the grid. Adding a row, deleting a row,
 * double-clicking and clicking a checkbox each call Save, which calls only the model's Save. Grid
 * edits land in the caller's collection itself, not in a copy. On Unloaded a final save runs and
 * the model reference is cleared.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BelbeNor;
using TerminalZenravo.ViewModel.Converter;

namespace TerminalZenravo.View.MainSettingWizard.CommonSetting.TerminalsSetting
{
    public partial class UcIbTwsSetting
    {
        private MainSetting _main;
        private BelbeNor.CommonSettings.MainSettingsModel _mainSettingsModel;
        /// <summary>
        /// This is the caller's collection instance; the grid's ItemsSource is set to the same
        /// object.
        /// </summary>
        private ObservableCollection<ForeignInstrumentModel> _col ;
        public UcIbTwsSetting(BelbeNor.CommonSettings.MainSettingsModel setting, MainSetting main, ObservableCollection<ForeignInstrumentModel> col)
        {
            InitializeComponent();

            try
            {
                this.Unloaded += UcChartSetting_OnUnloaded;

                _mainSettingsModel = setting;
                _main = main;
                _col = col;

                // An empty entry list gets one default entry and is saved at once. A list that
                // already has entries is left unchanged.
                if (_mainSettingsModel.TerminalIbTwsEntitys.Count == 0)
                {
                    _mainSettingsModel.TerminalIbTwsEntitys.Add(new BelbeNor.CommonSettings.TerminalClassesAndSecurityCodesIbTws());
                    _mainSettingsModel.Save();
                }
                // заполнение дейтегрида
                DtgdForeignInstruments.ItemsSource = col;

                LoadSetting();
            }
            catch (Exception exception)
            {
                // A failure here, such as a null settings model, is logged and leaves the grid
                // unbound. The Unloaded handler is already attached by this point.
                _main.Logger.Error($"Ошибка инициализации во вкладке Подключение IB TWS : {exception.Message}, {exception.StackTrace}");
            }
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
                _main.Logger.Error($"Ошибка загрузки настроек во вкладке Подключение IB TWS : {exception.Message}, {exception.StackTrace}");
            }
        }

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
            try
            {
                _mainSettingsModel.Save();
            }
            catch (Exception exception)
            {
                _main.Logger.Error($"Ошибка сохранения данных в классе {GetType().Name} : {exception.Message}, {exception.StackTrace}");
            }
        }

        private void BtnDelete_OnClick(object sender, RoutedEventArgs e)
        {
            // With no row selected the result is null, and the click does nothing.
            var instr = (ForeignInstrumentModel)DtgdForeignInstruments.SelectedItem;

            if (instr == null)
                return;

            (DtgdForeignInstruments.ItemsSource as ObservableCollection<ForeignInstrumentModel>)?.Remove(instr);
            // Saves right after the row leaves the collection.
            Save();
        }

        private void ButtonAddRow_OnClick(object sender, RoutedEventArgs e)
        {
            // Returns when the grid's source is not an ObservableCollection of
            // ForeignInstrumentModel. With the constructor's binding, the source is the caller's
            // collection.
            if (!(DtgdForeignInstruments.ItemsSource is ObservableCollection<ForeignInstrumentModel> curInstruments))
                return;

            // The new row starts with default values and is saved at once.
            curInstruments.Add(new ForeignInstrumentModel());
            Save();
        }

        private void DtgdForeignInstruments_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Double-clicking the grid and clicking a checkbox both save, so cell edits are
            // written before the control unloads.
            Save();
        }

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            Save();
        }
    }
}
