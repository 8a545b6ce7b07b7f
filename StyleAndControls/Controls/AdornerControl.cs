// Украшение (adorner), которое рисует заданный элемент поверх другого со сдвигом.
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace StyleAndControls.Controls
{
    public class AdornerControl : Adorner
    {
        private readonly UIElement _child;
        private double _leftOffset;
        private double _topOffset;

        public AdornerControl(UIElement adornedElement, UIElement child) : base(adornedElement)
        {
            _child = child;
            AddVisualChild(child);
            IsHitTestVisible = false;
        }

        public double LeftOffset
        {
            get => _leftOffset;
            set { _leftOffset = value; UpdatePosition(); }
        }

        public double TopOffset
        {
            get => _topOffset;
            set { _topOffset = value; UpdatePosition(); }
        }

        private void UpdatePosition()
        {
            (Parent as AdornerLayer)?.Update(AdornedElement);
        }

        protected override int VisualChildrenCount => 1;

        protected override Visual GetVisualChild(int index) => _child;

        protected override Size MeasureOverride(Size constraint)
        {
            _child.Measure(constraint);
            return _child.DesiredSize;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            _child.Arrange(new Rect(finalSize));
            return finalSize;
        }

        public override GeneralTransform GetDesiredTransform(GeneralTransform transform)
        {
            var result = new GeneralTransformGroup();
            result.Children.Add(base.GetDesiredTransform(transform));
            result.Children.Add(new TranslateTransform(_leftOffset, _topOffset));
            return result;
        }
    }
}
