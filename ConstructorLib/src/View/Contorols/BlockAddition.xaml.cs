using System.Windows;
using System.Windows.Controls;

namespace ConstructorLib.View.Contorols
{
    /// <summary>
    /// Логика взаимодействия для BlockAddition.xaml
    /// </summary>
    public partial class BlockAddition : UserControl
    {
        /// <summary>
        /// The control is laid out as text, then argument slots, then additional slots.
        /// </summary>
        public BlockAddition()
        {
            InitializeComponent();
        }
    }
}
