/*
 * Wizard page for SMS notices. It keeps two copies of the login, password, phone number and sender
 * name: one in the first SmsTestSignal tester and one in the program's SmsNoticeSet. LoadSetting
 * and Save move values between those copies and the boxes. One button fills sample values, another
 * sends a test request through WebRequestEts.SendRequest and shows the reply. The check-type combo
 * enables or disables the phone and message boxes.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Ets.Model.DataModel.NoticeSettingsModel.SmsSignalModels;
using Ets.Model.DataModel.SettingsTerminal;
using Ets.Service.Provider;
using Microsoft.Win32;
using NLog;

namespace TerminalZenravo.View.MainSettingWizard.UcNoticeSetting
{
    /// <summary>
    /// Логика взаимодействия для UcWizardNoticeSmsSignal.xaml
    /// </summary>
    public partial class UcWizardNoticeSmsSignal : UserControl
    {
        /// <summary>
        /// SMS-уведомления программы (NoticeSet.SmsNoticeSet)
        /// </summary>
        private BelbeNor.CommonSettings.MainSettingsModel _mainSettingsModel;

        /// <summary>
        /// Окно для отслеживания дат доступа!
        /// </summary>
        private MainSetting _main;
        public UcWizardNoticeSmsSignal(BelbeNor.CommonSettings.MainSettingsModel mainSettings, MainSetting main)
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
            // The combo starts on its first entry until LoadSetting, run on Loaded, applies the
            // index stored on the tester.
            CmbxTypeCheck.SelectedIndex = 0;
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
        private void CloseFormNoticeMusicSignal()
        {
            var main = FormLoader.CloseForm(Parent, this, typeof(StackPanel));
        }

        /// <summary>
        /// Сохраняет настройки
        /// </summary>
        private void Save()
        {
            // When no tester exists, only the program's SmsNoticeSet is updated, and the message
            // text and check type are stored nowhere.
            var smsSettTester = SmsTestSignal.Default.TestersSmsServerses.FirstOrDefault();
            if (smsSettTester != null)
            {
                smsSettTester.Login = TxbxLogin.Text;
                smsSettTester.Password = TxbxPassword.Text;
                smsSettTester.NumberPgone = TxbxNumberPhone.Text;
                smsSettTester.NameSender = TxbxNameSender.Text;
                smsSettTester.TextMessage = TxbxTextMessage.Text;
            }

            // LoadSetting feeds this value back into SelectedIndex, so the list position is stored.
            var intervalCheck = CmbxTypeCheck.SelectedIndex;
            if (smsSettTester != null)
                smsSettTester.SecondIntervalCheck = intervalCheck;


            // The program's own SMS settings get the same four shared boxes; the message text and
            // check type are kept only on the tester.
            var smsSett = _mainSettingsModel.NoticeSet.SmsNoticeSet;
            smsSett.Login = TxbxLogin.Text;
            smsSett.Password = TxbxPassword.Text;
            smsSett.NumberPhone = TxbxNumberPhone.Text;
            smsSett.NameSender = TxbxNameSender.Text;
        }

        /// <summary>
        /// Загружает настройки
        /// </summary>
        private void LoadSetting()
        {
            // The tester fills all boxes first. The program's SmsNoticeSet then overwrites login,
            // password, phone and sender, so those four always show the program's values; only the
            // message text and check type come from the tester.
            var smsSettTester = SmsTestSignal.Default.TestersSmsServerses.FirstOrDefault();
            if (smsSettTester != null)
            {
                TxbxLogin.Text = smsSettTester.Login;
                TxbxPassword.Text = smsSettTester.Password;
                TxbxNumberPhone.Text = smsSettTester.NumberPgone;
                TxbxNameSender.Text = smsSettTester.NameSender;
                TxbxTextMessage.Text = smsSettTester.TextMessage;
                CmbxTypeCheck.SelectedIndex = smsSettTester.SecondIntervalCheck;
            }

            var smsSett = _mainSettingsModel.NoticeSet.SmsNoticeSet;

            TxbxLogin.Text = smsSett.Login;
            TxbxPassword.Text = smsSett.Password;
            TxbxNumberPhone.Text = smsSett.NumberPhone;
            TxbxNameSender.Text = smsSett.NameSender;
        }

        /// <summary>
        /// Устанавливает в СМС месседж простой конфиг значения
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Fills sample values in the boxes only; they reach the settings when the page unloads
            // and Save runs.
            TxbxLogin.Text = "login";
            TxbxPassword.Text = "password";
            TxbxNumberPhone.Text = "70000000000";
            TxbxNameSender.Text = "sms";
        }

        /// <summary>
        /// Отправляет сообщенние в СМС месседж
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnSendReqest_OnClick(object sender, RoutedEventArgs e)
        {
            // The hint is shown first and stays until the callback replaces it with the server
            // reply.
            TxblResult.Text = "Ответ сервера возможно не будет отображен, если для де аутентификации доступа к простому http протоколу установлена двухфакторная аутентификация в учетной записи смс сервера.";

            var url = Properties.Settings.Default.SmsGatewayUrl;
            var login = TxbxLogin.Text;
            var ps = TxbxPassword.Text;
            var phones = TxbxNumberPhone.Text;
            var templateSendFile = TxbxTextMessage.Text;



            // The reply is marshalled through TxblResult's Dispatcher, so the callback can update
            // the text block from whatever thread it runs on.
            BelbeNor.CommonSettings.WebRequestEts.SendRequest(url, login, ps, phones, templateSendFile,
                response => TxblResult.Dispatcher.Invoke(() => { TxblResult.Text = response; }));
        }

        /// <summary>
        /// Устанавливает новые состояния контролы
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CmbxTypeCheck_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Index 6 disables the phone box, and indices 1 to 6 disable the message box, so only
            // index 0 or an index above 6 keeps the message editable. For example, index 3 keeps
            // the phone box enabled but disables the message box.
            if (CmbxTypeCheck.SelectedIndex == 6)
            {
                TxbxNumberPhone.IsEnabled = false;
            }
            else
            {
                TxbxNumberPhone.IsEnabled = true;
            }

            if (CmbxTypeCheck.SelectedIndex == 1 || CmbxTypeCheck.SelectedIndex == 2 || CmbxTypeCheck.SelectedIndex == 3
                || CmbxTypeCheck.SelectedIndex == 4 || CmbxTypeCheck.SelectedIndex == 5 || CmbxTypeCheck.SelectedIndex == 6)
            {
                TxbxTextMessage.IsEnabled = false;
            }
            else
            {
                TxbxTextMessage.IsEnabled = true;
            }
        }
    }
}
