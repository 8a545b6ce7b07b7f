using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.Text;
using System.Threading.Tasks;
using System.Xml;
using Adapter.Config;
using BelbeNor.CommonSettings.Common;
using BelbeNor.CommonSettings.DataSource;
using BelbeNor.CommonSettings.Notice;
using LocalServers;
using NLog;
using NLog.Config;
using NLog.Targets;
using TerminalZenravo.Logik;
using Xunit;

namespace Tests.TerminalZenravoTests
{
    /// <summary>
    /// Страницы «Уведомления» мастера настроек пишут NoticeSet, мастер сохраняет MainSetting.xml
    /// (History.SaveMainSettingsModel), при следующем запуске MainSettingsStore.Load читает его, и
    /// NoticeSender рассылает по прочитанным значениям. MainSettingsModel под Mono не загружается,
    /// поэтому его группы пишутся так, как пишет он сам: по имени, с его известными типами.
    /// </summary>
    [Collection("LicenseServer")]
    public class NoticeSettingPagesTests : IDisposable
    {
        private readonly string _dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
        private readonly MemoryTarget _errors = new MemoryTarget("errors") { Layout = "${message} ${exception}" };
        private readonly TelegramApi _telegram = new TelegramApi();

        public NoticeSettingPagesTests()
        {
            var config = new LoggingConfiguration();
            config.AddRuleForAllLevels(_errors, "LogError");
            LogManager.Configuration = config;
            TerminalZenravo.Properties.Settings.Default.TelegramApiUrl = _telegram.Url + "/bot";
        }

        public void Dispose()
        {
            LogManager.Configuration = null;
            _telegram.Dispose();
            Directory.Delete(_dir, true);
        }

        private static Dictionary<string, object> SaveAndLoad(Dictionary<string, object> groups)
        {
            var knownTypes = typeof(CommonSetting).Assembly.GetType("BelbeNor.CommonSettings.MainSettingsModel")
                .GetCustomAttributes(typeof(KnownTypeAttribute), false).Cast<KnownTypeAttribute>().Select(k => k.Type);
            var serializer = new DataContractSerializer(typeof(Dictionary<string, object>), knownTypes);
            var text = new StringWriter();
            using (var writer = XmlWriter.Create(text))
                serializer.WriteObject(writer, groups);
            using (var reader = XmlReader.Create(new StringReader(text.ToString())))
                return (Dictionary<string, object>)serializer.ReadObject(reader);
        }

        [Fact]
        public void SoundAndTelegramSetOnThePagesAreReadBackAtTheNextStartAndUsedForANotice()
        {
            string sound = Path.Combine(_dir, "connect.wav");
            var read = SaveAndLoad(new Dictionary<string, object>
            {
                // страницы «Уведомления», «Звук», «Telegram» и «Источник данных»
                ["NoticeSet"] = new NoticeSetting
                {
                    EmailNoticeSet = new EmailNotice(), MessageNoticeSet = new MessageNotice(), SmsNoticeSet = new SmsSignalNotice(), TxtNoticeSet = new TxtxNoticeModel(),
                    MusicNoticeSet = new MusicSignalNotice { ConnectPath = sound },
                    TelegramNoticeSet = new TelegramNotice { Token = "123:abc", ChatId = "42", Ip = "", Port = "", Login = "", Password = "" },
                    SettingNoticesModels = new List<SettingNoticesModel> { new SettingNoticesModel { Name = ConfigTermins.NoticeConnect, IsBySound = true, IsByTelegram = true } }
                },
                ["DataSourceSetting"] = new DataSourceSettingModel { PathSave = _dir },
            });
            var sender = new NoticeSender((NoticeSetting)read["NoticeSet"]);
            var sounds = new List<string>();
            sender.OnSound += sounds.Add;

            sender.Send(ConfigTermins.NoticeConnect, new NoticeModel { Symbol = "GAZP" });

            Assert.Equal(new[] { sound }, sounds);
            Assert.Equal("42", Assert.Single(_telegram.Sent).ChatId);
            Assert.Equal(_dir, ((DataSourceSettingModel)read["DataSourceSetting"]).PathSave);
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
                    while (reader.ReadLine() != "") { }
                    var answer = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 11\r\nConnection: close\r\n\r\n{\"ok\":true}");
                    stream.Write(answer, 0, answer.Length);
                }
            });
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
            served.Wait(5000);
            proxy.Stop();

            Assert.StartsWith("GET http://api.telegram.test/bot123:abc/sendMessage?chat_id=42&", requestLine);
            Assert.Empty(_errors.Logs);
        }
    }
}
