/*
 * Docked stop-order table; the constructor takes an AllTerminals instance and only builds the XAML
 * layout.
 */
using Adapter;
using DevExpress.Xpf.Docking;

namespace TerminalZenravo.View.Table
{
    /// <summary>
    /// Логика взаимодействия для TableStopOrders.xaml
    /// </summary>
    public partial class TableStopOrders
    {
        public TableStopOrders(AllTerminals allTerminals)
        {
            InitializeComponent();
        }
    }
}
