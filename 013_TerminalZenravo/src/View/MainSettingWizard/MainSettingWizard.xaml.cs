using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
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
        private ObservableCollection<ForeignInstrumentModel> _listInst;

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
            // Throws at runtime if the resource key is missing; this overload sets a DataContext
            // and the menuItem overload does not.
            DataContext = Application.Current.Resources["ProxyWizardViewModel"];
            // Shows the names of data.FsItem joined by ", " in the title, e.g. "... - (A, B)".
            Title = $"{Adapter.Properties.Resources.MainSetting__Legend_MainSetting} - ({string.Join(", ", data.StratetgyFolderList.Select(z => z.Name).ToList())})";

            LoadSettingTerminals();
        }
        private void LoadSettingTerminals()
        {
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

        public MainSetting(AllTerminals allTerminals, DataRobots data, string menuItem)
        {
            InitializeComponent();
            // menuItem and allTerminals go unused here, and DataContext stays unset.
            Title = $"{Adapter.Properties.Resources.MainSetting__Legend_MainSetting} - ({string.Join(", ", data.StratetgyFolderList.Select(z => z.Name).ToList())})";
            LoadSettingTerminals();
        }

        #endregion

        #region Установка для кнопок и слайдеров

        #region BtnCancel_Click - Обработчик кнопки закрытия и отмены Настройки

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
        #endregion

        #region Обработчик кнопки применения и закрытия
        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        #endregion
        void TrvSetting_OnSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<Object> e)
        {
        }

        #endregion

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
