/*
 * A WPF UserControl whose constructor only loads its XAML layout through InitializeComponent.
 */
namespace ModulSolution.View
{
    using System.Windows.Controls;

    /// <summary>
    /// Логика взаимодействия для OptimizationSeriesWin.xaml
    /// </summary>
    public partial class OptimizationSeriesWin : UserControl
    {
        public OptimizationSeriesWin()
        {
            InitializeComponent();
        }
    }
}
