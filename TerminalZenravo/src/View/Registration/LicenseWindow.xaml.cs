/*
 * Licence window whose contact and registration fields are read-only and whose register button is
 * disabled from the start. Only the demo button does any work. It reads the demo licence from
 * DemoLicense.xml, checks it through ProxyAuthenticateInstrument, and on success shows the
 * licence's Uid and Password in the registration-number field.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Navigation;
using System.Net.Http;
using System.Windows.Controls;
using System.Xml.Serialization;
using Adapter;
using Adapter.Model;
using Adapter.Service;
using cynolor.Controls.WPF;

namespace TerminalZenravo.View.Registration
{
    /// <summary>
    /// Логика взаимодействия для LicenseWindow.xaml
    /// </summary>
    public partial class LicenseWindow : Window
    {
        public LicenseWindow()
        {
            InitializeComponent();
            SetControlsEnabled();
        }

        private void SetControlsEnabled()
        {
            TxbxEmail.IsReadOnly = true;
            TxbxName.IsReadOnly = true;
            TxbxPhone.IsReadOnly = true;
            TxbxSkype.IsReadOnly = true;
            TxbxRegistrationNumber.IsReadOnly = true;
            BtnReg.IsEnabled = false;
        }

        private void BtnReg_Click(object sender, RoutedEventArgs e)
        {
        }

        private void BtnLicense_OnClick(object sender, RoutedEventArgs e)
        {
          
        }

        private void BtnDemo_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // The file is read from PatchsAndSetting.SetOfDirectory. Any exception while
                // opening, reading or checking it ends the handler through the catch below, with
                // no message and the fields unchanged.
                FileStream filestream8 = new FileStream(PatchsAndSetting.SetOfDirectory + @"\DemoLicense.xml", FileMode.Open);
                XmlSerializer serializer8 = new XmlSerializer(typeof(License));
                License vPerson8 = (License)serializer8.Deserialize(filestream8);
                filestream8.Close();

                ProxyAuthenticateInstrument proxy = new ProxyAuthenticateInstrument();
                DateTime time;
                if (!proxy.GetBalanceSystemData("ALF-Client", vPerson8.Uid, vPerson8.Password, out time))
                {
                    TxblTexoInfoReg.Text = "Ошибка проверки демо периода, повторите позже";
                    return;
                }
                // Uid and password are joined by one space, so Uid "A1" and password "p" show as
                // "A1 p".
                TxbxRegistrationNumber.Text = vPerson8.Uid + " " + vPerson8.Password;
            }
            catch (Exception ex)
            {
                return;
            }
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // Marking the event handled stops it from travelling further; this handler opens no
            // page itself.
            e.Handled = true;
        }
    }
}
