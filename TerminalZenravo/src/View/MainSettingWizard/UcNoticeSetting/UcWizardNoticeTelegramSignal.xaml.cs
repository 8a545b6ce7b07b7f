/*
 * Wizard page for Telegram notices. Values move between its boxes, every entry of
 * TestTelegramSignal.Default.TestersTelegramServerses, and the program's TelegramNoticeSet.
 * LoadSetting seeds the testers from the program bot when they are blank and shows the first
 * tester; Save writes the boxes to both places on unload. The send button posts a test message.
 * The refresh button calls getMe, then polls getUpdates and shows the headers and the parsed
 * updates in a message box.
 */
using System;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using Ets.Model.DataModel.NoticeSettingsModel.TelegramSignalModels;
using Ets.Service.Provider;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using BelbeNor.CommonSettings.TelegramBot;
using TerminalZenravo.ModelMenu;
using TerminalZenravo.View.Trading;

namespace TerminalZenravo.View.MainSettingWizard.UcNoticeSetting
{
    /// <summary>
    /// Логика взаимодействия для UcWizardNoticeTelegramSignal.xaml
    /// </summary>
    public partial class UcWizardNoticeTelegramSignal : UserControl
    {
        /// <summary>
        /// Telegram-уведомления программы (NoticeSet.TelegramNoticeSet)
        /// </summary>
        private BelbeNor.CommonSettings.MainSettingsModel _mainSettingsModel;

        /// <summary>
        /// Окно для отслеживания дат доступа!
        /// </summary>
        private MainSetting _main;
        public UcWizardNoticeTelegramSignal(BelbeNor.CommonSettings.MainSettingsModel mainSettings, MainSetting main)
        {
            InitializeComponent();
            _mainSettingsModel = mainSettings;
            _main = main;

            Loaded += delegate
            {
                LoadSetting();
            };
            FormLoader.ApplyAccess(_main.Title, this);

            FormLoader.AddLoadedAndUnloadedEvents(this, true);

            Unloaded += UcWizardNoticeSmsSignal_OnUnloaded;
        }

        /// <summary>
        /// Вызывается при закрытии страницы
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UcWizardNoticeSmsSignal_OnUnloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            Save();
            _main.ReloaderControlMainSetting();
        }

        /// <summary>
        /// Закрывает форму
        /// </summary>
        private void CloseFormNoticeTelegramSignal()
        {
            var main = FormLoader.CloseForm(Parent, this, typeof(StackPanel));
        }

        /// <summary>
        /// Сохраняет настройки
        /// </summary>
        private void Save()
        {
            // Every tester entry receives the same values.
            foreach (var telegramTester in TestTelegramSignal.Default.TestersTelegramServerses)
            {
                telegramTester.User = TxbxUserName.Text;
                telegramTester.Token = TxbxToken.Text;
                // CommandToken and ProxyPassword both take TxbxPassword, so the two hold the same
                // text after every save.
                telegramTester.CommandToken = TxbxPassword.Text;
                telegramTester.ProxyIp = TxbxIp.Text;
                telegramTester.ProxyPort = TxbxPort.Text;
                telegramTester.ProxyLogin = TxbxLogin.Text;
                telegramTester.ProxyPassword = TxbxPassword.Text;
                telegramTester.UseProxy = ChbxUseProxy.IsChecked != null && ChbxUseProxy.IsChecked.Value;
                telegramTester.Message = TxbxMessage.Text;
            }

            // Бот уведомлений программы - настройки Telegram уведомлений
            var pbot = _mainSettingsModel.NoticeSet.TelegramNoticeSet;
            // The program bot's chat id is taken from the user-name box, and its password from the
            // same box that feeds the testers' proxy password.
            pbot.ChatId = TxbxUserName.Text;
            pbot.Token = TxbxToken.Text;
            pbot.Ip = TxbxIp.Text;
            pbot.Port = TxbxPort.Text;
            pbot.Login = TxbxLogin.Text;
            pbot.Password = TxbxPassword.Text;
            pbot.UseProxy = ChbxUseProxy.IsChecked != null && ChbxUseProxy.IsChecked.Value;
        }

