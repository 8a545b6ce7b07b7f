using System.Windows;
using System.Windows.Controls;

namespace ConstructorLib.View.Windows
{
    /// <summary>
    /// Логика взаимодействия для AnalyzeErrorsWindow.xaml
    /// </summary>
    public partial class AnalyzeErrorsWindow : Window
    {
        /// <summary>
        /// The errors are shown in a wrapping TextBlock inside a scroll viewer.
        /// </summary>
        public AnalyzeErrorsWindow()
        {
            InitializeComponent();
        }
    }
}
