/*
 * Docked futures money table; the constructor takes an AllTerminals instance and only builds the
 * XAML layout.
 */
using Adapter;
using DevExpress.Xpf.Docking;

namespace TerminalZenravo.View.Table
{
    /// <summary>
    /// Логика взаимодействия для TableMoneyFutures.xaml
    /// </summary>
    public partial class TableMoneyFutures
    {
        public TableMoneyFutures(AllTerminals allTerminals)
        {
            InitializeComponent();
        }
    }
}
