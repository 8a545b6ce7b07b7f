using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Adapter;
using Adapter.Config;
using BelbeNor.CommonSettings.Notice;
using BelbeNor.CommonSettings.TimeLimit;
using DralaTec.Config;
using DralaTec.Model;
using Ets.Model.DataModel.NoticeSettingsModel.MusicSignalModels;
using Ets.Service.Provider;
using LocalServers;
using NLog;
using NLog.Config;
using NLog.Targets;
using TerminalZenravo.Logik;
using Xunit;
using static TerminalTestHelpers;

namespace Tests.TerminalZenravoTests
{
    [Collection("LicenseServer")]
    public class NoticeTests : IDisposable
    {
        /// <summary>
        /// Per-test folder. The txt channel writes Signals.txt here.
        /// </summary>
        private readonly string _dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
        private readonly MemoryTarget _errors = new MemoryTarget("errors") { Layout = "${message} ${exception}" };
        private readonly SmsGateway _sms = new SmsGateway();
        private readonly TelegramApi _telegram = new TelegramApi();

        public NoticeTests()
        {
            var config = new LoggingConfiguration();
            config.AddRuleForAllLevels(_errors, "LogError");
            LogManager.Configuration = config;
            TerminalZenravo.Properties.Settings.Default.SmsGatewayUrl = _sms.Url + "/sys/send.php";
            TerminalZenravo.Properties.Settings.Default.TelegramApiUrl = _telegram.Url + "/bot";
        }

        public void Dispose()
        {
            LogManager.Configuration = null;
            _sms.Dispose();
            _telegram.Dispose();
            Directory.Delete(_dir, true);
        }

        private NoticeSetting Setting(SettingNoticesModel channels, string phone)
        {
            // The listener is stopped at once, so nothing accepts on this port. Mail sending fails
            // with the SmtpException the first test expects.
            var closed = new TcpListener(IPAddress.Loopback, 0);
            closed.Start();
            int port = ((IPEndPoint)closed.LocalEndpoint).Port;
            closed.Stop();
            return new NoticeSetting
            {
                EmailNoticeSet = new EmailNotice { MailServer = "127.0.0.1", MailPort = port, MailFrom = "robot@example.org", MailTo = "trader@example.org" },
                SmsNoticeSet = new SmsSignalNotice { Login = "user", Password = "pwd", NumberPhone = phone },
                TelegramNoticeSet = new TelegramNotice { Token = "123:abc", ChatId = "42" },
                TxtNoticeSet = new TxtxNoticeModel
                {
                    IsWriteSignalToFile = true, PathToSave = _dir, FormatSignal = "{SYMBOL};{ACTION};{PRICE}",
                    Tag = new List<string> { Tag.R_SYMBOL.GetEnumDescription(), Tag.R_ACTION.GetEnumDescription(), Tag.R_PRICE.GetEnumDescription() }
                },
                SettingNoticesModels = new List<SettingNoticesModel> { channels }
            };
        }

        [Fact]
        public void ScriptAlertReachesEveryChannelThatIsOnThoughTheMailFails()
        {
            ScriptSignalSignal.Default.Path = FolderType.PathToFile;
            ScriptSignalSignal.Default.PathFile = Path.Combine(_dir, "alert.wav");
            var sender = new NoticeSender(Setting(new SettingNoticesModel
            {
                Name = ConfigTermins.NoticeSignalFromScript, IsByMail = true, IsBySms = true, IsByTelegram = true, IsBySound = true, IsByMessage = true
            }, "70000000001"));
            var sounds = new List<string>();
            var messages = new List<string>();
            sender.OnSound += sounds.Add;
            sender.OnMessage += (caption, text) => messages.Add(caption);
            // главное окно передает уведомления терминалов рассылке
            var all = new AllTerminals(null);
            // Alerts of the terminals reach the notice channels only through this subscription.
            all.OnAlertSignals += sender.Send;

            all.SendTransaction(new InnerClassForTranslateParam
            {
                NameSignalOrCommand = Cfg.EnumTypeCommand.SendALert.ToString(), Symbol = "SBER", Operation = "Buy", OrderPrice = 250.5, Comment = "вход"
            }, new BaseRobotModel { Name = "R1" });
            // SMS is sent asynchronously. The wait lets the gateway record it before the
            // assertions run.
            WaitFor(() => _sms.Sent.Count > 0);

            Assert.Equal(new[] { "SBER;Buy;250.5" }, File.ReadAllLines(Path.Combine(_dir, "Signals.txt")));
            // The SMS text carries the comment "вход". The Telegram check covers only symbol,
            // operation and price.
            Assert.Contains("SBER Buy 250.5 вход", Assert.Single(_sms.Sent));
            Assert.Contains("SBER Buy 250.5", Assert.Single(_telegram.Sent).Text);
            Assert.Equal(new[] { ScriptSignalSignal.Default.PathFile }, sounds);
            Assert.Equal(new[] { ConfigTermins.NoticeSignalFromScript }, messages);
            // The mail failure is logged under the word "почта", and the other channels still
            // deliver.
            Assert.Contains(_errors.Logs, l => l.Contains("почта") && l.Contains("SmtpException"));
        }

        [Fact]
        public void SmsGatewayErrorAnswerIsLoggedAndAnUnsetSoundIsNotPlayed()
        {
            // Defaults means no file is chosen for this sound, so no OnSound event is expected.
            ConnectionSignal.Default.Path = FolderType.Defaults;
            // The empty phone number makes the gateway answer with an error. That error is logged
            // and nothing is recorded as sent.
            var sender = new NoticeSender(Setting(new SettingNoticesModel { Name = ConfigTermins.NoticeConnect, IsBySms = true, IsBySound = true }, ""));
            var sounds = new List<string>();
            sender.OnSound += sounds.Add;

            sender.Send(ConfigTermins.NoticeConnect, new NoticeModel { Symbol = "GAZP" });
            WaitFor(() => _errors.Logs.Count > 0);

            Assert.Empty(_sms.Sent);
            Assert.Contains("SMS: ERROR = 1", Assert.Single(_errors.Logs));
            Assert.Empty(sounds);
        }

        [Fact]
        public void FailedChannelIsWrittenToTheProgramsErrorLog()
        {
            // журнал ошибок программы - файл, который задает NLog.config папки программы
            var program = Path.GetDirectoryName(typeof(NoticeSender).Assembly.Location);
            // Replaces the in-memory target with the program's own NLog.config. Dispose still
            // clears the configuration afterwards.
            LogManager.Configuration = new XmlLoggingConfiguration(Path.Combine(program, "NLog.config"));
            var log = Path.Combine(program, "Logs", "LogError.txt");
            // The log file can hold text from earlier runs. Only what is appended after this
            // length is checked.
            var before = File.Exists(log) ? File.ReadAllText(log).Length : 0;
            var sender = new NoticeSender(Setting(new SettingNoticesModel { Name = ConfigTermins.NoticeClosePoz, IsByMail = true }, ""));

            sender.Send(ConfigTermins.NoticeClosePoz, new NoticeModel { Symbol = "GAZP" });
            // Flush makes the file target write before the file is read.
            LogManager.Flush();

            Assert.Contains("Уведомление " + ConfigTermins.NoticeClosePoz + ", почта", File.ReadAllText(log).Substring(before));
        }
    }
}