        /// <summary>
        /// Загружает настройки
        /// </summary>
        private void LoadSetting()
        {
            // Testers are seeded from the program's bot only when no tester exists or the first
            // tester has an empty User.
            var bot = _mainSettingsModel.NoticeSet.TelegramNoticeSet;
            if (TestTelegramSignal.Default.TestersTelegramServerses.FirstOrDefault() == null ||
                TestTelegramSignal.Default.TestersTelegramServerses.FirstOrDefault().User == "")
            {
                foreach (var telegramTester in TestTelegramSignal.Default.TestersTelegramServerses)
                {
                    telegramTester.User = bot.ChatId;
                    telegramTester.Token = bot.Token;
                    telegramTester.ProxyIp = bot.Ip;
                    telegramTester.ProxyPort = bot.Port;
                    telegramTester.ProxyLogin = bot.Login;
                    telegramTester.ProxyPassword = bot.Password;
                    telegramTester.UseProxy = bot.UseProxy;
                }
            }

            // The first tester is the one shown. CommandToken and ProxyPassword both go to
            // TxbxPassword, and the later assignment, ProxyPassword, is what stays in the box.
            var telegramTesters = TestTelegramSignal.Default.TestersTelegramServerses.FirstOrDefault();
            if (telegramTesters != null)
            {
                TxbxUserName.Text = telegramTesters.User;
                TxbxToken.Text = telegramTesters.Token;
                TxbxPassword.Text = telegramTesters.CommandToken;
                TxbxIp.Text = telegramTesters.ProxyIp;
                TxbxPort.Text = telegramTesters.ProxyPort;
                TxbxLogin.Text = telegramTesters.ProxyLogin;
                TxbxPassword.Text = telegramTesters.ProxyPassword;
                ChbxUseProxy.IsChecked = telegramTesters.UseProxy;
                TxbxMessage.Text = telegramTesters.Message;
            }
        }

        /// <summary>
        /// Отправляет тестовое сообщение в телеграм
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnSend_OnClick(object sender, RoutedEventArgs e)
        {
            // ReSharper disable EmptyGeneralCatchClause
            try
            {


                // Success is reported whenever SendMessageTelegrammBot returns without throwing;
                // any exception from it shows the check-your-settings message instead.
                BelbeNor.CommonSettings.TelegramBot.SendingMessage.SendMessageTelegrammBot(false,
                    TxbxToken.Text, TxbxUserName.Text, TxbxMessage.Text, "Telegram Test",
                        ChbxUseProxy.IsChecked != null && ChbxUseProxy.IsChecked.Value,
                        TxbxIp.Text,
                        TxbxPort.Text,
                        TxbxLogin.Text,
                        TxbxPassword.Text);

                FormLoader.MessageBox("Cообщение успешно отправленно");
            }
            catch
            {
                FormLoader.MessageBox("Проверьте правильность ввода настроек.");

            }
            // ReSharper restore EmptyGeneralCatchClause
        }

