/*
 * Groups constructor rows into collapsible regions and colours rows while a block is dragged. Rows
 * marked as begin or end are collected in static lists, and RecalcRegion pairs them into
 * RegionInfo objects and builds each region's toggle button, name box and end label. Toggling
 * hides or shows the enclosed rows through a per-row counter, so a row stays collapsed while any
 * region containing it is hidden. RowSuggestions holds the block being dragged and raises
 * PropertyChanged, and SuggestConverter turns that block into a green, red or transparent brush
 * per row while setting the row's AllowDrop. The static DataProvider must be assigned before any
 * region method or handler runs.
 */
using ConstructorLib.Config;
using ConstructorLib.View.Contorols;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;
using System.Windows.Input;

namespace ConstructorLib.Logic
{
    #region Region
    /// <summary>
    /// One paired region: its begin row, the rows it encloses, whether they are shown, and the two
    /// read-only text boxes created for each instance.
    /// </summary>
    public class RegionInfo
    {
        public string RegionName { get; set; }
        public UcRowConstructor BeginRow { get; set; }
        /// <summary>
        /// Filled by RecalcRegion with the items from the begin row's RowNumber.Tag index up to,
        /// but not including, the end row's index.
        /// </summary>
        public List<UcRowConstructor> RowList { get; set; } = new List<UcRowConstructor>();
        public bool IsVisible { get; set; } = true;
        public TextBox RegionBeginTxtBox { get; set; } = new TextBox() { TextAlignment = TextAlignment.Center, VerticalAlignment = VerticalAlignment.Stretch, Background = Brushes.LightYellow, FontSize = 20, IsReadOnly = true };
        public TextBox RegionEndTxtBox { get; set; } = new TextBox() { TextAlignment = TextAlignment.Center, VerticalAlignment = VerticalAlignment.Stretch, Background = Brushes.LightYellow, FontSize = 20, IsReadOnly = true };
    }

    public static class Region
    {
        #region Propety
        /// <summary>
        /// Static, so one set of regions and markers is shared by every caller until ClearInfo.
        /// Paired rows stay in the begin and end lists and are skipped later through their
        /// IsRegionBegin and IsRegionEnd flags.
        /// </summary>
        static List<RegionInfo> RegionList { get; set; } = new List<RegionInfo>();
        static List<UcRowConstructor> BeginRowList { get; set; } = new List<UcRowConstructor>();
        static List<UcRowConstructor> EndRowList { get; set; } = new List<UcRowConstructor>();
        #endregion

        #region Region State
        /// <summary>
        /// Dereferenced without a null check by RecalcRegion, DeleteRegion and the context-menu
        /// handler.
        /// </summary>
        public static Logic.Provider DataProvider { get; set; }
        #endregion

        /// <summary>
        /// Empties only the three lists. Rows keep their region flags, labels and hidden content.
        /// </summary>
        public static void ClearInfo()
        {
            RegionList.Clear();
            BeginRowList.Clear();
            EndRowList.Clear();
        }

        /// <summary>
        /// Clearing RegionFromCodeName makes RegionName the only source of the name. Only the end
        /// box is rewritten, because the begin box is the editor whose TextChanged calls this.
        /// </summary>
        public static void ChangeRegionName(RegionInfo region, string name)
        {
            region.BeginRow.RegionFromCodeName = "";
            region.RegionName = name;
            region.RegionEndTxtBox.Text = "Конец " + name;
        }

        /// <summary>
        /// Never returns 0: equal tags give -1 in either order, so their relative order after Sort
        /// is not fixed.
        /// </summary>
        static int CompareRowsByRowNum(UcRowConstructor x, UcRowConstructor y)
        {
            if ((int)x.RowNumber.Tag > (int)y.RowNumber.Tag)
                return 1;
            else
                return -1;
        }

        /// <summary>
        /// Unlike AddBeginRow, this adds no label, checks no flags and does not recalculate. A
        /// later RecalcRegion call pairs the row.
        /// </summary>
        public static void AddBeginRowManual(UcRowConstructor row)
        {
            BeginRowList.Add(row);
        }

        public static void AddEndRowManual(UcRowConstructor row)
        {
            EndRowList.Add(row);
        }

        /// <summary>
        /// Already paired rows are ignored. An unpaired row is not checked against the list, so
        /// marking it twice adds it twice.
        /// </summary>
        public static void AddBeginRow(UcRowConstructor row)
        {
            if (row.IsRegionBegin || row.IsRegionEnd)
                return;
            BeginRowList.Add(row);
            // Hides the row's blocks and shows a "begin" marker in their place before trying to
            // pair it.
            row.StplRow.Visibility = Visibility.Hidden;
            var label = new TextBlock()
            {
                Text = "begin",
                Background = Brushes.LightYellow
            };

            row.rowGrid.Children.Add(label);
            RecalcRegion();
        }

