// Stand-in for DevExpress.Xpf.Core: tab control, message box and the layout serializer's attached event.
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using DevExpress.Xpf.Core.Serialization;

namespace DevExpress.Xpf.Core
{
    public class DXTabItem : TabItem
    {
    }

    public delegate void TabControlSelectionChangedEventHandler(object sender, TabControlSelectionChangedEventArgs e);

    public delegate void TabControlTabAddedEventHandler(object sender, TabControlTabAddedEventArgs e);

    public class TabControlSelectionChangedEventArgs : EventArgs
    {
        public TabControlSelectionChangedEventArgs(int oldSelectedIndex, int newSelectedIndex)
        {
            OldSelectedIndex = oldSelectedIndex;
            NewSelectedIndex = newSelectedIndex;
        }

        public int OldSelectedIndex { get; }
        public int NewSelectedIndex { get; }
    }

    public class TabControlTabAddedEventArgs : EventArgs
    {
        public TabControlTabAddedEventArgs(object item)
        {
            Item = item;
        }

        public object Item { get; }
    }

    /// <summary>Tabs on a plain TabControl; tells when a tab is added and when the selection changes.</summary>
    [ContentProperty(nameof(Items))]
    public class DXTabControl : ContentControl
    {
        private readonly TabControl _tabs = new TabControl();
        private int _selectedIndex = -1;

        public DXTabControl()
        {
            Items = new ObservableCollection<object>();
            Items.CollectionChanged += OnItemsChanged;
            _tabs.SelectionChanged += (s, e) =>
            {
                if (e.OriginalSource != _tabs) return;
                int old = _selectedIndex;
                _selectedIndex = _tabs.SelectedIndex;
                if (old != _selectedIndex)
                    SelectionChanged?.Invoke(this, new TabControlSelectionChangedEventArgs(old, _selectedIndex));
            };
            Content = _tabs;
        }

        public ObservableCollection<object> Items { get; }

        public int SelectedIndex
        {
            get => _tabs.SelectedIndex;
            set => _tabs.SelectedIndex = value;
        }

        public object SelectedItem => _tabs.SelectedItem;

        public event TabControlSelectionChangedEventHandler SelectionChanged;

        public event TabControlTabAddedEventHandler TabAdded;

        private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
                foreach (var item in e.OldItems) _tabs.Items.Remove(item);
            if (e.NewItems == null) return;
            foreach (var item in e.NewItems)
            {
                _tabs.Items.Add(item);
                TabAdded?.Invoke(this, new TabControlTabAddedEventArgs(item));
            }
            if (_tabs.SelectedIndex < 0) _tabs.SelectedIndex = 0;
        }
    }

    public static class DXMessageBox
    {
        public static MessageBoxResult Show(string messageBoxText, string caption)
        {
            return MessageBox.Show(messageBoxText, caption);
        }
    }

    /// <summary>The layout serializer; the program only hooks its AllowProperty event.</summary>
    public static class DXSerializer
    {
        public static readonly RoutedEvent AllowPropertyEvent =
            EventManager.RegisterRoutedEvent("AllowProperty", RoutingStrategy.Direct, typeof(AllowPropertyEventHandler), typeof(DXSerializer));

        public static void AddAllowPropertyHandler(DependencyObject d, AllowPropertyEventHandler handler)
        {
            (d as UIElement)?.AddHandler(AllowPropertyEvent, handler);
        }

        public static void RemoveAllowPropertyHandler(DependencyObject d, AllowPropertyEventHandler handler)
        {
            (d as UIElement)?.RemoveHandler(AllowPropertyEvent, handler);
        }
    }
}

namespace DevExpress.Xpf.Core.Serialization
{
    public delegate void AllowPropertyEventHandler(object sender, AllowPropertyEventArgs e);

    /// <summary>Asks whether a property of an object goes into a saved layout.</summary>
    public class AllowPropertyEventArgs : RoutedEventArgs
    {
        public AllowPropertyEventArgs(object correspondingObject, string name)
            : base(DevExpress.Xpf.Core.DXSerializer.AllowPropertyEvent)
        {
            CorrespondingObject = correspondingObject;
            Name = name;
        }

        public object CorrespondingObject { get; }
        public string Name { get; }
        public bool Allow { get; set; } = true;
    }
}

namespace DevExpress.Xpf
{
    // Imported by a view that takes nothing from it; a namespace exists only while it holds a type.
    internal static class NamespaceMarker { }
}
