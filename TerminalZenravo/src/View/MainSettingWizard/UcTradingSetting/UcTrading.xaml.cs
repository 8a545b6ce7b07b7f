using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Adapter;
using Adapter.TransaqConnector.Model.BaseTransaqCalss;
using BelbeNor.CommonSettings;
using BelbeNor.CommonSettings.Trading;
using TerminalZenravo.WorkForm;

namespace TerminalZenravo.View.MainSettingWizard.UcTradingSetting
{
    /// <summary>
    /// Логика взаимодействия для BrpSetting.xaml
    /// </summary>
    public partial class UcTrading : UserControl
    {
        private readonly MainSetting _main;
        private readonly MainSettingsModel _mainSettingsModel;

        /// <summary>
        /// Loads the trading settings and saves them when the page is unloaded. The allTerminals
        /// argument is not used.
        /// </summary>
        public UcTrading(MainSettingsModel setting, MainSetting main, AllTerminals allTerminals)
        {
            InitializeComponent();

            _mainSettingsModel = setting;
            _main = main;


            LoadSetting();

            Unloaded += UcTrading_OnUnloaded;
        }

        private void UcTrading_OnUnloaded(object sender, RoutedEventArgs e)
        {
            Save();
            _main.ReloaderControlMainSetting();
        }

        private void LoadSetting()
        {
            // The grid is bound to the live commission collection, so adding or removing items
            // changes the settings at once, with no separate save.
            this.DtgdComission.ItemsSource = this._mainSettingsModel.CommonTradingSet.ComissionCommon.ComisModelList;

            try
            {
                // Торговля после пересчета стратегии   
                TxbxPreTradeRange.Text = _mainSettingsModel.CommonTradingSet.PreTradeRange.ToString();
                // --- Торговые объекты

                // Объекты в работе (управление позицией по шорту, лонгу и успешность торговли)
                TxbxPeriodSave.Text = _mainSettingsModel.CommonTradingSet.IntervalSave.ToString();

                // объекты сигналов. Сообщает о том что это аварийный сигнал с указанием робота. (Нарушение правил управления моделью)
                TxbxTimeVisibleSignalNoticeRobSov.Text = _mainSettingsModel.CommonTradingSet.TimeVisibleSignalNoticeRobSov.ToString();
                
                // --- Запуск торговли робота съодится к следующему
                // Отслеживать полноту выполнения заявок переданных во время отключения торговой системы
                ChbxOrdersPeformedAfterDelSignal.IsChecked = _mainSettingsModel.CommonTradingSet.IsOrdersPeformedAfterDelSignal;
                // Частота перепроверки выполнения заявок переданных в торговую систему
                TxbxFrequencyCheckStratetgy.Text = _mainSettingsModel.CommonTradingSet.FrequencyCheckStratetgy.ToString();

                // --- Другие настройки
                // Использовать комиссию при расчете прибыли
                ChbxUseComisForProfitLoss.IsChecked = _mainSettingsModel.CommonTradingSet.ComissionCommon.UseComisForProfitLoss;
                // Отображение дополнительных индикаторов при запуске торговли.
                ChbxIsVisibleIndicatorsTimeFrame.IsChecked = _mainSettingsModel.CommonTradingSet.IsVisibleIndicatorsTimeFrame;
                // Отображение окна отладки для роботов, уделить много памяти при открытии нового графика
                ChbxIsVisibleCompressTimeFrame.IsChecked = _mainSettingsModel.CommonTradingSet.IsVisibleCompressTimeFrame;
            }
            catch (Exception e)
            {
                // _main is checked for null here but not in the other methods.
                if (_main != null) _main.AddToLogFatalError(e.ToString());
            }

            BtnDelete.Click += BtnDelete_OnClick;
            ButtonAddRow.Click += BtnAddRow_Click;
            DtgdComission.MouseDoubleClick += DtgdComission_MouseDoubleClick;

        }

