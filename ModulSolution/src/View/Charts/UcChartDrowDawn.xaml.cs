namespace ModulSolution.View.Charts
{
    /// <summary>
    /// График просадки теста
    /// </summary>
    public partial class UcChartDrowDawn
    {
        public UcChartDrowDawn()
        {
            InitializeComponent();
        }
    }
}
