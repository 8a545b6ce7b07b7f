using System.Windows.Controls;
using BelbeNor.Models.ConfigStorages;

namespace BelbeNor.Models.View.WizardAddNewData
{
    /// <summary>
    /// Мастер, шаг 0: имя и источник набора данных
    /// </summary>
    public partial class UcMainOptionDataSource : UserControl
    {
        public UcMainOptionDataSource()
        {
            InitializeComponent();
            CmbxDataSource.ItemsSource = CfgStorages.DataSourceList;
        }
    }
}
