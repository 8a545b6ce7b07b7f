using System.Globalization;
using System.Windows.Controls;
using System.Windows.Input;

namespace ConstructorLib.Logic
{
    /// <summary>
    /// Поле ввода числа: пропускает только цифры (и дробную часть, если IsDouble)
    /// </summary>
    public class MyDigitTextBox : TextBox
    {
        public bool IsDouble { get; set; }

        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            // The text as it would be after this input replaces the selection: "12" with "2"
            // selected, typing "5", gives "15".
            var text = Text.Remove(SelectionStart, SelectionLength).Insert(SelectionStart, e.Text);
            // A lone "-" passes so a negative number can be started. Fractions always use '.'
            // through the invariant culture.
            e.Handled = !(text == "-" || (IsDouble
                ? double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out _)
                : int.TryParse(text, out _)));
            base.OnPreviewTextInput(e);
        }
    }
}
