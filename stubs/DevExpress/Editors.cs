// Stand-in for DevExpress.Xpf.Editors: editors on plain WPF text boxes and progress bar.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace DevExpress.Xpf.Editors
{
    public class TextEdit : TextBox
    {
    }

    /// <summary>A progress bar whose value is also set through EditValue.</summary>
    public class ProgressBarEdit : ProgressBar
    {
        public object EditValue
        {
            get => Value;
            set => Value = Convert.ToDouble(value, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>A number box: Value kept within Minimum..Maximum, typed text parsed into Value.</summary>
    public class SpinEdit : TextBox
    {
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register(nameof(Value), typeof(decimal), typeof(SpinEdit),
                new FrameworkPropertyMetadata(0m, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((SpinEdit)d).OnValueChanged(), (d, v) => ((SpinEdit)d).Coerce((decimal)v)));
        public static readonly DependencyProperty MinimumProperty =
            DependencyProperty.Register(nameof(Minimum), typeof(decimal), typeof(SpinEdit), new PropertyMetadata(decimal.MinValue, (d, e) => d.CoerceValue(ValueProperty)));
        public static readonly DependencyProperty MaximumProperty =
            DependencyProperty.Register(nameof(Maximum), typeof(decimal), typeof(SpinEdit), new PropertyMetadata(decimal.MaxValue, (d, e) => d.CoerceValue(ValueProperty)));

        public decimal Value { get => (decimal)GetValue(ValueProperty); set => SetValue(ValueProperty, value); }
        public decimal Minimum { get => (decimal)GetValue(MinimumProperty); set => SetValue(MinimumProperty, value); }
        public decimal Maximum { get => (decimal)GetValue(MaximumProperty); set => SetValue(MaximumProperty, value); }

        private decimal Coerce(decimal value) => Math.Min(Math.Max(value, Minimum), Maximum);

        private void OnValueChanged()
        {
            if (!decimal.TryParse(Text, NumberStyles.Number, CultureInfo.CurrentCulture, out var typed) || typed != Value)
                Text = Value.ToString(CultureInfo.CurrentCulture);
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            if (decimal.TryParse(Text, NumberStyles.Number, CultureInfo.CurrentCulture, out var typed))
                Value = typed;
        }
    }

    /// <summary>A colour typed by name or as #AARRGGBB, shown on a swatch; ColorChanged tells a new colour.</summary>
    public class ColorEdit : Control
    {
        public static readonly DependencyProperty ColorProperty =
            DependencyProperty.Register(nameof(Color), typeof(Color), typeof(ColorEdit),
                new FrameworkPropertyMetadata(Colors.Black, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((ColorEdit)d).OnColorChanged()));
        public static readonly RoutedEvent ColorChangedEvent =
            EventManager.RegisterRoutedEvent(nameof(ColorChanged), RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ColorEdit));

        private readonly TextBox _text = new TextBox { MinWidth = 90 };
        private readonly Border _swatch = new Border { Width = 20, BorderBrush = Brushes.Gray, BorderThickness = new Thickness(1) };

        static ColorEdit()
        {
            var root = new FrameworkElementFactory(typeof(ContentPresenter));
            root.SetValue(ContentPresenter.ContentProperty, new TemplateBindingExtension(TagProperty));
            TemplateProperty.OverrideMetadata(typeof(ColorEdit), new FrameworkPropertyMetadata(new ControlTemplate(typeof(ColorEdit)) { VisualTree = root }));
        }

        public ColorEdit()
        {
            var panel = new DockPanel();
            DockPanel.SetDock(_swatch, Dock.Left);
            panel.Children.Add(_swatch);
            panel.Children.Add(_text);
            Tag = panel;
            _text.LostFocus += (s, e) => ApplyText();
            _text.KeyDown += (s, e) => { if (e.Key == System.Windows.Input.Key.Enter) ApplyText(); };
            OnColorChanged();
        }

        public Color Color { get => (Color)GetValue(ColorProperty); set => SetValue(ColorProperty, value); }

        public event RoutedEventHandler ColorChanged
        {
            add => AddHandler(ColorChangedEvent, value);
            remove => RemoveHandler(ColorChangedEvent, value);
        }

        private void ApplyText()
        {
            try
            {
                Color = (Color)ColorConverter.ConvertFromString(_text.Text);
            }
            catch (FormatException)
            {
                _text.Text = Color.ToString();
            }
        }

        private void OnColorChanged()
        {
            _text.Text = Color.ToString();
            _swatch.Background = new SolidColorBrush(Color);
            RaiseEvent(new RoutedEventArgs(ColorChangedEvent, this));
        }
    }
}

namespace DevExpress.Xpf.Editors.Helpers
{
    // Imported by a view that takes nothing from it; a namespace exists only while it holds a type.
    internal static class NamespaceMarker { }
}
