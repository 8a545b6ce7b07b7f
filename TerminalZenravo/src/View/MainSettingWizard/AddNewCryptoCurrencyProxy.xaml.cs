/*
 * Dialog for creating or editing one crypto proxy entry. The constructor copies the given
 * CryptoProxySetting into the text boxes and the type combo box. On save, the handler checks the
 * name, IP, type and port in that order. Only when all four pass does it write the values back
 * into that same object and set DialogResult to true, which closes the dialog. The caller keeps
 * the object reference and reads the edited values from it; cancelling leaves the object
 * untouched.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows;
using Adapter.Model.CryptoProxy;

namespace TerminalZenravo.View.MainSettingWizard
{
    /// <summary>
    /// Логика взаимодействия для AddNewCryptoCurrencyProxy.xaml
    /// </summary>
    public partial class AddNewCryptoCurrencyProxy : Window
    {
        private CryptoProxySetting _cryptoProxySetting;
        public AddNewCryptoCurrencyProxy(CryptoProxySetting cryptoProxySetting)
        {
            InitializeComponent();
            _cryptoProxySetting = cryptoProxySetting;
            // правка прокси: в полях окна - его настройки
            TxbxIp.Text = cryptoProxySetting.Ip ?? "";
            TxbxPort.Text = cryptoProxySetting.Port ?? "";
            // The name is set after the IP, so a name that the IP text-change handler builds from
            // the IP is replaced by the stored name.
            TxbxName.Text = cryptoProxySetting.Name ?? "";
            TxbxLogin.Text = cryptoProxySetting.Login ?? "";
            TxbxPassword.Text = cryptoProxySetting.Password ?? "";
            // A TypeIp that is null or not one of the three names gives index -1, so no type is
            // selected and a later save asks for a type.
            CmbxTypeIp.SelectedIndex = Array.IndexOf(new[] { "Http", "Socks4", "Socks5" }, cryptoProxySetting.TypeIp);
        }

        /// <summary>
        /// Сохранение информации по прокси, введённой пользователем
        /// </summary>
        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            if (TxbxName.Text == "")
            {
                MessageBox.Show("Вы не ввели название.", "Ошибка");
                TxbxName.Focus();
                return;
            }

            if (TxbxIp.Text == "")
            {
                MessageBox.Show("Вы не ввели ip адрес, порт и тип прокси.", "Ошибка");
                TxbxIp.Focus();
                return;
            }

            // Only combo box text ending in 10, 1 or 2 passes; empty text, as when nothing is
            // selected, fails.
            if (!(new Regex(@"(10|(1)|(2))$").IsMatch(CmbxTypeIp.Text)))
            {
                MessageBox.Show("Выберите только тип прокси.", "Ошибка");
                CmbxTypeIp.IsDropDownOpen = true;
                CmbxTypeIp.Focus();
                return;
            }

            int port;
            try
            {
                // Surrounding spaces are trimmed first; empty or non-numeric text makes the
                // conversion throw, which is reported as an invalid port.
                port = Convert.ToInt32(TxbxPort.Text.Trim());
            }
            catch (Exception)
            {
                MessageBox.Show("Вы не ввели корректный порт.", "Ошибка");
                TxbxPort.Focus();
                return;
            }

            // Ports of 65535 and above are refused: 65535 fails while 8000 passes.
            if (port >= 65535)
            {
                MessageBox.Show("Порт должен быть меньше 65535.", "Ошибка");
                TxbxPort.Focus();
                return;
            }

            // Every validation return comes before this point, so a failed save leaves the edited
            // object unchanged.
            _cryptoProxySetting.Name = TxbxName.Text;
            _cryptoProxySetting.Ip = TxbxIp.Text;
            // "System.Windows.Controls.ComboBoxItem: 10": the item's text after its 38-character type prefix
            string type = CmbxTypeIp.SelectedItem.ToString().Remove(0, 38);
            // Any remainder other than 10 or 1 falls to Socks5.
            switch (type)
            {
                case "10": { _cryptoProxySetting.TypeIp = "Http"; break; }
                case "1": { _cryptoProxySetting.TypeIp = "Socks4"; break; }
                default: { _cryptoProxySetting.TypeIp = "Socks5"; break; }
            }
            // The port is stored as the parsed number's text, so an input such as " 0080 " is
            // saved as "80".
            _cryptoProxySetting.Port = port.ToString();
            _cryptoProxySetting.Login = TxbxLogin.Text;
            _cryptoProxySetting.Password = TxbxPassword.Text;
            this.DialogResult = true;
        }

        /// <summary>
        /// Отмена добавления прокси
        /// </summary>
        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Отображение тестового прокси в поле имени, формат имени: 192.168.140.0:8000
        /// </summary>
        private void TxbxIp_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            // Only a non-empty IP rebuilds the name; changing the port alone does not, and
            // clearing the IP keeps the last name.
            if (TxbxIp.Text != "")
                TxbxName.Text = TxbxIp.Text + ":" + TxbxPort.Text;
        }
    }
}
