/*
 * Code-behind for the TransaqConnector terminal's settings panel. LoadSetting casts the incoming
 * info and terminal to the TransaqConnector types and fills the text boxes, checkboxes and
 * log-level combo from them and from the MainSettingsModel. It also hides the password-change
 * fields. SaveSetting later writes the edited values back into the info object and the same model,
 * so LoadSetting must run first. A label's text doubles as the show/hide state of the
 * password-change fields. The remaining helpers keep IsSelecetd flags in the instrument tree model
 * in step with a collection of available instruments.
 */
using StyleAndControls;
using BelbeNor;
using BelbeNor.Common.Extensions;
using BelbeNor.CommonSettings;
using BelbeNor.CommonSettings.Terminals;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Adapter.TransaqConnector.View
{
    public partial class UcTrConSettngs : UserControl, BelbeNor.Terminals.ISetting
    {
        #region Fields
        /// <summary>
        /// Kept from LoadSetting so SaveSetting can write history depth, log level and the tick
        /// flag back into it.
        /// </summary>
        private MainSettingsModel _mainSettingsModel;

        private List<TreeViewItem> TreeViewInstr;
        private ObservableCollection<AllInstrForTrwModel> TreeViewAvalibleInstr;
        private List<AllInstrForTrwModel> model;
        private Model.TrConItem trConItem;
        private  TransaqConnectorClass _trCon;
        #endregion
        public UcTrConSettngs()
        {
            InitializeComponent();
        }

        public void SetTerminal()
        {
        }

        public void LoadSetting(BelbeNor.Terminals.ITerminalInfo info,
            BelbeNor.Terminals.ITerminal terminal, MainSettingsModel mainSetting)
        {
            // окно настраивает подключение коннектора
            var terminalInfo = trConItem = (Model.TrConItem) info;
            // This cast and the one above throw InvalidCastException when the panel is given
            // another terminal's types.
            _trCon = ((TransaqConnectorClass) terminal);

            _mainSettingsModel = mainSetting;

            TxbxTrConIp.Text = terminalInfo.IP;
            TxbxTrConPort.Text = terminalInfo.Port.ToString();
            // A login equal to "TR1100" after trimming is shown as an empty field; Trim throws if
            // Login is null.
            TxbxTrConLogin.Text = terminalInfo.Login.Trim() == "TR1100" ? "" : terminalInfo.Login;
            // The password box always starts empty, so SaveSetting's credential branch runs only
            // when the user types the password again.
            TxbxTrConPassword.Password = "";

            ChbxAutoConnectTrCon.IsChecked = terminalInfo.IsAutoConnect;
            TxbxStartTimeReconnectTrCon.Text = terminalInfo.TimeReconnectStart;
            TxbxStopTimeReconnectTrCon.Text = terminalInfo.TimeReconnectStop;

            var terTrCon = mainSetting.TerminalSettng?.TrConSetting;
            // Falls back to index 0 when TerminalSettng or its TrConSetting is null.
            CmbxLevelLogs.SelectedIndex = terTrCon?.LevelLogs ?? 0;
            TxbxDeepHistory.Text = _mainSettingsModel.DepthHistory.ToString();


            if (terTrCon != null)
            {
                // If TrConSetting is null the checkbox keeps its XAML default (unchecked).
                ChbxDontLoadHistoryTicks.IsChecked = _mainSettingsModel.DontLoadHistoryTicks;
            }
            


            // накладываем маску
            TxbxStartTimeReconnectTrCon.Mask = MaskedTextBoxMask.Time;
            TxbxStopTimeReconnectTrCon.Mask = MaskedTextBoxMask.Time;
            // Masks limit input: time format for the reconnect window and a positive Int32 for
            // history depth.
            TxbxDeepHistory.Mask = MaskedTextBoxMask.Int32Greater0;

            //Lebel пароля
            LblTrConPassword.Content = "Изменение пароля";
            LblOldPasswordTrCon.Visibility = Visibility.Hidden;
            TxbxTrConOldPassword.Visibility = Visibility.Hidden;
            LblTrConNewPassword.Visibility = Visibility.Hidden;
            TxbxTrConNewPassword.Visibility = Visibility.Hidden;
            LblTrConNewConfirmPassword.Visibility = Visibility.Hidden;
            TxbxTrConNewConfirmPassword.Visibility = Visibility.Hidden;
            BtnTrConChangeConfirmPasword.Visibility = Visibility.Hidden;
        }

        private void BtnChangePaswordTrCon_OnClick(object sender, RoutedEventArgs e)
        {
            // The cancel branch is taken whenever the label is anything other than "Изменение пароля";
            // LoadSetting sets it to "Изменение пароля", so the first click after loading shows
            // the fields.
            if (LblTrConPassword.Content.ToString() == "Изменение пароля")
            {
                //Lebel пароля
                LblTrConPassword.Content = "Отменить";
                LblOldPasswordTrCon.Visibility = Visibility.Visible;
                TxbxTrConOldPassword.Visibility = Visibility.Visible;
                LblTrConNewPassword.Visibility = Visibility.Visible;
                TxbxTrConNewPassword.Visibility = Visibility.Visible;
                LblTrConNewConfirmPassword.Visibility = Visibility.Visible;
                TxbxTrConNewConfirmPassword.Visibility = Visibility.Visible;
                BtnTrConChangeConfirmPasword.Visibility = Visibility.Visible;
            }
            else
            {
                //Lebel пароля
                LblTrConPassword.Content = "Изменение пароля";
                // Restores the hidden state that LoadSetting sets; text already typed into the
                // hidden boxes stays in them.
                LblOldPasswordTrCon.Visibility = Visibility.Hidden;
                TxbxTrConOldPassword.Visibility = Visibility.Hidden;
                LblTrConNewPassword.Visibility = Visibility.Hidden;
                TxbxTrConNewPassword.Visibility = Visibility.Hidden;
                LblTrConNewConfirmPassword.Visibility = Visibility.Hidden;
                TxbxTrConNewConfirmPassword.Visibility = Visibility.Hidden;
                BtnTrConChangeConfirmPasword.Visibility = Visibility.Hidden;
            }
        }

        public void SaveSetting(BelbeNor.Terminals.ITerminalInfo info)
        {
            var terminalInfo = trConItem = (Model.TrConItem) info;
            // && binds tighter than ||, so reconnect times come from the text boxes when all four
            // credential fields are filled or when auto-connect is checked. For example, an empty
            // password with auto-connect off takes the else branch.
            if (TxbxTrConIp.Text != "" && TxbxTrConPort.Text != "" && TxbxTrConLogin.Text != "" &&
                TxbxTrConPassword.Password != "" || ChbxAutoConnectTrCon.IsChecked == true)
            {
                // задание таймера реконнекта
                terminalInfo.TimeReconnectStart = TxbxStartTimeReconnectTrCon.Text;
                terminalInfo.TimeReconnectStop = TxbxStopTimeReconnectTrCon.Text;
            }
            else
            {
                // TimeSpan.MaxValue formatted with hh\:mm yields its hours and minutes components,
                // "02:48", stored as both start and stop.
                terminalInfo.TimeReconnectStart = TimeSpan.MaxValue.ToString(@"hh\:mm");
                terminalInfo.TimeReconnectStop = TimeSpan.MaxValue.ToString(@"hh\:mm");
            }

            // задание авто-подключения
            terminalInfo.IsAutoConnect = ChbxAutoConnectTrCon.IsChecked == true;

            // Credentials and the model settings are saved only when all four fields are filled.
            // Otherwise the info keeps its previous login, address and password, and
            // DontLoadHistoryTicks, log level and depth are not written.
            if (TxbxTrConIp.Text != "" && TxbxTrConPort.Text != "" && TxbxTrConLogin.Text != "" &&
                TxbxTrConPassword.Password != "")
            {
                // Compares the typed password with the one still stored in the info. This must
                // happen before Password is overwritten below, or the two would always match.
                if (TxbxTrConPassword.Password != terminalInfo.Password)
                {
                    terminalInfo.IsPassChanged = true;
                }
                else
                {
                    terminalInfo.IsPassChanged = false;
                }

                terminalInfo.Login = TxbxTrConLogin.Text;
                terminalInfo.IP = TxbxTrConIp.Text;
                terminalInfo.Port = MyConvertToType.StringToInt(TxbxTrConPort.Text);
                terminalInfo.Password = TxbxTrConPassword.Password;

                _mainSettingsModel.DontLoadHistoryTicks = ChbxDontLoadHistoryTicks.IsChecked == true;
                // TerminalSettng and its TrConSetting must be non-null when this branch runs,
                // since they are dereferenced directly.
                _mainSettingsModel.TerminalSettng.TrConSetting.LevelLogs = CmbxLevelLogs.SelectedIndex;
                _mainSettingsModel.DepthHistory = MyConvertToType.StringToInt(TxbxDeepHistory.Text);
            }
        }

        #region Функции для работы делегата с инструментами отображение и добавление в Список

        private void TrvAvalibleInstruments_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
        }

        private void TrvInstruments_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount < 2) return;
        }

        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
        }

        private void ButtonClassCode_OnClick(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Clears the flag on the first tree entry with the same ClassCode and SecCode, then
        /// removes the item from the available collection. When no entry matches, the item stays in
        /// the collection.
        /// </summary>
        private void DelInstrFromAvalible(AvalibleInstrumentsModel avalIstr)
        {
            foreach (var result in model.Where(result => result.ClassCode == avalIstr.ClassCode))
            {
                foreach (var detail in result.instrForTrwModels.Where(detail => detail.SecCode == avalIstr.SecCode))
                {
                    detail.IsSelecetd = false;
                    TreeViewAvalibleInstr.Remove(avalIstr);
                    return;
                }
            }
        }

        private void AddNewInstrToAvalable(AvalibleInstrumentsModel item)
        {
            // Duplicates by Equals are skipped, so adding the same instrument twice leaves a
            // single entry.
            if (TreeViewAvalibleInstr.Any(x => x.Equals(item)))
                return;

            TreeViewAvalibleInstr.Add(item);
        }

        /// <summary>
        /// Marks each instrument in col as selected in the tree model. If ClearIsSelected runs
        /// first, the flags end up matching col exactly.
        /// </summary>
        private void SetInstr(ObservableCollection<AvalibleInstrumentsModel> col)
        {
            foreach (var avalibleInstrumentsModel in col)
            {
                SetCheckOnInst(model, avalibleInstrumentsModel.ClassCode, avalibleInstrumentsModel.ShotrName,
                    avalibleInstrumentsModel.SecCode);
            }
        }

        private void ClearIsSelected(List<AllInstrForTrwModel> col)
        {
            foreach (var result in col)
            {
                foreach (var instrModel in result.instrForTrwModels)
                {
                    instrModel.IsSelecetd = false;
                }
            }
        }

        /// <summary>
        /// Only the first matching instrument under the first matching class is marked before
        /// returning; shortName plays no part in the lookup.
        /// </summary>
        private void SetCheckOnInst(List<AllInstrForTrwModel> col, string classCode, string shortName, string symbol)
        {
            foreach (var result in col.Where(result => result.ClassCode == classCode))
            {
                foreach (var det in result.instrForTrwModels.Where(det => det.SecCode == symbol))
                {
                    det.IsSelecetd = true;
                    return;
                }
            }
        }

        #endregion
    }
}
