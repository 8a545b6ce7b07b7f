/*
 * Wizard page for sound notices, with seven rows, one per event: connect, disconnect, position
 * open, position close, order change, script signal and transaction end. Each row has a path box,
 * a browse button, a play button and a stop button. On Loaded each box is filled from its signal's
 * Default settings. On Unloaded, Save writes every box back, the MusicNoticeSet of the main
 * settings is passed to MusicSignals.Save, and the main window is asked to reload. All play and
 * stop buttons share a single MediaPlayer.
 */
using System;
using System.IO;
using System.Windows.Controls;
using System.Windows.Media;
using Ets.Model.DataModel.NoticeSettingsModel.MusicSignalModels;
using Ets.Model.DataModel.SettingsTerminal;
using Ets.Service.Provider;
using Microsoft.Win32;
using NLog;

namespace TerminalZenravo.View.MainSettingWizard.UcNoticeSetting
{
    /// <summary>
    /// Логика взаимодействия для UcWizardNoticeMusicSignal.xaml
    /// </summary>
    public partial class UcWizardNoticeMusicSignal : UserControl
    {
        /// <summary>
        /// Настройки программы: звуки страницы уходят в их MusicNoticeSet
        /// </summary>
        private BelbeNor.CommonSettings.MainSettingsModel _mainSettingsModel;

        /// <summary>
        /// Окно для отслеживания дат доступа!
        /// </summary>
        private MainSetting _main;

        /// <summary>
        /// One player for every row. Playing a row opens its file in place of whatever was open,
        /// and any stop button stops the current sound, no matter which row started it.
        /// </summary>
        private MediaPlayer _player = new MediaPlayer();

        /// <summary>
        /// Access rules and event registration are set up once here, while the paths themselves are
        /// read only when Loaded fires.
        /// </summary>
        public UcWizardNoticeMusicSignal(BelbeNor.CommonSettings.MainSettingsModel mainSettings, MainSetting main)
        {
            InitializeComponent();
            _mainSettingsModel = mainSettings;
            _main = main;

            // Because loading is tied to Loaded, the boxes are refilled from the signal settings
            // each time the page is shown again, replacing unsaved edits.
            Loaded += delegate
            {
                LoadSetting();
            };
            FormLoader.ApplyAccess(_main.Title, this);

            FormLoader.AddLoadedAndUnloadedEvents(this, true);

            Unloaded += UcWizardNoticeMusicSignal_OnUnloaded;
        }

        /// <summary>
        /// Загружает настройки
        /// </summary>
        private void LoadSetting()
        {
            // Each row follows the same rule. When the stored Path is PathToFile, the box shows
            // the checked file path; otherwise it shows the checked folder path, so Defaults and
            // PathToFolder both display the folder value.
            TxbxMusicConnectPath.Text = ConnectionSignal.Default.Path.Equals(FolderType.PathToFile)
                ? FormLoader.CheckingLoadFile(ConnectionSignal.Default.PathFile)
                : FormLoader.CheckingLoadDirectory(ConnectionSignal.Default.PathFolder);
            TxbxMusicDisconnectPath.Text = DisconnectionSignal.Default.Path.Equals(FolderType.PathToFile)
                ? FormLoader.CheckingLoadFile(DisconnectionSignal.Default.PathFile)
                : FormLoader.CheckingLoadDirectory(DisconnectionSignal.Default.PathFolder);
            TxbxMusicOpenPosPath.Text = OpenPosTransactionSignal.Default.Path.Equals(FolderType.PathToFile)
                ? FormLoader.CheckingLoadFile(OpenPosTransactionSignal.Default.PathFile)
                : FormLoader.CheckingLoadDirectory(OpenPosTransactionSignal.Default.PathFolder);
            TxbxMusicClosePosPath.Text = ClosePosTransactionSignal.Default.Path.Equals(FolderType.PathToFile)
                ? FormLoader.CheckingLoadFile(ClosePosTransactionSignal.Default.PathFile)
                : FormLoader.CheckingLoadDirectory(ClosePosTransactionSignal.Default.PathFolder);
            TxbxMusicChangeOrderPath.Text = ChangeOrderSignal.Default.Path.Equals(FolderType.PathToFile)
                ? FormLoader.CheckingLoadFile(ChangeOrderSignal.Default.PathFile)
                : FormLoader.CheckingLoadDirectory(ChangeOrderSignal.Default.PathFolder);

            TxbxMusicSignalFromScriptPath.Text = ScriptSignalSignal.Default.Path.Equals(FolderType.PathToFile)
                ? FormLoader.CheckingLoadFile(ScriptSignalSignal.Default.PathFile)
                : FormLoader.CheckingLoadDirectory(ScriptSignalSignal.Default.PathFolder);
            TxbxMusicTransactionPath.Text = TransactionEndSignal.Default.Path.Equals(FolderType.PathToFile)
                ? FormLoader.CheckingLoadFile(TransactionEndSignal.Default.PathFile)
                : FormLoader.CheckingLoadDirectory(TransactionEndSignal.Default.PathFolder);
        }

