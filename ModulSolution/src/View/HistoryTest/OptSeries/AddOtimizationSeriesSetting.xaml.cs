/*
 * A WPF window built entirely from its XAML: the constructor calls InitializeComponent, which
 * loads the markup and connects its named elements.
 */
namespace ModulSolution.View.HistoryTest.OptSeries
{
    using System.Windows;
    using ModulSolution.Model;
    using ModulSolution.Model.Optimization;
    using DralaTec.Model;
    using BelbeNor;
    using BelbeNor.Model;

    /// <summary>
    /// Логика взаимодействия для AddOtimizationSeriesSetting.xaml
    /// </summary>
    public partial class AddOtimizationSeriesSetting : Window
    {
        public AddOtimizationSeriesSetting()
        {
            this.InitializeComponent();
        }
    }
}
