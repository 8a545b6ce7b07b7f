/*
 * Backs the history-storage page of the settings wizard. It copies the storage settings into the
 * form's controls when created and writes them all back when the control is unloaded. It also runs
 * a connection test built from the form: an attached LocalDB file when the login is empty, a SQL
 * Server login otherwise. The test creates missing trade and order-log tables, refreshes security
 * lists and maps symbol rows to per-board symbol settings. One SqlConnection field is shared by
 * the test, the tick export and the close path. The export of ticks to zipped text files reuses
 * the symbol list filled by the test, running the test first when that list is empty.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Adapter;
using Adapter.Model;
using Adapter.TransaqConnector.Model.BaseTransaqCalss;
using HistoryStorage;
using Microsoft.Win32;
using BelbeNor.CommonSettings;
using BelbeNor.CommonSettings.Storages;
using StyleAndControls.Controls;
using TerminalZenravo.WorkForm;

namespace TerminalZenravo.View.MainSettingWizard.StoragesSetting
{
    /// <summary>
    /// Логика взаимодействия для BrpSetting.xaml
    /// </summary>
    public partial class UcStoragesSetting : UserControl
    {
        /// <summary>
        /// Host settings window, used here for logging fatal errors, for the full list of
        /// securities, and for switching its grids back when the wizard closes.
        /// </summary>
        private readonly MainSetting _main;
        private readonly MainSettingsModel _mainSettingsModel;
        /// <summary>
        /// Connection opened by the connection test and kept open for reuse. The tick export reads
        /// through it, and the use-database checkbox and the close path close it.
        /// </summary>
        private SqlConnection con;
        /// <summary>
        /// Rows of the symbols table read by the last successful connection test. It becomes null
        /// when the use-database box is unchecked, which makes the next export run the test again.
        /// </summary>
        private List<SymbolIdStoragesDbModel> _symbolList;
        /// <summary>
        /// Reference time for the elapsed minutes shown in the connection result text.
        /// </summary>
        private DateTime last;

        /// <summary>
        /// Fills the form from the shared settings model and subscribes to Unloaded, so leaving the
        /// page writes every field back through Save.
        /// </summary>
        public UcStoragesSetting(MainSettingsModel setting, MainSetting main, AllTerminals allTerminals)
        {
            InitializeComponent();
            _mainSettingsModel = setting;
            _main = main;


            LoadSetting();

            Unloaded += UcStoragesSetting_OnUnloaded;
        }

        /// <summary>
        /// Changes reach the model only here, when the page is left. The connection test reads the
        /// model, so checkbox changes made on the page do not show in its message until then.
        /// </summary>
        private void UcStoragesSetting_OnUnloaded(object sender, RoutedEventArgs e)
        {
            Save();
        }

        /// <summary>
        /// All copying happens inside one try, so an exception stops it at that point and is
        /// logged. The lines after the catch still run: grid enabling, event wiring and the
        /// day-count guard.
        /// </summary>
        private void LoadSetting()
        {


            try
            {
                // A null database path gets a default file path, and that default is written to
                // the model, not only to the text box.
                if (_mainSettingsModel.StoragesSetting.PathSaveHistoryStorage == null)
                {
                    _mainSettingsModel.StoragesSetting.PathSaveHistoryStorage = @"C:\EtsTerminal\db\HistoryStorageDB.mdf";
                }

                ChbxIsSaveAllTrades.IsChecked = _mainSettingsModel.StoragesSetting.IsSaveTicks;
                TxbxPeriodSaveAllTrades.Text = _mainSettingsModel.StoragesSetting.PeriodSaveTicksDays.ToString();
                
                ChbxIsSaveQoutes.IsChecked = _mainSettingsModel.StoragesSetting.IsSaveQoutes;
                TxbxPeriodSaveQoutes.Text = _mainSettingsModel.StoragesSetting.PeriodSaveQoutesDays.ToString();

                ChbxIsSaveOrdersLog.IsChecked = _mainSettingsModel.StoragesSetting.IsSaveOrdersLog;
                TxbxPeriodSaveOrdersLog.Text = _mainSettingsModel.StoragesSetting.PeriodSaveOrdersLog.ToString();

                TxbxPathHistoryStorageDb.Text = _mainSettingsModel.StoragesSetting.PathSaveHistoryStorage;

                ChbxIsNotSvaeTicsk.IsChecked = _mainSettingsModel.StoragesSetting.IsNotSaveTicsk;

                // Login, password and server name feed the SQL Server branch of the connection
                // test; an empty login makes the test use the local database file instead.
                TxbxLogin.Text = _mainSettingsModel.StoragesSetting.Login;
                TxbxPas.Text = _mainSettingsModel.StoragesSetting.Password;
                TxbxNameServer.Text = _mainSettingsModel.StoragesSetting.NameServer;
                ChbxIsOnlyReadFromDb.IsChecked = _mainSettingsModel.StoragesSetting.IsOnlyRead;

                ChbxIsUseDb.IsChecked = _mainSettingsModel.StoragesSetting.IsUseDb;
                // The database fields are enabled only while the use-database box is checked;
                // ChbxIsUseDb_Click keeps this in step afterwards.
                GridSaveToDb.IsEnabled = ChbxIsUseDb.IsChecked == true;
                ChbxIndividualSave.IsChecked = _mainSettingsModel.StoragesSetting.IsIndividualSave;

                // Хранилища по каждому символу
                ObservableCollection<SymbolStoragesSettingModel> simbols = _mainSettingsModel.AllSymbolStoragesSettingList;

                foreach (var item in simbols)
                {
                    // Hands this control to every per-symbol storage setting in the model.
                    item.SetSymbolStoragesSetting(this);
                }

                // The CSV folder is the root under which the tick export creates its securities
                // folder.
                TxbxPathHistoryStorageToCsv.Text = _mainSettingsModel.StoragesSetting.PathSaveCsv;
                // D3 pads to three digits, so a stored count of 7 is shown as 007.
                TxbxCountRewriteDayCandle.Text =
                    _mainSettingsModel.StoragesSetting.CountRewriteDayCandle.ToString("D3");
                ChbxIsSaveAllTradesToScv.IsChecked = _mainSettingsModel.StoragesSetting.IsSaveTicksCsv;
                ChbxIsSaveOrdersLogToCsv.IsChecked = _mainSettingsModel.StoragesSetting.IsSaveOrdersLogPlaza2Csv;

                // ---------------------
                CmbxSaveDataTypeAll.ItemsSource = Enum.GetValues(typeof(TypeSaveData));
                CmbxSaveDataType1Minute.ItemsSource = Enum.GetValues(typeof(TypeSaveData));
                CmbxSaveDataType5Minute.ItemsSource = Enum.GetValues(typeof(TypeSaveData));
                CmbxSaveDataType10Minute.ItemsSource = Enum.GetValues(typeof(TypeSaveData));
                CmbxSaveDataType15Minute.ItemsSource = Enum.GetValues(typeof(TypeSaveData));
                CmbxSaveDataType30Minute.ItemsSource = Enum.GetValues(typeof(TypeSaveData));
                CmbxSaveDataType60Minute.ItemsSource = Enum.GetValues(typeof(TypeSaveData));
                CmbxSaveDataType120Minute.ItemsSource = Enum.GetValues(typeof(TypeSaveData));
                CmbxSaveDataType240Minute.ItemsSource = Enum.GetValues(typeof(TypeSaveData));
                CmbxSaveDataTypeDay.ItemsSource = Enum.GetValues(typeof(TypeSaveData));
                CmbxSaveDataTypeWeek.ItemsSource = Enum.GetValues(typeof(TypeSaveData));
                CmbxSaveDataTypeMonth.ItemsSource = Enum.GetValues(typeof(TypeSaveData));

                //-----------------------
                TxbxDataSaveVolAll.Text = _mainSettingsModel.StoragesSetting.DataSaveVolAll.ToString();
                // Timeframe types are stored as numeric strings. Convert.ToInt32 parses them and
                // the cast picks the enum member with that value, so a stored "2" selects the
                // member whose value is 2. A null string converts to 0, while non-numeric text
                // throws and ends the loading here.
                CmbxSaveDataTypeAll.SelectedItem = (TypeSaveData)Convert.ToInt32(_mainSettingsModel.StoragesSetting.SaveDataTypeAll);
                //----------------------------------------------------
                TxbxDataSaveVol1Minute.Text = _mainSettingsModel.StoragesSetting.DataSaveVol1Minute.ToString();
                CmbxSaveDataType1Minute.SelectedItem = (TypeSaveData)Convert.ToInt32(_mainSettingsModel.StoragesSetting.SaveDataType1Minute);
                //--------
                TxbxDataSaveVol5Minute.Text = _mainSettingsModel.StoragesSetting.DataSaveVol5Minute.ToString();
                CmbxSaveDataType5Minute.SelectedItem = (TypeSaveData)Convert.ToInt32(_mainSettingsModel.StoragesSetting.SaveDataType5Minute);
                //--------
                TxbxDataSaveVol10Minute.Text = _mainSettingsModel.StoragesSetting.DataSaveVol10Minute.ToString();
                CmbxSaveDataType10Minute.SelectedItem = (TypeSaveData)Convert.ToInt32(_mainSettingsModel.StoragesSetting.SaveDataType10Minute);
                //---------
                TxbxDataSaveVol15Minute.Text = _mainSettingsModel.StoragesSetting.DataSaveVol15Minute.ToString();
                CmbxSaveDataType15Minute.SelectedItem = (TypeSaveData)Convert.ToInt32(_mainSettingsModel.StoragesSetting.SaveDataType15Minute);
                //-------
                TxbxDataSaveVol30Minute.Text = _mainSettingsModel.StoragesSetting.DataSaveVol30Minute.ToString();
                CmbxSaveDataType30Minute.SelectedItem = (TypeSaveData)Convert.ToInt32(_mainSettingsModel.StoragesSetting.SaveDataType30Minute);
                //-----
                TxbxDataSaveVol60Minute.Text = _mainSettingsModel.StoragesSetting.DataSaveVol60Minute.ToString();
                CmbxSaveDataType60Minute.SelectedItem = (TypeSaveData)Convert.ToInt32(_mainSettingsModel.StoragesSetting.SaveDataType60Minute);
                //-------
                TxbxDataSaveVol120Minute.Text = _mainSettingsModel.StoragesSetting.DataSaveVol120Minute.ToString();
                CmbxSaveDataType120Minute.SelectedItem = (TypeSaveData)Convert.ToInt32(_mainSettingsModel.StoragesSetting.SaveDataType120Minute);
                //-----
                TxbxDataSaveVol240Minute.Text = _mainSettingsModel.StoragesSetting.DataSaveVol240Minute.ToString();
                CmbxSaveDataType240Minute.SelectedItem = (TypeSaveData)Convert.ToInt32(_mainSettingsModel.StoragesSetting.SaveDataType240Minute);
                //------
                TxbxDataSaveVolDay.Text = _mainSettingsModel.StoragesSetting.DataSaveVolDay.ToString();
                CmbxSaveDataTypeDay.SelectedItem = (TypeSaveData)Convert.ToInt32(_mainSettingsModel.StoragesSetting.SaveDataTypeDay);
                //------
                TxbxDataSaveVolWeek.Text = _mainSettingsModel.StoragesSetting.DataSaveVolWeek.ToString();
                CmbxSaveDataTypeWeek.SelectedItem = (TypeSaveData)Convert.ToInt32(_mainSettingsModel.StoragesSetting.SaveDataTypeWeek);
                //------
                TxbxDataSaveVolMonth.Text = _mainSettingsModel.StoragesSetting.DataSaveVolMonth.ToString();
                CmbxSaveDataTypeMonth.SelectedItem = (TypeSaveData)Convert.ToInt32(_mainSettingsModel.StoragesSetting.SaveDataTypeMonth);
                //------

            }
            catch (Exception e)
            {
                _main.AddToLogFatalError(e.ToString());
            }

            // Runs outside the try, so the per-timeframe grid is set even when loading failed.
            // Individual save turned on disables the per-timeframe settings.
            EnableControlAll(_mainSettingsModel.StoragesSetting.IsIndividualSave);

            // Starts empty, so the first export runs the connection test to fill it.
            _symbolList = new List<SymbolIdStoragesDbModel>();

            // ===============
            ChbxIsNotSvaeTicsk.Click += ChbxIsNotSvaeTicsk_Click;
            BtnPathHistoryStorageDb.Click += BtnPathHistoryStorageDb_Click;
            ChbxIndividualSave.Click += ChbxIndividualSave_OnClick;
            ChbxIsUseDb.Click += ChbxIsUseDb_Click;
            BtnTestConnect.Click += BtnTestConnect_Click;
            ChbxIsOnlyReadFromDb.Click += ChbxIsLoadFromDb_Click;

            // Sets the read-only box again from the model. This also covers the case where loading
            // threw before the assignment inside the try.
            ChbxIsOnlyReadFromDb.IsChecked = _mainSettingsModel.StoragesSetting.IsOnlyRead;

            BtnPathHistoryStorageToCsv.Click += BtnPathHistoryStorageToCsv_Click;

            BtnUnLoad.Click += BtnUnLoad_Click;

            // Guard on the day-candle count, attached after the text was set above so that loading
            // does not trigger it. Text outside 0..366, for example 400, is replaced with the
            // stored count in D3 form. Text that does not parse yields 0 and is left as typed.
            TxbxCountRewriteDayCandle.TextChanged += (o, e) =>
            {
                int value;
                int.TryParse(TxbxCountRewriteDayCandle.Text, out value);

                int max = 366;

                if (value < 0 || value > max)
                {
                    TxbxCountRewriteDayCandle.Text = _mainSettingsModel.StoragesSetting.CountRewriteDayCandle.ToString("D3");
                }
            };

        }

        /// <summary>
        /// Closes the shared connection if it is open and logs any error to the debugger. Then it
        /// hides the wizard grid and shows the main settings grid with its tree enabled again.
        /// </summary>
        private void CloseUcTrading()
        {
            try
            {
                if (con != null && con.State == System.Data.ConnectionState.Open) con.Close();
            }
            catch (Exception e)
            {
                Debugger.Log(0, "Error", "[UcSetting UcStoragesSetting] " + e);
            }

            _main.GridWizard.Visibility = Visibility.Hidden;
            // основное описание работы
            _main.GridSetting.Visibility = Visibility.Visible;

            _main.TrvSetting.IsEnabled = true;
        }

        /// <summary>
        /// Empty or non-numeric text in a period box keeps the stored period, so the rest of the
        /// form is still saved.
        /// </summary>
        private void Save()
        {
            try
            {
                _mainSettingsModel.StoragesSetting.IsSaveTicks = ChbxIsSaveAllTrades.IsChecked == true;
                if (int.TryParse(TxbxPeriodSaveAllTrades.Text, out var periodSaveTicks))
                    _mainSettingsModel.StoragesSetting.PeriodSaveTicksDays = periodSaveTicks;

                _mainSettingsModel.StoragesSetting.IsSaveQoutes = ChbxIsSaveQoutes.IsChecked == true;
                if (int.TryParse(TxbxPeriodSaveQoutes.Text, out var periodSaveQoutes))
                    _mainSettingsModel.StoragesSetting.PeriodSaveQoutesDays = periodSaveQoutes;

                _mainSettingsModel.StoragesSetting.IsSaveOrdersLog = ChbxIsSaveOrdersLog.IsChecked == true;
                if (int.TryParse(TxbxPeriodSaveOrdersLog.Text, out var periodSaveOrdersLog))
                    _mainSettingsModel.StoragesSetting.PeriodSaveOrdersLog = periodSaveOrdersLog;

                _mainSettingsModel.StoragesSetting.IsNotSaveTicsk = ChbxIsNotSvaeTicsk.IsChecked == true;

                _mainSettingsModel.StoragesSetting.PathSaveCsv = TxbxPathHistoryStorageToCsv.Text;
                // An empty or non-numeric box keeps the stored day-candle count instead of throwing.
                if (int.TryParse(TxbxCountRewriteDayCandle.Text, out var countRewriteDayCandle))
                {
                    _mainSettingsModel.StoragesSetting.CountRewriteDayCandle = countRewriteDayCandle;
                }

                _mainSettingsModel.StoragesSetting.IsSaveTicksCsv = ChbxIsSaveAllTradesToScv.IsChecked == true;
                _mainSettingsModel.StoragesSetting.IsSaveOrdersLogPlaza2Csv = ChbxIsSaveOrdersLogToCsv.IsChecked == true;

                _mainSettingsModel.StoragesSetting.IsUseDb = ChbxIsUseDb.IsChecked == true;
                _mainSettingsModel.StoragesSetting.IsOnlyRead = ChbxIsOnlyReadFromDb.IsChecked == true;

                // The path is saved as typed; only the browse button checks for the mdf ending.
                _mainSettingsModel.StoragesSetting.PathSaveHistoryStorage = TxbxPathHistoryStorageDb.Text;

                _mainSettingsModel.StoragesSetting.Login = TxbxLogin.Text;
                _mainSettingsModel.StoragesSetting.Password = TxbxPas.Text;
                _mainSettingsModel.StoragesSetting.NameServer = TxbxNameServer.Text;

                //-----------------------

                _mainSettingsModel.StoragesSetting.IsIndividualSave = ChbxIndividualSave.IsChecked == true;


                // Unlike the periods above, the volume fields take the TryParse result even when
                // parsing fails, so empty or non-numeric text stores 0.
                int vol;
                //---------------
                int.TryParse(TxbxDataSaveVolAll.Text, out vol);

                _mainSettingsModel.StoragesSetting.DataSaveVolAll = vol;
                // Each timeframe type is stored as the enum's numeric value in text form, the
                // reverse of the parse in LoadSetting. A combo box with no selection makes the
                // unboxing cast throw, which skips every later field and is logged.
                _mainSettingsModel.StoragesSetting.SaveDataTypeAll =
                    ((int)(TypeSaveData)CmbxSaveDataTypeAll.SelectedItem).ToString();
                //------------
                
                //------------
                int.TryParse(TxbxDataSaveVol1Minute.Text, out vol);

                _mainSettingsModel.StoragesSetting.DataSaveVol1Minute = vol;
                _mainSettingsModel.StoragesSetting.SaveDataType1Minute =
                    ((int)(TypeSaveData)CmbxSaveDataType1Minute.SelectedItem).ToString();
                //--------
                int.TryParse(TxbxDataSaveVol5Minute.Text, out vol);

                _mainSettingsModel.StoragesSetting.DataSaveVol5Minute = vol;
                _mainSettingsModel.StoragesSetting.SaveDataType5Minute =
                    ((int)(TypeSaveData)CmbxSaveDataType5Minute.SelectedItem).ToString();
                //--------
                int.TryParse(TxbxDataSaveVol10Minute.Text, out vol);

                _mainSettingsModel.StoragesSetting.DataSaveVol10Minute = vol;
                _mainSettingsModel.StoragesSetting.SaveDataType10Minute =
                    ((int)(TypeSaveData)CmbxSaveDataType10Minute.SelectedItem).ToString();
                //---------
                int.TryParse(TxbxDataSaveVol15Minute.Text, out vol);

                _mainSettingsModel.StoragesSetting.DataSaveVol15Minute = vol;
                _mainSettingsModel.StoragesSetting.SaveDataType15Minute =
                    ((int)(TypeSaveData)CmbxSaveDataType15Minute.SelectedItem).ToString();
                //-------
                int.TryParse(TxbxDataSaveVol30Minute.Text, out vol);

                _mainSettingsModel.StoragesSetting.DataSaveVol30Minute = vol;
                _mainSettingsModel.StoragesSetting.SaveDataType30Minute =
                    ((int)(TypeSaveData)CmbxSaveDataType30Minute.SelectedItem).ToString();
                //-----
                int.TryParse(TxbxDataSaveVol60Minute.Text, out vol);

                _mainSettingsModel.StoragesSetting.DataSaveVol60Minute = vol;
                _mainSettingsModel.StoragesSetting.SaveDataType60Minute =
                    ((int)(TypeSaveData)CmbxSaveDataType60Minute.SelectedItem).ToString();
                //-------
                int.TryParse(TxbxDataSaveVol120Minute.Text, out vol);

                _mainSettingsModel.StoragesSetting.DataSaveVol120Minute = vol;
                _mainSettingsModel.StoragesSetting.SaveDataType120Minute =
                    ((int)(TypeSaveData)CmbxSaveDataType120Minute.SelectedItem).ToString();
                //-----
                int.TryParse(TxbxDataSaveVol240Minute.Text, out vol);

                _mainSettingsModel.StoragesSetting.DataSaveVol240Minute = vol;
                _mainSettingsModel.StoragesSetting.SaveDataType240Minute =
                    ((int)(TypeSaveData)CmbxSaveDataType240Minute.SelectedItem).ToString();
                //------
                int.TryParse(TxbxDataSaveVolDay.Text, out vol);

                _mainSettingsModel.StoragesSetting.DataSaveVolDay = vol;
                _mainSettingsModel.StoragesSetting.SaveDataTypeDay =
                    ((int)(TypeSaveData)CmbxSaveDataTypeDay.SelectedItem).ToString();
                //------
                int.TryParse(TxbxDataSaveVolWeek.Text, out vol);

                _mainSettingsModel.StoragesSetting.DataSaveVolWeek = vol;
                _mainSettingsModel.StoragesSetting.SaveDataTypeWeek =
                    ((int)(TypeSaveData)CmbxSaveDataTypeWeek.SelectedItem).ToString();
                //------
                int.TryParse(TxbxDataSaveVolMonth.Text, out vol);

                _mainSettingsModel.StoragesSetting.DataSaveVolMonth = vol;
                _mainSettingsModel.StoragesSetting.SaveDataTypeMonth =
                    ((int)(TypeSaveData)CmbxSaveDataTypeMonth.SelectedItem).ToString();
                //------

            }
            catch (Exception e)
            {
                _main.AddToLogFatalError(e.ToString());
            }
        }

        private void ChbxIndividualSave_OnClick(object sender, RoutedEventArgs e)
        {
            EnableControlAll(ChbxIndividualSave.IsChecked == true);
        }

        /// <summary>
        /// True disables the per-timeframe grid and false enables it; used both by loading and by
        /// the individual-save checkbox.
        /// </summary>
        private void EnableControlAll(bool isChecked)
        {
            GridEachTimeFrame.IsEnabled = !isChecked;
        }

        private void BtnPathHistoryStorageDb_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog ofd = new OpenFileDialog();
            if (ofd.ShowDialog() == true)
            {
                // Only file names ending in mdf are taken, and the comparison is case-sensitive,
                // so a file ending in MDF leaves the text box unchanged, as does cancelling the
                // dialog.
                if (ofd.FileName.EndsWith("mdf"))
                {
                    TxbxPathHistoryStorageDb.Text = ofd.FileName;
                }
            }
        }

        /// <summary>
        /// Unchecking disables the database fields and drops the cached symbol list, so the next
        /// export reconnects; it also closes the open connection.
        /// </summary>
        private void ChbxIsUseDb_Click(object sender, RoutedEventArgs e)
        {
            if (ChbxIsUseDb.IsChecked == true)
                GridSaveToDb.IsEnabled = true;
            else
            {
                GridSaveToDb.IsEnabled = false;
                _symbolList = null;


                if (con != null && con.State == System.Data.ConnectionState.Open)
                    con.Close();
            }
        }

        /// <summary>
        /// Builds a connection string from the form, opens or reuses the shared connection, and
        /// creates missing tables. It then refreshes every terminal storage's security list,
        /// reloads the symbol list and reports what is being saved.
        /// </summary>
        private void BtnTestConnect_Click(object sender, RoutedEventArgs e)
        {
            string cnString;
            // An empty login selects LocalDB with the mdf file from the text box attached and
            // Windows authentication. If the path is empty too, the method returns and shows
            // nothing.
            if (string.IsNullOrEmpty(TxbxLogin.Text))
            {

                if (string.IsNullOrEmpty(TxbxPathHistoryStorageDb.Text)) return;

                cnString = new SqlConnectionStringBuilder
                {
                    DataSource = @"(LocalDB)\MSSQLLocalDB",
                    AttachDBFilename = TxbxPathHistoryStorageDb.Text,
                    IntegratedSecurity = true
                }.ConnectionString;
            }
            else
            {
                // With a login, SQL Server authentication is used against the server name typed in
                // the form; the database name comes from the stored settings, which this form does
                // not edit.
                cnString = new SqlConnectionStringBuilder
                {
                    DataSource = TxbxNameServer.Text ?? string.Empty,
                    InitialCatalog = _mainSettingsModel.StoragesSetting.NameDb ?? string.Empty,
                    UserID = TxbxLogin.Text,
                    Password = TxbxPas.Text ?? string.Empty,
                    IntegratedSecurity = false
                }.ConnectionString;
            }

            try
            {
                string outputMessage;
                // A closed connection is disposed and rebuilt with the new string. An open one is
                // reused as is, so changes to the server, login or path take effect only after it
                // has been closed, for example by unchecking the use-database box.
                if (con != null)
                {
                    if (con.State == System.Data.ConnectionState.Closed)
                    {
                        con.Dispose();
                        con = new SqlConnection(cnString);
                    }
                }
                else
                    con = new SqlConnection(cnString);


                // Пытаемся подключиться к БД (открытое соединение уже подключено)
                if (con.State == System.Data.ConnectionState.Closed)
                    con.Open();

                // Проверяем что есть все таблицы каких нет создаём.
                CreateTables(con);

                // Подгружаем все тикеры на которые есть таблицы.
                ObservableCollection<TerminalStorages> tStorages = _mainSettingsModel.AllTerminalStoragesList;
                // Runs for every terminal storage even when CreateTables has just done the same
                // refresh because the symbols table was empty.
                foreach (var item in tStorages)
                {
                    item.RefreshSecurityList(_main.ListAllSecurities, con);
                }

                // Какие тикеры есть в таблице symbols
                _symbolList = SqlHistoryRequests.GetSecurityList(con);

                // The message reflects the saved settings in the model, not the current
                // checkboxes. With quotes, ticks and orders log all on, it reads "Сохранение qoute
                // и alltrades и OrdersLog".
                if (_mainSettingsModel.StoragesSetting.IsSaveQoutes == false &&
                    _mainSettingsModel.StoragesSetting.IsSaveTicks == false &&
                    _mainSettingsModel.StoragesSetting.IsSaveOrdersLog == false)
                {
                    outputMessage = @"Сохранение в Db отключено";
                }
                else if(_mainSettingsModel.StoragesSetting.IsSaveQoutes == true)
                {
                    if (_mainSettingsModel.StoragesSetting.IsSaveTicks == true)
                    {
                        outputMessage = @"Сохранение qoute и alltrades";
                    }
                    else
                    {
                        outputMessage = @"Сохранение только qoutes";
                    }

                    if (_mainSettingsModel.StoragesSetting.IsSaveOrdersLog == true)
                    {
                        outputMessage += @" и OrdersLog";
                    }
                }
                else if(_mainSettingsModel.StoragesSetting.IsSaveTicks == true)
                {
                    if (_mainSettingsModel.StoragesSetting.IsSaveOrdersLog == true)
                    {
                        outputMessage = @"Сохранение alltrades и OrdersLog";
                    }
                    else
                    {
                        outputMessage = @"Сохранение только alltrades";
                    }
                }
                else
                {
                    outputMessage = @"Сохранение только OrdersLog";
                }

                // The note that ticks are off is appended directly, with no separator.
                if (_mainSettingsModel.StoragesSetting.IsNotSaveTicsk == true)
                {
                    outputMessage += @"Сохранение ticks отключено";
                }

                // Выводим результат работы в текстбокс
                TxbxResultConnection.Text = "Подключение есть \n" + outputMessage + "\n";
                // TimeSpan.Minutes is only the minutes component, so 2 hours 5 minutes since last
                // shows 5. The two counters are static fields of TerminalStorages.
                TxbxResultConnection.Text += string.Format("{0} мин {1} из {2}", (DateTime.Now - last).Minutes,
                    TerminalStorages.cCountReadSecurity, TerminalStorages.cCountAllSecurity);

                // Формируем структуру для каждого из тикеров что бы сохранять класс сделки и котировки по символу не с GUID а с id из бд.
                SetIdForSymbolCategory();
            }
            catch (Exception exception)
            {
                // Any failure, including a failed open or table creation, is logged by its message
                // only, and the result box shows the connection string that was tried.
                _main.AddToLogFatalError(string.Format(" UcStoragesSetting:BtnTestConnect_Click -  {0}", exception.Message));
                TxbxResultConnection.Text = "Подключения нет \n" + cnString;
            }
        }

        /// <summary>
        /// Checks run in this order: symbols, then trades, then orders log. Creating the trades
        /// table also creates the orders-log table, so when both are missing the orders-log table
        /// exists before the third check runs.
        /// </summary>
        private void CreateTables(SqlConnection myConn)
        {
            // В таблице symblos нет нужного тикера - создаём
            if (SqlHistoryRequests.GetSecurityList(myConn).Count == 0)
            {
                // An empty symbols table is filled by refreshing every terminal's security list
                // through this connection.
                CreateSymbols(myConn);
            }

            // Нет таблицы alltrades - создаём
            if (!SqlHistoryRequests.IsTableExsist(myConn, ConstantsStorages.ALLTRADES_TABLE_NAME))
            {
                CreateAllTrades(myConn);
            }

            if (!SqlHistoryRequests.IsTableExsist(myConn, ConstantsStorages.ORDER_LOG_TABLE_NAME))
            {
                CreateOrdersLog(myConn);
            }
        }

        private void CreateSymbols(SqlConnection myConn)
        {
            ObservableCollection<TerminalStorages> tStorages = _mainSettingsModel.AllTerminalStoragesList;

            foreach (var item in tStorages)
            {
                item.RefreshSecurityList(_main.ListAllSecurities, myConn);
            }
        }

        /// <summary>
        /// The table name is inserted with string.Format, so the constant must be a plain
        /// identifier. The symbol column holds the integer id of a symbols row. After the trades
        /// table, the orders-log table is created as well.
        /// </summary>
        private void CreateAllTrades(SqlConnection myConn)
        {
            SqlCommand command = new SqlCommand();
            command.CommandText = string.Format(@"CREATE TABLE [dbo].[{0}]
(
	[Id] BIGINT NOT NULL PRIMARY KEY IDENTITY, 
    [datetime] BIGINT NOT NULL, 
    [symbol] INT NOT NULL, 
    [price] FLOAT NOT NULL, 
    [quantity] INT NOT NULL, 
    [buysell] char NOT NULL, 
    [period] CHAR NULL, 
    [tradeno] BIGINT NOT NULL, 
    [orderno] BIGINT NOT NULL, 
    [moment] DATETIME2 NULL
)", ConstantsStorages.ALLTRADES_TABLE_NAME);

            command.Connection = myConn;
            command.ExecuteNonQuery();

            CreateOrdersLog(myConn);
        }

        /// <summary>
        /// CREATE TABLE fails in SQL Server when the table already exists; that exception reaches
        /// the catch in the connection test.
        /// </summary>
        private void CreateOrdersLog(SqlConnection myConn)
        {
            SqlCommand command = new SqlCommand();
            command.CommandText = string.Format(@"CREATE TABLE [dbo].[{0}]
(
	[Id] BIGINT NOT NULL PRIMARY KEY IDENTITY, 
    [transactionid] BIGINT NOT NULL, 
    [orderno] BIGINT NOT NULL, 
    [secid] INT NOT NULL, 
    [datetime] BIGINT NOT NULL, 
    [accruedint] FLOAT NOT NULL, 
    [yield] FLOAT NOT NULL, 
    [price] FLOAT NOT NULL, 
    [quantity] BIGINT NOT NULL, 
    [balance] BIGINT NOT NULL, 
    [buysell] CHAR(1) NOT NULL, 
    [moment] DATETIME2 NULL
)", ConstantsStorages.ORDER_LOG_TABLE_NAME);
            command.Connection = myConn;
            command.ExecuteNonQuery();
        }

        private void ChbxIsLoadFromDb_Click(object sender, RoutedEventArgs e)
        {
        }


        private void ChbxIsNotSvaeTicsk_Click(object sender, RoutedEventArgs e)
        {
        }

        private void BtnPathHistoryStorageToCsv_Click(object sender, RoutedEventArgs e)
        {
            // Opens at the default storage path. The choice is taken only on OK with a directory
            // that exists.
            using (
                System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog
                {
                    SelectedPath = DataStorage.DefaultStoragesPath
                })
            {
                System.Windows.Forms.DialogResult result = dialog.ShowDialog();
                if (result == System.Windows.Forms.DialogResult.OK && Directory.Exists(dialog.SelectedPath))
                {
                    TxbxPathHistoryStorageToCsv.Text = dialog.SelectedPath;
                }
            }
        }

        private void BtnUnLoad_Click(object sender, RoutedEventArgs e)
        {
            // Выгружаем все обезличенные тики
            if (_symbolList == null || _symbolList.Count == 0)
            {
                BtnTestConnect_Click(sender, e);
            }

            if (_symbolList == null) return;

            _symbolList.ForEach(WriteTickToTxtFromDb);
        }

        /// <summary>
        /// Берём из DB список всех обезличеннных тиков по Id.
        /// </summary>
        /// <param name="model">Id по которому будем выбирать </param>
        
        private void WriteTickToTxtFromDb(SymbolIdStoragesDbModel model)
        {
            try
            {
                // Uses the shared connection, so it works only after a connection test has opened
                // it. A failure for one symbol is logged to the debugger, and the export goes on
                // with the next symbol.
                List<Tick> list = SqlHistoryRequests.GetTicksById(con, model.SecId);

                // A symbol with no ticks gets no file and no folder.
                if (list.Count != 0)
                {
                    WriteToTxt(model, list);
                }
            }
            catch (Exception e)
            {
                Debugger.Log(0, Debugger.DefaultCategory,
                    "[UcStoragesSetting:WriteTickToTxtFromDb] " + e);
            }
        }

        /// <summary>
        /// Writes one symbol's ticks to a zip file under the CSV path, in
        /// securities\&lt;folder&gt;\, creating the folders as needed. File.Create overwrites a
        /// file with the same name.
        /// </summary>
        private void WriteToTxt(SymbolIdStoragesDbModel model, List<Tick> listTicks)
        {
            try
            {
                string[] str = { "", "", "" };

                string path = TxbxPathHistoryStorageToCsv.Text + @"\securities";

                if (!Directory.Exists(path))
                {
                    DirectoryInfo directoryInfo = new DirectoryInfo(path);
                    
                    directoryInfo.Create();
                }

                // Чтоб папки не накапливались, удалим начало из имени папки.
                string dateFirstTick = listTicks[listTicks.Count - 1].Time.ToString("yyyy-MM-dd HH:mm:ss.fff");
                // The last list element is taken as the first tick and element 0 as the last, so
                // the list is expected newest first.
                string dateLastTick = listTicks[0].Time.ToString("yyyy-MM-dd HH:mm:ss.fff");

                // The part up to the last '-' of the stamp is yyyy-MM. When the first tick's stamp
                // contains the same year and month, the last stamp keeps only dd HH:mm:ss.fff, so
                // the file is named like SYMBOL_17 18-45-12.500.Be after colons are replaced.
                if (dateFirstTick.Contains(dateLastTick.Substring(0, dateLastTick.LastIndexOf("-", StringComparison.InvariantCulture))) == true)
                {
                    dateLastTick = dateLastTick.Remove(0, dateLastTick.LastIndexOf("-", StringComparison.InvariantCulture) + 1);
                }


                // The folder name is ClassCode@Symbol-<first tick stamp>Be. Colons are replaced
                // with '-' because Windows paths cannot contain them.
                string folder = string.Format(@"{0}@{1}-{2}Be", model.ClassCode,
                    model.Symbol,
                    dateFirstTick);
                folder = folder.Replace(':', '-');

                string pathFile = string.Format(@"{0}_{1}.Be", model.Symbol,
                    dateLastTick);
                pathFile = pathFile.Replace(':', '-');


                path = string.Format(@"{0}\{1}", path, folder);

                if (!Directory.Exists(path))
                {
                    DirectoryInfo directoryInfo = new DirectoryInfo(path);
                    directoryInfo.Create();
                }

                path += @"\" + pathFile;

                FileStream file = File.Create(path);
                ZipArchive zip = new ZipArchive(file, ZipArchiveMode.Create);

                // The single zip entry is named with the last stamp, possibly shortened, and keeps
                // its colons.
                Stream stream = zip.CreateEntry(dateLastTick).Open();


                // Encoding.ASCII turns any non-ASCII character in the symbol into '?'.
                StreamWriter sw = new StreamWriter(stream, System.Text.Encoding.ASCII);

                foreach (Tick t in listTicks)
                {
                    str[0] = model.Symbol;
                    str[1] = t.Time.ToString("yyyy-MM-dd HH:mm:ss.fff");
                    double pr = t.Bid;

                    // Price choice: when only the bid size is set, Bid is used; when only the ask
                    // size is set, Ask; otherwise, with both or neither set, Last. For example,
                    // BidSize 0 and AskSize 10 writes Ask.
                    if (t.BidSize != 0 && t.AskSize == 0)
                    {
                        pr = t.Bid;
                    }
                    else if (t.AskSize != 0 && t.BidSize == 0)
                    {
                        pr = t.Ask;
                    }
                    else
                    {
                        pr = t.Last;
                    }

                    // double.ToString uses the current culture, so the decimal separator can be a
                    // comma. Each line reads Symbol;stamp;price.
                    str[2] = pr.ToString();

                    sw.WriteLine(str[0] + ";" + str[1] + ";" + str[2]);
                }

                // The writer, the archive and the file are closed in this order; disposing the
                // archive writes its directory, which has to happen before the file closes.
                sw.Close();
                zip.Dispose();
                file.Close();
            }
            catch (Exception e)
            {
                Debugger.Log(0, Debugger.DefaultCategory, "[UcStoragesSetting:WriteToCsv] " + e);
            }
        }

        /// <summary>
        /// For each stored symbol row, finds the first per-board setting whose board code equals
        /// the row's class code. If that board has a selected security with the same code, the
        /// row's database id is given to it. Rows with no matching board or security are skipped.
        /// </summary>
        private void SetIdForSymbolCategory()
        {
            // TickBgn -> SecInfoUpdate приходит список всех бумаг.

            ObservableCollection<SymbolStoragesSettingModel> listSimbolSetting = _mainSettingsModel.AllSymbolStoragesSettingList;

            // Для каждого инструмента в раетанных таблицах seclist выписываем его класс id
            _symbolList.ForEach(item =>
            {
                // Если класса такого нет то этого инструмента нет подходим к следующему
                if (listSimbolSetting.FirstOrDefault(x => x.BoardCode == item.ClassCode) == null) return;

                // Если инструментов на которые стоит сохранять в бд не нашли то и это проходим
                SymbolStoragesSettingModel symbolCategory =
                    listSimbolSetting.FirstOrDefault(x => x.BoardCode == item.ClassCode);
                // Symbol settings with no selected security are ignored instead of compared.
                if (symbolCategory.SimbolSetting.FirstOrDefault(x => x.SelectedSecurity != null && x.SelectedSecurity.Seccode == item.Symbol) == null) return;

                symbolCategory.SetSymbolId(item.Symbol, item.SecId);
            });
        }
    }
}