        /// <summary>
        /// Закрывает форму
        /// </summary>
        private void CloseFormNoticeMusicSignal()
        {
            var main = FormLoader.CloseForm(Parent, this, typeof(StackPanel));
        }

        /// <summary>
        /// Проигрывает последнюю музыку
        /// </summary>
        private void PlaySound(string pathSound)
        {
            // An empty path returns without touching the player. Any failure from building the Uri
            // or opening the media is caught and written to both MainWindow logs, so a bad path
            // never leaves this method as an exception.
            try
            {
                if (pathSound == "") return;
                // new Uri needs an absolute path or URI; a relative text such as "sound.wav"
                // throws UriFormatException, which the catch logs.
                _player.Open(new Uri(pathSound));
                _player.Play();
            }
            catch (Exception ex)
            {
                MainWindow.LogFile.Error(ex.ToString());
                MainWindow.LogError.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Открывает путь к нужному файлу
        /// </summary>
        /// <param name="textBox"></param>
        private void OpenPathToFile(TextBox textBox)
        {
            // Opens a file dialog filtered to mp3 and wav, preselecting the current file when the
            // box names an existing file. Only a confirmed choice changes the box. Exceptions, for
            // example from FileInfo on a path with invalid characters, are logged instead of
            // rethrown.
            try
            {
                var fileDialog = new OpenFileDialog { Filter = "Файлы mp3 и wav | *.mp3;*.wav|All files (*.*)|*.*" };
                if (textBox.Text != "")
                {
                    var fileInfo = new FileInfo(textBox.Text);
                    if (fileInfo.Exists)
                        fileDialog.FileName = fileInfo.FullName;
                }

                // ShowDialog returns a nullable bool; a cancel or close gives false or null, and
                // the box keeps its old text.
                if (fileDialog.ShowDialog() == true)
                {
                    textBox.Text = fileDialog.FileName;
                }
            }
            catch (Exception ex)
            {
                MainWindow.LogFile.Error(ex.ToString());
                MainWindow.LogError.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Открывает путь к звуку при подключении
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnMusicConnectPath_OnClick(object sender, System.Windows.RoutedEventArgs e)
        {
            OpenPathToFile(TxbxMusicConnectPath);
        }

        /// <summary>
        /// Проигрывает звук подключения
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnMusicConnectPlay_OnClick(object sender, System.Windows.RoutedEventArgs e)
        {
            PlaySound(TxbxMusicConnectPath.Text);
        }

        /// <summary>
        /// Останавливает воспроизведение звука подключения
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnMusicConnectStop_OnClick(object sender, System.Windows.RoutedEventArgs e)
        {
            // Stop acts on the shared player, so it halts whatever row is playing; the six other
            // stop handlers below do exactly the same.
            _player.Stop();
        }

        /// <summary>
        /// The disconnect, open-position, close-position, order-change, script-signal and
        /// transaction rows repeat the connect row's browse, play and stop pattern, each with its
        /// own text box.
        /// </summary>
        private void BtnMusicDisconnectPath_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            OpenPathToFile(TxbxMusicDisconnectPath);
        }

        private void BtnMusicDisconnectPlay_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            PlaySound(TxbxMusicDisconnectPath.Text);
        }

        private void BtnMusicDisconnectStop_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            _player.Stop();
        }

        private void BtnMusicOpenPosPath_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            OpenPathToFile(TxbxMusicOpenPosPath);
        }

        private void BtnMusicOpenPosPlay_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            PlaySound(TxbxMusicOpenPosPath.Text);
        }

