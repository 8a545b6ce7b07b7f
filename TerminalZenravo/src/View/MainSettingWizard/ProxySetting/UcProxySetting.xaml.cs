/*
 * Provides the proxy pages of the settings wizard. PorxySetting shows the stored proxy-list update
 * frequency when it is loaded. When it is unloaded, it writes the edited value back and asks the
 * owning MainSetting window to reload. WinAddProxyList turns two combo-box selections into a proxy
 * type name and a field separator character, then appends a new UserProxy built from its text
 * boxes to ProxyListSetting.Default.UserProxy. WinCryptoProxySettings only closes itself, with
 * DialogResult set to false on cancel.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Ets.Model.Model;
using Microsoft.Win32;
using NLog;
using BelbeNor.CommonSettings;
using StyleAndControls.Controls;
using StyleAndControls.Model;
using TerminalZenravo.View.Trading;

namespace TerminalZenravo.View.MainSettingWizard.ProxySetting
{
    /// <summary>
    /// Логика взаимодействия для UcProxySetting.xaml
    /// </summary>
    public partial class PorxySetting : UserControl
    {
        /// <summary>
        /// Окно для отслеживания дат доступа!
        /// </summary>
        private MainSetting _main;

        private BelbeNor.CommonSettings.MainSettingsModel _mainSettingsModel;

        public PorxySetting(BelbeNor.CommonSettings.MainSettingsModel setting, MainSetting main)
        {
            InitializeComponent();
            _mainSettingsModel = setting;
            _main = main;

            // Settings are read on Loaded rather than in the constructor, so the box is refilled
            // from ProxyListSetting.Default each time the control enters the visual tree.
            Loaded += delegate
            {
                LoadSetting();
            };

            Unloaded += UcTrading_OnUnloaded;
            // FormLoader.ApplyAccess receives the main window's title together with this control;
            // the registration below is done once, in the constructor.
            FormLoader.ApplyAccess(_main.Title, this);

            FormLoader.AddLoadedAndUnloadedEvents(this, true);
        }

        /// <summary>
        /// Вызывается при закрытии страницы
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UcTrading_OnUnloaded(object sender, RoutedEventArgs e)
        {
            // Save runs first, so the edited frequency is already in ProxyListSetting.Default when
            // ReloaderControlMainSetting is called.
            Save();
            _main.ReloaderControlMainSetting();
        }

        /// <summary>
        /// Выполняет загрузку настроек!
        /// </summary>
        private void LoadSetting()
        {
            // TimeSpan.ToString uses the constant format, which TimeSpan.TryParse in Save reads
            // back unchanged; a stored one and a half days shows as "1.12:00:00" and saves as the
            // same value.
            TxbxFrequencyUpdate.Text = ProxyListSetting.Default.FrequencyUpdate.ToString();
        }

        /// <summary>
        /// Закрывает страницу с настройками торгового робота!
        /// </summary>
        private void CloseUcTrading()
        {
            var main = FormLoader.CloseForm(Parent, this, typeof(StackPanel));
        }

        /// <summary>
        /// Выполняет сохранение настроек!
        /// </summary>
        private void Save()
        {
            // Empty or invalid text keeps the stored frequency. A plain number such as "5" parses
            // as 5 days.
            if (TimeSpan.TryParse(TxbxFrequencyUpdate.Text, out var frequencyUpdate))
                ProxyListSetting.Default.FrequencyUpdate = frequencyUpdate;
        }
    }


    /// <summary>
    /// Логика взаимодействия для WinAddProxyList.xaml
    /// </summary>
    public partial class WinAddProxyList : Window
    {
        /// <summary>
        /// Display labels of the separators. They fill both combo boxes and are also the texts that
        /// GetSeparatorField and BtnSave_Click compare the selected text against, so the item and
        /// the lookup must use the same string.
        /// </summary>
        public string FieldSeaparatorComma;
        public string FieldSeaparatorPeriod;
        public string FieldSeaparatorPeriodAndComma;
        public string FieldSeaparatorSpace;
        public string FieldSeaparatorTab;

        public WinAddProxyList()
        {
            InitializeComponent();
            FieldSeaparatorComma = "Запятая";
            FieldSeaparatorPeriod = "Точка";
            FieldSeaparatorPeriodAndComma = "Точка с запятой";
            FieldSeaparatorSpace = "Пробел";
            FieldSeaparatorTab = "Табическая";
            // The IP-type list reuses two separator labels: in BtnSave_Click the semicolon label
            // maps to "IpAndPort" and the tab label maps to "IpPortAndLoginPassword".
            CmbxTypeIp.Items.Add(FieldSeaparatorPeriodAndComma);
            CmbxTypeIp.Items.Add(FieldSeaparatorTab);
            CmbxTypeIp.SelectedIndex = 0;

            CmbxFieldsSeparator.Items.Add(FieldSeaparatorComma);
            CmbxFieldsSeparator.Items.Add(FieldSeaparatorPeriod);
            CmbxFieldsSeparator.Items.Add(FieldSeaparatorPeriodAndComma);
            CmbxFieldsSeparator.Items.Add(FieldSeaparatorSpace);
            CmbxFieldsSeparator.Items.Add(FieldSeaparatorTab);
            // Index 2 is the semicolon label, so the separator passed to UserProxy is ';' unless
            // the user changes it.
            CmbxFieldsSeparator.SelectedIndex = 2;
        }

        /// <summary>
        /// Builds the label-to-character table on each call and returns the character for the given
        /// label. Any text that is not one of the five labels throws ArgumentOutOfRangeException.
        /// </summary>
        private char GetSeparatorField(string separator)
        {
            var table = new Dictionary<string, char>
            {
                { FieldSeaparatorComma, ',' },
                { FieldSeaparatorPeriod, '.' },
                { FieldSeaparatorPeriodAndComma, ';' },
                { FieldSeaparatorSpace, ' ' },
                { FieldSeaparatorTab, '\t' },
            };
            return table.ContainsKey(separator) ? table[separator] : throw new ArgumentOutOfRangeException();
        }

        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            // ComboBox.Text holds the selected label, which is turned into the type name stored in
            // UserProxy; any other text shows a message and returns before anything is added.
            var proxyTypeIp = CmbxTypeIp.Text;
            if (proxyTypeIp == FieldSeaparatorPeriodAndComma)
            {
                proxyTypeIp = "IpAndPort";
            }
            else if (proxyTypeIp == FieldSeaparatorTab)
            {
                proxyTypeIp = "IpPortAndLoginPassword";
            }
            else
            {
                FormLoader.MessageBox("Выбран не верный тип Ip");
                return;
            }

            // The separator lookup runs only after the type check has passed.
            var separatorField = GetSeparatorField(CmbxFieldsSeparator.Text);

            // The new proxy is appended to the shared settings list with the raw texts of the
            // boxes; port, login and password are passed as strings exactly as typed.
            ProxyListSetting.Default.UserProxy.Add(new UserProxy(TxbxName.Text, proxyTypeIp,
                separatorField, TxbxIp.Text, TxbxPort.Text, TxbxLogin.Text, TxbxPassword.Text));

            Close();
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        /// <summary>
        /// Lets the user pick a text file, starting from the current path when
        /// FormLoader.CheckingLoadFile returns a non-empty one. Whatever path is in the box
        /// afterwards is handed to ProtocolProxyManager.ReadProtocol; a cancelled dialog leaves the
        /// box as it was, and ReadProtocol still receives that previous text.
        /// </summary>
        private void BthPathLoad_Click(object sender, RoutedEventArgs e)
        {
            var fileDialog = new OpenFileDialog { Filter = "Текстовый файл | *.txt" };
            if (TxbxPathSave.Text != "")
            {
                var fileLoadBtn = FormLoader.CheckingLoadFile(TxbxPathSave.Text);
                if (fileLoadBtn != "")
                    fileDialog.FileName = fileLoadBtn;
            }

            if (fileDialog.ShowDialog() == true)
            {
                TxbxPathSave.Text = fileDialog.FileName;
            }

            var protocolManager = new ProtocolProxyManager();
            protocolManager.ReadProtocol(TxbxPathSave.Text);
        }
    }

    /// <summary>
    /// Логика взаимодействия для WinCryptoProxySettings.xaml
    /// </summary>
    public partial class WinCryptoProxySettings : Window
    {
        public WinCryptoProxySettings()
        {
            InitializeComponent();
        }

        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }
    }
}
