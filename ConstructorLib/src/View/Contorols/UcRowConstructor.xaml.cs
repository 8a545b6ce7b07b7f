/*
 * One row of a block-based code constructor, hosted in a ListBoxItem inside a ListBox. It keeps
 * the row's layout state: nesting depth drawn as tab blocks, whether it can be deleted or accept
 * drops, and whether it is commented or marks a loop, bracket or region. Indentation flows from
 * AppliedLoops into Tabs, which rebuilds the tab blocks. Deletion detaches the shared
 * drag-and-drop and right-click handlers, removes the hosting item and renumbers the remaining
 * rows. Commenting a loop row dims every row from the loop's start to its closing bracket.
 */
using ConstructorLib.Logic;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ConstructorLib.View.Contorols
{
    /// <summary>
    /// Interaction logic for UcRowConstructor.xaml
    /// </summary>
    public partial class UcRowConstructor : UserControl
    {
        private int _appliedLoops;
        private int _tabs;
        private bool _isDeletable;
        private bool _isCanAdd;
        private bool _isLoop;
        public int InitHeight = 50;
        public string SuggestCode { get; set; } = "any";
        public bool IsDragable { get; set; } = true;
        public List<int> NoSuggestBlockList { get; set; } = new List<int>();

        /// <summary>
        /// DataProvider must be set before the mouse handler is attached. The setters below touch
        /// named elements, so they run after InitializeComponent.
        /// </summary>
        public UcRowConstructor(Provider dataProvider)
        {
            DataProvider = dataProvider;
            InitializeComponent();
            // Preview events tunnel, so the shared selection handler sees every press on the row
            // before its child controls do.
            PreviewMouseDown += DataProvider.MouseSelect.Window_MouseDown;
            // The backing fields start false, so setting true here is a real change that gives the
            // buttons their colours and StplRow its AllowDrop. AppliedLoops = 0 equals the
            // default, so no tabs are built.
            IsDeletable = true;
            IsLoop = false;
            IsCommented = false;
            IsLeftBracket = false;
            IsRightBracket = false;
            AppliedLoops = 0;
            IsCanAdd = true;
        }

        public bool IsDeletable
        {
            get { return _isDeletable; }
            set
            {
                if (value != _isDeletable)
                {
                    _isDeletable = value;
                    if (_isDeletable.Equals(false))
                    {
                        BtnCommRow.Background = Brushes.Gray;
                        BtnDel.Background = Brushes.Gray;
                    }
                    else
                    {
                        BtnCommRow.Background = Brushes.SkyBlue;
                        BtnDel.Background = Brushes.IndianRed;
                    }
                }
            }
        }

        public int RegionShowCount { get; set; }
        public int ActualTabs { get; set; }
        public int Tabs
        {
            get { return _tabs; }
            set
            {
                if (value != _tabs)
                {
                    _tabs = value;
                    int tabs;
                    // Loop and bracket rows sit one level out from their body: with Tabs at 2, a
                    // loop row draws 1 tab block and a plain row draws 2. These flags are read
                    // only here, so they must be set before Tabs changes. With Tabs at 0 on such a
                    // row the count is -1: no blocks are drawn and ActualTabs records -1.
                    if (IsLeftBracket.Equals(true) || IsLoop.Equals(true) || IsRightBracket.Equals(true)) 
                    {
                        tabs = _tabs - 1;
                    }
                    else
                    {
                        tabs = _tabs;
                    }
                    // The tab blocks are rebuilt from scratch so the count always matches the
                    // number computed above.
                    forTabs.Children.Clear();
                    for (var i = 0; i < tabs; i++)
                    {
                        forTabs.Children.Insert(0, DataProvider.ConstTab.BlockCreator.CreateTabBlock());
                    }
                    ActualTabs = tabs;
                }
            }
        }

        public int AppliedLoops
        {
            get
            {
                return _appliedLoops;
            }
            set
            {
                if (value != _appliedLoops)
                {
                    _appliedLoops = value;
                    // AppliedLoops drives Tabs, but Tabs can still be set directly, so the two may
                    // differ.
                    Tabs = _appliedLoops;
                }
            }
        }

        public string Comment { get; set; }

        public bool IsCanAdd
        {
            get { return _isCanAdd; }
            set
            {
                if (value != _isCanAdd)
                {
                    _isCanAdd = value;
                    // Disabling adds also stops the row from accepting dropped blocks.
                    StplRow.AllowDrop = _isCanAdd;
                }
            }
        }

        public string RegionFromCodeName { get; set; }

        public bool IsRegionBegin { get; set; }

        public bool IsRegionEnd { get; set; }

        public bool IsLeftBracket { get; set; }

        public bool IsRightBracket { get; set; }

        public bool IsLoop
        {
            get { return _isLoop; }
            set
            {
                if (value != _isLoop)
                {
                    _isLoop = value;
                }
            }
        }

        public bool IsCommented { get; set; }

        public Provider DataProvider { get; set; }

        private void BtnDel_Click(object sender, RoutedEventArgs e)
        {
            if (IsDeletable.Equals(false))
            {
                return;
            }
            // The button must sit in a Grid whose parent is this row; otherwise the cast throws.
            var row = (UcRowConstructor)((Grid)((Button)sender).Parent).Parent;
            DeleteRow(row);
        }

        /// <summary>
        /// Can remove any row, not only this one. Passing isDeleteFromCode lets code bypass the
        /// IsDeletable guard, which the click handler never does. Detaching the handlers first
        /// keeps the removed row from reacting to drag, drop or right-click.
        /// </summary>
        public void DeleteRow(UcRowConstructor row, bool isDeleteFromCode = false)
        {
            if (row.IsDeletable.Equals(false) && isDeleteFromCode.Equals(false))
            {
                return;
            }
            row.MouseRightButtonUp -= DataProvider.ConstTab.rightClickOnEmptyRow;
            row.MouseLeftButtonDown -= DataProvider.DnD.DnD_PreviewMouseLeftButtonDownRow;
            row.MouseLeftButtonUp -= DataProvider.DnD.DnD_PreviewMouseLeftButtonUp;
            row.MouseMove -= DataProvider.DnD.DnD_PreviewMouseMoveRow;
            row.Drop -= DataProvider.DnD.DnD_DropRow;

            // Removing the hosting ListBoxItem from the ListBox removes the row from view.
            var lb = (ListBox)((ListBoxItem)row.Parent).Parent;
            lb?.Items.Remove(row.Parent);
            // Renumbering runs after removal so row indices reflect the new order.
            DataProvider.ConstTab.RecalculateRowsIndex();
        }
        /// <summary>
        /// Opens a dialog prefilled with the current comment. OK with non-blank text stores it and
        /// colours the button light sky blue, with the text as its tooltip. OK with blank text
        /// greys the button and clears the tooltip but keeps the old Comment. Cancel changes
        /// nothing.
        /// </summary>
        private void comment_Click(object sender, RoutedEventArgs e)
        {
            var comment = new CommentWindow();
            if (!string.IsNullOrEmpty(Comment))
            {
                comment.forComment.Text = Comment;
            }
            if (comment.ShowDialog() == true)
            {
                if (!string.IsNullOrWhiteSpace(comment.forComment.Text))
                {
                    Comment = comment.forComment.Text;
                }
                else
                {
                    (sender as Button).Background = Brushes.Gray;
                    (sender as Button).ToolTip = null;
                    e.Handled = true;
                    return;
                }
            }
            else
            {
                return;
            }
            (sender as Button).Background = Brushes.LightSkyBlue;
            (sender as Button).ToolTip = Comment;
            e.Handled = true;
        }

        /// <summary>
        /// Toggles the commented state, shown as 0.4 opacity. An uncommented row that is not
        /// deletable cannot be commented, but a commented row can always be uncommented.
        /// </summary>
        private void BtnCommRow_Click(object sender, RoutedEventArgs e)
        {
            if (IsDeletable && !IsCommented)
            {
                if (IsLoop == true)
                {
                    List<UcRowConstructor> link = new List<UcRowConstructor>();
                    // The loop block is the second child of StplRow. The range ends at the last
                    // bracket of its first related block when there is one, otherwise at its own
                    // last bracket. For example, a start of 4 and a last bracket of 9 mark rows 4
                    // through 9 inclusive.
                    ConstBlock block = StplRow.Children[1] as ConstBlock;
                    int first = block.RowIndex, last = block.RelatedBlockList.Count > 0 ? block.RelatedBlockList[0].Brackets.Last().RowIndex : block.Brackets.Last().RowIndex;
                    for (int i = first; i <= last; i++)
                    {
                        // Relies on RowIndex matching each row's position in
                        // StplConstructorBlocks.Items.
                        link.Add(DataProvider.ConstTab.StplConstructorBlocks.Items[i] as UcRowConstructor);
                    }
                    foreach(UcRowConstructor ucrow in link)
                    {
                        ucrow.IsCommented = true;
                        ucrow.Opacity = 0.4;
                    }
                }
                IsCommented = true;
                this.Opacity = 0.4;
            }
            else if(IsCommented == true)
            {
                if (IsLoop == true)
                {
                    // Same range as above, restoring full opacity to every row in the loop.
                    List<UcRowConstructor> link = new List<UcRowConstructor>();
                    ConstBlock block = StplRow.Children[1] as ConstBlock;
                    int first = block.RowIndex, last = block.RelatedBlockList.Count > 0 ? block.RelatedBlockList[0].Brackets.Last().RowIndex : block.Brackets.Last().RowIndex;
                    for (int i = first; i <= last; i++)
                    {
                        link.Add(DataProvider.ConstTab.StplConstructorBlocks.Items[i] as UcRowConstructor);
                    }
                    foreach (UcRowConstructor ucrow in link)
                    {
                        ucrow.IsCommented = false;
                        ucrow.Opacity = 1;
                    }
                }
                IsCommented = false;
                this.Opacity = 1;
            }
        }

        /// <summary>
        /// Returns the hosting ListBoxItem's position in its ListBox. An unattached row returns 0,
        /// which looks the same as being the first row.
        /// </summary>
        public int GetIndex()
        {
            if (this.Parent != null && (this.Parent as ListBoxItem).Parent is ListBox)
            {
                return ((this.Parent as ListBoxItem).Parent as ListBox).Items.IndexOf(this.Parent as ListBoxItem);
            }
            return 0;
        }
    }
}
