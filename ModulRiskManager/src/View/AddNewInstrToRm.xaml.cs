/*
 * Edits one instrument's risk limits directly on the RmLimitInstrModel passed in. The constructor
 * fills the symbol list from the terminal and both rule lists from the module config, then
 * preselects the model's stored values. A non-empty symbol switches the title to the edit caption.
 * The rule selection handlers enable each decrease-limit box only while its rule is the
 * decrease-limit type. Save validates, writes into the same model object and sets DialogResult to
 * true, so the caller reads changes through its own reference.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Adapter;
using ClassControlsAndStyle.Dialogs;
using ModulRiskManager.Config;
using ModulRiskManager.Models;

namespace ModulRiskManager.View
{
    public partial class AddNewInstrToRm
    {
        /// <summary>
        /// Shared with the caller: Save mutates this object instead of returning a new one.
        /// </summary>
        private RmLimitInstrModel _limit;

        public AddNewInstrToRm(AllTerminals terminal, RmLimitInstrModel limit)
        {
            InitializeComponent();

            _limit = limit;
            CmbxSymbol.ItemsSource = terminal.GetSeccodeList();

            // Index 0 is the default, so a new limit starts on the first symbol; a stored symbol
            // overrides it.
            CmbxSymbol.SelectedIndex = 0;
            if (!string.IsNullOrEmpty(_limit.Symbol))
            {
                Title = LocalizationStrings.TxbInstrVisible;
                CmbxSymbol.SelectedItem = _limit.Symbol;
            }
            TxbxLimiLong.Text = _limit.LimitLong.ToString();
            TxbxLimitShort.Text = _limit.LimitShort.ToString();

            CmbxRuleNotice.ItemsSource = CfgModulRm.TypeRuleLimit;
            CmbxRuleNotice.SelectedIndex = 0;
            if (_limit.RuleNotice != null) CmbxRuleNotice.SelectedItem = _limit.RuleNotice;
            TxbxRuleNoticeDecreaseLimit.Text = _limit.RuleNoticeDecreaseLimit.ToString();

            CmbxRuleAlert.ItemsSource = CfgModulRm.TypeRuleLimit;
            CmbxRuleAlert.SelectedIndex = 0;
            if (_limit.RuleAlert != null) CmbxRuleAlert.SelectedItem = _limit.RuleAlert;
            TxbxRuleAlertDecreaseLimit.Text = _limit.RuleAlertDecreaseLimit.ToString();
        }

        private void CmbxRuleAlert_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var cmb = sender as ComboBox;
            SetEnable(cmb, TxbxRuleAlertDecreaseLimit);
        }

        private void CmbxRuleNotice_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var cmb = sender as ComboBox;
            SetEnable(cmb, TxbxRuleNoticeDecreaseLimit);
        }

        private void SetEnable(ComboBox item, TextBox limit)
        {
            if (item != null)
            {
                if (item.SelectedItem != null)
                {
                    // Compares by string form: choosing the decrease-limit rule enables the box,
                    // and any other rule disables it. A null combo or selection leaves the box as
                    // it was.
                    if (limit != null) limit.IsEnabled = item.SelectedItem.ToString() == CfgModulRm.TypeRuleDecreaseLimit;
                }
            }
        }

        private void BtnSave_OnClick(object sender, RoutedEventArgs e)
        {
            if (CmbxSymbol.SelectedItem == null || string.IsNullOrEmpty(CmbxSymbol.SelectedItem.ToString()))
            {
                new DialogMessage(LocalizationStrings.MsgWarnInstrumentDontChose, LocalizationStrings.MsgWarningHeader);
                return;
            }

            int limitShort, limitLong, noticeDecrease, alertDecrease;
            // All four fields must parse as int, even decrease values whose boxes are disabled.
            // For example, "10.5" fails the check and nothing is written.
            if (!int.TryParse(TxbxLimitShort.Text, out limitShort) || !int.TryParse(TxbxLimiLong.Text, out limitLong)
                || !int.TryParse(TxbxRuleNoticeDecreaseLimit.Text, out noticeDecrease)
                || !int.TryParse(TxbxRuleAlertDecreaseLimit.Text, out alertDecrease))
            {
                new DialogMessage("Лимиты и их снижение должны быть целыми числами", LocalizationStrings.MsgWarningHeader);
                return;
            }

            // The model is written only after every check passes, so a rejected save leaves it
            // unchanged.
            _limit.Symbol = CmbxSymbol.SelectedItem.ToString();
            _limit.LimitShort = limitShort;
            _limit.LimitLong = limitLong;

            _limit.RuleNotice = CmbxRuleNotice.SelectedItem.ToString();
            _limit.RuleNoticeDecreaseLimit = noticeDecrease;
            // The common-text fields are cleared on every save.
            _limit.RuleNoticeCommon = "";
            _limit.RuleAlert = CmbxRuleAlert.SelectedItem.ToString();
            _limit.RuleAlertDecreaseLimit = alertDecrease;
            _limit.RuleAlertCommon = "";

            DialogResult = true;
            Close();
        }

        private void BtnCancel_OnClick(object sender, RoutedEventArgs e)
        {
            // Cancel leaves the model untouched and DialogResult unset, so ShowDialog returns
            // false.
            Close();
        }
    }
}
