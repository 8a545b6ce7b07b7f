using ConstructorLib.Config;
using System.Windows;
using System.Windows.Controls;

namespace ConstructorLib.View.Contorols
{
    /// <summary>
    /// Логика взаимодействия для ArgumentControl.xaml
    /// </summary>
    public partial class ArgumentControl : UserControl
    {
        /// <summary>
        /// The control holds a label and a public CustomStackPanel into which argument blocks are
        /// placed.
        /// </summary>
        public ArgumentControl()
        {
            InitializeComponent();
        }
    }
}
