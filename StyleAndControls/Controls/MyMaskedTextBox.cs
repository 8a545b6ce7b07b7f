// Поле ввода по маске: время чч:мм (цифры встают на свои места, пустое поле - "  :") или целое больше нуля.
using System.Windows;
using System.Windows.Input;

namespace StyleAndControls.Controls
{
    public class MyMaskedTextBox : FilteredTextBox
    {
        public static readonly DependencyProperty MaskProperty =
            DependencyProperty.Register(nameof(Mask), typeof(StyleAndControls.MaskedTextBoxMask), typeof(MyMaskedTextBox),
                new PropertyMetadata((d, e) => (d as MyMaskedTextBox)?.ShowEmptyMask()));


        public MyMaskedTextBox()
        {
            ShowEmptyMask();
        }

        public StyleAndControls.MaskedTextBoxMask Mask
        {
            get => (StyleAndControls.MaskedTextBoxMask)GetValue(MaskProperty);
            set => SetValue(MaskProperty, value);
        }

        /// <summary>
        /// Поле держит начало (true) или конец (false) диапазона времени.
        /// </summary>
        public bool CheckStartTime { get; set; }

        private bool IsTime => Mask == StyleAndControls.MaskedTextBoxMask.Time;

        private void ShowEmptyMask()
        {
            if (IsTime && string.IsNullOrEmpty(Text)) Text = InputRules.EmptyTime;
            else if (!IsTime && Text == InputRules.EmptyTime) Text = "";
        }

        protected override bool IsAllowed(string text)
        {
            return IsTime ? InputRules.IsTimeText(text) : InputRules.IsInt32Greater0(text);
        }

        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            if (!IsTime || e.Text.Length != 1)
            {
                base.OnPreviewTextInput(e);
                return;
            }
            // Цифра встаёт на место под кареткой, не сдвигая остальные.
            e.Handled = true;
            int caret = SelectionStart;
            var text = InputRules.PutTimeDigit(Text, ref caret, e.Text[0]);
            if (text == null) return;
            Text = text;
            SelectionStart = caret;
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (IsTime && (e.Key == Key.Back || e.Key == Key.Delete))
            {
                e.Handled = true;
                int position = e.Key == Key.Back ? SelectionStart - 1 : SelectionStart;
                if (position == 2) position += e.Key == Key.Back ? -1 : 1;
                Text = InputRules.ClearTimeDigit(Text, position);
                SelectionStart = e.Key == Key.Back ? System.Math.Max(position, 0) : System.Math.Min(position + 1, Text.Length);
                return;
            }
            base.OnPreviewKeyDown(e);
        }
    }
}
