/*
 * Shows the money-statistic account entries kept in the shared collection
 * CfgModulRebalance.StatMoney and lets the user add, edit, copy and delete them. Each completed
 * change calls Save, which writes the whole collection to the path given at construction through
 * the History object. Save also runs when the application exits. Add and edit open an
 * AddStatisticMoney dialog on a model and save only when it returns true. Picking an account row
 * resets the currency grid to its first entry, and picking a currency shows only the exchange
 * columns that have a positive amount in at least one detail row.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Adapter;
using Adapter.Config;
using ClassControlsAndStyle.Dialogs;
using DevExpress.Xpf.Docking;
using ModulRebalance.Config;
using ModulRebalance.Logic;
using ModulRebalance.Models;
using ModulRebalance.Models.StatisticMoney;
using ModulRebalance.ViewModel.StatisticMoney;
using ModulSolution.Logic;
using ModulSolution.Model;


namespace ModulRebalance.View.StatisticMoney
{
    public partial class WindowStatisticMoney : DocumentPanel
    {
        /// <summary>
        /// Terminal set handed to every AddStatisticMoney dialog this panel opens.
        /// </summary>
        AllTerminals absTerminal;

        readonly string _path;
        RobotsItem _robotsItem = new RobotsItem();
        private LogicModuls _logicModuls = new LogicModuls();
        private Dispatcher _dispatcher;
        private Config.History _history;
        private LogicStatisticMoney _logic;

        /// <summary>
        /// Leaves InitializeComponent uncalled and _history, _logic and _path unset; the working
        /// panel comes from the other constructor.
        /// </summary>
        public WindowStatisticMoney()
        {
        }

        public WindowStatisticMoney(RobotsItem robotItem, AllTerminals term, string path, LogicModuls logicModul,
            Dispatcher dispatcher, History history, LogicStatisticMoney logic)
        {
            InitializeComponent();
            _logic = logic;
            // The grid shows the same static collection that the add, copy and delete handlers
            // change and that Save writes out.
            DtgdRobot.ItemsSource = CfgModulRebalance.StatMoney;

            absTerminal = term;
            _path = path;
            // Hooks application exit so the collection is written once more on shutdown; the
            // handler is never unsubscribed here.
            Application.Current.Exit += CloseAppliaction;

            _robotsItem = robotItem;
            _logicModuls = logicModul;
            _history = history;
            DataContext = _robotsItem.Stratetgy;
            Caption = ClassPathToResources.BtnPath + @"Bot_white.png";
            _dispatcher = dispatcher;
        }
        public void Load()
        {

        }


        private void CloseAppliaction(object sender, ExitEventArgs e)
        {
            Save();
        }


        public void Save()
        {
            // Writes every entry in the collection, not only the one that changed.
            _history.SaveStatMoney(CfgModulRebalance.StatMoney, _path);
        }


        private void Button_AddRow_Click(object sender, RoutedEventArgs e)
        {
            StatMoneyAccountModel statM;
            // A blank model is filled in by the dialog and joins the list only if the dialog
            // returns true, so a cancelled dialog leaves nothing behind.
            statM = new StatMoneyAccountModel();
            AddStatisticMoney win = new AddStatisticMoney(statM, absTerminal);
            win.ShowDialog();

            // DialogResult is a nullable bool, and comparing with true treats both null and false
            // as cancel.
            if (win.DialogResult == true)
            {
                CfgModulRebalance.StatMoney.Add(statM);
                Save();
            }
        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            Delete();
        }

        private void Delete()
        {
            try
            {
                if (DtgdRobot.SelectedItems.Count > 0)
                {
                    DialogOkCancel dial = new DialogOkCancel(ClassLanguage.StatisticMoney.ItemDelete, StringsTermins.MessageBoxTitle);
                    // Nothing is removed unless the confirmation dialog's Result is OK.
                    if (dial.Result == MessageBoxResult.OK)
                    {
                        // Copies the selection first, so the removal loop does not walk
                        // SelectedItems while the collection behind the grid changes.
                        var clear = new List<StatMoneyAccountModel>();
                        for (int i = DtgdRobot.SelectedItems.Count - 1; i >= 0; i--)
                        {
                            clear.Add(DtgdRobot.SelectedItems[i] as StatMoneyAccountModel);
                        }

                        int id;
                        foreach (StatMoneyAccountModel item in clear)
                        {
                            // Walks the list backwards by index and removes by reference match;
                            // Remove drops the first equal element, so an entry listed twice is
                            // removed once per match found.
                            for (id = CfgModulRebalance.StatMoney.Count - 1; id >= 0; id--)
                            {
                                if (item == CfgModulRebalance.StatMoney[id])
                                {
                                    CfgModulRebalance.StatMoney.Remove(item);
                                }
                            }
                        }
                        // Saves once after all removals rather than once per item.
                        Save();
                    }
                }
                else
                {
                    DialogMessage dial = new DialogMessage(ClassLanguage.StatisticMoney.CheckIteem, StringsTermins.MessageBoxTitle);
                }
            }
            catch
            {
            }
        }

        private void btnCopy_Click(object sender, RoutedEventArgs e)
        {
            Copy();
        }

        private void Copy()
        {
            try
            {
                if (DtgdRobot.SelectedItems.Count > 0)
                {
                    // The snapshot is built from the last selected item to the first. For
                    // selection A, B, C the list is C, B, A, and the copies are appended in that
                    // order.
                    var clear = new List<StatMoneyAccountModel>();
                    for (int i = DtgdRobot.SelectedItems.Count - 1; i >= 0; i--)
                    {
                        clear.Add(DtgdRobot.SelectedItems[i] as StatMoneyAccountModel);
                    }

                    if (clear.Count > 0)
                    {
                        int id;
                        StatMoneyAccountModel temp;
                        for (id = 0; id < clear.Count; id++)
                        {
                            // Each copy gets IsRun cleared before it is appended to the end of the
                            // shared list, so a copied entry starts out not running.
                            temp =
                                ConfigTermins.DeepClone(clear[id]) as StatMoneyAccountModel;
                            temp.IsRun = false;
                            CfgModulRebalance.StatMoney.Add(temp);
                        }
                        Save();
                    }
                }
                else
                {
                    new DialogMessage(ClassLanguage.StatisticMoney.CheckIteem, StringsTermins.MessageBoxTitle);
                }
            }
            catch
            {
            }
        }

        private void DtgdRobot_MouseDoubleClick(object sender, MouseButtonEventArgs e) { Edit(); }

        private void Edit()
        {
            StatMoneyAccountModel statM;
            // The dialog receives the list's own instance rather than a copy.
            if (DtgdRobot.SelectedIndex >= 0)
            {
                statM = DtgdRobot.SelectedItem as StatMoneyAccountModel;
                if (statM != null)
                {
                    AddStatisticMoney win = new AddStatisticMoney(statM, absTerminal);
                    win.ShowDialog();

                    // Convert.ToBoolean turns a null DialogResult into false, so only an explicit
                    // true saves.
                    if (Convert.ToBoolean(win.DialogResult))
                    {
                        Save();
                    }
                }
            }
        }

        private void MnitEditRobot_OnClick(object sender, RoutedEventArgs e)
        {
            Edit();
        }

        private void MnitCopyRobot_OnClick(object sender, RoutedEventArgs e)
        {
            Copy();
        }

        private void MnitDelRobot_OnClick(object sender, RoutedEventArgs e)
        {
            Delete();
        }

        private void DtgdRobot_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Returns the currency grid to its first entry on every account change; when that
            // changes the selection, it raises DtgdCurency_SelectionChanged, which recomputes the
            // exchange columns.
            DtgdCurency.SelectedIndex = 0;
        }

        private void BtnFix_Click(object sender, RoutedEventArgs e)
        {
            // The calculation itself lives in LogicStatisticMoney.
            _logic.FixCalc();
        }

        private void DtgdCurency_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // All ten exchange columns are hidden first, so a column stays visible only if the
            // current currency needs it.
            ColumnBinance.Visibility = Visibility.Collapsed;
            ColumnBitfinex.Visibility = Visibility.Collapsed;
            ColumnBitrex.Visibility = Visibility.Collapsed;
            ColumnCryptopia.Visibility = Visibility.Collapsed;
            ColumnExmo.Visibility = Visibility.Collapsed;
            ColumnHitBtc.Visibility = Visibility.Collapsed;
            ColumnHuobi.Visibility = Visibility.Collapsed;
            ColumnKraken.Visibility = Visibility.Collapsed;
            ColumnKucoin.Visibility = Visibility.Collapsed;
            ColumnYobit.Visibility = Visibility.Collapsed;

            // If nothing is selected or the item is not a StatMoneyCommonModel, every column stays
            // hidden. Otherwise a column shows when any detail row has an amount above zero.
            // Example: detail rows with Binance 0 and 5 show Binance, while Kraken 0 and 0 keeps
            // Kraken hidden. A negative amount also keeps a column hidden.
            if (DtgdCurency.SelectedItem is StatMoneyCommonModel statM)
            foreach (StatMoneyDetailCommonModel item in statM.DetailStatistic)
            {
                if (item.StatBinance.Amount > 0)
                {
                    ColumnBinance.Visibility = Visibility.Visible;
                }
                if (item.StatBitfinex.Amount > 0)
                {
                    ColumnBitfinex.Visibility = Visibility.Visible;
                }
                if (item.StatBitrex.Amount > 0)
                {
                    ColumnBitrex.Visibility = Visibility.Visible;
                }
                if (item.StatCryptopia.Amount > 0)
                {
                    ColumnCryptopia.Visibility = Visibility.Visible;
                }
                if (item.StatExmo.Amount > 0)
                {
                    ColumnExmo.Visibility = Visibility.Visible;
                }
                if (item.StatHitBtc.Amount > 0)
                {
                    ColumnHitBtc.Visibility = Visibility.Visible;
                }
                if (item.StatHuobi.Amount > 0)
                {
                    ColumnHuobi.Visibility = Visibility.Visible;
                }
                if (item.StatKraken.Amount > 0)
                {
                    ColumnKraken.Visibility = Visibility.Visible;
                }
                if (item.StatKucoin.Amount > 0)
                {
                    ColumnKucoin.Visibility = Visibility.Visible;
                }
                if (item.StatYobit.Amount > 0)
                {
                    ColumnYobit.Visibility = Visibility.Visible;
                }
            }
        }
    }
}
