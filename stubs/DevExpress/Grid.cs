// Stand-in for DevExpress.Xpf.Grid: a data grid on the plain WPF DataGrid.
using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Grid
{
    public enum AutoGenerateColumnsMode
    {
        None,
        AddNew
    }

    /// <summary>How the grid shows its rows.</summary>
    public class TableView : DependencyObject
    {
        public bool AllowEditing { get; set; } = true;

        /// <summary>The plain grid shows no group panel.</summary>
        public bool ShowGroupPanel { get; set; } = true;
    }

    public class GridControl : ContentControl
    {
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register(nameof(ItemsSource), typeof(IEnumerable), typeof(GridControl), new PropertyMetadata((d, e) => ((GridControl)d)._grid.ItemsSource = (IEnumerable)e.NewValue));

        private readonly DataGrid _grid = new DataGrid { AutoGenerateColumns = false, CanUserAddRows = false };
        private TableView _view;

        public GridControl()
        {
            Content = _grid;
        }

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }

        public AutoGenerateColumnsMode AutoGenerateColumns
        {
            get => _grid.AutoGenerateColumns ? AutoGenerateColumnsMode.AddNew : AutoGenerateColumnsMode.None;
            set => _grid.AutoGenerateColumns = value != AutoGenerateColumnsMode.None;
        }

        public TableView View
        {
            get => _view;
            set
            {
                _view = value;
                _grid.IsReadOnly = value != null && !value.AllowEditing;
            }
        }
    }
}

namespace DevExpress.Xpf.Bars
{
    // Imported by a view that takes nothing from it; a namespace exists only while it holds a type.
    internal static class NamespaceMarker { }
}
