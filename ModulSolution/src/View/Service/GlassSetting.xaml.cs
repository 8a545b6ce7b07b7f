/*
 * A window for editing the glass settings held in DataRobots.InfGlassSettings, with the grid bound
 * straight to that shared collection. On opening, the constructor adds a default row for the share
 * and futures class codes that have no setting yet. The add and delete buttons change the same
 * collection and then call DataRobots.Save with OnClosingData. Double-clicking shows the text of
 * the current cell in a message box.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ModulSolution.Model;
using DralaTec.Model;
using Adapter;
using Adapter.FinInstrument;

namespace ModulSolution.View.Service
{
    /// <summary>
    /// Логика взаимодействия для GlassSetting.xaml
    /// </summary>
    public partial class GlassSetting : Window
    {
        DataRobots _dataRobots;
        /// <summary>
        /// Окно с настройками подсистемы "Стекла"
        /// </summary>
        public GlassSetting(AllTerminals term, DataRobots dataRobots)
        {
            InitializeComponent();

            // The click handlers add, remove and save through this same DataRobots instance.
            _dataRobots = dataRobots;

            // A class with no securities in the terminal adds no class code below.
            ObservableCollection<SecurityInf> fortsSecurity = term.SecurityInfs.FindAll(new string[] { "Фьючерсы" });
            ObservableCollection<SecurityInf> shareSecirity = term.SecurityInfs.FindAll(new string[] { "Акции" });

            ObservableCollection<string> classCodes = new ObservableCollection<string>();
            // Only the TypeCodeParent of the first security found is taken as each kind's class
            // code, and shares are listed before futures, so their default rows are added in that
            // order.
            if (shareSecirity.Count > 0)
                classCodes.Add(shareSecirity[0].TypeCodeParent);
            if (fortsSecurity.Count > 0)
                classCodes.Add(fortsSecurity[0].TypeCodeParent);
            DtgdGlassSetting.ItemsSource = dataRobots.InfGlassSettings;

            // Drops every class code that already has a setting. Decrementing i after RemoveAt
            // keeps the loop on the element that shifted into slot i. For example, with codes [A,
            // B] and A already set, A is removed, i goes to -1, the loop raises it to 0 and checks
            // B.
            for (int i = 0; i < classCodes.Count; i++)
            {
                for (int j = 0; j < dataRobots.InfGlassSettings.Count; j++)
                {
                    if (dataRobots.InfGlassSettings[j].ClassCode == classCodes[i])
                    {
                        classCodes.RemoveAt(i);
                        i--;
                        break;
                    }
                }
            }

            for (int i = 0; i < classCodes.Count; i++)
            {
                // Each missing class code gets the values "100" and "80" as strings. The
                // constructor does not call Save for these rows.
                dataRobots.InfGlassSettings.Add(new InfGlassSetting(classCodes[i], "100", "80"));
            }

            // The first column, which holds the class code, is locked and the other two stay
            // editable. These indexes must match the column order declared in the XAML.
            DtgdGlassSetting.Columns[0].IsReadOnly = true;
            DtgdGlassSetting.Columns[1].IsReadOnly = false;
            DtgdGlassSetting.Columns[2].IsReadOnly = false;
        }


        private void Button_AddRow_Click(object sender, RoutedEventArgs e)
        {
            // Adds a blank row for the user to fill in, and saves straight away.
            InfGlassSetting rotbotItem = new InfGlassSetting("", "", "");
            _dataRobots.InfGlassSettings.Add(rotbotItem);
            _dataRobots.Save(DralaTec.Model.SaveLoad.OnClosingData);
        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            // Returns when nothing is selected (SelectedIndex -1) or when the index is outside the
            // collection.
            if (DtgdGlassSetting.SelectedIndex < 0 || DtgdGlassSetting.SelectedIndex >= _dataRobots.InfGlassSettings.Count)
                return;
            // The selected item is removed by reference, since the grid index follows the sorted
            // view rather than InfGlassSettings.
            _dataRobots.InfGlassSettings.Remove(DtgdGlassSetting.SelectedItem as InfGlassSetting);
            _dataRobots.Save(DralaTec.Model.SaveLoad.OnClosingData);
        }

        private void DtgdGlassSetting_OnMouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // With no row selected, the first row is selected. If the grid is empty, that still
            // selects nothing and the handler returns.
            if (DtgdGlassSetting.SelectedItems.Count <= 0)
            {
                DtgdGlassSetting.SelectedIndex = 0;
                if (DtgdGlassSetting.SelectedItems.Count <= 0)
                    return;
            }

            var dkgll = (InfGlassSetting)DtgdGlassSetting.SelectedItems[0];
            DataGridCellInfo cInfo = DtgdGlassSetting.CurrentCell;
            // CurrentCell can lack an item or a column. Only cells whose content is a TextBlock
            // produce a message; other cells are ignored.
            if (cInfo.Item != null && cInfo.Column != null)
            {
                var cValue = cInfo.Column.GetCellContent(cInfo.Item) as TextBlock;
                if (cValue != null)
                    MessageBox.Show(cValue.Text);
            }
        }
    }
}
