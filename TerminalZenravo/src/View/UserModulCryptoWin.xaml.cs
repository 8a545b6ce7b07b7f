using System;
using System.Windows;
using BelbeNor.Utils;
using ModulSolution.Logic;

namespace TerminalZenravo.View
{
    /// <summary>
    /// Логика взаимодействия для UserModulCryptoWin.xaml
    /// </summary>
    public partial class UserModulCryptoWin
    {
        private Crypto _crypto;
        public UserModulCryptoWin(Crypto crypto)
        {
            InitializeComponent();
            _crypto = crypto;
        }

        [Logging(typeof(Logger))]
        private void BtnCreate_OnClick(object sender, RoutedEventArgs e)
        {
            _crypto.User.Login = TxbxLogin.Text;
            _crypto.User.Password = TxbxPassword.Text;
            // A date must be chosen: without one the user is asked to choose it,
            // and CreateUser is then not called.
            if (DtpcDateEnd.SelectedDate == null)
            {
                MessageBox.Show("Выберите дату окончания.");
                return;
            }
            _crypto.User.DataEnd = (DateTime) DtpcDateEnd.SelectedDate;
            _crypto.User.AddInfo = TxbxAddInfo.Text;

            // All user fields are filled before CreateUser runs; the window closes after it
            // returns.
            _crypto.CreateUser();

            Close();
        }
    }
}
