// Stand-in for DevExpress.Xpf.Docking: dock panels and groups on plain WPF controls.
// A group lays its items out side by side (LayoutGroup) or as tabs (TabbedGroup, DocumentGroup);
// a panel shows its caption and content; a closable item in a document group gets a close button.
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;
using DevExpress.Xpf.Docking.Base;

namespace DevExpress.Xpf.Docking
{
    public abstract class BaseLayoutItem : ContentControl
    {
        public static readonly DependencyProperty CaptionProperty =
            DependencyProperty.Register(nameof(Caption), typeof(object), typeof(BaseLayoutItem));
        public static readonly DependencyProperty ShowCaptionProperty =
            DependencyProperty.Register(nameof(ShowCaption), typeof(bool), typeof(BaseLayoutItem), new PropertyMetadata(true));
        public static readonly DependencyProperty AllowCloseProperty =
            DependencyProperty.Register(nameof(AllowClose), typeof(bool), typeof(BaseLayoutItem), new PropertyMetadata(true));
        public static readonly DependencyProperty ItemHeightProperty =
            DependencyProperty.Register(nameof(ItemHeight), typeof(GridLength), typeof(BaseLayoutItem), new PropertyMetadata(new GridLength(1, GridUnitType.Star)));
        public static readonly DependencyProperty ItemWidthProperty =
            DependencyProperty.Register(nameof(ItemWidth), typeof(GridLength), typeof(BaseLayoutItem), new PropertyMetadata(new GridLength(1, GridUnitType.Star)));
        public static readonly DependencyProperty IsActiveProperty =
            DependencyProperty.Register(nameof(IsActive), typeof(bool), typeof(BaseLayoutItem), new PropertyMetadata(false, (d, e) => { if ((bool)e.NewValue) ((BaseLayoutItem)d).Activate(); }));

        public object Caption { get => GetValue(CaptionProperty); set => SetValue(CaptionProperty, value); }
        public bool ShowCaption { get => (bool)GetValue(ShowCaptionProperty); set => SetValue(ShowCaptionProperty, value); }
        public bool AllowClose { get => (bool)GetValue(AllowCloseProperty); set => SetValue(AllowCloseProperty, value); }
        public GridLength ItemHeight { get => (GridLength)GetValue(ItemHeightProperty); set => SetValue(ItemHeightProperty, value); }
        public GridLength ItemWidth { get => (GridLength)GetValue(ItemWidthProperty); set => SetValue(ItemWidthProperty, value); }
        public bool IsActive { get => (bool)GetValue(IsActiveProperty); set => SetValue(IsActiveProperty, value); }

        /// <summary>The group that holds this item.</summary>
        public new LayoutGroup Parent { get; internal set; }

        /// <summary>The manager whose layout holds this item.</summary>
        public DockLayoutManager Manager
        {
            get
            {
                BaseLayoutItem item = this;
                while (item.Parent != null) item = item.Parent;
                return item.LayoutManager;
            }
        }

        internal DockLayoutManager LayoutManager { get; set; }

        /// <summary>Takes the item out of its group and tells the manager.</summary>
        public void Close()
        {
            var manager = Manager;
            Parent?.Items.Remove(this);
            manager?.OnItemClosed(this);
        }

        /// <summary>The item is the shown tab of its group.</summary>
        public bool IsSelected
        {
            get => Parent?.IsSelected(this) ?? IsVisible;
            set { if (value) Parent?.Select(this); }
        }

        public void Hide() => Visibility = Visibility.Collapsed;

        public void Show() => Visibility = Visibility.Visible;

        /// <summary>Shows the item and selects it in its tab group.</summary>
        public void Activate()
        {
            Show();
            Parent?.Select(this);
            SetCurrentValue(IsActiveProperty, true);
        }
    }

