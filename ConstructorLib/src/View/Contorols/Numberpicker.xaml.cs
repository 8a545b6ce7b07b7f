using System.Windows;
using System.Windows.Controls;

namespace ConstructorLib.View.Contorols
{
    /// <summary>
    /// Поле целого числа с кнопками +/-
    /// </summary>
    public partial class Numberpicker : UserControl
    {
        /// <summary>
        /// Nothing beyond building the XAML content happens here; the field starts with whatever
        /// text the markup gives it.
        /// </summary>
        public Numberpicker()
        {
            InitializeComponent();
        }

        private void Up_Click(object sender, RoutedEventArgs e)
        {
            // Text that is not an integer parses as 0, so pressing + turns it into 1.
            int.TryParse(NUDTextBox.Text, out var val);
            // At int.MaxValue this wraps to int.MinValue, because the addition is unchecked.
            NUDTextBox.Text = (val + 1).ToString();
        }

        private void Down_Click(object sender, RoutedEventArgs e)
        {
            int.TryParse(NUDTextBox.Text, out var val);
            // The button never takes the value below 0. Text that is not an integer is left
            // unchanged.
            if (val > 0)
                NUDTextBox.Text = (val - 1).ToString();
        }
    }
}
