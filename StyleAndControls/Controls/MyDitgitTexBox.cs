// Числовое поле ввода: только цифры, с разделителем дробной части, если поле не целое;
// с заданной маской (Mask) - по правилу маски.
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace StyleAndControls.Controls
{
    public class MyDitgitTexBox : FilteredTextBox
    {
        public static readonly DependencyProperty MyIsIntegerProperty =
            DependencyProperty.Register(nameof(MyIsInteger), typeof(bool), typeof(MyDitgitTexBox));

        public static readonly DependencyProperty MaskProperty = MyMaskedTextBox.MaskProperty.AddOwner(typeof(MyDitgitTexBox));

        private string _textOnFocus;

        /// <summary>
        /// Только целые числа.
        /// </summary>
        public bool MyIsInteger
        {
            get => (bool)GetValue(MyIsIntegerProperty);
            set => SetValue(MyIsIntegerProperty, value);
        }

        /// <summary>
        /// Допускается дробная часть (обратное MyIsInteger).
        /// </summary>
        public bool IsDouble
        {
            get => !MyIsInteger;
            set => MyIsInteger = !value;
        }

        /// <summary>
        /// Допускается нулевое значение; если нет, ноль при уходе с поля заменяется прежним текстом.
        /// </summary>
        public bool IsZeroEnable { get; set; } = true;

        public StyleAndControls.MaskedTextBoxMask Mask
        {
            get => (StyleAndControls.MaskedTextBoxMask)GetValue(MaskProperty);
            set => SetValue(MaskProperty, value);
        }

        /// <summary>
        /// Поле ввода (само поле).
        /// </summary>
        public TextBox DitgitBox => this;

        /// <summary>
        /// Число в поле; пустое или неполное поле - 0.
        /// </summary>
        public double Value
        {
            get => Parse(Text) ?? 0;
            set => Text = value.ToString(CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Последнее число, которое стояло в поле.
        /// </summary>
        public double LastNumericValue { get; private set; }

        protected override bool IsAllowed(string text)
        {
            if (ReadLocalValue(MaskProperty) != DependencyProperty.UnsetValue)
                return Mask == StyleAndControls.MaskedTextBoxMask.Int32Greater0 ? InputRules.IsInt32Greater0(text) : InputRules.IsDigitText(text, false);
            return InputRules.IsDigitText(text, IsDouble);
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            var value = Parse(Text);
            if (value != null) LastNumericValue = value.Value;
            base.OnTextChanged(e);
        }

        protected override void OnGotFocus(RoutedEventArgs e)
        {
            _textOnFocus = Text;
            base.OnGotFocus(e);
        }

        protected override void OnLostFocus(RoutedEventArgs e)
        {
            if (!IsZeroEnable && InputRules.IsZero(Text) && _textOnFocus != null && !InputRules.IsZero(_textOnFocus))
                Text = _textOnFocus;
            base.OnLostFocus(e);
        }

        private static double? Parse(string text)
        {
            return double.TryParse(text.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out var value) ? value : (double?)null;
        }
    }
}