        private void BtnMusicOpenPosStop_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            _player.Stop();
        }

        private void BtnMusicClosePosPath_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            OpenPathToFile(TxbxMusicClosePosPath);
        }

        private void BtnMusicClosePosPlay_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            PlaySound(TxbxMusicClosePosPath.Text);
        }

        private void BtnMusicClosePostStop_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            _player.Stop();
        }

        private void BtnMusicChangeOrderPath_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            OpenPathToFile(TxbxMusicChangeOrderPath);
        }

        private void BtnMusicChangeOrderPlay_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            PlaySound(TxbxMusicChangeOrderPath.Text);
        }

        private void BtnMusicChangeOrderStop_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            _player.Stop();
        }

        private void BtnMusicSignalFromScriptPath_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            OpenPathToFile(TxbxMusicSignalFromScriptPath);
        }

        private void BtnMusicSignalFromScriptPlay_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            PlaySound(TxbxMusicSignalFromScriptPath.Text);
        }

        private void BtnMusicSignalFromScriptStop_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            _player.Stop();
        }

        private void BtnMusicTransactionPath_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            OpenPathToFile(TxbxMusicTransactionPath);
        }

        private void BtnMusicTransactionPlay_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            PlaySound(TxbxMusicTransactionPath.Text);
        }

        private void BtnMusicTransactionStop_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            _player.Stop();
        }

        /// <summary>
        /// Вызывается при закрытии страницы
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UcWizardNoticeMusicSignal_OnUnloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Order matters: the signal Default settings are filled from the boxes first, then the
            // MusicNoticeSet is saved, then the main window reloads.
            Save();
            MusicSignals.Save(_mainSettingsModel.NoticeSet.MusicNoticeSet);
            _main.ReloaderControlMainSetting();
        }

        /// <summary>
        /// Сохраняет настройки
        /// </summary>
        private void Save()
        {
            // The same rule applies to every row. An empty box gives Defaults. Otherwise the row
            // gets PathToFolder when FormLoader.CheckingSaveFile returns an empty string, and
            // PathToFile when it returns a path. PathFile and PathFolder are both written whatever
            // the kind, each from its own check.
            ConnectionSignal.Default.Path = TxbxMusicConnectPath.Text == ""
                ? FolderType.Defaults
                : FormLoader.CheckingSaveFile(TxbxMusicConnectPath) == ""
                    ? FolderType.PathToFolder
                    : FolderType.PathToFile;
            ConnectionSignal.Default.PathFile = FormLoader.CheckingSaveFile(TxbxMusicConnectPath);
            ConnectionSignal.Default.PathFolder = FormLoader.CheckingSaveDirectory(TxbxMusicConnectPath);

            // Same rule as the connect row, applied to the disconnect signal and its box.
            DisconnectionSignal.Default.Path = TxbxMusicDisconnectPath.Text == ""
                ? FolderType.Defaults
                : FormLoader.CheckingSaveFile(TxbxMusicDisconnectPath) == ""
                    ? FolderType.PathToFolder
                    : FolderType.PathToFile;
            DisconnectionSignal.Default.PathFile = FormLoader.CheckingSaveFile(TxbxMusicDisconnectPath);
            DisconnectionSignal.Default.PathFolder = FormLoader.CheckingSaveDirectory(TxbxMusicDisconnectPath);

            OpenPosTransactionSignal.Default.Path = TxbxMusicOpenPosPath.Text == ""
                ? FolderType.Defaults
                : FormLoader.CheckingSaveFile(TxbxMusicOpenPosPath) == ""
                    ? FolderType.PathToFolder
                    : FolderType.PathToFile;
            OpenPosTransactionSignal.Default.PathFile = FormLoader.CheckingSaveFile(TxbxMusicOpenPosPath);
            OpenPosTransactionSignal.Default.PathFolder = FormLoader.CheckingSaveDirectory(TxbxMusicOpenPosPath);

            ClosePosTransactionSignal.Default.Path = TxbxMusicClosePosPath.Text == ""
                ? FolderType.Defaults
                : FormLoader.CheckingSaveFile(TxbxMusicClosePosPath) == ""
                    ? FolderType.PathToFolder
                    : FolderType.PathToFile;
            ClosePosTransactionSignal.Default.PathFile = FormLoader.CheckingSaveFile(TxbxMusicClosePosPath);
            ClosePosTransactionSignal.Default.PathFolder = FormLoader.CheckingSaveDirectory(TxbxMusicClosePosPath);

            ChangeOrderSignal.Default.Path = TxbxMusicChangeOrderPath.Text == ""
                ? FolderType.Defaults
                : FormLoader.CheckingSaveFile(TxbxMusicChangeOrderPath) == ""
                    ? FolderType.PathToFolder
                    : FolderType.PathToFile;
            ChangeOrderSignal.Default.PathFile = FormLoader.CheckingSaveFile(TxbxMusicChangeOrderPath);
            ChangeOrderSignal.Default.PathFolder = FormLoader.CheckingSaveDirectory(TxbxMusicChangeOrderPath);

            ScriptSignalSignal.Default.Path = TxbxMusicSignalFromScriptPath.Text == ""
                ? FolderType.Defaults
                : FormLoader.CheckingSaveFile(TxbxMusicSignalFromScriptPath) == ""
                    ? FolderType.PathToFolder
                    : FolderType.PathToFile;
            ScriptSignalSignal.Default.PathFile = FormLoader.CheckingSaveFile(TxbxMusicSignalFromScriptPath);
            ScriptSignalSignal.Default.PathFolder = FormLoader.CheckingSaveDirectory(TxbxMusicSignalFromScriptPath);

            // The last row uses the same rule for the transaction-end signal; the seven rows are
            // independent, so one row's kind does not affect the others.
            TransactionEndSignal.Default.Path = TxbxMusicTransactionPath.Text == ""
                ? FolderType.Defaults
                : FormLoader.CheckingSaveFile(TxbxMusicTransactionPath) == ""
                    ? FolderType.PathToFolder
                    : FolderType.PathToFile;
            TransactionEndSignal.Default.PathFile = FormLoader.CheckingSaveFile(TxbxMusicTransactionPath);
            TransactionEndSignal.Default.PathFolder = FormLoader.CheckingSaveDirectory(TxbxMusicTransactionPath);
        }
    }
}
