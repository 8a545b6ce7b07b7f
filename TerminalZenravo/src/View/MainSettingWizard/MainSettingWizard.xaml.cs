/*
 * Shows one settings page at a time in GridWizard, picked by the item selected in the settings
 * tree. Both constructors keep the terminals and data objects, then LoadSettingTerminals takes the
 * shared settings model and the foreign instrument list from them. Every page gets that same
 * settings object and a reference back to this window. Pages edit the model directly and call
 * ReloaderControlMainSetting to write it to file, and they use this window for logging and message
 * boxes. The save button writes the model and closes the window. The cancel button only closes it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;
using Adapter;
using Adapter.Model.CryptoProxy;
using Adapter.Properties;
using Adapter.ViewModel;
using Adapter.ViewModel.CryptoProxyWizard;
using ModulSolution.Model;
using NLog;
using BelbeNor;
using BelbeNor.CommonSettings;
using BelbeNor.Models;
using BelbeNor.Table;
using TerminalZenravo.Logik;
using TerminalZenravo.View.MainSettingWizard.CommonSetting;
using TerminalZenravo.View.MainSettingWizard.CommonSetting.TerminalsSetting;
using TerminalZenravo.View.MainSettingWizard.ForvardTestSetting;
using TerminalZenravo.View.MainSettingWizard.SourceDataSetting;
using TerminalZenravo.View.MainSettingWizard.StoragesSetting;
using TerminalZenravo.View.MainSettingWizard.UcTestingSetting;

namespace TerminalZenravo.View.MainSettingWizard
{
    /// <summary>
    /// Maket with wizards for Settings ETS.
    /// </summary>
    public partial class MainSetting
    {

        #region Fields

        /// <summary>
        /// Never assigned in this class.
        /// </summary>
        private MainSettingsModel _settings;
        /// <summary>
        /// The same collection object as _data.ForeignInstrumentModelList; of all the pages, only
        /// the IB TWS page receives it.
        /// </summary>
        private ObservableCollection<ForeignInstrumentModel> _listInst;
        private AllTerminals _allTerminals;
        private DataRobots _data;
        private Storages _storageItem;

        /// <summary>
        /// Named "MainSetting" logger; AddToLogFatalError writes through it.
        /// </summary>
        public Logger Logger = LogManager.GetLogger("MainSetting");
        /// <summary>
        /// Copied from MainWindow.LogError when the window is created.
        /// </summary>
        public Logger LogError = MainWindow.LogError;

        /// <summary>
        /// Показанные страницы настроек, последняя - текущая
        /// </summary>
        public List<UIElement> UcSettings = new List<UIElement>();
        /// <summary>
        /// Counts every page shown so far, repeats included: choosing the same tree item twice adds
        /// two entries.
        /// </summary>
        public int UcSettingsCount => UcSettings.Count;
        /// <summary>
        /// The page now in GridWizard; null until the first tree selection that builds a page.
        /// </summary>
        public UIElement _userControl;
        /// <summary>
        /// The same AllTerminals instance the constructor received.
        /// </summary>
        public AllTerminals AllTerminalsInProject => _allTerminals;
        /// <summary>
        /// Инструменты всех терминалов
        /// </summary>
        public List<ISecurity> ListAllSecurities => _allTerminals.CurrentList;

        #endregion

        #region Constructor
        /// <summary>
        /// Constructor of MainSetting
        /// </summary>
        /// <param name="allTerminals">AllTerminals</param>
        /// <param name="data">DataRobots</param>
        /// <param name="StorageItem">Storages</param>
        public MainSetting(AllTerminals allTerminals, DataRobots data, Storages StorageItem)
        {
            InitializeComponent();
            _allTerminals = allTerminals;
            _data = data;
            _storageItem = StorageItem;
            // Throws at runtime if the resource key is missing; this overload sets a DataContext
            // and the menuItem overload does not.
            DataContext = Application.Current.Resources["ProxyWizardViewModel"];
            // Shows the names of data.FsItem joined by ", " in the title, e.g. "... - (A, B)".
            Title = $"{Adapter.Properties.Resources.MainSetting__Legend_MainSetting} - ({string.Join(", ", data.StratetgyFolderList.Select(z => z.Name).ToList())})";

            // Must come after _allTerminals and _data are assigned, because LoadSettingTerminals
            // reads both.
            LoadSettingTerminals();
        }
        /// <summary>
        /// Страницы правят настройки программы (настройки терминалов) и инструменты IB TWS
        /// </summary>
        private void LoadSettingTerminals()
        {
            // The same object as _allTerminals.MainSettings, so a page that edits _settings
            // changes the terminals' model too, and MainSettingsStore.Save writes that object.
            _settings = _allTerminals.MainSettings;
            // Holds a reference to the data's own collection, so later changes to that list show
            // up here.
            _listInst = _data.ForeignInstrumentModelList;
        }
        private void SetInstr(ObservableCollection<AvalibleInstrumentsModel> col)
        {
        }

        private void ClearIsSelected(List<AllInstrForTrwModel> col)
        {

        }

        private void SetCheckOnInst(List<AllInstrForTrwModel> col, string classCode, string shortName, string symbol)
        {

        }
        #endregion

        #region Constructor - Public SettingsStockExecut

        /// <summary>
        /// This overload takes no Storages, so _storageItem stays null and the optimization series
        /// page receives null.
        /// </summary>
        public MainSetting(AllTerminals allTerminals, DataRobots data, string menuItem)
        {
            InitializeComponent();
            _allTerminals = allTerminals;
            _data = data;
            // menuItem goes unused here, and DataContext stays unset.
            Title = $"{Adapter.Properties.Resources.MainSetting__Legend_MainSetting} - ({string.Join(", ", data.StratetgyFolderList.Select(z => z.Name).ToList())})";
            LoadSettingTerminals();
        }

        #endregion

        #region Установка для кнопок и слайдеров

        #region BtnCancel_Click - Обработчик кнопки закрытия и отмены Настройки

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Closes without calling MainSettingsStore.Save here.
            Close();
        }
        #endregion

        #region Обработчик кнопки применения и закрытия
        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            // Writes the shared model before closing, so the file holds its state at the moment of
            // the click.
            MainSettingsStore.Save(_settings, MainSettingsStore.PathSetting);
            Close();
        }

        #endregion
        /// <summary>
        /// Страница выбранного пункта дерева
        /// </summary>
        void TrvSetting_OnSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<Object> e)
        {
            // Stays null when the new item is none of the tree items below; the method then
            // returns and leaves the current page and UcSettings as they were.
            UIElement page = null;
            // Items are compared by reference to the named tree items. Each selection builds a new
            // page, and the test item puts two pages into one StackPanel.
            if (e.NewValue == TrvCommon) page = new UcCommonSetting(_settings, this);
            else if (e.NewValue == TrvQuik) page = new UcDdeGlassQuik(_allTerminals, _settings, this);
            else if (e.NewValue == TrvTrCon) page = new UcTrConSetting(_settings, this, _allTerminals);
            else if (e.NewValue == TrvCgate) page = new UcCgateSetting(_settings, this);
            else if (e.NewValue == TrvIbTws) page = new UcIbTwsSetting(_settings, this, _listInst);
            else if (e.NewValue == TrvTest) page = new StackPanel { Children = { new UcTestMain(_settings, this), new UcTestComiss(_settings, this) } };
            else if (e.NewValue == TrvOptimization) page = new UcOptimization(_data, _settings, this);
            else if (e.NewValue == TrvOptimizationSeries) page = new UcOptimizationSeries(_data, _settings, this, _allTerminals, _storageItem);
            else if (e.NewValue == TrvForvardTest) page = new UcForvardTest(_data, _settings, this);
            else if (e.NewValue == TrvChart) page = new UcChartSetting(_settings, this);
            else if (e.NewValue == TrvHistoryStorage) page = new UcStoragesSetting(_settings, this, _allTerminals);
            else if (e.NewValue == TrvSourceData) page = new UcSourceDataSetting(_settings, this);
            else if (e.NewValue == TrvProxy) page = new ProxySetting.PorxySetting(_settings, this);
            else if (e.NewValue == TrvNotice) page = new UcNoticeSetting.UcWizardMainSettingNotices(_settings, this);
            else if (e.NewValue == TrvNoticeEmail) page = new UcNoticeSetting.UcWizardNoticeEmailSignal(_settings, this);
            else if (e.NewValue == TrvNoticeSms) page = new UcNoticeSetting.UcWizardNoticeSmsSignal(_settings, this);
            else if (e.NewValue == TrvNoticeTelegram) page = new UcNoticeSetting.UcWizardNoticeTelegramSignal(_settings, this);
            else if (e.NewValue == TrvNoticeMusic) page = new UcNoticeSetting.UcWizardNoticeMusicSignal(_settings, this);
            else if (e.NewValue == TrvNoticeTxt) page = new UcNoticeSetting.UcWizardNoticeTxt(_settings, this);
            else if (e.NewValue == TrvTrading) page = new UcTradingSetting.UcTrading(_settings, this, _allTerminals);
            // Nothing is added or shown when the selection matches no page.
            if (page == null)
                return;
            // Appended on every selection; entries are never removed here.
            UcSettings.Add(page);
            _userControl = page;
            // Clearing takes the previous page out of the visual tree, which raises its Unloaded
            // event; UcTestMain, for example, saves into _settings and writes the file at that
            // point.
            GridWizard.Children.Clear();
            GridWizard.Children.Add(page);
        }

        /// <summary>
        /// Страница ушла: настройки, которые она сохранила, записываются в файл
        /// </summary>
        public void ReloaderControlMainSetting()
        {
            // Writes the whole shared model, not just the section of the calling page.
            MainSettingsStore.Save(_settings, MainSettingsStore.PathSetting);
        }

        public void AddToLogFatalError(string text)
        {
            // Logged at Fatal level.
            Logger.Fatal(text);
        }

        public void SaveErrorInTxtFile(string text)
        {
            // Appends the text plus a newline to Errors.txt in PatchsAndSetting.SetOfDirectory;
            // File.AppendAllText creates the file if it does not exist.
            File.AppendAllText(Path.Combine(PatchsAndSetting.SetOfDirectory, "Errors.txt"), text + Environment.NewLine);
        }

        public void MessageWarning(string text)
        {
            // Modal box with the window title as its caption.
            MessageBox.Show(text, Title, MessageBoxButton.OK, MessageBoxImage.Warning);
        }

        public void MessageInformation(string text)
        {
            MessageBox.Show(text, Title, MessageBoxButton.OK, MessageBoxImage.Information);
        }

        #endregion

        /// <summary>
        /// The handler type for OnCloseForm; it takes no arguments.
        /// </summary>
        public delegate void CloseForm();
        /// <summary>
        /// Raised only through Raise_CloseForm; nothing happens when no handler is attached.
        /// </summary>
        public event CloseForm OnCloseForm;
        public void Raise_CloseForm()
        {
            // Reads the event once per check and once per call, so a handler removed between the
            // two on another thread can cause a null call.
            if (OnCloseForm != null) OnCloseForm();
        }

    }
}
