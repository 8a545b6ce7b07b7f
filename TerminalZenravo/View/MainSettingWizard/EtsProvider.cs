using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;

namespace Ets.Service.Provider
{
    /// <summary>
    /// Путь сигнала: файл, папка или путь по умолчанию
    /// </summary>
    public enum FolderType
    {
        /// <summary>
        /// Defaults means no file is chosen. SoundFile stores it as an empty path.
        /// </summary>
        Defaults,
        PathToFile,
        PathToFolder
    }

    /// <summary>
    /// Путь к файлу или папке, который запоминает страница настроек
    /// </summary>
    public class PathSetting
    {
        public FolderType Path { get; set; }
        public string PathFile { get; set; } = "";
        public string PathFolder { get; set; } = "";
    }

    /// <summary>
    /// Выгрузка хранилища истории в csv
    /// </summary>
    public static class HistoryStorageSetting
    {
        /// <summary>
        /// This is one shared instance for the whole process. The settings page and the export both
        /// read and change the same object.
        /// </summary>
        public static PathSetting Default { get; } = new PathSetting();
    }

}

namespace Ets.Model.DataModel.NoticeSettingsModel.MusicSignalModels
{
    using Ets.Service.Provider;

    /// <summary>
    /// Звуки уведомлений по событиям
    /// </summary>
    public static class ConnectionSignal { public static PathSetting Default { get; } = new PathSetting(); }
    /// <summary>
    /// Each signal has one static PathSetting, shared by the sound page and MusicSignals.
    /// </summary>
    public static class DisconnectionSignal { public static PathSetting Default { get; } = new PathSetting(); }
    public static class OpenPosTransactionSignal { public static PathSetting Default { get; } = new PathSetting(); }
    public static class ClosePosTransactionSignal { public static PathSetting Default { get; } = new PathSetting(); }
    public static class ChangeOrderSignal { public static PathSetting Default { get; } = new PathSetting(); }
    public static class ScriptSignalSignal { public static PathSetting Default { get; } = new PathSetting(); }
    public static class TransactionEndSignal { public static PathSetting Default { get; } = new PathSetting(); }

    /// <summary>
    /// Звуки хранятся в настройках уведомлений программы (MusicNoticeSet файла настроек): страница
    /// звуков отдает их туда, когда ее покидают, программа читает их оттуда при запуске
    /// </summary>
    public static class MusicSignals
    {
        /// <summary>
        /// Only file paths survive a save. A signal set to Defaults or PathToFolder is written as
        /// "", so after Load it comes back as Defaults, and its folder path is lost.
        /// </summary>
        public static void Save(BelbeNor.CommonSettings.Notice.MusicSignalNotice music)
        {
            music.ConnectPath = SoundFile(ConnectionSignal.Default);
            music.DisconnectPath = SoundFile(DisconnectionSignal.Default);
            music.OpenPosPath = SoundFile(OpenPosTransactionSignal.Default);
            music.ClosePosPath = SoundFile(ClosePosTransactionSignal.Default);
            music.ChangePath = SoundFile(ChangeOrderSignal.Default);
            music.SignalFromScriptPath = SoundFile(ScriptSignalSignal.Default);
            music.TransactionPath = SoundFile(TransactionEndSignal.Default);
        }

        /// <summary>
        /// Any non-empty path is taken as a file without checking that it exists. Null or "" gives
        /// Defaults with PathFile "".
        /// </summary>
        public static void Load(BelbeNor.CommonSettings.Notice.MusicSignalNotice music)
        {
            SetSoundFile(ConnectionSignal.Default, music.ConnectPath);
            SetSoundFile(DisconnectionSignal.Default, music.DisconnectPath);
            SetSoundFile(OpenPosTransactionSignal.Default, music.OpenPosPath);
            SetSoundFile(ClosePosTransactionSignal.Default, music.ClosePosPath);
            SetSoundFile(ChangeOrderSignal.Default, music.ChangePath);
            SetSoundFile(ScriptSignalSignal.Default, music.SignalFromScriptPath);
            SetSoundFile(TransactionEndSignal.Default, music.TransactionPath);
        }

        private static string SoundFile(PathSetting signal)
        {
            // PathFile is returned only for PathToFile. Otherwise a stale PathFile left in the
            // object would be saved.
            return signal.Path == FolderType.PathToFile ? signal.PathFile : "";
        }

        private static void SetSoundFile(PathSetting signal, string file)
        {
            signal.Path = string.IsNullOrEmpty(file) ? FolderType.Defaults : FolderType.PathToFile;
            // PathFile never becomes null, so the page can bind to it without null checks.
            signal.PathFile = file ?? "";
        }
    }
}

namespace Ets.Model.DataModel.NoticeSettingsModel.SmsSignalModels
{
    using System.Collections.Generic;

    /// <summary>
    /// Проверочная отправка SMS со страницы настроек
    /// </summary>
    public class SmsTester
    {
        public string Login { get; set; } = "";
        public string Password { get; set; } = "";
        public string NumberPgone { get; set; } = "";
        public string NameSender { get; set; } = "";
        public string TextMessage { get; set; } = "";
        public int SecondIntervalCheck { get; set; }
    }

    public class SmsTestSignal
    {
        /// <summary>
        /// This is one shared instance for the process.
        /// </summary>
        public static SmsTestSignal Default { get; } = new SmsTestSignal();

        /// <summary>
        /// The list always starts with one empty tester, so the page can use index 0 without adding
        /// one first.
        /// </summary>
        public List<SmsTester> TestersSmsServerses { get; } = new List<SmsTester> { new SmsTester() };
    }
}

namespace Ets.Model.DataModel.NoticeSettingsModel.TelegramSignalModels
{
    using System.Collections.Generic;

    /// <summary>
    /// Проверка бота Telegram со страницы настроек: бот, прокси и последнее полученное обновление
    /// </summary>
    public class TelegramTester
    {
        public string User { get; set; } = "";
        public string Token { get; set; } = "";
        public string CommandToken { get; set; } = "";
        public string ProxyIp { get; set; } = "";
        public string ProxyPort { get; set; } = "";
        public string ProxyLogin { get; set; } = "";
        public string ProxyPassword { get; set; } = "";
        public bool UseProxy { get; set; }
        public string Message { get; set; } = "";
        public DateTime UpdataOk { get; set; }
        public int UpdataId { get; set; }
        public string Command { get; set; } = "";
    }

    public class TestTelegramSignal
    {
        public static TestTelegramSignal Default { get; } = new TestTelegramSignal();

        /// <summary>
        /// The list always starts with one empty tester, so index 0 exists from the start.
        /// </summary>
        public List<TelegramTester> TestersTelegramServerses { get; } = new List<TelegramTester> { new TelegramTester() };
    }
}