        public static void AddEndRow(UcRowConstructor row)
        {
            if (row.IsRegionBegin || row.IsRegionEnd)
                return;
            EndRowList.Add(row);

            row.StplRow.Visibility = Visibility.Hidden;
            var label = new TextBlock()
            {
                Text = "end",
                Background = Brushes.LightYellow
            };

            row.rowGrid.Children.Add(label);
            RecalcRegion();
        }

        /// <summary>
        /// Pairs every unpaired begin row with the nearest unpaired end row below it. For example,
        /// begins at 2 and 5 with ends at 7 and 9: 5 takes 7, then 2 skips 7, which is now flagged,
        /// and takes 9, giving 2..9 around 5..7.
        /// </summary>
        public static void RecalcRegion()
        {
            // Recalculation is forced on and then restored so that every RowNumber.Tag reflects
            // the current order before the indices are compared.
            var oldVal = DataProvider.ConstTab.IsRecalcEnabled;
            DataProvider.ConstTab.IsRecalcEnabled = true;
            DataProvider.ConstTab.RecalculateRowsIndex();
            DataProvider.ConstTab.IsRecalcEnabled = oldVal;

            // Begin rows are sorted ascending and then reversed, so inner, later begins are paired
            // first. End rows stay ascending so Find returns the nearest end.
            BeginRowList.Sort(new Comparison<UcRowConstructor>(CompareRowsByRowNum));
            BeginRowList.Reverse();

            EndRowList.Sort(new Comparison<UcRowConstructor>(CompareRowsByRowNum));

            for (int i = 0; i < BeginRowList.Count; i++)
            {
                var row = BeginRowList[i];
                var endRow = EndRowList.Find(x => (int)x.RowNumber.Tag > (int)row.RowNumber.Tag && x.IsRegionEnd == false);
                if (endRow != null)
                {
                    if (row.IsRegionBegin == false && endRow.IsRegionEnd == false)
                    {
                        row.StplRow.Background = Brushes.LightYellow;
                        endRow.StplRow.Background = Brushes.LightYellow;
                        var regionInfo = new RegionInfo() { BeginRow = row };
                        // A name parsed from code wins. Otherwise the number is the count of
                        // regions already built, so with two existing regions this gives "Region
                        // 2".
                        if (String.IsNullOrEmpty(row.RegionFromCodeName))
                            regionInfo.RegionName = String.Format("Region {0}", RegionList.Count);
                        else
                            regionInfo.RegionName = row.RegionFromCodeName;
                        for (int j = (int)row.RowNumber.Tag; j < (int)endRow.RowNumber.Tag; j++)
                        {
                            regionInfo.RowList.Add(Config.Helper.RowFromItem(DataProvider.ConstTab.StplConstructorBlocks.Items[j]));
                        }
                        RegionList.Add(regionInfo);
                        // Text is set before the TextChanged subscription below, so this initial
                        // value does not call ChangeRegionName.
                        regionInfo.RegionBeginTxtBox.Text = regionInfo.RegionName + "                              ";
                        // Tag links the box back to its region for the TextChanged, context-menu,
                        // Edit and Delete handlers.
                        regionInfo.RegionBeginTxtBox.Tag = regionInfo;
                        regionInfo.RegionBeginTxtBox.TextChanged += RegionBeginTxtBox_TextChanged;
                        regionInfo.RegionBeginTxtBox.LostFocus += RegionBeginTxtBox_LostFocus;
                        regionInfo.RegionEndTxtBox.Text = "Конец " + regionInfo.RegionName;

                        var btn = new Button()
                        {
                            Tag = regionInfo,
                            Content = "Скрыть/Показать",
                            Background = Brushes.LightYellow,
                            FontSize = 20
                        };
                        var dock = new DockPanel();
                        dock.Children.Add(btn);
                        dock.Children.Add(regionInfo.RegionBeginTxtBox);
                        btn.Click += RegionBtn_Click;
                        // A right-click on the name box opens the shared region context menu
                        // instead of the toggle.
                        regionInfo.RegionBeginTxtBox.PreviewMouseRightButtonDown += RegionBtn_MouseRightButtonDown;
                        row.StplRow.Visibility = Visibility.Hidden;
                        row.rowGrid.Children.Add(dock);
                        row.rowGrid.Tag = regionInfo;
                        endRow.StplRow.Visibility = Visibility.Hidden;
                        endRow.rowGrid.Children.Add(regionInfo.RegionEndTxtBox);
                        // IsCanAdd false makes SuggestConverter paint both marker rows red and
                        // refuse drops. The flags below stop later recalculations from pairing
                        // these rows again.
                        row.IsCanAdd = false;
                        endRow.IsCanAdd = false;
                        row.IsRegionBegin = true;
                        endRow.IsRegionEnd = true;
                        row.MaxHeight = row.Height - 20;
                        endRow.MaxHeight = endRow.Height - 20;
                    }
                }
            }
        }

