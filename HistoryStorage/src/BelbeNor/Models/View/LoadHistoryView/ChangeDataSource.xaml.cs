using System.Windows;

namespace BelbeNor.Models.View.LoadHistoryView
{
    /// <summary>
    /// Логика взаимодействия для ChangeDataSource.xaml
    /// </summary>
    public partial class ChangeDataSource : Window
    {
        /// <summary>
        /// Opens with an empty grid; there is no content or data binding yet.
        /// </summary>
        public ChangeDataSource()
        {
            InitializeComponent();
        }
    }
}
