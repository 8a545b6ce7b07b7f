using DevExpress.Xpf.Docking;

namespace TerminalZenravo.View.Table
{
    /// <summary>
    /// Логика взаимодействия для TableAllTradesOrTick.xaml
    /// </summary>
    public partial class TableAllTradesOrTick
    {
        /// <summary>
        /// Builds the view from its XAML layout alone; nothing else is set up here.
        /// </summary>
        public TableAllTradesOrTick()
        {
            InitializeComponent();
        }
    }
}
