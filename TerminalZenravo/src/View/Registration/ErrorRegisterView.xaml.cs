using System.Windows;

namespace TerminalZenravo.View.Registration
{
    /// <summary>
    /// Логика взаимодействия для ErrorRegisterView.xaml
    /// </summary>
    public partial class ErrorRegisterView : Window
    {
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Окно ошибок регистрации для идентификация компьютеров
        /// </summary>
        /// <param name="uid"></param>
        public ErrorRegisterView(string uid)
        {
            InitializeComponent();
            TxbxUid.Text = uid;
        }
    }
}
