/*
 * Lets the user create or edit one rebalance wallet entry inside a rebalance directory. The
 * constructor fills the directory and currency combo boxes and, for an existing wallet, the text
 * boxes. Changing the directory rebuilds the coin list from the terminal's positions for that
 * exchange. The fee text boxes keep a percentage box in step, and the get-wallet button fills the
 * address, tag, minimum volume and fee from the matching crypto adapter. Accept checks every
 * numeric field before it writes anything back to the wallet object.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Adapter;
using Adapter.Config;
using Adapter.Model.CryptoProxy;
using ClassControlsAndStyle.Dialogs;
using BelbeNor.Config;
using BelbeNor.Table;

namespace ModulRebalance.View
{
    /// <summary>
    ///     Interaction logic for AddNewWallet.xaml
    /// </summary>
    public partial class AddNewWallet : Window
    {
        /// <summary>
        /// Wallet object that Accept writes into; in edit mode it is changed in place and not added
        /// again.
        /// </summary>
        private RebalanceWalletInfoModel _wallet;
        /// <summary>
        /// Current directory; replaced whenever the directory combo selection changes, so Accept
        /// adds the wallet to the last selected directory.
        /// </summary>
        private RebalanceDirectoryModel _dic;
        /// <summary>
        /// When false, Accept appends the wallet to the directory's ListWalletInfo.
        /// </summary>
        private bool _edit;
        /// <summary>
        /// Source of the position list used for coins and of the crypto adapters used to look up
        /// wallet data.
        /// </summary>
        private AllTerminals _term;

        public AddNewWallet(AllTerminals term, RebalanceDirectoryModel dic, RebalanceWalletInfoModel wallet,
            bool edit = false)
        {
            InitializeComponent();
            _wallet = wallet;
            _dic = dic;
            _edit = edit;
            _term = term;
            if (edit)
            {
                CmbxDirecotory.IsReadOnly = true;
            }
            CmbxDirecotory.ItemsSource = CfgBelbeNor.ListRebalanceDirectory;
            if (dic != null)
            {
                // The directory is selected before the currency because SetCoin, run on a
                // directory change, fills the currency list the currency must be chosen from.
                CmbxDirecotory.SelectedItem = dic;
            }
            // A wallet with no currency, or no directory, is treated as new: its fields are left
            // at their defaults.
            if (string.IsNullOrWhiteSpace(_wallet.Currency) || dic == null)
                return;
            CmbxCurrency.SelectedItem = _wallet.Currency;
            TxbxMinDeposit.Text = (_wallet.MinDeposit).ToString();
            TxbxMinVol.Text = (_wallet.MinVol).ToString();
            TxbxMinVolAccuracy.Text = (_wallet.MinVolAccuracy).ToString();
            TxbxTag.Text = _wallet.Tag;
            TxbxWallet.Text = _wallet.Wallet;
            TxbxInputOfFunds.Text = (_wallet.ComisInputOfFunds).ToString();
            TxbxComisWithdrawal.Text = (_wallet.ComisWithdrawal).ToString();
            TxbxTimeAwaitDeposit.Text = (_wallet.TimeAwaitDeposit).ToString();
        }

        /// <summary>
        /// Collects the distinct upper-cased symbols of positions whose NameSymbol equals the
        /// directory's Exchange, sorts them and selects the first. For example, "btc", "BTC" and
        /// "eth" give BTC and ETH, with BTC selected.
        /// </summary>
        private void SetCoin()
        {
            List<string> lstCoin = new List<string>();
            if (_dic != null)
            {
                foreach (var o in _term.PositionSharesList)
                {
                    if (o.NameSymbol != _dic.Exchange)
                        continue;
                    if (lstCoin.Count == 0)
                        lstCoin.Add(o.Symbol.ToUpper());
                    else
                    {
                        var b = true;
                        foreach (var str in lstCoin)
                            if (str.ToUpper() == o.Symbol.ToUpper())
                            {
                                b = false;
                                break;
                            }
                        if (b)
                            lstCoin.Add(o.Symbol.ToUpper());
                    }
                }
            }
            lstCoin.Sort();
            CmbxCurrency.ItemsSource = lstCoin;
            CmbxCurrency.SelectedIndex = 0;
        }

        private void ButtonAccept_Click(object sender, RoutedEventArgs e)
        {
            // A missing coin stops Accept before any field of the wallet is touched.
            if (CmbxCurrency.SelectedItem == null || string.IsNullOrWhiteSpace((CmbxCurrency.SelectedItem).ToString()))
            {
                new DialogMessage("Ошибка", "Установите монету (Валюту)");
                return;
            }
            double minDeposit, minVol, comisInput, comisWithdrawal;
            int minVolAccuracy, timeAwaitDeposit;
            // All six fields are parsed first, so one bad value leaves the wallet fully unchanged
            // rather than half updated.
            if (!TryParseDouble(TxbxMinDeposit.Text, out minDeposit)
                || !TryParseDouble(TxbxMinVol.Text, out minVol)
                || !int.TryParse(TxbxMinVolAccuracy.Text, out minVolAccuracy)
                || !TryParseDouble(TxbxInputOfFunds.Text, out comisInput)
                || !TryParseDouble(TxbxComisWithdrawal.Text, out comisWithdrawal)
                || !int.TryParse(TxbxTimeAwaitDeposit.Text, out timeAwaitDeposit))
            {
                new DialogMessage("Ошибка", "Проверьте числовые поля");
                return;
            }
            _wallet.Currency = CmbxCurrency.SelectedItem.ToString();
            _wallet.MinDeposit = minDeposit;
            _wallet.MinVol = minVol;
            _wallet.MinVolAccuracy = minVolAccuracy;
            _wallet.Tag = TxbxTag.Text;
            _wallet.Wallet = TxbxWallet.Text;
            _wallet.ComisInputOfFunds = comisInput;
            _wallet.ComisWithdrawal = comisWithdrawal;
            _wallet.TimeAwaitDeposit = timeAwaitDeposit;
            if (!_edit)
            {
                _dic.ListWalletInfo.Add(_wallet);
            }
            this.Close();
        }

        /// <summary>
        /// Takes a point or a comma as the decimal separator, like ConfigTermins.ConvertToDoubleMy
        /// in the handlers below, but text that is not a number fails instead of giving 0.
        /// </summary>
        private static bool TryParseDouble(string text, out double value)
        {
            // NumberStyles.Float allows no group separators, so "1,000.5" becomes "1.000.5" and
            // fails.
            return double.TryParse(text.Replace(',', '.'), System.Globalization.NumberStyles.Float,
                System.Globalization.CultureInfo.InvariantCulture, out value);
        }

        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void CmbxDirecotory_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var cmb = sender as ComboBox;
            if (cmb != null && cmb.SelectedItem != null)
            {
                _dic = CmbxDirecotory.SelectedItem as RebalanceDirectoryModel;
                SetCoin();
            }
        }

        private void TxbxComisWithdrawal_TextChanged(object sender, TextChangedEventArgs e)
        {
            var tbx = sender as TextBox;
            if (tbx == null)
                return;
            if (string.IsNullOrEmpty(tbx.Text))
                return;
            if (string.IsNullOrWhiteSpace(TxbxMinVol.Text))
                return;
            // The percent box can still be null while the window is being built, so updates stop
            // until it exists.
            if (TxbxComissionCalcPercent == null)
                return;
            SetComisPercents(ConfigTermins.ConvertToDoubleMy(tbx.Text), ConfigTermins.ConvertToDoubleMy(TxbxMinVol.Text));
        }

        private void TxbxMinVol_TextChanged(object sender, TextChangedEventArgs e)
        {
            var tbx = sender as TextBox;

            // The guard covers the handler running before the named controls are all assigned.
            if (TxbxMinVol == null)
                return;
            if (TxbxComissionCalcPercent == null)
                return;
            SetComisPercents(ConfigTermins.ConvertToDoubleMy(TxbxComisWithdrawal.Text), ConfigTermins.ConvertToDoubleMy(tbx.Text));
        }

        /// <summary>
        /// Shows the withdrawal fee as a percentage of the minimum volume, rounded to four places.
        /// For example, a fee of 0.0005 and a volume of 0.01 give 5.
        /// </summary>
        private void SetComisPercents(double comisAbs, double minVol)
        {
            double perc;

            // A zero volume gives NaN (0/0) or infinity (fee/0); both are shown as 0.
            if (Double.IsNaN(perc = Math.Round((comisAbs / minVol * 100), 4))
                || double.IsInfinity(perc))
            {
                perc = 0;
            }
            TxbxComissionCalcPercent.Text = perc.ToString();
        }

        private void BtnGetWallet_Click(object sender, RoutedEventArgs e)
        {
            RebalanceDirectoryModel dic = null;
            // Without a directory or a coin there is nothing to look up, so the button does
            // nothing.
            if (CmbxDirecotory.SelectedItem is RebalanceDirectoryModel)
                dic = CmbxDirecotory.SelectedItem as RebalanceDirectoryModel;
            else return;

            if (CmbxCurrency.SelectedItem == null) return;
            // Only adapters whose NameUserAdapter equals the directory's Exchange are queried; the
            // directory's Account and ClientCode serve as the keys.
            foreach (var terminal in _term.CryptoAdapters)
            {
                if (dic.Exchange != terminal.NameUserAdapter) continue;
                var wlt = new CryptoWithdrawModel();
                wlt.AssetCoin = CmbxCurrency.SelectedItem.ToString();
                wlt.PubKey = dic.Account;
                wlt.SecKey = dic.ClientCode;
                (terminal as IProxyTest).GetWallet(wlt);
                // The exchange minimum replaces the typed one only when it is larger or the
                // address has changed. With a typed 0.001 and the same address, an exchange
                // minimum of 0.002 replaces it and 0.0005 does not. This must run before the
                // address box is overwritten below.
                if (wlt.MinWithdrawAmount > ConfigTermins.ConvertToDoubleMy(TxbxMinVol.Text) || TxbxWallet.Text != wlt.Adress)
                    TxbxMinVol.Text = wlt.MinWithdrawAmount.ToString();
                // The fee follows the same rule as the minimum volume, comparing against the
                // wallet address still shown in the box.
                if (wlt.WithdrawFee > ConfigTermins.ConvertToDoubleMy(TxbxComisWithdrawal.Text) || TxbxWallet.Text != wlt.Adress)
                    TxbxComisWithdrawal.Text = wlt.WithdrawFee.ToString();
                TxbxWallet.Text = wlt.Adress;
                TxbxTag.Text = wlt.AdressName;
            }
        }
    }
}
