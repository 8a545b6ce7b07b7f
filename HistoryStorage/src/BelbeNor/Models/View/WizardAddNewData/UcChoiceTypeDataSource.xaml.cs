using System;
using System.Windows.Controls;
using HistoryStorage.Model;

namespace BelbeNor.Models.View.WizardAddNewData
{
    /// <summary>
    /// Мастер, шаг 1: тип набора данных, от него зависит следующий шаг
    /// </summary>
    public partial class UcChoiceTypeDataSource : UserControl
    {
        public UcChoiceTypeDataSource()
        {
            InitializeComponent();
            CmbxTypeDataSource.ItemsSource = Enum.GetValues(typeof(TypeDataSourceItem));
        }
    }
}
