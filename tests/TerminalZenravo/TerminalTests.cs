using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Adapter.Service;
using BelbeNor.CommonSettings.Notice;
using BelbeNor.CommonSettings.TimeLimit;
using cynolor.Controls.Adapters;
using LicenseServer;
using LocalServers;
using ModulSolution.Function;
using ModulSolution.Model;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using System.Xml;
using TerminalZenravo.View.MainSettingWizard.UcNoticeSetting;
using TerminalAdapterAndCore.Security;
using TerminalZenravo.Controller;
using TerminalZenravo.Logik;
using TerminalZenravo.Model;
using Xunit;
using static TerminalTestHelpers;

namespace Tests.TerminalZenravoTests
{
    /// <summary>
    /// Tests in this collection run one at a time, which matters because they change static state
    /// such as Constants.Url and Settings.Default.
    /// </summary>
    [Collection("LicenseServer")]
    public class TerminalTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for every test, so each test gets its own empty temp folder.
        /// </summary>
        private readonly string _dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;

        public void Dispose()
        {
            // Runs after every test and deletes the folder recursively, including files the code
            // under test wrote.
            Directory.Delete(_dir, true);
        }

        [Fact]
        public void PluginGetsItsFolderInModulsAndTheContainerItsAssemblyExpects()
        {
            // Создать модуль под Mono нельзя (IPlugin.GetMenu возвращает MenuItem WPF): проверяются
            // правила, по которым программа запускает найденный класс модуля
            var moduls = Path.Combine(_dir, PluginLoader.ModulsFolder);
            // No plugin is found while the moduls folder holds no assemblies.
            Assert.Empty(PluginLoader.FindPlugins(moduls));
            // A type from this test assembly is saved in the "Tests" subfolder of the moduls
            // folder.
            Assert.Equal(Path.Combine(moduls, "Tests"), PluginLoader.GetPathSave(typeof(TerminalTests), moduls));

            // сборка, которая обращается к программе, получает главное окно; другая - логику модулей
            object host = new object(), userModulLogic = new object();
            Assert.Same(host, PluginLoader.GetContainer(typeof(TerminalTests), host, userModulLogic));
            Assert.Same(userModulLogic, PluginLoader.GetContainer(typeof(DataRobots), host, userModulLogic));
        }

        [Fact]
        public void NoticeGoesToMailSmsTelegramAndSignalFile()
        {
            // The local servers are disposed at the end of the block.
            using (var smtp = new SmtpServer())
            using (var sms = new SmsGateway())
            using (var telegram = new TelegramApi())
            {
                // These settings are global, so they must point at the local servers before
                // anything is sent.
                TerminalZenravo.Properties.Settings.Default.SmsGatewayUrl = sms.Url + "/sys/send.php";
                TerminalZenravo.Properties.Settings.Default.TelegramApiUrl = telegram.Url + "/bot";
                // Only "Открытие позиции" turns on mail, SMS and Telegram. "Закрытие позиции" has
                // every channel off, so it should reach only the signal file.
                var setting = new NoticeSetting
                {
                    EmailNoticeSet = new EmailNotice { MailServer = "127.0.0.1", MailPort = smtp.Port, MailFrom = "robot@example.org", MailTo = "trader@example.org", UseSsl = false },
                    SmsNoticeSet = new SmsSignalNotice { Login = "user", Password = "pwd", NumberPhone = "70000000001" },
                    TelegramNoticeSet = new TelegramNotice { Token = "123:abc", ChatId = "42" },
                    TxtNoticeSet = new TxtxNoticeModel
                    {
                        IsWriteSignalToFile = true, PathToSave = _dir, FormatSignal = "{SYMBOL};{ACTION};{PRICE}",
                        Tag = new List<string> { Tag.R_SYMBOL.GetEnumDescription(), Tag.R_ACTION.GetEnumDescription(), Tag.R_PRICE.GetEnumDescription() }
                    },
                    SettingNoticesModels = new List<SettingNoticesModel>
                    {
                        new SettingNoticesModel { Name = "Открытие позиции", IsByMail = true, IsBySms = true, IsByTelegram = true },
                        new SettingNoticesModel { Name = "Закрытие позиции" }
                    }
                };
                var sender = new NoticeSender(setting);

                sender.Send("Открытие позиции", new NoticeModel { Symbol = "SBER", Operation = "Buy", Price = "250.5", NameRobot = "R1" });
                sender.Send("Закрытие позиции", new NoticeModel { Symbol = "GAZP", Operation = "Sell", Price = "150" });
                // The SMS is waited for before any assert, so the checks below do not run ahead of
                // delivery.
                WaitFor(() => sms.Sent.Count > 0);

                var mail = Assert.Single(smtp.Received);
                Assert.Equal("robot@example.org", mail.From);
                Assert.Equal(new[] { "trader@example.org" }, mail.To);
                Assert.Contains("Subject:", mail.Data);
                // The part of the recorded SMS before the first colon holds the login, the phone
                // number and the notice name.
                Assert.Equal("user 70000000001 Открытие позиции", Assert.Single(sms.Sent).Split(':')[0]);
                var message = Assert.Single(telegram.Sent);
                Assert.Equal(("123:abc", "42"), (message.Token, message.ChatId));
                Assert.Contains("SBER", message.Text);
                // Both notices reach the file in the order they were sent, whatever their channel
                // flags. Each is laid out by FormatSignal, e.g. "SBER;Buy;250.5".
                Assert.Equal(new[] { "SBER;Buy;250.5", "GAZP;Sell;150" }, File.ReadAllLines(Path.Combine(_dir, "Signals.txt")));
            }
        }

