using System.Windows;

namespace TerminalZenravo.View.Registration
{
    /// <summary>
    /// Логика взаимодействия для RegisterInfo.xaml
    /// </summary>
    public partial class RegisterInfo : Window
    {
        /// <summary>
        /// Plain public fields with no change notification; the caller reads them directly from the
        /// window instance.
        /// </summary>
        public string fio;
        public string email;
        public string call;
        public string broker;
        public string skype;
        public bool Cancel;

        public RegisterInfo()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void BtnRegistration_Click(object sender, RoutedEventArgs e)
        {
        }
    }
}
