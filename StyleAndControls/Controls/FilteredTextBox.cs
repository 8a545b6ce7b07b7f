// Общая основа полей ввода, отсекающих недопустимый текст при вводе с клавиатуры и вставке.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace StyleAndControls.Controls
{
    public abstract class FilteredTextBox : TextBox
    {
        protected FilteredTextBox()
        {
            DataObject.AddPastingHandler(this, OnPaste);
        }

        /// <summary>
        /// Допустим ли текст, который получится в поле.
        /// </summary>
        protected abstract bool IsAllowed(string text);

        private bool Accepts(string input)
        {
            return IsAllowed(InputRules.Insert(Text, SelectionStart, SelectionLength, input));
        }

        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            if (!Accepts(e.Text)) e.Handled = true;
            base.OnPreviewTextInput(e);
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Пробел не проходит через TextInput-проверку сам по себе.
            if (e.Key == Key.Space && !Accepts(" ")) e.Handled = true;
            base.OnPreviewKeyDown(e);
        }

        private void OnPaste(object sender, DataObjectPastingEventArgs e)
        {
            var text = e.SourceDataObject.GetData(DataFormats.UnicodeText) as string;
            if (text == null || !Accepts(text)) e.CancelCommand();
        }
    }
}
