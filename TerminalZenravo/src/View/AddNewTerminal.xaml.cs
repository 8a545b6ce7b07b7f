using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Adapter;
using Adapter.Model;
using Adapter.Plaza2;
using Adapter.Plaza2.Model;
using Adapter.Quik;
using Adapter.SuppliesData;
using Microsoft.Win32;
using BelbeNor;
using BelbeNor.Source;
using BelbeNor.Table;
using BelbeNor.Terminals;
using BelbeNor.UserConnector;
using ModulSolution.Logic;
using TerminalZenravo.ViewModel.Converter;
using NLog;
using Logger = BelbeNor.Utils.Logger;
namespace TerminalZenravo.View
{
    /// <summary>
    /// Логика взаимодействия для AddNewTerminal.xaml
    /// </summary>
    public partial class AddNewTerminal : Window
    {
        private readonly ITerminalInfo _terminalInfo;
        private readonly ObservableCollection<AccountsPair> _allAccounts = new ObservableCollection<AccountsPair>();
        private ObservableCollection<AccountsPair> _accounts = new ObservableCollection<AccountsPair>();
             
        private readonly MainWindow _main;
        private UserControl _settingControl;
        private readonly AbstractTerminal _adapter;

        [Logging(typeof(Logger))]
        public AddNewTerminal(MainWindow main, ITerminalInfo terminalInfo,AbstractTerminal absTerminal)
        {
            _main = main;
            _terminalInfo = terminalInfo;
            _adapter = absTerminal;
            // InitializeComponent must run before SetUserControl, which fills the text boxes,
            // check boxes and lists created here.
            InitializeComponent();
            TxbxName.Text = _terminalInfo.Name;
            SetUserControl(absTerminal, _terminalInfo);          
            
            // Rows edited in this grid change the DDE order books of the QUIK settings directly.
            DtgdDdeGlass.ItemsSource = TwcInfo.GetGlasses(_main.AllTerminal);
            
            try
            {
        
                var foreignInstruments = new ForeignInstrumentCollection(_terminalInfo);
                // With no foreign instruments the grid gets no ItemsSource, and the add, delete
                // and double-click handlers then return without doing anything.
                if (foreignInstruments.Count != 0)
                    DtgdForeignInstruments.ItemsSource = foreignInstruments;
            }
            catch (Exception ex)
            {
                
            }

        }

        /// <summary>
        /// метод генерит и подгружает на форму нуждное юзер контрол для изменений и задания настроек коннекта к
        /// источнику данных
        /// </summary>
        /// <param name="absTerminal">тусторонний коннектор</param>
        /// <param name="itemUserCon"> коллекция юзер адаптера</param>
        private void SetUserControl(AbstractTerminal absTerminal,ITerminalInfo itemUserCon)
        {
            // IdSettingUser picks the cast: 1 expects a QuikItem, 2 a CgateItem, 3 a
            // SuppliesModel; a setting of another type throws InvalidCastException. Any other id
            // only logs and leaves the form unfilled.
            switch (absTerminal.IdSettingUser)
            {
                case 1: //quik
                    {
                        Load(((QuikItem)itemUserCon), absTerminal.CurrentQuik);

                        break;
                    }
                case 2://cgate
                    {
                       Load(((CgateItem)itemUserCon), absTerminal.CurrentCgate);

                        break;
                    }
                case 3://IqFeed
                    {                        
                            LoadIqFeed((SuppliesModel) itemUserCon);
                        break;
                    }
                default:
                    Logger.Fatal("Неизвестый тип источника данных");
                    break;
            }
        }

        [Logging(typeof(Logger))]
        private void LoadUserCon(List<ITerminalInfo> userSettings)
        {
            switch (_adapter.IdSettingUser)
            {
                case 1: //quik

                    break;
                case 2://cgate

                    break;
                case 3://IqFeed

                    break;
                default:
                    Logger.Fatal("Неизвестый тип источника данных");
                    break;
            }
        }
       
