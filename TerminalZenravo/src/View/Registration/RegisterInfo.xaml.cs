/*
 * Registration form that copies textBox1 to textBox5 into the public fio, email, call, broker and
 * skype fields for its caller. The email box is the only required entry. A successful click fills
 * the fields, clears Cancel and closes the window.
 */
using System.Windows;

namespace TerminalZenravo.View.Registration
{
    /// <summary>
    /// Логика взаимодействия для RegisterInfo.xaml
    /// </summary>
    public partial class RegisterInfo : Window
    {
        public string fio;
        public string email;
        public string call;
        public string broker;
        public string skype;
        /// <summary>
        /// The caller reads Cancel after the window closes; only the registration button sets it to
        /// false.
        /// </summary>
        public bool Cancel;

        public RegisterInfo()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Окно, закрытое без регистрации, - отказ от нее
            Cancel = true;
        }

        private void BtnRegistration_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(textBox2.Text))
            {
                MessageBox.Show("Не указана почта", "Регистрация");
                textBox2.Focus();
                return;
            }
            fio = textBox1.Text;
            email = textBox2.Text;
            call = textBox3.Text;
            broker = textBox4.Text;
            skype = textBox5.Text;
            Cancel = false;
            Close();
        }
    }
}
