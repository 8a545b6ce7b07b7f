/*
 * Settings page for e-mail notices. It copies the mail fields from the settings model into the
 * form, writes them back on Unloaded and then asks the main window to reload. The test button
 * builds an SmtpClient and a MailMessage from the current form and stores them in fields. They are
 * sent on a BackgroundWorker, whose completion handler disposes both. The result of the send goes
 * only to the debugger log.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Mail;
using System.Windows;
using System.Windows.Controls;
using Adapter.Model;
using BelbeNor.CommonSettings;
using TerminalZenravo.WorkForm;

namespace TerminalZenravo.View.MainSettingWizard.UcNoticeSetting
{
    /// <summary>
    /// Логика взаимодействия для UcWizardNoticeEmailSignal.xaml
    /// </summary>
    public partial class UcWizardNoticeEmailSignal : UserControl
    {
        /// <summary>
        /// Настройки
        /// </summary>
        // --------------
        private readonly MainSettingsModel _mainSettingsModel;
        private readonly MainSetting _main;
        // --- Сигналы ---
        
        // Общие --
        private System.ComponentModel.BackgroundWorker worker;
        /// <summary>
        /// Set by the test button and read by the worker thread; disposed when the worker
        /// completes.
        /// </summary>
        private SmtpClient smtp;
        private MailMessage message;
        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="mainSettings">Текущие настройки</param>
        public UcWizardNoticeEmailSignal(MainSettingsModel mainSettings, MainSetting main)
        {
            InitializeComponent();
            _main = main;

            _mainSettingsModel = mainSettings;

            this.Unloaded += UcWizardNoticeEmailSignal_OnUnloaded;
            LoadSetting();
        }

        private void RunWokerCompleteWork(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // Runs after Work finishes, whether or not the send succeeded, because Work catches
            // its own exceptions.
            smtp.Dispose();
            message.Dispose();
        }

        private void Work(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // Runs on a worker thread. A failed send is caught and logged, so the worker completes
            // normally and e.Result is an empty string.
            bool isOk;

            try
            {
                smtp.Send(message);
                isOk = true;

                Debugger.Log(0, Debugger.DefaultCategory, @"Письмо успешно отправлено");
            }
            catch (Exception ex)
            {
                isOk = false;
                Debugger.Log(0, "Error", @"Письмо не отправлено. " + ex);
            }

            if (isOk)         Debugger.Log(0, Debugger.DefaultCategory, @"Сообщение отправлено");
            else              Debugger.Log(0, "Error", @"Что-то пошло не так");

            e.Result = "";
        }

        private void UcWizardNoticeEmailSignal_OnUnloaded(object sender, RoutedEventArgs e)
        {
            // Saves first, so the reload sees the new values.
            Save();
            _main.ReloaderControlMainSetting();
        }

        /// <summary>
        /// Закрыть и отменить
        /// </summary>
        private void CloseFormNoticeMusicSignal()
        {
            // Hides the wizard grid and returns the main window to the settings tree.
            _main.GridWizard.Visibility = Visibility.Hidden;
            _main.GridSetting.Visibility = Visibility.Visible;
            _main.TrvSetting.IsEnabled = true;
        }

        /// <summary>
        /// Сохранить изменения
        /// </summary>
        private void Save()
        {
            try
            {
                _mainSettingsModel.NoticeSet.EmailNoticeSet.MailFrom = TxbxEmailFrom.Text;
                _mainSettingsModel.NoticeSet.EmailNoticeSet.MailPassword = TxbxMailPassword.Text;
                _mainSettingsModel.NoticeSet.EmailNoticeSet.MailServer = TxbxMailServer.Text;
                // An empty or non-numeric port keeps the stored port, so the recipient and the SSL
                // flag below are still saved.
                if (int.TryParse(TxbxMailPort.Text, out var mailPort))
                    _mainSettingsModel.NoticeSet.EmailNoticeSet.MailPort = mailPort;
                _mainSettingsModel.NoticeSet.EmailNoticeSet.MailTo = TxbxEmailTo.Text;
                _mainSettingsModel.NoticeSet.EmailNoticeSet.UseSsl = ChbxUseSsl.IsChecked == true;
            }
            catch (Exception e)
            {
                _main.AddToLogFatalError(e.ToString());
            }
        }

        private void LoadSetting()
        {
            TxbxEmailFrom.Text = _mainSettingsModel.NoticeSet.EmailNoticeSet.MailFrom;
            TxbxMailPassword.Text = _mainSettingsModel.NoticeSet.EmailNoticeSet.MailPassword;
            TxbxMailServer.Text = _mainSettingsModel.NoticeSet.EmailNoticeSet.MailServer;
            // The port is shown as a number; Save parses it back.
            TxbxMailPort.Text = _mainSettingsModel.NoticeSet.EmailNoticeSet.MailPort.ToString();
            TxbxEmailTo.Text = _mainSettingsModel.NoticeSet.EmailNoticeSet.MailTo;
            ChbxUseSsl.IsChecked = _mainSettingsModel.NoticeSet.EmailNoticeSet.UseSsl;
        }

        /// <summary>
        /// Builds the client and message from the unsaved fields. A port or an address that does
        /// not parse throws inside the try, and is logged like a failed start of the send.
        /// </summary>
        private void BtnSendTestMail_OnClick(object sender, RoutedEventArgs e)
        {
            // The body is sent as HTML from a shared constant, with a fixed subject.
            string emailbody = Constant.TextMailRobotStatus;
            
            try
            {
                // ===
                smtp = new SmtpClient();
                smtp.Credentials = new NetworkCredential(TxbxEmailFrom.Text, TxbxMailPassword.Text);
                smtp.Host = TxbxMailServer.Text;
                // The test uses the form's values as typed, not the saved ones, so it can be run
                // before leaving the page.
                smtp.Port = int.Parse(TxbxMailPort.Text);
                smtp.DeliveryMethod = SmtpDeliveryMethod.Network;

                
                smtp.EnableSsl = ChbxUseSsl.IsChecked == true; ;

                message = new MailMessage();
                message.To.Add(TxbxEmailTo.Text);
                message.From = new MailAddress(TxbxEmailFrom.Text);
                message.Subject = "Your E-Mail Address has been Verified";
                message.IsBodyHtml = true;
                message.Body = emailbody;

                // A new worker is made for each click. Progress reporting and cancellation are
                // enabled, but nothing reports progress or cancels.
                worker = new System.ComponentModel.BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true, };
                worker.DoWork += Work;
                worker.RunWorkerCompleted += RunWokerCompleteWork;
                worker.ProgressChanged += ((o, args) => { });
                worker.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                Debugger.Log(0, Debugger.DefaultCategory, "[StormWaveSignalSend]:SendMessage" + ex);
            }
        }
    }
}
