using System.Windows;
using System.Windows.Controls;
using HistoryStorage.Model;
using Microsoft.Win32;
using BelbeNor.Models.ConfigStorages;

namespace BelbeNor.Models.View.WizardAddNewData
{
    /// <summary>
    /// Мастер, шаг 2: файл свечей и его формат
    /// </summary>
    public partial class UcDataCandle : UserControl
    {
        public UcDataCandle()
        {
            InitializeComponent();
            CmbxFieldSeparator.ItemsSource = CfgStorages.FieldSeparatorList;
            CmbxDecimalSeparator.ItemsSource = CfgStorages.DecimalSeparatorList;
            CmbxDateFormat.ItemsSource = CfgStorages.DateFormatList;
            CmbxTimeFormat.ItemsSource = CfgStorages.TimeFormatList;
        }

        private void BtnPath_Click(object sender, RoutedEventArgs e)
        {
            var dlg = new OpenFileDialog { Filter = "*.txt;*.csv|*.txt;*.csv" };
            if (dlg.ShowDialog() == true)
                ((DataSourceItemModel)DataContext).PathDataSource = dlg.FileName;
        }
    }
}
