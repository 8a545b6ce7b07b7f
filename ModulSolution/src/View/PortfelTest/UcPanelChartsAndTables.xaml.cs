/*
 * Code-behind for a panel control that only loads its XAML layout and adds no behaviour of its
 * own.
 */
using System.Windows;
using System.Windows.Controls;

namespace ModulSolution.View.PortfelTest
{
    /// <summary>
    /// Interaction logic for UcPanelChartsAndTables.xaml
    /// </summary>
    public partial class UcPanelChartsAndTables 
    {
        public UcPanelChartsAndTables()
        {
            InitializeComponent();
        }

    }
}
