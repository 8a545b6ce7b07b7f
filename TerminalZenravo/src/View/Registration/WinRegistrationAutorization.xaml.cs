/*
 * Registration and licence window that reads MainWindow.License and shows the matching message and
 * controls. The licence grid holds the single RegInfoModul item from MainWindow. Its demo button
 * either restores the demo Time from DemoLicense.xml or asks CheckTypeLicence to activate the demo
 * on the server. An entered activation code is sent with CodeActivate, and when it is accepted the
 * licence is checked again. The window cancels every closing request itself.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;
using Adapter.Model;
using cynolor.Controls.Adapters;
using cynolor.Controls.Adapters.Requests;
using cynolor.Controls.WPF;
using TerminalZenravo.Model;

namespace TerminalZenravo.View.Registration
{
    /// <summary>
    /// Логика взаимодействия для WinRegistrationAutorization.xaml
    /// </summary>
    public partial class WinRegistrationAutorization : Window
    {
        private MainWindow _mainWin;

        public WinRegistrationAutorization(MainWindow main)
        {
            _mainWin = main;
            InitializeComponent();
            // строка лицензии программы: кнопки лицензии и демо
            DtgdLicense.ItemsSource = new[] { _mainWin.TerminalActionRegModel.RegInfoModul };
            
            VisibleControl();
            this.Closing += WinRegistrationAutorization_OnClosing;
        }
        
        private void VisibleControl()
        {
            // Expiry is checked first, so a Time above 180 wins over any licence type. For
            // example, a Demo licence with Time 200 shows the expiry text, collapses the
            // activation grid and disables code entry.
            if (_mainWin.License.Time > 180)
            {
                TxblTextInfo.Text = "Ваша регистрация истекла, для дальнейшего использования необходимо оплатить лицензию";
                DtgdLicense.Visibility = Visibility.Visible;
                TxbxCodeActivation.IsEnabled = false;
                BtnActivationCode.IsEnabled = false;
                BtnReg.IsEnabled = false;
                DtgdActivationCode.Visibility = Visibility.Collapsed;
                return;
            }

            // The Registration, Demo and Licence branches differ only in their message: each shows
            // the licence grid and enables code activation, with the register button disabled.
            if (_mainWin.License.LicenseType == "Registration")
            {
                TxblTextInfo.Text = "Сделайте запрос в support@terminal-help.example, для покупки лицензии и введите полученный код в поле ниже";
                DtgdLicense.Visibility = Visibility.Visible;
                TxbxCodeActivation.IsEnabled = true;
                BtnActivationCode.IsEnabled = true;
                BtnReg.IsEnabled = false;
                DtgdActivationCode.Visibility = Visibility.Visible;
                return;
            }

            if (_mainWin.License.LicenseType == "Demo")
            {
                TxblTextInfo.Text = "Ваш демо период истёк, сделайте запрос в support@terminal-help.example, для покупки лицензии и введите полученный код в поле ниже";
                DtgdLicense.Visibility = Visibility.Visible;
                TxbxCodeActivation.IsEnabled = true;
                BtnActivationCode.IsEnabled = true;
                BtnReg.IsEnabled = false;
                DtgdActivationCode.Visibility = Visibility.Visible;
                return;
            }

            if (_mainWin.License.LicenseType == "Licence")
            {
                TxblTextInfo.Text = "Ваша лицензия скоро закончится, для того, чтобы приобрести лицензию, сделайте запрос в support@terminal-help.example, получите код и введите его в поле ниже";
                DtgdLicense.Visibility = Visibility.Visible;
                TxbxCodeActivation.IsEnabled = true;
                BtnActivationCode.IsEnabled = true;
                BtnReg.IsEnabled = false;
                DtgdActivationCode.Visibility = Visibility.Visible;
                return;
            }

            // DemoTime clears the message and hides both grids. A LicenseType matching none of
            // these branches leaves the controls as the XAML sets them.
            if (_mainWin.License.LicenseType == "DemoTime")
            {
                TxblTextInfo.Text = "";
                DtgdLicense.Visibility = Visibility.Collapsed;
                TxbxCodeActivation.IsEnabled = false;
                BtnActivationCode.IsEnabled = false;
                BtnReg.IsEnabled = false;
                DtgdActivationCode.Visibility = Visibility.Collapsed;
            }
        }

        private void BtnReg_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                 // The login window opens without blocking, so this window stays usable while it
                 // is shown.
                 new WinRegAndLogin(_mainWin).Show();
            }
            catch (Exception exception)
            {
                _mainWin.ViewErrorDlg(exception.Message, "TerminalZenravo.View.Registration.WinRegistrationAutorization.BtnReg_Click");
            }
        }

        private void BtnLicense_OnClick(object sender, RoutedEventArgs e)
        {
            // The licence window is held on MainWindow.WinLicense only while it is open modally,
            // and the reference is reset to null once it closes.
            _mainWin.WinLicense = new LicenseWindow();
            _mainWin.WinLicense.ShowActivated = true;
            _mainWin.WinLicense.ShowDialog();
            _mainWin.WinLicense = null;
        }

        /// <summary>
        /// Кнопка демо-версии
        /// </summary>
        private void BtnDemo_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // A Demo licence with Time at most 35 takes its Time from DemoLicense.xml; any other
                // state asks the licence server to activate the demo.
                if (_mainWin.License.LicenseType == "Demo" && _mainWin.License.Time <= 35)
                {
                    FileStream filestream8 = new FileStream(PatchsAndSetting.SetOfDirectory+@"\DemoLicense.xml", FileMode.Open);
                    XmlSerializer serializer8 = new XmlSerializer(typeof(License));
                    License vPerson8 = (License)serializer8.Deserialize(filestream8);
                    filestream8.Close();
                    // Only Time is copied from the file; the rest of MainWindow.License is kept.
                    _mainWin.License.Time = vPerson8.Time;

                    this.Close();
                }
                else
                {
                    // запрос активации демо-версии на сервер лицензий
                    _mainWin.CheckTypeLicence.AddActivationDemoProductNew((RegInfoModulModel)((FrameworkElement)sender).DataContext);
                }
            }
            catch (Exception ex)
            {
                _mainWin.ViewErrorDlg(ex.Message, "TerminalZenravo.View.Registration.WinRegistrationAutorization.BtnDemo_OnClick");
            }
        }

        /// <summary>
        /// Код активации - на сервер лицензий; лицензию программа берет только из файла лицензии
        /// </summary>
        private void BtnActivationCode_Click(object sender, RoutedEventArgs e)
        {
            // The code text is sent exactly as typed, without trimming.
            Response response = new CodeActivate(TxbxCodeActivation.Text).Execute();
            if (response.Error)
            {
                _mainWin.ViewErrorDlg("Код не активирован", "TerminalZenravo.View.Registration.WinRegistrationAutorization.BtnActivationCode_Click", response.ErrorMessage);
                return;
            }
            // An error response shows its ErrorMessage and skips this recheck; on success the
            // licence is checked again before the confirmation appears.
            _mainWin.CheckTypeLicence.CheckLicence();
            MessageBox.Show("Код активирован", "Регистрация");
        }

        private void WinRegistrationAutorization_OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Cancelling every Closing event keeps this window open, whether closing comes from
            // the title bar or from a Close call.
            e.Cancel = true;
        }
    }
}
