using System;
using System.IO;
using System.Windows.Controls;
using System.Windows.Media;
using Ets.Model.DataModel.SettingsTerminal;
using Microsoft.Win32;
using NLog;

namespace TerminalZenravo.View.MainSettingWizard.UcNoticeSetting
{
    /// <summary>
    /// Логика взаимодействия для UcWizardNoticeMusicSignal.xaml
    /// </summary>
    public partial class UcWizardNoticeMusicSignal : UserControl
    {
        private BelbeNor.CommonSettings.MainSettingsModel _mainSettingsModel;

        /// <summary>
        /// Окно для отслеживания дат доступа!
        /// </summary>
        private MainSetting _main;

        /// <summary>
        /// One player is shared by every row, so any Stop button halts whatever sound is playing,
        /// and a new Play replaces the previous file.
        /// </summary>
        private MediaPlayer _player = new MediaPlayer();

        public UcWizardNoticeMusicSignal(BelbeNor.CommonSettings.MainSettingsModel mainSettings, MainSetting main)
        {
            InitializeComponent();
            _mainSettingsModel = mainSettings;
            _main = main;

            // Settings are read on Loaded rather than in the constructor, so each time the page is
            // shown again it reflects the current stored values.
            Loaded += delegate
            {
                LoadSetting();
            };
            // Access rules are applied once, keyed by the title of the owning settings window.
            FormLoader.ApplyAccess(_main.Title, this);

            FormLoader.AddLoadedAndUnloadedEvents(this, true);

            // Leaving the page asks the owning window to rebuild its setting controls.
            Unloaded += UcWizardNoticeMusicSignal_OnUnloaded;
        }

        /// <summary>
        /// Загружает настройки
        /// </summary>
        private void LoadSetting()
        {
            // Звуки уведомлений программы (NoticeSet.MusicNoticeSet); файла, которого больше нет, поле не показывает
            var music = _mainSettingsModel.NoticeSet.MusicNoticeSet;
            TxbxMusicConnectPath.Text = FormLoader.CheckingLoadFile(music.ConnectPath);
            TxbxMusicDisconnectPath.Text = FormLoader.CheckingLoadFile(music.DisconnectPath);
            TxbxMusicOpenPosPath.Text = FormLoader.CheckingLoadFile(music.OpenPosPath);
            TxbxMusicClosePosPath.Text = FormLoader.CheckingLoadFile(music.ClosePosPath);
            TxbxMusicChangeOrderPath.Text = FormLoader.CheckingLoadFile(music.ChangePath);
            TxbxMusicSignalFromScriptPath.Text = FormLoader.CheckingLoadFile(music.SignalFromScriptPath);
            TxbxMusicTransactionPath.Text = FormLoader.CheckingLoadFile(music.TransactionPath);
        }

        /// <summary>
        /// Закрывает форму
        /// </summary>
        private void CloseFormNoticeMusicSignal()
        {
            // The returned value is ignored, and this method is not called from the shown code.
            var main = FormLoader.CloseForm(Parent, this, typeof(StackPanel));
        }

        /// <summary>
        /// Проигрывает последнюю музыку
        /// </summary>
        private void PlaySound(string pathSound)
        {
            try
            {
                // An empty box means no sound is chosen, so nothing plays and nothing is logged.
                if (pathSound == "") return;
                // new Uri throws on a relative or malformed path. The catch below logs it to both
                // loggers instead of letting it reach the UI.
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
            try
            {
                // The filter lists mp3 and wav first, but the All files entry lets the user pick
                // any file.
                var fileDialog = new OpenFileDialog { Filter = "Файлы mp3 и wav | *.mp3;*.wav|All files (*.*)|*.*" };
                if (textBox.Text != "")
                {
                    // The current text only pre-selects the dialog when it names an existing file.
                    // A folder path or a missing file leaves the dialog at its default.
                    var fileInfo = new FileInfo(textBox.Text);
                    if (fileInfo.Exists)
                        fileDialog.FileName = fileInfo.FullName;
                }

                // ShowDialog returns a nullable bool, so this comparison treats both cancel
                // (false) and null as no choice and leaves the box unchanged.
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
            // All seven Stop handlers call the same shared player, so they are interchangeable.
            _player.Stop();
        }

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
            // Same reload request as the other wizard pages. It runs on every unload, whether or
            // not Save was ever called.
            Save();
            _main.ReloaderControlMainSetting();
        }

        /// <summary>
        /// Сохраняет настройки
        /// </summary>
        private void Save()
        {
            // Звук - файл из поля; поле без файла - звука нет
            var music = _mainSettingsModel.NoticeSet.MusicNoticeSet;
            music.ConnectPath = FormLoader.CheckingSaveFile(TxbxMusicConnectPath);
            music.DisconnectPath = FormLoader.CheckingSaveFile(TxbxMusicDisconnectPath);
            music.OpenPosPath = FormLoader.CheckingSaveFile(TxbxMusicOpenPosPath);
            music.ClosePosPath = FormLoader.CheckingSaveFile(TxbxMusicClosePosPath);
            music.ChangePath = FormLoader.CheckingSaveFile(TxbxMusicChangeOrderPath);
            music.SignalFromScriptPath = FormLoader.CheckingSaveFile(TxbxMusicSignalFromScriptPath);
            music.TransactionPath = FormLoader.CheckingSaveFile(TxbxMusicTransactionPath);
        }
    }
}
