using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace ConstructorLib.View.Windows
{
    /// <summary>
    /// Логика взаимодействия для Logs.xaml
    /// </summary>
    public partial class Logs : Window
    {
        public Logs()
        {
            InitializeComponent();
        }
        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            // Clearing the text only empties the window and does not affect any stored log.
            txtBlock.Text = "";
        }

        /// <summary>
        /// The window is hidden instead of closed, so ConstructorTab can show it again.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            e.Cancel = true;
            Hide();
        }
    }
}
