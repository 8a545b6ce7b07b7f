/*
 * Shows pending robot signals in a grid and lets the user accept or ignore the selected one.
 * Selecting a row copies its fields into the text boxes and syncs the order-type combo; choosing
 * Market unlocks slippage. Accepting marks the model with the chosen order type and slippage, and
 * ignoring sets only its message; both then remove it from the list that the grid displays
 * directly. UpdateNewMessageVisible appends signals, and UpdateTimeLeft counts down from the first
 * signal and closes the window.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using Adapter.Model;
using Application = System.Windows.Application;
using Button = System.Windows.Controls.Button;
using ComboBox = System.Windows.Controls.ComboBox;
using DataGrid = System.Windows.Controls.DataGrid;
using MessageBox = System.Windows.MessageBox;

namespace Adapter.View
{
    public partial class RobotSovetnicNotice : Window
    {
        /// <summary>
        /// This is the grid's ItemsSource, so adding or removing items updates the grid. Its first
        /// item drives the countdown.
        /// </summary>
        private ObservableCollection<NoticeRobotSovetnicModel> _noticeRobotSovetnicList;

        public RobotSovetnicNotice(List<NoticeRobotSovetnicModel> noticeModelList)
        {
            InitializeComponent();
            // Records in MainWindow's shared dictionary that this window is open.
            MainWindow._windowsIsOpenAsDictionary["RobotSovetnicNotice"] = true;

            _noticeRobotSovetnicList = new ObservableCollection<NoticeRobotSovetnicModel>(noticeModelList);
            DtgdSignals.ItemsSource = _noticeRobotSovetnicList;

            CmbxTypeOrder.Items.Add("Limit");
            CmbxTypeOrder.Items.Add("Market");

            // The list passed in must hold at least one signal, because index 0 is read
            // unconditionally.
            CmbxSelect(_noticeRobotSovetnicList[0]);
        }

        /// <summary>
        /// Selects the combo item whose text equals the model's TypeOrder. If none matches, the
        /// current selection stays.
        /// </summary>
        private void CmbxSelect(NoticeRobotSovetnicModel model)
        {
            foreach (var v in CmbxTypeOrder.Items)
            {
                var val = (string)v;
                if (val.Equals(model.TypeOrder))
                {
                    CmbxTypeOrder.SelectedItem = v;
                    break;
                }
            }
        }

        public void UpdateTimeLeft(DateTime timeServer, int timeVisible)
        {
            // Dispatcher.Invoke runs the body synchronously on the UI thread, so this method can
            // be called from other threads.
            TxblDate.Dispatcher.Invoke(delegate ()
            {
                // Seconds remaining for the first signal. For example, timeVisible 60 with the
                // server 45 s past the signal time gives 15. An empty list gives -1.
                var timeLeft = _noticeRobotSovetnicList.Count > 0
                    ? timeVisible - (int)(timeServer - _noticeRobotSovetnicList[0].Time).TotalSeconds
                    : -1;


                // Negative values are not shown, and the text keeps its last value.
                if (timeLeft >= 0) TxblDate.Text = timeLeft.ToString();

                // Closes in two cases. The first needs the tab flag set, no row selected,
                // EndConfiguration.Matches false, and at least one of the two windows not open.
                // The second needs the first signal's time to have run out while signals remain.
                if ((MainWindow._tabIsOpenAsDictionary["MessageFromRobotSovetnik"] && DtgdSignals.SelectedIndex == -1 &&
                     !EndConfiguration.Matches(Application.Current.Windows) &&
                     (MainWindow._windowsIsOpenAsDictionary["InputDodWindow"] == false ||
                      MainWindow._windowsIsOpenAsDictionary["EndConfigWindow"] == false)
                     || (timeLeft <= 0
                         && _noticeRobotSovetnicList.Count > 0)
                    )
                )
                {
                    Close();
                }
            });
        }

        /// <summary>
        /// New signals go to the end, so the countdown keeps following the first one.
        /// </summary>
        public void UpdateNewMessageVisible(List<NoticeRobotSovetnicModel> noticeModelList)
        {
            foreach (var model in noticeModelList)
            {
                _noticeRobotSovetnicList.Add(model);
            }
        }

        private void DtgdSignals_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var selectModel = DtgdSignals.SelectedItem as NoticeRobotSovetnicModel;

            // SelectedItem is null when the selection is cleared, for example after the selected
            // row is removed. The fields then keep their last values.
            if (selectModel == null)
            {
                return;
            }

            TxbxQuantity.Text = selectModel.Quantity;
            TxbxPriceSignal.Text = selectModel.Price;
            TxbxAccount.Text = selectModel.Account;
            TxbxInstrument.Text = selectModel.Instrument.ToUpper();
            TxbxOperation.Text = selectModel.Operation;
            TxbxDateTimeSignal.Text = selectModel.Time.ToString();
            TxbxNameStartegy.Text = selectModel.NameStrategy;
            TxbxNameRobot.Text = selectModel.NameRobot;
            TxbxCurrentPrice.Text = selectModel.CurrentPrice.ToString();
            TxbxSlippage.Text = selectModel.Slippage.ToString();
            CmbxSelect(selectModel);
            // This runs after CmbxSelect, whose selection change may unlock slippage, so slippage
            // always ends up read-only after a row change.
            EnableTxbxSlippage(false);
        }

        private void BtnAccept_OnClick(object sender, RoutedEventArgs e)
        {
            var selectModel = DtgdSignals.SelectedItem as NoticeRobotSovetnicModel;

            if (selectModel != null)
            {
                // Falls back to "Limit" when no order type is selected.
                selectModel.TypeOrder = !string.IsNullOrEmpty((string)CmbxTypeOrder.SelectedItem) ? (string)CmbxTypeOrder.SelectedItem : "Limit";
                // Stops with a warning if the slippage text is empty or not a number in the
                // current culture.
                double slippage;
                if (!double.TryParse(TxbxSlippage.Text, out slippage))
                {
                    MessageBox.Show("Неверное значение проскальзывания!", "Инфо", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
                // Acceptance fields are written only after slippage parses, so a rejected value
                // changes only TypeOrder.
                selectModel.Slippage = slippage;
                selectModel.IsAcceptOrder = true;
                selectModel.Decision = true;
                selectModel.Message = "Ок";
                // Removing the item drops its row from the grid and clears the selection.
                _noticeRobotSovetnicList.Remove(selectModel);
            }
        }

        private void BtnIgnore_OnClick(object sender, RoutedEventArgs e)
        {
            var selectModel = DtgdSignals.SelectedItem as NoticeRobotSovetnicModel;

            if (selectModel != null)
            {
                // Ignoring leaves Decision and IsAcceptOrder as they were.
                selectModel.Message = "Ок";
                MessageBox.Show("Сигнал робота проигнорирован!", "Инфо", MessageBoxButton.OK, MessageBoxImage.Warning);
                _noticeRobotSovetnicList.Remove(selectModel);
            }
        }

        private void CmbxTypeOrder_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var cmb = sender as ComboBox;
            if (cmb != null)
            {
                // Only "Market" unlocks slippage. Limit or no selection makes it read-only.
                if (!string.IsNullOrEmpty((string)cmb.SelectedItem) && (string)cmb.SelectedItem == "Market")
                {
                    EnableTxbxSlippage(true);
                }
                else
                {
                    EnableTxbxSlippage(false);
                }
            }
            
        }

        private void EnableTxbxSlippage(bool enable)
        {
            TxbxSlippage.IsReadOnly = !enable;
        }
    }
}
