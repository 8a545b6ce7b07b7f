/*
 * Shows a collection of StatisticDeals in the DtgdPersonalDeals grid and keeps a selected deal row
 * in view. SetParam supplies the rows, and each later selection change scrolls the grid to the
 * chosen row.
 */
using System.CodeDom.Compiler;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media.TextFormatting;
using Adapter;
using DralaTec.Model;
using DralaTec.Model.Statistics;
using DralaTec.View;

namespace ModulSolution.View.UC
{
    /// <summary>
    /// Interaction logic for UcInfoDeals.xaml
    /// </summary>
    public partial class UcInfoDeals
    {
        public UcInfoDeals()
        {
            InitializeComponent();
        }

        public void SetParam(ObservableCollection<StatisticDeals> dealses, BaseRobotModel brm = null, AllTerminals allTerminal = null)
        {
            DtgdPersonalDeals.ItemsSource = dealses;
        }

        public void VisibleColumnsPairTrade()
        {
        }

        private void DtgdPersonalDeals_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            // Both checks guard against a cleared selection, where SelectedIndex is -1, so
            // scrolling happens only for a real row.
            if (DtgdPersonalDeals.SelectedIndex >= 0 && DtgdPersonalDeals.SelectedItems.Count > 0)
            {
                // The as-cast yields null for any selected item that is not a StatisticDeals, and
                // the null check below then skips scrolling.
                var selectedItem = DtgdPersonalDeals.SelectedItem as StatisticDeals;
                var clickedDataRow = selectedItem;
                if (clickedDataRow != null)
                {
                    DtgdPersonalDeals.ScrollIntoView(DtgdPersonalDeals.SelectedItem); //–њ—А–Њ–Ї—А—Г—В–Є–ї –Ї –≤—Л–±—А–∞–љ–љ–Њ–є —Б—В—А–Њ–Ї–µ
                }
            }
        }
    }
}
