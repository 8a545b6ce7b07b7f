/*
 * Docked shares money table; the constructor takes an AllTerminals instance and only builds the
 * XAML layout.
 */
using Adapter;
using DevExpress.Xpf.Docking;

namespace TerminalZenravo.View.Table
{
    /// <summary>
    /// Логика взаимодействия для TableMoneyShares.xaml
    /// </summary>
    public partial class TableMoneyShares
    {
        public TableMoneyShares(AllTerminals allTerminals)
        {
            InitializeComponent();
        }
    }
}
