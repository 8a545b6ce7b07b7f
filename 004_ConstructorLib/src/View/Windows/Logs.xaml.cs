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
    }
}
