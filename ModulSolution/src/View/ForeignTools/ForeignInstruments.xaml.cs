/*
 * Shows the instrument list held by the given DataRobots object in a grid, where rows can be
 * appended or the selected row removed, with changes made directly on that list.
 */
using System.Windows;
using System.Windows.Input;
using ModulSolution.Model;
using BelbeNor;

namespace ModulSolution.View.ForeignTools
{
    /// <summary>
    /// Логика взаимодействия для ForeignInstruments.xaml
    /// </summary>
    public partial class ForeignInstruments : Window
    {
        private DataRobots _data;
        public ForeignInstruments(DataRobots data)
        {
            InitializeComponent();
            _data = data;
            // The grid is bound to the list instance itself, not a copy, so the handlers below
            // edit the data object's own list.
            DtgdForeignInstruments.ItemsSource = _data.ForeignInstrumentModelList;
        }

        void BtnDelete_OnClick(object sender, RoutedEventArgs e)
        {
            // When nothing is selected, or the selection is not a ForeignInstrumentModel, nothing
            // is removed.
            if (DtgdForeignInstruments.SelectedItem is ForeignInstrumentModel item)
                _data.ForeignInstrumentModelList.Remove(item);
        }

        private void ButtonAddRow_OnClick(object sender, RoutedEventArgs e)
        {
            // Appends a default-constructed model to the end of the shared list.
            _data.ForeignInstrumentModelList.Add(new ForeignInstrumentModel());
        }

        private void DtgdForeignInstruments_OnMouseDoubleClick(object sender, MouseButtonEventArgs e) {}

        private void CheckBox_Click(object sender, RoutedEventArgs e) {}
    }
}