        // добавления одного счета
        private void BtnAddOne_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (LbxAllAccounts.SelectedIndex >= 0)
                {
                    Add();
                }
            }
            catch (Exception exception)
            {

            }
        }
        //добавления счета двойным кликом мыши
        private void LbxAllAccounts_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2 && LbxAllAccounts.SelectedIndex >= 0)
            {
                Add();
            }
        }
        //пумп добавления счета
        private void Add()
        {
            // Both callers check the selection too; this guard covers a call made without it.
            if (LbxAllAccounts.SelectedIndex < 0) return;

            // Moves the selected pair from the available accounts to the terminal's accounts; Del
            // does the reverse.
            var strin = (AccountsPair)LbxAllAccounts.SelectedItem;

                _accounts.Add(strin);

            _allAccounts.Remove(strin);
        }

        //удаление счета двойным кликом мыши
        private void LbxAccounts_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2 && LbxAccounts.SelectedIndex >= 0)
            {
                Del();
            }
        }
       
        //удаление одного счета
        private void BtnDellOne_Click(object sender, RoutedEventArgs e)
        {
          Del();
             
        }
        private void Del()
        {
            // Does nothing with no selected account; the button handler calls it without checking.
            if (LbxAccounts.SelectedIndex < 0) return;

            var strin = (AccountsPair)LbxAccounts.SelectedItem;

            _allAccounts.Add(strin);

                _accounts.Remove(strin);
            
        }
       // добавления всех счетов
        private void BtnAddAll_Click(object sender, RoutedEventArgs e)
        {
            
            // Changing an ObservableCollection inside a foreach over it throws
            // InvalidOperationException, so the loop walks a copy.
            var accounts = _allAccounts.Select(_ => _).ToList(); //единственное решение проблемы с перебором коллекции
            foreach (var tmp in accounts)
            {

             _accounts.Add(tmp);                 
                _allAccounts.Remove(tmp);
            }
        }
       // удаления всех счетов
        private void BtnDellAll_Click(object sender, RoutedEventArgs e)
        {
            
            // The loop walks a copy because it removes from Accounts.
            var account = _accounts.Select(_ => _).ToList();

            foreach (var t in account)
            {               
                _allAccounts.Add(t);                    
             _accounts.Remove(t);
           }

            if (sender != null)// для того чтобы не вызывалось если вызывается ф. удаления всех
            {
                BtnDellAll.IsEnabled = _accounts.Count != 0;
            }
        }
       
        private void Load(QuikItem quikItem, QuikClass quik)
        {
            TxbxPathQuik.Text = quikItem.Path;         
           
            // Every firm in FirmDictionary needs a matching key in KindAccounts, or the indexer
            // throws KeyNotFoundException. Pairs the terminal already holds stay out of the
            // available list.
            foreach (var tmp in quik.FirmDictionary)
            {
                var account = new AccountsPair(false, tmp.Key, tmp.Value, quik.KindAccounts[tmp.Key],false);

                if (!_accounts.Contains(account))
                {
                    _allAccounts.Add(account);
                }
            }

            // Accounts saved in the Quik setting are then selected and taken out of the available
            // list, matched by client code and account as for CGate; Remove does nothing for one
            // that is not in it.
            foreach (var account in quikItem.AccountsPairs)
            {
                _accounts.Add(account);

                _allAccounts.Remove(_allAccounts.FirstOrDefault(a => a.ClientCode == account.ClientCode && a.Account == account.Account));

            }

            LbxAllAccounts.ItemsSource = _allAccounts;            

            LbxAccounts.ItemsSource = _accounts; 

        }

        // задание пути к квику
        private void BtnPath_Click(object sender, RoutedEventArgs e)
        {
            var dlg = new OpenFileDialog
            {
                InitialDirectory = @"C:\",
                DefaultExt = ".exe",
                Filter = @"Исполняемые файлы(exe)|*.exe",
                FilterIndex = 1
            };
            // ShowDialog returns bool?; cancelling or closing the dialog leaves the path
            // untouched.
            if (dlg.ShowDialog() != true) return;

            // The chosen file goes both to the box and to a Quik setting; Save takes a CGate
            // connection's address from the box.
            TxbxPathQuik.Text = dlg.FileName;

            if (_terminalInfo is QuikItem quikItem)
                quikItem.Path = dlg.FileName;
        }

        // проверка существования пути
        private bool CheckExistPathQuik()
        {
            // An empty box counts as valid; only a non-empty path is checked on disk.
            if (TxbxPathQuik.Text != "")
            {
               return File.Exists(TxbxPathQuik.Text);
            }
            return true;
        }

        private void BtnChangePaswordTrCon_OnClick(object sender, RoutedEventArgs e)
        {
        } 

        private void Load(CgateItem cgate, Plaza2 plaza2)
        {
            // адрес подключения CGate (его открывает Plaza2.Connect) - в поле пути
            TxbxPathQuik.Text = cgate.Path;

            ChbxCgateOrdersLog.IsChecked = cgate.IsOrdersLog;
   
            ChbxCgateIsUseOption.IsChecked = cgate.IsOption;
            ChbxCgateIsTestPoligon.IsChecked = cgate.IsTestPoligon;

            foreach (var account in cgate.Accounts.Select(_ => _).ToList()) //единственное решение проблемы с перебором коллекции
            {

                _accounts.Add(account);
            }

            // Счета, которые сообщил подключенный Plaza2 (FirmDictionary пуст до подключения); счета
            // подключения в список доступных не идут.
            foreach (var tmp in plaza2.FirmDictionary)
            {
                // Same rule as for Quik: each firm key must also be in KindAccounts.
                var account = new AccountsPair(false, tmp.Key, tmp.Value, plaza2.KindAccounts[tmp.Key], false);

                if (!_accounts.Any(a => a.ClientCode == account.ClientCode && a.Account == account.Account))
                {
                    _allAccounts.Add(account);
                }
            }
            LbxAllAccounts.ItemsSource = _allAccounts;

            LbxAccounts.ItemsSource = _accounts;
        }

        private void LoadIqFeed(SuppliesModel item)
        {
            TxbxIqFeedLogin.Text = item.Login;
            TxbxIqFeedPassword.Text = item.Password;
            // A missing version shows as an empty box.
            TxbxIqFeedVersion.Text = item.Version ?? "";
            ChbxIqFeedSaveLogin.IsChecked = item.SaveLoginInfo;
            ChbxIqFeedAutoConnect.IsChecked = item.AutoConnect;          
                    
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes the window, and ShowDialog returns false.
            DialogResult = false;
        }
        [Logging(typeof(Logger))]
        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {            
            Save();           
        }

        [Logging(typeof(Logger))]
        private void SaveUserSettings(List<ITerminalInfo> userSettings)
        {
            // userSettings needs at least one entry, or the indexer throws. The first entry
            // becomes the active setting, and its index is stored before the adapter takes it.
            var userSetting = userSettings[0];
            _adapter.IdSettingUser = userSettings.IndexOf(userSetting); //сделал так потому что у админа нет некоторых параметров а потому есть проблемы при запуске квика             
            _adapter.AddTerminalSetting(userSetting);                     
        }
        /// <summary>
        /// метод генерит или подгружает настройки юзер коннекта
        /// </summary>
        [Logging(typeof(Logger))]
        private void LoadSetting()
        {
            // Only an administrator's settings control gives settings; the window creates none for a user.
            if (!(_settingControl is UcAdminCon ucAdminCon))
                return;


            var userSettings = ucAdminCon.GetAdapterSettingsModels(_adapter);//- обрабатывает некоторые кнопки в созданном юзер конект на форме


            // A null or empty result falls back to GetAdapterSettingsModelsPrew.
            if (userSettings == null || userSettings.Count == 0)
            {
                userSettings = ucAdminCon.GetAdapterSettingsModelsPrew(_adapter);
            }

            SaveUserSettings(userSettings);            
        }

        [Logging(typeof(Logger))]
        private void CloseUcTrading()
        {

        }

        //универсальный метод сохранения референтых данных
        [Logging(typeof(Logger))]
        private void Save()
        {
            // AccountSys takes the account kind for every selected account, and the selected
            // accounts become the connection's accounts.
            for (var i = 0; i < _accounts.Count; i++)
            {
                var pair = _accounts[i];
                pair.AccountSys = pair.TypeClass;
                _accounts[i] = pair;
            }   
            var selected = _accounts.ToList();
            _terminalInfo.AccountsPairs.Clear();
            selected.ForEach(_terminalInfo.AccountsPairs.Add);

            // адрес и флажки подключения CGate, которые показал Load(CgateItem)
            if (_terminalInfo is CgateItem cgate)
            {
                cgate.Path = TxbxPathQuik.Text.Trim();
                cgate.IsOrdersLog = ChbxCgateOrdersLog.IsChecked == true;
                cgate.IsOption = ChbxCgateIsUseOption.IsChecked == true;
                cgate.IsTestPoligon = ChbxCgateIsTestPoligon.IsChecked == true;
            }
          
            // A whitespace-only name is stored as an empty string; any other name is stored
            // trimmed.
            if (TxbxName.Text.Trim() == "" || TxbxName.Text == null)
            {
                _terminalInfo.Name = "";
            }
            else
            {
                _terminalInfo.Name = TxbxName.Text.Trim();
            }


            // Settings are taken from the setting control before the terminal is saved, so the
            // database request carries them.
            LoadSetting();
            CloseUcTrading();
            
            // A connection no connector holds yet is added to the main window; an existing one is
            // only refreshed and saved.
            if (_main.AllTerminal.GetTerminal(_terminalInfo) == null)
            {
                _main.AddTerminal(_terminalInfo);                
            }

            _main.ToListFromGrid();
            _main.InitDdeGlassTable();

            // The database save runs after the main window's grid and DDE tables are refreshed.
            _main.DataBaseRequest(ISave.Save, _terminalInfo);
                     
            // true tells the caller the settings were saved, and the window closes.
            DialogResult = true;
        }

        private void BtnDelete_OnClick(object sender, RoutedEventArgs e)
        {
            var list = DtgdForeignInstruments.ItemsSource as ForeignInstrumentCollection;

            // Nothing happens without a collection or a selected row.
            if (list == null || list.SelectedItem == null) return;

            list.Remove((ForeignInstrument)list.SelectedItem);
        }

        private void ButtonAddRow_OnClick(object sender, RoutedEventArgs e)
        {
            var list = DtgdForeignInstruments.ItemsSource as ForeignInstrumentCollection;

            if (list == null) return;


            var ticker = list.GetTickerForNew();
            var instrument = list.GetInstrumentForTicker(ticker);
            // A null ticker means the list has no ticker left to offer.
            if (ticker != null)
                list.Add(new ForeignInstrument(ticker, instrument, true));
            else
                MessageBox.Show("Это последний тикер в списке.");
        }

        private void DtgdForeignInstruments_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var forIns = DtgdForeignInstruments.ItemsSource as ForeignInstrumentCollection;
            if (forIns == null) return;

            // A double click clears IsDeleted on every instrument, not only on the clicked one.
            foreach (ForeignInstrument foreignInstrument in forIns)
            {
                foreignInstrument.IsDeleted = false;
            }
        }

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            // The button is enabled only when the box is explicitly unchecked; checked or
            // indeterminate (null) disables it.
            BtnAutoGenerationDdeGlas.IsEnabled = ChbxAutoRestardDde.IsChecked != null && !(bool)ChbxAutoRestardDde.IsChecked;
        }

        private void BtnAutoGenerationDdeGlas_Click(object sender, RoutedEventArgs e)
        {
            // The order books of the terminals' instruments are generated as the QUIK settings page does.
            TwcInfo.Terminals = _main.AllTerminal;
            TwcInfo.GenerationDdeGlasses(true, int.Parse(TwcInfo.GetSeance()));           
        }
    }
}