    public class LayoutPanel : BaseLayoutItem
    {
        static LayoutPanel()
        {
            // Caption above the content, hidden when ShowCaption is false.
            var dock = new FrameworkElementFactory(typeof(DockPanel));
            var caption = new FrameworkElementFactory(typeof(TextBlock));
            caption.SetValue(DockPanel.DockProperty, Dock.Top);
            caption.SetValue(TextBlock.MarginProperty, new Thickness(4, 2, 4, 2));
            caption.SetValue(TextBlock.FontWeightProperty, FontWeights.SemiBold);
            caption.SetBinding(TextBlock.TextProperty, new Binding(nameof(Caption)) { RelativeSource = RelativeSource.TemplatedParent });
            caption.SetBinding(VisibilityProperty, new Binding(nameof(ShowCaption)) { RelativeSource = RelativeSource.TemplatedParent, Converter = new BooleanToVisibilityConverter() });
            dock.AppendChild(caption);
            dock.AppendChild(new FrameworkElementFactory(typeof(ContentPresenter)));
            TemplateProperty.OverrideMetadata(typeof(LayoutPanel), new FrameworkPropertyMetadata(new ControlTemplate(typeof(LayoutPanel)) { VisualTree = dock }));
        }

        /// <summary>The panel holds content.</summary>
        public bool HasItems => Content != null;
    }

    /// <summary>A panel shown as a document: in a document group it is a tab.</summary>
    public class DocumentPanel : LayoutPanel
    {
        static DocumentPanel()
        {
            // The caption stands on the document's tab.
            ShowCaptionProperty.OverrideMetadata(typeof(DocumentPanel), new PropertyMetadata(false));
        }
    }

    /// <summary>Items side by side (Horizontal) or one under another (Vertical), sized by ItemWidth/ItemHeight.</summary>
    [ContentProperty(nameof(Items))]
    public class LayoutGroup : BaseLayoutItem
    {
        public static readonly DependencyProperty OrientationProperty =
            DependencyProperty.Register(nameof(Orientation), typeof(Orientation), typeof(LayoutGroup), new PropertyMetadata(Orientation.Horizontal, (d, e) => ((LayoutGroup)d).Arrange()));

        public LayoutGroup()
        {
            Items = new ObservableCollection<BaseLayoutItem>();
            Items.CollectionChanged += OnItemsChanged;
            Arrange();
        }

        public ObservableCollection<BaseLayoutItem> Items { get; }

        public Orientation Orientation { get => (Orientation)GetValue(OrientationProperty); set => SetValue(OrientationProperty, value); }

        public bool HasItems => Items.Count > 0;

        private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
                foreach (BaseLayoutItem item in e.OldItems) item.Parent = null;
            if (e.NewItems != null)
                foreach (BaseLayoutItem item in e.NewItems) item.Parent = this;
            Arrange();
        }