        /// <summary>
        /// Вывод в оконнтрол о истории боты телеграмма.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnRefresh_OnClick(object sender, RoutedEventArgs e)
        {
            // ReSharper disable EmptyGeneralCatchClause
            try
            {
                HttpWebRequest request;
                // When the proxy box is checked, the proxy URI is the IP text and the port text
                // joined with a colon. Empty login and password give an empty NetworkCredential;
                // otherwise the two texts are used.
                if (ChbxUseProxy.IsChecked.Value)
                {
                    var uri = new Uri(TxbxIp.Text + ":" + TxbxPort.Text);
                    ICredentials credentials;
                    if (TxbxLogin.Text == "" && TxbxPassword.Text == "")
                        credentials = new NetworkCredential();
                    else
                        credentials = new NetworkCredential(TxbxLogin.Text, TxbxPassword.Text);

                    // BypassOnLocal is false, so local addresses also go through the proxy.
                    var proxy = new WebProxy(uri, false, null, credentials);
                    request =
                        (HttpWebRequest)
                        WebRequest.Create(Properties.Settings.Default.TelegramApiUrl + TxbxToken.Text + "/getMe");
                    request.Proxy = proxy;
                }
                else
                {
                    request = (HttpWebRequest)WebRequest.Create(Properties.Settings.Default.TelegramApiUrl + TxbxToken.Text + "/getMe");
                }

                // Only the getMe response headers are added to the text; its body is not read.
                var response = (HttpWebResponse)request.GetResponse();



                var beforetext = "Информация о боте:\r\n";
                foreach (var r in response.Headers.AllKeys)
                {
                    beforetext += r + ": " + response.Headers[r] + "\r\n";
                }

                // UpdataOk is reset to a fixed past moment, so the loop condition (more than 5
                // seconds since UpdataOk) holds on the first pass; UpdataId starts at 0 so any
                // positive update number is accepted.
                TestTelegramSignal.Default.TestersTelegramServerses.First().UpdataOk = new DateTime(2000, 1, 1);
                TestTelegramSignal.Default.TestersTelegramServerses.First().UpdataId = 0;
                var count = 0;

                // Polls getUpdates at most 15 times. Once a pass accepts an update, UpdataOk
                // becomes now, so the loop ends after that pass unless the pass itself took more
                // than 5 seconds.
                while (((DateTime.Now - TestTelegramSignal.Default.TestersTelegramServerses.First().UpdataOk).TotalSeconds > 5) && count < 15)
                {
                    count++;
                    // The request created here is replaced in both branches below, so the proxy
                    // box decides which request is actually sent.
                    var request2 = (HttpWebRequest)WebRequest.Create(Properties.Settings.Default.TelegramApiUrl + TxbxToken.Text + "/getUpdates");

                    if (ChbxUseProxy.IsChecked.Value)
                    {
                        var uri = new Uri(TxbxIp.Text + ":" + TxbxPort.Text);
                        ICredentials credentials;
                        if (TxbxLogin.Text == "" && TxbxPassword.Text == "")
                            credentials = new NetworkCredential();
                        else
                            credentials = new NetworkCredential(TxbxLogin.Text, TxbxPassword.Text);

                        var proxy = new WebProxy(uri, false, null, credentials);
                        request2 =
                            (HttpWebRequest)
                            WebRequest.Create(Properties.Settings.Default.TelegramApiUrl + TxbxToken.Text + "/getUpdates");
                        request2.Proxy = proxy;
                    }
                    else
                    {
                        request2 = (HttpWebRequest)WebRequest.Create(Properties.Settings.Default.TelegramApiUrl + TxbxToken.Text + "/getUpdates");
                    }

                    var response2 = (HttpWebResponse)request2.GetResponse();

                    using (var streamReader2 = new System.IO.StreamReader(response2.GetResponseStream()))
                    {
                        var result2 = JsonConvert.DeserializeObject<dynamic>(streamReader2.ReadToEnd());
                        var res2 = JObject.Parse(result2.ToString()).SelectToken(@"result");
                        var resultType = res2.GetType();
                        // Only an array result is processed; any other result type leaves the text
                        // unchanged for this pass.
                        if (resultType == typeof(JArray))
                        {
                            var commands = new WorkingWithTelegramCommand(TxbxToken.Text);
                            foreach (var jToken in res2)
                            {
                                // The update number is the nested first value of the entry, read
                                // as text. Text that is not an int gives 0, which never exceeds
                                // UpdataId and is skipped.
                                var strNumber = ((JContainer)((JContainer)((JContainer)jToken).First).First).First.ToString();
                                int number;
                                int.TryParse(strNumber, out number);
                                if (number > TestTelegramSignal.Default.TestersTelegramServerses.First().UpdataId)
                                {
                                    // UpdataId is set one below the accepted number, and a later
                                    // entry is accepted only when its number is higher. Example:
                                    // with UpdataId 0, entries 101 and 102 set it to 100 and then
                                    // 101, and both are shown.
                                    TestTelegramSignal.Default.TestersTelegramServerses.First().UpdataId = number - 1;
                                    TestTelegramSignal.Default.TestersTelegramServerses.First().UpdataOk = DateTime.Now;
                                }
                                else
                                {
                                    continue;
                                }


                                // The command, the chat id and the command string are read by
                                // position from the entry's last child, so they rely on the order
                                // of the properties in the returned JSON.
                                var command = ((JContainer)((JContainer)jToken).Last).Last;
                                var se = ((JContainer)((JContainer)((JContainer)((JContainer)jToken).Last).Last).First).First.ToString();
                                var commandStr = ((JContainer)((JContainer)((JContainer)((JContainer)jToken).Last).Last).Last).First.ToString();
                                // The command string is split on single spaces. The first word
                                // becomes Command and the second becomes ParameterCommand, so for
                                // "/status now please" the parameter is "now" and "please" is
                                // dropped; with no space, the parameter is empty.
                                var commandSplitArr = new[] { " " };
                                var commandArr = commandStr.Split(commandSplitArr, StringSplitOptions.None);
                                commands.Command = commandArr[0];
                                if (commandArr.GetLength(0) > 1)
                                {
                                    commands.ParameterCommand = commandArr[1];
                                }
                                else
                                {
                                    commands.ParameterCommand = "";
                                }

                                // Only Command is stored, on the first tester; the parameter goes
                                // only into the displayed text.
                                TestTelegramSignal.Default.TestersTelegramServerses.First().Command = commands.Command;
                                beforetext += "\r\nЧисло ответа обновления: " + strNumber;
                                beforetext += "\r\nКомманда:\r\n" + command;
                                beforetext += "\r\nID чата: " + se;
                                beforetext += "\r\nКоманды: " + commands.Command;
                                beforetext += "\r\nПараметры команд: " + commands.ParameterCommand;
                            }

                        }
                    }

                }



                // The message box appears only when every request and parse succeeded; any
                // exception skips it, and the catch below shows nothing.
                FormLoader.MessageBox(beforetext);
            }
            catch
            {
                //для перехвата собственной ошибки прокси
            }
            // ReSharper restore EmptyGeneralCatchClause
        }

    }
}