        private void CloseUcTrading()
        {
            _main.GridWizard.Visibility = Visibility.Hidden;
            // основное описание работы
            _main.GridSetting.Visibility = Visibility.Visible;

            _main.TrvSetting.IsEnabled = true;
        }

        private void Save()
        {
            try
            {
                // Empty or non-numeric text keeps the stored range, so every field below is still
                // saved. The double fields use TryParse and become 0 when the text is bad.
                if (int.TryParse(TxbxPreTradeRange.Text, out var preTradeRange))
                    _mainSettingsModel.CommonTradingSet.PreTradeRange = preTradeRange;
                // --- Торговые объекты
                
                // Объекты в работе (управление позицией по шорту, лонгу и успешность торговли)
                double d;
                double.TryParse(TxbxPeriodSave.Text, out d);
                _mainSettingsModel.CommonTradingSet.IntervalSave = (int)d;

                // объекты сигналов. Сообщает о том что это аварийный сигнал с указанием робота. (Нарушение правил управления моделью)
                double.TryParse(TxbxTimeVisibleSignalNoticeRobSov.Text, out d);
                _mainSettingsModel.CommonTradingSet.TimeVisibleSignalNoticeRobSov = (int)d;

                // --- Запуск торговли робота съодится к следующему
                // Отслеживать полноту выполнения заявок переданных во время отключения торговой системы
                _mainSettingsModel.CommonTradingSet.IsOrdersPeformedAfterDelSignal = ChbxOrdersPeformedAfterDelSignal.IsChecked == true;
                // Частота перепроверки выполнения заявок переданных в торговую систему
                double.TryParse(TxbxFrequencyCheckStratetgy.Text, out d);
                _mainSettingsModel.CommonTradingSet.FrequencyCheckStratetgy = (int)d;

                // --- Другие настройки
                // Использовать комиссию при расчете прибыли
                _mainSettingsModel.CommonTradingSet.ComissionCommon.UseComisForProfitLoss = ChbxUseComisForProfitLoss.IsChecked == true;
                // Отображение дополнительных индикаторов при запуске торговли.
                _mainSettingsModel.CommonTradingSet.IsVisibleIndicatorsTimeFrame = ChbxIsVisibleIndicatorsTimeFrame.IsChecked == true;
                // Отображение окна отладки для роботов, уделить много памяти при открытии нового графика
                _mainSettingsModel.CommonTradingSet.IsVisibleCompressTimeFrame = ChbxIsVisibleCompressTimeFrame.IsChecked == true;
            }
            catch (Exception e)
            {
               Debugger.Log(0, "Выгрузка сохранений залалась ошибкой", e.ToString());
            }

        }

        private void BtnDelete_OnClick(object sender, RoutedEventArgs e)
        {
            // Removes the selected commission straight from the settings collection.
            if (this.DtgdComission?.SelectedItem == null)
            {
                return;
            }

            this._mainSettingsModel.CommonTradingSet.ComissionCommon.ComisModelList?.Remove((ComissionSettingModel)this.DtgdComission.SelectedItem);
        }

        /// <summary>
        /// The edited model is not added to Comissions here. Whether it appears depends on
        /// ComissionSettingModel.Save.
        /// </summary>
        private void BtnAddRow_Click(object sender, RoutedEventArgs e)
        {
            AddNewComission addCom = new AddNewComission(_main.AllTerminalsInProject, new ComissionSettingModel());

            addCom.ShowDialog();
        }

        private void DtgdComission_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (!(DtgdComission.CurrentItem is ComissionSettingModel)) return;

            // The dialog edits a clone, so cancelling leaves the row unchanged. A saved clone is
            // not put back into the grid here.
            AddNewComission addCom = new AddNewComission(_main.AllTerminalsInProject, ((ComissionSettingModel)DtgdComission.CurrentItem).Clone());

            addCom.ShowDialog();
        }
    }
}
