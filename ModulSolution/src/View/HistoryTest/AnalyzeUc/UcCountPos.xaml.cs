/*
 * A WPF UserControl that builds its XAML layout and offers its host LoadParam taking a
 * BaseRobotModel, plus SaveParam and Close; chart_CustomDrawCrosshair matches the DevExpress
 * chart's CustomDrawCrosshair event signature.
 */
namespace ModulSolution.View.HistoryTest.AnalyzeUc
{
    using System.Windows.Controls;
    using DevExpress.XtraCharts;
    using ModulSolution.Model;
    using DralaTec.Model;
    using BelbeNor.Model;

    /// <summary>
    /// Логика взаимодействия для UcCountPos.xaml
    /// </summary>
    public partial class UcCountPos : UserControl
    {
        private ChartControl chart;
        public UcCountPos()
        {
            this.InitializeComponent();
        }

        public void LoadParam(BaseRobotModel brm)
        {
        }

        public void Close()
        {
        }

        public void SaveParam()
        {
        }

        private void chart_CustomDrawCrosshair(object sender, CustomDrawCrosshairEventArgs e)
        {
        }
    }
}