        /// <summary>Rebuilds the visual that shows the items.</summary>
        protected virtual void Arrange()
        {
            var grid = new System.Windows.Controls.Grid();
            foreach (var item in Items)
            {
                if (item.Parent == null || item.Parent != this) continue;
                DetachFromVisual(item);
                if (Orientation == Orientation.Horizontal)
                {
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = item.ItemWidth });
                    System.Windows.Controls.Grid.SetColumn(item, grid.ColumnDefinitions.Count - 1);
                }
                else
                {
                    grid.RowDefinitions.Add(new RowDefinition { Height = item.ItemHeight });
                    System.Windows.Controls.Grid.SetRow(item, grid.RowDefinitions.Count - 1);
                }
                grid.Children.Add(item);
            }
            Content = grid;
        }

        /// <summary>Selects the item (tabbed groups show it in front).</summary>
        internal virtual void Select(BaseLayoutItem item)
        {
        }

        internal virtual bool IsSelected(BaseLayoutItem item) => item.IsVisible;

        protected static void DetachFromVisual(BaseLayoutItem item)
        {
            switch (LogicalTreeHelper.GetParent(item) ?? System.Windows.Media.VisualTreeHelper.GetParent(item))
            {
                case Panel panel: panel.Children.Remove(item); break;
                case ContentControl control: control.Content = null; break;
            }
        }
    }

    /// <summary>Items as tabs, one shown at a time.</summary>
    public class TabbedGroup : LayoutGroup
    {
        private TabControl _tabs;

        protected override void Arrange()
        {
            _tabs = new TabControl();
            foreach (var item in Items)
            {
                DetachFromVisual(item);
                _tabs.Items.Add(new TabItem { Header = Header(item), Content = item, Visibility = item.Visibility });
            }
            if (_tabs.Items.Count > 0) _tabs.SelectedIndex = 0;
            Content = _tabs;
        }

        internal override void Select(BaseLayoutItem item)
        {
            var tab = _tabs?.Items.OfType<TabItem>().FirstOrDefault(t => t.Content == item);
            if (tab != null) tab.IsSelected = true;
        }

        internal override bool IsSelected(BaseLayoutItem item) => (_tabs?.SelectedItem as TabItem)?.Content == item;

        /// <summary>The tab header: the item's caption.</summary>
        protected virtual object Header(BaseLayoutItem item)
        {
            var text = new TextBlock();
            text.SetBinding(TextBlock.TextProperty, new Binding(nameof(Caption)) { Source = item });
            return text;
        }
    }

    /// <summary>Documents as tabs; a closable document has a close button on its tab.</summary>
    public class DocumentGroup : TabbedGroup
    {
        protected override object Header(BaseLayoutItem item)
        {
            var header = new StackPanel { Orientation = Orientation.Horizontal };
            header.Children.Add((UIElement)base.Header(item));
            if (item.AllowClose)
            {
                var close = new Button { Content = "×", Margin = new Thickness(6, 0, 0, 0), Padding = new Thickness(3, 0, 3, 0), BorderThickness = new Thickness(0), Background = null };
                close.Click += (s, e) => item.Close();
                header.Children.Add(close);
            }
            return header;
        }
    }

    /// <summary>Holds the layout (LayoutRoot) and docks, activates and closes its items.</summary>
    [ContentProperty(nameof(LayoutRoot))]
    public class DockLayoutManager : ContentControl
    {
        public DockLayoutManager()
        {
            DockController = new DockController(this);
        }

        public LayoutGroup LayoutRoot
        {
            get => Content as LayoutGroup;
            set
            {
                if (LayoutRoot != null) LayoutRoot.LayoutManager = null;
                if (value != null) value.LayoutManager = this;
                Content = value;
            }
        }

        public DockController DockController { get; }

        /// <summary>An item was closed.</summary>
        public event DockItemClosedEventHandler DockItemClosed;

        internal void OnItemClosed(BaseLayoutItem item)
        {
            DockItemClosed?.Invoke(this, new DockItemClosedEventArgs(item));
        }
    }

    public class DockController
    {
        private readonly DockLayoutManager _manager;

        public DockController(DockLayoutManager manager)
        {
            _manager = manager;
        }

        /// <summary>Template for group headers (kept for the layout; plain tabs show captions).</summary>
        public DataTemplate DefaultGroupHeaderTemplate { get; set; }

        /// <summary>Puts the item into the target group (or the layout root) and shows it.</summary>
        public void Dock(BaseLayoutItem item, BaseLayoutItem target)
        {
            var group = target as LayoutGroup ?? target?.Parent ?? _manager.LayoutRoot;
            item.Parent?.Items.Remove(item);
            group.Items.Add(item);
            item.Activate();
        }

        public void Activate(BaseLayoutItem item) => item.Activate();

        public void Close(BaseLayoutItem item) => item.Close();
    }
}

namespace DevExpress.Xpf.Docking.Base
{
    public delegate void DockItemClosedEventHandler(object sender, DockItemClosedEventArgs e);

    public class DockItemClosedEventArgs : EventArgs
    {
        public DockItemClosedEventArgs(BaseLayoutItem item)
        {
            Item = item;
        }

        public BaseLayoutItem Item { get; }
    }
}

namespace DevExpress.Xpf.Docking.VisualElements
{
    // Imported by a view that takes nothing from it; a namespace exists only while it holds a type.
    internal static class NamespaceMarker { }
}