        [Fact]
        public void SignalFileSettingsEditedOnThePageAreSavedAndReadBack()
        {
            // страница файла сигналов правит теги; настройки пишутся тем же сериализатором, что и
            // главные настройки (MainSettingsModel под Mono не загружается: в ней поле Window)
            var tags = new ObservableCollection<Tags>
            {
                new Tags { Tag = Tag.R_SYMBOL.GetEnumDescription(), Description = "Инструмент", TestValue = "SBER" },
                new Tags { Tag = Tag.R_PRICE.GetEnumDescription(), Description = "Цена", TestValue = "1" }
            };
            var setting = new TxtxNoticeModel { IsWriteSignalToFile = true, PathToSave = _dir, FormatSignal = "{SYMBOL}={PRICE}" };
            // Copies the page's tags into the setting that gets serialized.
            Tags.ToSetting(tags, setting);

            // Round trip through DataContractSerializer: anything not carried by the contract
            // would be lost here.
            var text = new StringWriter();
            using (var writer = XmlWriter.Create(text))
                new DataContractSerializer(typeof(TxtxNoticeModel)).WriteObject(writer, setting);
            TxtxNoticeModel read;
            using (var reader = XmlReader.Create(new StringReader(text.ToString())))
                read = (TxtxNoticeModel)new DataContractSerializer(typeof(TxtxNoticeModel)).ReadObject(reader);

            var back = Tags.FromSetting(read);
            // Tags must come back in the same order with tag, description and test value intact.
            Assert.Equal(tags.Select(t => (t.Tag, t.Description, t.TestValue)), back.Select(t => (t.Tag, t.Description, t.TestValue)));
            // The format read back, "{SYMBOL}={PRICE}", gives "GAZP" and "150" as "GAZP=150".
            Assert.Equal("GAZP=150", NoticeSender.FormatSignal(read, new NoticeModel { Symbol = "GAZP", Price = "150" }));
        }

        [Fact]
        public void UpdateCheckReadsTheUpdateServerAndKeepsTheProgramVersion()
        {
            using (var server = new UpdateServer())
            {
                server.Versions.Add(new { CurrentVersion = "2.0", UpdatingTime = new DateTime(2024, 5, 1), ReleaseType = "Основные обновления", DownloadUrl = server.Url + "/u.zip", Updating = "Исправления" });
                Constants.UpdateUrl = server.Url;

                var update = Assert.Single(UpdateController.GetUpdate());
                // Fields map as CurrentVersion→Verson, ReleaseType→TypeUpdate,
                // DownloadUrl→Reference and Updating→Description.
                Assert.Equal(("2.0", "Основные обновления", server.Url + "/u.zip", "Исправления"), (update.Verson, update.TypeUpdate, update.Reference, update.Description));

                // With major version 2, "2.0" is offered as an update; after the change to "1.0"
                // it no longer is.
                TerminalZenravo.Properties.Settings.Default.VersionMajorAssembly = 2;
                Assert.Single(UpdateLogic.GetAvalibleUpdate(new List<UpdateInfoModel> { update }, false));
                update.Verson = "1.0";
                Assert.Empty(UpdateLogic.GetAvalibleUpdate(new List<UpdateInfoModel> { update }, false));
            }
            using (var refusing = new RefusingServer())
            {
                Constants.UpdateUrl = refusing.Url;
                // A refusing update server makes GetUpdate throw instead of returning an empty
                // list.
                Assert.ThrowsAny<Exception>(() => UpdateController.GetUpdate());
            }
        }