        /// <summary>
        /// If the region is hidden, its hide count is first taken off each enclosed row, so only
        /// rows hidden by no other region reappear. A throwaway UcRowConstructor then deletes the
        /// begin row and the last row in RowList.
        /// </summary>
        static void DeleteRegion(RegionInfo info)
        {
            var row = info.BeginRow;
            var rowEnd = info.RowList.Last();
            if (!info.IsVisible)
            {
                foreach (var item in info.RowList)
                {
                    item.RegionShowCount--;
                    if (item.RegionShowCount <= 0)
                        (item.Parent as ListBoxItem).Visibility = Visibility.Visible;
                }
                info.IsVisible = true;
            }
            var btn = new UcRowConstructor(DataProvider);
            btn.DeleteRow(row, false);
            btn.DeleteRow(rowEnd, false);

            RegionList.Remove(info);
        }

        #region Event
        /// <summary>
        /// Returns the box to read-only after editing through the Edit menu item.
        /// </summary>
        static void RegionBeginTxtBox_LostFocus(object sender, RoutedEventArgs e)
        {
            var txtBox = sender as TextBox;
            txtBox.IsReadOnly = true;
        }

        static void RegionBeginTxtBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            var txtBox = sender as TextBox;
            ChangeRegionName(txtBox.Tag as RegionInfo, txtBox.Text);
        }

