/*
 * Wizard page for the location of CSV history data. On Loaded it shows either the stored file path
 * or the stored folder path, as chosen by HistoryStorageSetting.Default.Path. On Unloaded it
 * writes the box back into HistoryStorageSetting.Default and asks the main window to reload. The
 * browse button opens a folder picker or a file dialog depending on the type combo box. The
 * refresh-interval combo enables or disables the day and time boxes.
 */
using System.Windows;
using System.Windows.Controls;
using Ets.Service.Provider;
using Microsoft.Win32;
using NLog;
using BelbeNor.CommonSettings;
using TerminalZenravo.View.Trading;

namespace TerminalZenravo.View.MainSettingWizard.SourceDataSetting
{
    /// <summary>
    /// Логика взаимодействия для UcSourceDataSetting.xaml
    /// </summary>
    public partial class UcSourceDataSetting : UserControl
    {
        /// <summary>
        /// Окно для отслеживания дат доступа!
        /// </summary>
        private MainSetting _main;

        private BelbeNor.CommonSettings.MainSettingsModel _mainSettingsModel;



        /// <summary>
        /// Only builds the controls: no load or save handlers are attached and _main stays null, so
        /// the page then neither reads nor writes settings.
        /// </summary>
        public UcSourceDataSetting()
        {
            InitializeComponent();
        }

        public UcSourceDataSetting(BelbeNor.CommonSettings.MainSettingsModel setting, MainSetting main)
        {
            InitializeComponent();
            _mainSettingsModel = setting;
            _main = main;

            Loaded += delegate
            {
                LoadSetting();
            };

            Unloaded += UcStoragesSetting_OnUnloaded;
            FormLoader.ApplyAccess(_main.Title, this);

            FormLoader.AddLoadedAndUnloadedEvents(this, true);
        }

        /// <summary>
        /// Выполняет загрузку настроек!
        /// </summary>
        private void LoadSetting()
        {
            // Any Path other than PathToFile, including Defaults, shows the checked folder path.
            TxbxPathHistoryStorageToCsv.Text = HistoryStorageSetting.Default.Path.Equals(FolderType.PathToFile)
                ? FormLoader.CheckingLoadFile(HistoryStorageSetting.Default.PathFile)
                : FormLoader.CheckingLoadDirectory(HistoryStorageSetting.Default.PathFolder);
        }

        /// <summary>
        /// Закрывает страницу с настройками торгового робота!
        /// </summary>
        private void CloseUcTrading()
        {
            var main = FormLoader.CloseForm(Parent, this, typeof(StackPanel));
        }

        /// <summary>
        /// Вызывается при закрытии страницы
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UcStoragesSetting_OnUnloaded(object sender, RoutedEventArgs e)
        {
            Save();
            _main.ReloaderControlMainSetting();
        }

        /// <summary>
        /// Выполняет сохранение настроек!
        /// </summary>
        private void Save()
        {
            // An empty box sets Path to Defaults and stores whatever CheckingSaveDirectory returns
            // for the empty box; PathFile is left untouched in this branch.
            if (TxbxPathHistoryStorageToCsv.Text == "")
            {
                HistoryStorageSetting.Default.Path = FolderType.Defaults;
                HistoryStorageSetting.Default.PathFolder =
                    FormLoader.CheckingSaveDirectory(TxbxPathHistoryStorageToCsv);
            }
            else
            {
                // The kind is decided by CheckingSaveFile: an empty result means the text is
                // stored as a folder, anything else as a file. Both PathFile and PathFolder are
                // then written, each from its own check.
                HistoryStorageSetting.Default.Path =
                    FormLoader.CheckingSaveFile(TxbxPathHistoryStorageToCsv) == ""
                        ? FolderType.PathToFolder
                        : FolderType.PathToFile;
                HistoryStorageSetting.Default.PathFile = FormLoader.CheckingSaveFile(TxbxPathHistoryStorageToCsv);
                HistoryStorageSetting.Default.PathFolder = FormLoader.CheckingSaveDirectory(TxbxPathHistoryStorageToCsv);
            }

        }

        /// <summary>
        /// Выоплняет выбор пути к папке или файлу с котировками
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnPathSuppliesData_Click(object sender, RoutedEventArgs e)
        {
            // With nothing selected, the click does nothing. The combo text is compared with the
            // FolderType member names, so an item matches only if it is spelled exactly like
            // PathToFolder or PathToFile.
            if (CmbxTypeFile.SelectedValue != null)
            {
                if (CmbxTypeFile.Text == FolderType.PathToFolder.ToString())
                {
                    FormLoader.FindFolderPathFromVisual(TxbxPathHistoryStorageToCsv);
                }
                else if (CmbxTypeFile.Text == FolderType.PathToFile.ToString())
                {
                    FormLoader.OpenFileDialog(TxbxPathHistoryStorageToCsv, "Файлы csv | *.csv|All files (*.*)|*.*");
                }
            }
        }

        private void CmbxIntervalRefresh_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Index 0 disables both the day and the time boxes; every other index enables them.
            if (CmbxIntervalRefresh.SelectedIndex == 0)
            {
                CmbxDayRefresh.IsEnabled = false;
                CmbxTimeRefresh.IsEnabled = false;
            }
            else
            {
                CmbxDayRefresh.IsEnabled = true;
                CmbxTimeRefresh.IsEnabled = true;
            }
        }
    }
}
