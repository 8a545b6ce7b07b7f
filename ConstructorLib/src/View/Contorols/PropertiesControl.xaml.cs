using System.Windows.Controls;

namespace ConstructorLib.View.Contorols
{
    /// <summary>
    /// Панель настроек выбранного блока (строки заполняет ConstructorTab.DisplayProps)
    /// </summary>
    public partial class PropertiesControl : UserControl
    {
        public PropertiesControl()
        {
            InitializeComponent();
        }
    }
}
