/*
 * Window that lists the crypto proxies held in AllTerminals.CryptoProxySettings and lets the user
 * add, edit and delete them. The grid is bound to that collection itself, so adding and deleting
 * act on it directly. Editing changes the selected object in place through the
 * AddNewCryptoCurrencyProxy dialog. Buttons and menu items share the AddProxy, EditProxy and
 * DelProxy routines, each of which catches exceptions and reports them through ViewErrorDlg with
 * its own name as the source. Other buttons open separate windows for proxy settings, loading a
 * proxy list and testing the proxies.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Adapter;
using Adapter.Model.CryptoProxy;
using DevExpress.Xpf.Docking;

namespace TerminalZenravo.View.MainSettingWizard
{
    /// <summary>
    /// Логика взаимодействия для WinCryptoCurrencyProxy.xaml
    /// </summary>
    public partial class WinCryptoCurrencyProxy
    {
        private MainWindow _main;
        private AllTerminals _allTerminals;
        public WinCryptoCurrencyProxy(MainWindow main, AllTerminals allTerminals)
        {
            _main = main;
            _allTerminals = allTerminals;
            InitializeComponent();
            // The grid is given the settings collection object itself, so the additions and
            // removals below are made to AllTerminals.
            DtgdProxy.ItemsSource = _allTerminals.CryptoProxySettings;
        }

        /// <summary>
        /// Добавление нового прокси
        /// </summary>
        private void Button_AddRow_Click(object sender, RoutedEventArgs e)
        {
            AddProxy();
        }

        /// <summary>
        /// Процедура добавления нового прокси
        /// </summary>
        private void AddProxy()
        {
            try
            {
                // A fresh setting is filled by the dialog and joins the collection only if the
                // dialog returns true, that is, after a valid save; cancelling discards it.
                var proxy = new CryptoProxySetting();
                var win = new AddNewCryptoCurrencyProxy(proxy);
                win.Owner = Application.Current.MainWindow;
                if ((bool)win.ShowDialog())
                {
                    _allTerminals.CryptoProxySettings.Add(proxy);
                }
            }
            catch (Exception exception)
            {
                _main.ViewErrorDlg(exception.Message, "WinCryptoCurrencyProxy.AddProxy");
            }
        }

        /// <summary>
        /// Удаление информации о прокси
        /// </summary>
        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            DelProxy();
        }

        /// <summary>
        /// Процедура удаления информации о прокси
        /// </summary>
        private void DelProxy()
        {
            try
            {
                // With nothing selected there is nothing to delete, and no confirmation is asked.
                if (DtgdProxy.SelectedItems.Count <= 0) return;

                if (MessageBox.Show("Вы действительно хотите удалить данную запись?", "", MessageBoxButton.YesNo) ==
                    MessageBoxResult.No)
                    return;

                // The selection is copied to a list first, because removing items from the bound
                // collection can change SelectedItems while it is being enumerated. OfType skips
                // any selected item that is not a CryptoProxySetting.
                foreach (var proxy in DtgdProxy.SelectedItems.OfType<CryptoProxySetting>().ToList())
                    _allTerminals.CryptoProxySettings.Remove(proxy);
            }
            catch (Exception exception)
            {
                _main.ViewErrorDlg(exception.Message, "WinCryptoCurrencyProxy.DelProxy");
            }
        }

        /// <summary>
        /// Редактирование информации о прокси
        /// </summary>
        private void DtgdProxy_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
           // Every caller in this class passes null, so editing always works on the grid's
           // selected row; double-clicking with no row selected does nothing.
           EditProxy(null);
        }

        /// <summary>
        /// Добавление прокси
        /// </summary>
        private void MnitAddProxy_OnClick(object sender, RoutedEventArgs e)
        {
            AddProxy();
        }

        /// <summary>
        /// Редактирование прокси
        /// </summary>
        private void MnitEditProxy_OnClick(object sender, RoutedEventArgs e)
        {
            EditProxy(null);
        }

        /// <summary>
        /// Процедура редактирования прокси
        /// </summary>
        private void EditProxy(CryptoProxySetting cryptoProxy)
        {
            try
            {
                // правится выбранный прокси; окно меняет его только при сохранении
                var proxy = cryptoProxy ?? DtgdProxy.SelectedItem as CryptoProxySetting;
                if (proxy == null) return;
                var win = new AddNewCryptoCurrencyProxy(proxy);
                win.Owner = Application.Current.MainWindow;
                win.ShowDialog();
            }
            catch (Exception exception)
            {
                _main.ViewErrorDlg(exception.Message, "WinCryptoCurrencyProxy.EditProxy");
            }
        }

        /// <summary>
        /// Удаление прокси
        /// </summary>
        private void MnitDelProxy_OnClick(object sender, RoutedEventArgs e)
        {
            DelProxy();
        }

        private void DtgdProxy_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        /// <summary>
        /// Запускает окно настроек прокси
        /// </summary>
        private void BtnSetting_Click(object sender, RoutedEventArgs e)
        {
            new ProxySetting.WinCryptoProxySettings().ShowDialog();
        }

        /// <summary>
        /// Запуск тестирования проксей
        /// </summary>
        private void BtnTestIp_Click(object sender, RoutedEventArgs e)
        {
            // The exchange list on AllTerminals is refreshed before the test window receives the
            // proxy collection.
            _allTerminals.UpdateListExchange();
            new WinTestIp(_allTerminals, _allTerminals.CryptoProxySettings).ShowDialog();
        }

        /// <summary>
        /// Запуск процедуры загрузки прокси-листа
        /// </summary>
        private void BtnLoadProxyList_Click(object sender, RoutedEventArgs e)
        {
            new ProxySetting.WinAddProxyList().ShowDialog();
        }
    }
}
