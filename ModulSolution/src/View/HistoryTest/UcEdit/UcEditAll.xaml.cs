namespace ModulSolution.View.HistoryTest.UcEdit
{
    /// <summary>
    /// Редактор сделок теста
    /// </summary>
    public partial class UcEditAll
    {
        public UcEditAll()
        {
            InitializeComponent();
        }
    }
}
