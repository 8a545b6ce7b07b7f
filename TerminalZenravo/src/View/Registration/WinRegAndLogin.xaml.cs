/*
 * Login window that turns the entered email into a licence Uid and runs authorization through
 * AuthInfo. Logging in first saves the checkbox choices and remembered credentials to
 * SettingProgram via SaveParam. It then hashes the email into License.Uid, stores the password,
 * and disables the inputs until authorization reports back through one of two callbacks. SaveParam
 * also runs whenever the window closes, so the choices are stored even without a login.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using TerminalAdapterAndCore.Security;

namespace TerminalZenravo.View.Registration
{
    /// <summary>
    /// Логика взаимодействия для WinRegAndLogin.xaml
    /// </summary>
    public partial class WinRegAndLogin : Window
    {
        private MainWindow _mainWin;

        public WinRegAndLogin(MainWindow main)
        {
            _mainWin = main;
            InitializeComponent();
            this.Closing += WinRegAndLogin_OnClosing;
        }

        /// <summary>
        /// Контроль включения и отключения элементов управления
        /// </summary>
        /// <param name="enable"></param>
        private void EnableControls(bool enable)
        {            
            TxbxEmail.IsEnabled = enable;
            BtnReg.IsEnabled = enable;
            TxbxPassword.IsEnabled = enable;
            ChbxSaveLoginAndPassword.IsEnabled = enable;
            ChbxAutoLogin.IsEnabled = enable;
            BtnAutorization.IsEnabled = enable;
        }

        /// <summary>
        /// Открывает окно регистрации
        /// </summary>
        private void BtnReg_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                _mainWin.OpenRegInfoWindow();
            }
            catch (Exception exception)
            {
                _mainWin.ViewErrorDlg(exception.Message, "TerminalZenravo.View.Registration.WinRegAndLogin.BtnReg_Click");                
            }
        }

        /// <summary>
        /// Проверка на подлинность почты и пароля
        /// </summary>
        private void BtnAutorization_Click(object sender, RoutedEventArgs e)
        {
            // Settings are saved before the email check, so they are kept even when the login
            // stops at an empty email.
            SaveParam();

            if (string.IsNullOrEmpty(TxbxEmail.Text))
            {
                _mainWin.ViewErrorDlg("Не указана почта при регистрации", "TerminalZenravo.View.Registration.WinRegAndLogin.BtnAutorization_Click");
                return;
            }

            string uid = "";
            try
            {
                // The Uid comes from the email text alone via Encrypt.GetHash; a
                // CryptographicException is reported and stops the login.
                uid = Encrypt.GetHash(TxbxEmail.Text);
            }
            catch (CryptographicException)
            {
                _mainWin.ViewErrorDlg("Ошибка получения Uid", "MainWindow.BtnAutorization_Click", "Uid не был получен");
                return;
            }

            _mainWin.License.Uid = uid;
            _mainWin.License.Password = TxbxPassword.Text;

            var client = new AuthInfo { License = _mainWin.License };

            // The inputs stay disabled until one of the callbacks below runs, so a second login
            // cannot be started meanwhile.
            EnableControls(false);

            // The first callback closes the window and the second re-enables the inputs. Both go
            // through Dispatcher.Invoke, so the controls are touched on the window's own thread
            // even if AuthInfo calls back from another one.
            client.Authorization(delegate { this.Dispatcher.Invoke((Action)delegate { this.Close(); }); }, delegate
            {               
                this.Dispatcher.Invoke((Action)delegate { EnableControls(true); });
            });
        }

        /// <summary>
        /// Процедура проверяет, какие параметры введены пользователем, и сохраняет их
        /// </summary>
        private void SaveParam()
        {
            // A null, indeterminate checkbox counts as unchecked.
            _mainWin.SettingProgram.SaveLoginAndPass = ChbxSaveLoginAndPassword.IsChecked != null && (bool)ChbxSaveLoginAndPassword.IsChecked;
            _mainWin.SettingProgram.AutoLogin = ChbxAutoLogin.IsChecked != null && (bool)ChbxAutoLogin.IsChecked;

            if (ChbxSaveLoginAndPassword.IsChecked != null && (bool)ChbxSaveLoginAndPassword.IsChecked)
            {
                _mainWin.SettingProgram.LastLogin = TxbxEmail.Text;
                _mainWin.SettingProgram.LastPassword = TxbxPassword.Text;
            }
            else
            {
                // Without the remember option, the stored login and password are cleared rather
                // than left from an earlier session.
                _mainWin.SettingProgram.LastLogin = "";
                _mainWin.SettingProgram.LastPassword = "";
            }

            try
            {
                // A file named after LastLogin is created once under DirAutorization. For example,
                // login "user" gives "user.txt" holding "<Logins></Logins>"; with remembering off
                // the name is just ".txt". An existing file is left as it is.
                if (
                    File.Exists(PatchsAndSetting.DirAutorization + @"\" +
                                _mainWin.SettingProgram.LastLogin + @".txt"))
                    return;

                var s = new List<string> { "<Logins></Logins>" };
                File.WriteAllLines(PatchsAndSetting.DirAutorization + @"\" + _mainWin.SettingProgram.LastLogin + @".txt", s);

            }
            catch (Exception ex)
            {
                _mainWin.ViewErrorDlg(ex.Message, "TerminalZenravo.View.Registration.WinRegAndLogin.BtnAutorization_Click");
            }
        }

        private void WinRegAndLogin_OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            SaveParam();
        }

        private void BtnAutorization_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A double click runs the same login as a click, passing null sender and arguments,
            // which BtnAutorization_Click does not read.
            if (e.ClickCount == 2)
            {
                BtnAutorization_Click(null, null);
            }
        }

        private void TxbxPassword_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Keeps the caret at the end after every text change, including text set from code.
            TxbxPassword.CaretIndex = TxbxPassword.Text.Length;
        }
    }
}
