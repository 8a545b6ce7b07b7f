using System.Windows.Controls;
using BelbeNor.Models.ConfigStorages;

namespace BelbeNor.Models.View.WizardAddNewData
{
    /// <summary>
    /// Мастер, шаг 6: прочие настройки набора данных
    /// </summary>
    public partial class UcOtherOptionDataSource : UserControl
    {
        public UcOtherOptionDataSource()
        {
            InitializeComponent();
            CmbxDirectionDate.ItemsSource = CfgStorages.DirectionDateList;
        }
    }
}
