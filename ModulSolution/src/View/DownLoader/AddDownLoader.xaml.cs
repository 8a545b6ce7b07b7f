/*
 * Modal dialog whose Save and Cancel buttons only set DialogResult, which closes the window and
 * makes ShowDialog return true or false.
 */
using System.Windows;

namespace ModulSolution.View.DownLoader
{
    /// <summary>
    /// Логика взаимодействия для AddDownLoader.xaml
    /// </summary>
    public partial class AddDownLoader : Window
    {
        public AddDownLoader()
        {
            InitializeComponent();
        }

        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
