/*
 * Records on the shared wizard model which data source the user picks in the list box. Picking the
 * ASCII file source also sets the data type to forex minutes.
 */
using System.Windows;
using System.Windows.Controls;
using HistoryStorage.Model;

namespace BelbeNor.Models.View.WizardAddNewData
{
    /// <summary>
    /// Interaction logic for UcSelectDataProvider.xaml
    /// </summary>
    public partial class UcSelectDataProvider : UserControl
    {
        private DataSourceItemModel _dataSourceItemModel;

        public UcSelectDataProvider(DataSourceItemModel dataSourceItemModel)
        {
            this.InitializeComponent();
            this._dataSourceItemModel = dataSourceItemModel;
        }

        /// <summary>
        /// Selections that are not EnumTypeWebResource values are ignored. Re-selecting the source
        /// already stored is also ignored, so the model is written only on a real change.
        /// TypeOfData is set only when FileAscii is chosen; other sources leave it as it was.
        /// </summary>
        private void LbxSourceData_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.LbxSourceData.SelectedItem is EnumTypeWebResource)
            {
                if (this._dataSourceItemModel.TypeOfLoadedData
                    != (EnumTypeWebResource)this.LbxSourceData.SelectedItem)
                {
                    this._dataSourceItemModel.TypeOfLoadedData =
                        (EnumTypeWebResource)this.LbxSourceData.SelectedItem;

                    if ((EnumTypeWebResource) this.LbxSourceData.SelectedItem ==
                        EnumTypeWebResource.FileAscii)
                    {
                        this._dataSourceItemModel.TypeOfLoadedData = EnumTypeWebResource.FileAscii;
                        this._dataSourceItemModel.TypeOfData = EnumTypeData.ForexMinutes;
                    }
                }
            }
        }
    }
}
