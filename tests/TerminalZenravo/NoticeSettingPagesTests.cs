using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.Text;
using System.Threading.Tasks;
using Adapter.Config;
using BelbeNor.CommonSettings.Notice;
using Ets.Model.DataModel.NoticeSettingsModel.MusicSignalModels;
using Ets.Service.Provider;
using NLog;
using NLog.Config;
using NLog.Targets;
using TerminalZenravo.Logik;
using Xunit;

namespace Tests.TerminalZenravoTests
{
    /// <summary>
    /// Уведомление в Telegram идет с настройками страницы Telegram мастера настроек (NoticeSet)
    /// </summary>
    [Collection("LicenseServer")]
    public class NoticeSettingPagesTests : IDisposable
    {
        /// <summary>
        /// Collects everything written through the "LogError" logger. The Telegram test expects
        /// this to stay empty.
        /// </summary>
        private readonly MemoryTarget _errors = new MemoryTarget("errors") { Layout = "${message} ${exception}" };

        /// <summary>
        /// The logging configuration is process-wide. Dispose clears it, and the shared collection
        /// keeps these tests from running alongside the others in it.
        /// </summary>
        public NoticeSettingPagesTests()
        {
            var config = new LoggingConfiguration();
            config.AddRuleForAllLevels(_errors, "LogError");
            LogManager.Configuration = config;
        }

        public void Dispose()
        {
            LogManager.Configuration = null;
        }

        [Fact]
        public void TelegramNoticeGoesThroughTheProxySetOnThePage()
        {
            // прокси - этот тест: принимает запрос и отвечает, как Bot API
            var proxy = new TcpListener(IPAddress.Loopback, 0);
            proxy.Start();
            string requestLine = null;
            var served = Task.Run(() =>
            {
                using (var client = proxy.AcceptTcpClient())
                {
                    var stream = client.GetStream();
                    var reader = new StreamReader(stream);
                    requestLine = reader.ReadLine();
                    // Skips the headers up to the blank line before answering. Content-Length 11
                    // is the length of {"ok":true}.
                    while (reader.ReadLine() != "") { }
                    var answer = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 11\r\nConnection: close\r\n\r\n{\"ok\":true}");
                    stream.Write(answer, 0, answer.Length);
                }
            });
            // The host is never resolved. A request sent through an HTTP proxy carries the
            // absolute URI in its request line, and that line is what gets asserted.
            TerminalZenravo.Properties.Settings.Default.TelegramApiUrl = "http://api.telegram.test/bot";
            var sender = new NoticeSender(new NoticeSetting
            {
                TelegramNoticeSet = new TelegramNotice
                {
                    Token = "123:abc", ChatId = "42", UseProxy = true, Ip = "http://127.0.0.1", Port = ((IPEndPoint)proxy.LocalEndpoint).Port.ToString(), Login = "", Password = ""
                },
                TxtNoticeSet = new TxtxNoticeModel(), MusicNoticeSet = new MusicSignalNotice(),
                SettingNoticesModels = new List<SettingNoticesModel> { new SettingNoticesModel { Name = ConfigTermins.NoticeDisconnect, IsByTelegram = true } }
            });

            sender.Send(ConfigTermins.NoticeDisconnect, new NoticeModel { Symbol = "GAZP" });
            // The wait result is ignored. If no request came, requestLine stays null and
            // StartsWith fails.
            served.Wait(5000);
            proxy.Stop();

            Assert.StartsWith("GET http://api.telegram.test/bot123:abc/sendMessage?chat_id=42&", requestLine);
            Assert.Empty(_errors.Logs);
        }

        [Fact]
        public void SoundChosenOnTheSoundPageIsPlayedAfterTheNextStart()
        {
            // страницу звуков покинули: ее звук уходит в настройки уведомлений, они - в файл настроек
            ClosePosTransactionSignal.Default.Path = FolderType.PathToFile;
            ClosePosTransactionSignal.Default.PathFile = "/sounds/close.wav";
            var music = new MusicSignalNotice();
            MusicSignals.Save(music);
            var serializer = new DataContractSerializer(typeof(MusicSignalNotice));
            var file = new MemoryStream();
            serializer.WriteObject(file, music);
            // Rewinds the stream so ReadObject starts at the serialized data.
            file.Position = 0;

            // следующий запуск: звуки страницы читаются из файла настроек
            ClosePosTransactionSignal.Default.Path = FolderType.Defaults;
            ClosePosTransactionSignal.Default.PathFile = "";
            MusicSignals.Load((MusicSignalNotice)serializer.ReadObject(file));
            var sender = new NoticeSender(new NoticeSetting
            {
                SettingNoticesModels = new List<SettingNoticesModel> { new SettingNoticesModel { Name = ConfigTermins.NoticeClosePoz, IsBySound = true } }
            });
            var sounds = new List<string>();
            sender.OnSound += sounds.Add;
            sender.Send(ConfigTermins.NoticeClosePoz, new NoticeModel { Symbol = "GAZP" });

            Assert.Equal(new[] { "/sounds/close.wav" }, sounds);
        }
    }
}
