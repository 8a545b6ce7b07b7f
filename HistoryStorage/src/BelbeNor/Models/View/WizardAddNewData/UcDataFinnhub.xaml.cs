using System.Windows.Controls;

namespace BelbeNor.Models.View.WizardAddNewData
{
    /// <summary>
    /// Мастер, шаг 4: интервал и период загрузки с Finnhub
    /// </summary>
    public partial class UcDataFinnhub : UserControl
    {
        public UcDataFinnhub()
        {
            InitializeComponent();
        }
    }
}
