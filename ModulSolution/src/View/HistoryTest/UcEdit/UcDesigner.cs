/*
 * A user control that passes drops on its list box on to the RtbxDesigner rich text box. It also
 * contains a helper that maps a point in a ListBox to the data item under that point.
 */
namespace ModulSolution.View.HistoryTest.UcEdit
{
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Controls;

    public partial class UcDesigner : UserControl
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public UcDesigner()
        {
            this.InitializeComponent();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ListBox_Drop(object sender, System.Windows.DragEventArgs e)
        {
            // The event is forwarded only when the list box itself is the event's source, not when
            // the drop was routed up from one of its child elements.
            if (sender == e.Source)
            {
                if (sender != null)
                {
                    this.RtbxDesigner.RaiseEvent(e);
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private object GetDataFromListBox(ListBox source, Point point)
        {
            UIElement element = source.InputHitTest(point) as UIElement;
            if (element != null)
            {
                // ContainerFromElement walks up from the element that was hit to its item
                // container. UnsetValue marks the case where no container was found, and the
                // method returns null both then and when the point hits no element.
                DependencyObject container = ItemsControl.ContainerFromElement(source, element);
                object data = (container != null) ? source.ItemContainerGenerator.ItemFromContainer(container) : DependencyProperty.UnsetValue;
                if (!ReferenceEquals(data, DependencyProperty.UnsetValue))
                {
                    return data;
                }
            }
            return null;
        }
    }
}
