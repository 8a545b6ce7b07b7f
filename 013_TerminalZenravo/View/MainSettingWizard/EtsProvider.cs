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
        Defaults,
        PathToFile,
        PathToFolder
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
        public static SmsTestSignal Default { get; } = new SmsTestSignal();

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

        public List<TelegramTester> TestersTelegramServerses { get; } = new List<TelegramTester> { new TelegramTester() };
    }
}