        /// <summary>
        /// The context menu is one shared resource, so each handler is removed before it is added.
        /// Repeated right-clicks therefore never stack duplicate Click subscriptions.
        /// PlacementTarget tells the Edit and Delete handlers which region box was clicked.
        /// </summary>
        static void RegionBtn_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            var cm = DataProvider.ConstTab.FindResource("cmForRegion") as ContextMenu;
            (cm.Items[0] as MenuItem).Click -= EditBtn_Click;
            (cm.Items[0] as MenuItem).Click += EditBtn_Click;
            (cm.Items[1] as MenuItem).Click -= DeleteBtn_Click;
            (cm.Items[1] as MenuItem).Click += DeleteBtn_Click;
            cm.PlacementTarget = sender as TextBox;
            cm.IsOpen = true;
            e.Handled = true;
        }

        static void DeleteBtn_Click(object sender, RoutedEventArgs e)
        {
            var btn = sender as MenuItem;
            var box = ((btn.Parent as ContextMenu).PlacementTarget as TextBox);
            DeleteRegion(box.Tag as RegionInfo);
        }

        static void EditBtn_Click(object sender, RoutedEventArgs e)
        {
            var btn = sender as MenuItem;
            var box = ((btn.Parent as ContextMenu).PlacementTarget as TextBox);
            box.IsReadOnly = false;
            box.Focus();
        }

        /// <summary>
        /// Hiding increments each enclosed row's counter and showing decrements it, and a row is
        /// collapsed while its counter is above zero. A row inside two hidden regions has 2, so
        /// showing the outer region leaves it at 1 and still collapsed.
        /// </summary>
        static void RegionBtn_Click(object sender, RoutedEventArgs e)
        {
            var btn = sender as Button;
            var info = btn.Tag as RegionInfo;
            foreach (var row in info.RowList)
            {
                if (info.IsVisible)
                {
                    row.RegionShowCount++;
                }
                else
                    row.RegionShowCount--;

                if (row.RegionShowCount <= 0)
                {
                    var listItem = (row.Parent as ListBoxItem);
                    listItem.Visibility = Visibility.Visible;
                }
                else
                {
                    var listItem = (row.Parent as ListBoxItem);
                    listItem.Visibility = Visibility.Collapsed;
                }
            }
            info.IsVisible = !info.IsVisible;

        }
        #endregion
    }
    #endregion

    #region RowSuggestions
    /// <summary>
    /// Holds the block currently being dragged. Setting it raises PropertyChanged named
    /// "CurrentBlockDragged" through CallerMemberName, so listeners re-evaluate.
    /// </summary>
    public class RowSuggestions : System.ComponentModel.INotifyPropertyChanged
    {
        public Logic.Provider DataProvider { get; set; }
        protected Config.BlockInfo currentBlockDragged = null;
        public Config.BlockInfo CurrentBlockDragged
        {
            get
            {
                return currentBlockDragged;
            }
            set
            {
                currentBlockDragged = value;
                OnPropertyChanged();
            }
        }

        public RowSuggestions(Provider dataProvider)
        {
            DataProvider = dataProvider;
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string prop = "")
        {
            if (PropertyChanged != null) PropertyChanged(this,
            new System.ComponentModel.PropertyChangedEventArgs(prop));
        }
    }
    #endregion

    /// <summary>
    /// Bound per row, it converts the dragged block into a background brush and, as a side effect,
    /// sets the row's AllowDrop. Returning Transparent for off-screen rows, null or non-BlockInfo
    /// values leaves AllowDrop unchanged.
    /// </summary>
    public class SuggestConverter : System.Windows.Data.IValueConverter
    {
        public UcRowConstructor InitRow { get; set; }

        public SuggestConverter(UcRowConstructor row)
        {
            InitRow = row;
        }
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (!IsUserVisible(InitRow, InitRow.DataProvider.ConstTab.StplConstructorBlocks))
                return Brushes.Transparent;

            // New brushes are created on every call, so setting Opacity never alters a shared
            // brush.
            SolidColorBrush opacityGreen = (SolidColorBrush)new BrushConverter().ConvertFrom("#90ee90");
            opacityGreen.Opacity = 0.5;

            SolidColorBrush opacityRed = (SolidColorBrush)new BrushConverter().ConvertFrom("#ffcccb");
            opacityRed.Opacity = 0.75;
            if (value == null)
                return Brushes.Transparent;

            if (value.GetType().Equals(typeof(Config.BlockInfo)))
            {
                Config.BlockInfo block = value as Config.BlockInfo;
                bool canAdd = true;
                switch (block.BlockType)
                {
                    // If and Compare blocks are allowed when the row's SuggestCode is empty or
                    // "any". CompareEnd below is allowed when the code is empty or anything other
                    // than "any".
                    case (int)Config.Helper.BlockType.Compare:
                    case (int)Config.Helper.BlockType.OperatorIf:
                        {
                            if (!String.IsNullOrEmpty(InitRow.SuggestCode))
                            {
                                if (InitRow.SuggestCode == "any")
                                {
                                    canAdd = true;
                                }
                                else
                                {
                                    canAdd = false;
                                }
                            }

                            break;
                        }
                    case (int)Config.Helper.BlockType.CompareEnd:
                        {
                            if (!String.IsNullOrEmpty(InitRow.SuggestCode))
                            {
                                if (InitRow.SuggestCode == "any")
                                {
                                    canAdd = false;
                                }
                                else
                                {
                                    canAdd = true;
                                }
                            }
                            break;
                        }
                    // Math blocks are allowed when the block has no SuggestCode or its code equals
                    // the row's. Every other type is refused only when listed in the row's
                    // NoSuggestBlockList.
                    case (int)Config.Helper.BlockType.MathFunction:
                    case (int)Config.Helper.BlockType.MathOperator:
                        {
                            if (!String.IsNullOrEmpty(block.BlockBaseInfo.SuggestCode))
                            {
                                if (block.BlockBaseInfo.SuggestCode == InitRow.SuggestCode)
                                {
                                    canAdd = true;
                                }
                                else
                                {
                                    canAdd = false;
                                }
                            }
                            break;
                        }
                    default:
                        {
                            foreach (var type in InitRow.NoSuggestBlockList)
                            {
                                if (type == block.BlockType)
                                    canAdd = false;
                            }

                            break;
                        }
                }
                // The row must also accept additions, so region marker rows are always red
                // whatever the block type.
                if (canAdd == true && InitRow.IsCanAdd == true)
                {
                    InitRow.StplRow.AllowDrop = true;
                    return opacityGreen;
                }
                else
                {
                    InitRow.StplRow.AllowDrop = false;
                    return opacityRed;
                }
            }
            else
                return Brushes.Transparent;
        }

        /// <summary>
        /// Resets the row to accept drops and clears its colour.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            InitRow.StplRow.AllowDrop = true;
            return Brushes.Transparent;
        }

        /// <summary>
        /// Counts the element as visible when its top-left or bottom-right corner lies inside the
        /// container. A row scrolled half above the top still passes through its bottom-right
        /// corner.
        /// </summary>
        private bool IsUserVisible(FrameworkElement element, FrameworkElement container)
        {
            if (!element.IsVisible)
                return false;

            Rect bounds
                = element.TransformToAncestor(container).TransformBounds(new Rect(0.0, 0.0, element.ActualWidth, element.ActualHeight));
            Rect rect = new Rect(0.0, 0.0, container.ActualWidth, container.ActualHeight);
            return rect.Contains(bounds.TopLeft) || rect.Contains(bounds.BottomRight);
        }
    }
}