        [Fact]
        public void ContainerIsCreatedAndOpensOnlyWithItsPassword()
        {
            // PathContainer is static, so containers and keys go into this test's folder.
            Service.PathContainer = _dir;
            var guid = new GuidStrat { Guid = "s1" };
            Service.CreateKeyCon("pass123456", out string key);
            Service.WriteKey(new Key { data = key }, guid);
            Assert.Equal(key, Service.ReadKey(guid));
            // An unknown guid reads back as an empty string, not an exception.
            Assert.Equal("", Service.ReadKey(new GuidStrat { Guid = "s2" }));

            var parameters = Service.WriteContainerParameters(new ContainerTransKey { Password = "pass123456", ValueControlTriggerContracts = 5 }, guid);
            Assert.True(Service.CreteContainer(parameters, guid));
            // A container can only be created for a guid that already has a stored key.
            Assert.False(Service.CreteContainer(parameters, new GuidStrat { Guid = "s2" }));

            // The container file is named after the guid with a ".container" extension.
            var path = Path.Combine(_dir, "s1.container");
            Assert.Equal("ConteinerToStratetgy", StrategyItemToSer.GetTypeFromScript(path).Name);
            Assert.True(new ConteinerPack { PathUnPack = path, Password = "pass123456" }.CheckPassworConteiner());
            Assert.False(new ConteinerPack { PathUnPack = path, Password = "wrong" }.CheckPassworConteiner());
        }

        [Fact]
        public void StrategyPasswordCipherIsStableAndReversible()
        {
            // список стратегий разрешает запуск, когда сохраненный шифр равен шифру пароля сеанса
            var cipher = RsaCrypt.Encrypt("pass123456");
            // Encryption must give the same cipher every time, or a stored cipher would never
            // match the session password's cipher.
            Assert.Equal(cipher, RsaCrypt.Encrypt("pass123456"));
            Assert.NotEqual(cipher, RsaCrypt.Encrypt("pass123457"));
            Assert.Equal("pass123456", RsaCrypt.Decrypt(cipher));
        }

        [Fact]
        public void RegistrationRefusedByTheLicenceServerLeavesTheProgramUnlicensed()
        {
            using (var server = new RefusingServer())
            {
                Constants.Url = server.Url;
                var license = new cynolor.Controls.WPF.License { Uid = Encrypt.GetHash("bob@example.org"), Password = "secret", LicenseType = "Registration" };
                bool success = false, failure = false;

                // Wait blocks until the callbacks have run, so the flags below are final.
                new AuthInfo { License = license }.Authorization(() => success = true, () => failure = true).Wait();

                Assert.True(failure);
                Assert.False(success);
                Assert.Equal("Registration", license.LicenseType);
                // Exactly one request is made, and it carries the secretkey parameter.
                Assert.Contains("secretkey=", Assert.Single(server.Received));
                Assert.False(new ProxyAuthenticateInstrument().GetBalanceSystemData("ALF-Client", license.Uid, license.Password, out DateTime time));
                // When the balance query fails, the out time is left at its default.
                Assert.Equal(default(DateTime), time);
            }
        }
    
        [Fact]
        public void ProxyListFileIsReadIntoTheUserProxies()
        {
            // окно списка прокси читает выбранный файл: строки ip:port и ip:port:логин:пароль
            var file = Path.Combine(_dir, "list.txt");
            // The blank line is skipped, so only two proxies are expected.
            File.WriteAllLines(file, new[] { "10.0.0.1:8080", "", "10.0.0.2:3128:bob:pw" });
            // UserProxy is shared settings that keep earlier entries, so the count is checked
            // relative to this.
            var before = Ets.Model.Model.ProxyListSetting.Default.UserProxy.Count;

            var read = new Ets.Model.Model.ProtocolProxyManager().ReadProtocol(file);

            Assert.Equal(new[] { ("10.0.0.1", "8080", "IpAndPort", ""), ("10.0.0.2", "3128", "IpPortAndLoginPassword", "bob") },
                read.Select(p => (p.Ip, p.Port, p.TypeIp, p.Login)));
            Assert.Equal(before + 2, Ets.Model.Model.ProxyListSetting.Default.UserProxy.Count);
            // A missing file gives an empty list, not an exception.
            Assert.Empty(new Ets.Model.Model.ProtocolProxyManager().ReadProtocol(Path.Combine(_dir, "none.txt")));
        }
    
        [Fact]
        public void LicenceServerRefusalGivesNoTariffNoServerTimeAndNoActivation()
        {
            // проверки лицензии (CheckTypeLicenceAndCount) спрашивают сервер лицензий; отказ - ни тарифа,
            // ни времени сервера, ни активации демо
            using (var server = new RefusingServer())
            {
                Constants.Url = server.Url;
                var remote = new TerminalZENRAVO.Controller.Csv.RemoteServerController("PC-1");

                Assert.Equal("", remote.GetTariffForTerminalTir());
                // With no server time, the result is the default DateTime.
                Assert.Equal(new DateTime(), remote.GetRemoteDateTime());
                Assert.False(remote.AddActivationNewApp(new[] { "uid,now,DEMO_14", "code" }, out string message));
                // A refused activation still returns an explanatory message.
                Assert.NotEqual("", message);
                Assert.Equal("", new TerminalZENRAVO.Controller.Csv.RegistrationLogic().GetTokenClient());
                // The activation request carries the computer name passed to the controller.
                Assert.Contains(server.Received, r => r.Contains("command=activation") && r.Contains("comp=PC-1"));
            }
        }
    }
}
