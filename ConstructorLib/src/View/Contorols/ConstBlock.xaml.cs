/*
 * Displays a block in a constructor row and finds its row's index by climbing the visual tree to
 * the enclosing Grid, whose parent is a UcRowConstructor. Once the tab's initial load is complete,
 * it asks the shared ConstTab to rescale that row. A right click opens the cmForBlock menu with
 * the sender as PlacementTarget, and the delete, copy and cut handlers read the target back from
 * it. Copy and cut keep a single block in ConstTab.BlockCopyBuffer and empty RowsCopyBuffer.
 * DeleteBlock records undo history, then branches on BlockType to also remove method rows, undo
 * bracket groups or drop variable entries from the function list.
 */
using ConstructorLib.Config;
using ConstructorLib.Logic;
using ConstructorLib.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using static ConstructorLib.Config.Helper;

namespace ConstructorLib.View.Contorols
{
    /// <summary>
    /// Логика взаимодействия для ConstBlock.xaml
    /// </summary>
    /// <summary>
    /// Блок например Const num, Var num, if, *, -
    /// </summary>
    public partial class ConstBlock : UserControl
    {
        /// <summary>
        /// Backing value for Title; it is only changed through the Title setter.
        /// </summary>
        private string _title;

        public string Title
        {
            get {  return _title; }
            // The value is stored and also written to forText, so the displayed text always
            // matches Title.
            set { _title = value; forText.Text = value; }
        }
        public int RowIndex
        {
            // Returns the index reported by the row holding the block, or -1 when the Grid found
            // has no parent or that parent is not a UcRowConstructor.
            get
            {
                DependencyObject ansectorRow = this.Parent;
                // The logical Parent is only the start; VisualTreeHelper then climbs visual
                // parents until the first Grid.
                while (!(ansectorRow is Grid))
                {
                    ansectorRow = VisualTreeHelper.GetParent(ansectorRow);
                }
                // The Grid is the row control's content, so its logical Parent is the candidate
                // row.
                ansectorRow = (ansectorRow as Grid).Parent;

                if (ansectorRow == null)
                    return -1;
                // GetType().Equals is an exact type match, so a type derived from UcRowConstructor
                // also yields -1.
                if ( ansectorRow.GetType().Equals( typeof(UcRowConstructor)))
                {
                    return (ansectorRow as UcRowConstructor).GetIndex();
                }
                return -1;
            }
            set
            {
                // The index follows from the row that holds the block, so an assigned value is
                // not kept.
            }
        }
        /// <summary>
        /// Its BlockType selects the branch that DeleteBlock takes.
        /// </summary>
        public BlockInfo BlockInformation { get; set; }
        /// <summary>
        /// Starts as true and is switched off by MakeNotDragable.
        /// </summary>
        public bool IsDragable { get; set; }
        public List<ConstBlock> RelatedBlockList { get; set; }
        /// <summary>
        /// The row whose IsCanAdd, IsLoop and bracket flags are reset when a bracket group is
        /// deleted.
        /// </summary>
        public UcRowConstructor OriginalRow { get; set; }
        /// <summary>
        /// A value of -1 means no size has been recorded yet.
        /// </summary>
        public double InitialHeight { get; set; } = -1;
        public double InitialWidth { get; set; } = -1;
        public double InitialFontSize { get; set; } = 20;
        /// <summary>
        /// For bracket groups and method signatures, DeleteBlock takes the row range between the
        /// first and last entries.
        /// </summary>
        public List<ConstBlock> Brackets { get; set; }
        /// <summary>
        /// When false, only calls with isFromCode set can remove the block.
        /// </summary>
        public bool IsDeletable { get; set; }
        /// <summary>
        /// Gives access to the shared ConstTab state: copy buffers, the rows panel, the function
        /// list and current variables.
        /// </summary>
        public Provider DataProvider { get; set; }
        public ConstBlock(Provider dataProvider)
        {
            this.DataProvider = dataProvider;
            // The lists exist before InitializeComponent, so they are never null even if layout
            // code touches them.
            RelatedBlockList = new List<ConstBlock>();
            Brackets = new List<ConstBlock>();
            InitializeComponent();
            IsDeletable = true;
            IsDragable = true;
            // Loaded can fire each time the block enters the tree, so every insertion can trigger
            // a rescale.
            this.Loaded += ConstBlock_Loaded;
        }

        /// <summary>
        /// Событие компоновки блока (время его заполнения и расчета размера)
        /// Тут его высота и ширина зависят от текста внутри блока 
        /// </summary>
        private void ConstBlock_Loaded(object sender, RoutedEventArgs e)
        {
            // Until the tab reports that its initial load is complete, no rescaling is done.
            if (!DataProvider.ConstTab.IsIntialLoadComplete)
                return;
            // This is the same climb as RowIndex, but here it is used to get the row object
            // itself.
            DependencyObject ansectorRow = this.Parent;
            while (!(ansectorRow is Grid))
            {
                ansectorRow = VisualTreeHelper.GetParent(ansectorRow);
            }
            ansectorRow = (ansectorRow as Grid).Parent;

            if (ansectorRow == null)
                return;
            if (ansectorRow.GetType().Equals(typeof(UcRowConstructor)))
            {
                // The whole row is rescaled, because the block's text decides its height and
                // width.
                DataProvider.ConstTab.Scale((ansectorRow as UcRowConstructor), 0);
            }
        }
        /// <summary>
        /// Создает контекстное меню для блока которое появляется при нажатии правой кнопки мыши на блоке
        /// </summary>
        private void Grid_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // FindResource throws if the key is missing; any other result that is not a
            // ContextMenu leaves contextMenu null.
            var contextMenu = FindResource("cmForBlock") as ContextMenu;
            // The delete, copy and cut handlers read PlacementTarget later to learn which block
            // was clicked.
            contextMenu.PlacementTarget = sender as ConstBlock;
            contextMenu.IsOpen = true;
            // Marking the event handled stops it from routing up to the row and other parents.
            e.Handled = true;
        }
        // Удалить блок из контекстного меню
        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var val = sender as MenuItem;
                // The new block is only a default; it is replaced by the menu's PlacementTarget
                // whenever the sender is a MenuItem.
                ConstBlock blockToDel = new ConstBlock(this.DataProvider);
                if (val != null)
                {
                    blockToDel = ((sender as MenuItem).Parent as ContextMenu).PlacementTarget as ConstBlock;
                }
                // DeleteBlock runs with isFromCode false, so the deletable check, history and
                // confirmation dialogs all apply.
                DeleteBlock(blockToDel);
            }
            catch (Exception) { }
        }
        // Копировать блок из контекстного меню
        private void Copy_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var val = sender as MenuItem;
                ConstBlock blockToDo = new ConstBlock(this.DataProvider);
                if (val != null)
                {
                    blockToDo = ((sender as MenuItem).Parent as ContextMenu).PlacementTarget as ConstBlock;
                }
                // Restoring opacity clears a dim mark left by an earlier cut.
                if (DataProvider.ConstTab.BlockCopyBuffer != null)
                {
                    DataProvider.ConstTab.BlockCopyBuffer.Opacity = 1;
                }
                // Only one kind of buffer is used at a time: buffered rows are restored and
                // dropped before the block is stored.
                DataProvider.ConstTab.RowsCopyBuffer.ForEach(x => x.Opacity = 1);
                DataProvider.ConstTab.RowsCopyBuffer.Clear();
                DataProvider.ConstTab.BlockCopyBuffer = blockToDo;
                // With Copy mode, the buffered block keeps its full opacity.
                DataProvider.ConstTab.CopyMode = CopyMode.Copy;

            }
            catch (Exception) { }
        }
        // Вырезать блок из контекстного меню
        private void Cut_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var val = sender as MenuItem;
                ConstBlock blockToDo = new ConstBlock(this.DataProvider);
                if (val != null)
                {
                    blockToDo = ((sender as MenuItem).Parent as ContextMenu).PlacementTarget as ConstBlock;
                }
                // The previous buffer is reset before this block is dimmed. Cutting the same block
                // twice therefore sets it to 1 and then back to 0.5.
                if (DataProvider.ConstTab.BlockCopyBuffer != null)
                {
                    DataProvider.ConstTab.BlockCopyBuffer.Opacity = 1;
                }
                DataProvider.ConstTab.RowsCopyBuffer.ForEach(x => x.Opacity = 1);
                // A half-transparent block marks the cut until a later copy or cut restores it.
                blockToDo.Opacity = 0.5;
                DataProvider.ConstTab.RowsCopyBuffer.Clear();
                DataProvider.ConstTab.BlockCopyBuffer = blockToDo;

                DataProvider.ConstTab.CopyMode = CopyMode.Cut;
            }
            catch (Exception) { }
        }

        /// <summary>
        /// метод удаления блока с обработкой удаления дочерних блоков
        /// </summary>
        /// <param name="block">Удаляемый блок</param>
        /// <param name="isFromCode">Удаляется из кода, без вызова окон навигации</param>
        public void DeleteBlock(ConstBlock block, bool isFromCode = false)
        {
            try
            {
                // A block with IsDeletable false ignores user deletes, but a call with isFromCode
                // set still removes it.
                if (block.IsDeletable.Equals(false) && !isFromCode)
                    return;
                // Every removal below uses this StackPanel, so the block has to be a direct child
                // of one.
                var parentItemsControl = block.Parent as StackPanel;
                //Сохранение удаления с возможнстью возращения
                if (!block.BlockInformation.BlockType.Equals((int)Helper.BlockType.BracketGroup) && !isFromCode)
                {
                    // The block's position is taken before it leaves the panel, so the history
                    // entry can place it back at the same slot.
                    History.SaveBlockDelete(block, 
                                            parentItemsControl, 
                                            parentItemsControl.Children.IndexOf(block));
                }
                // A method signature asks for confirmation and also removes its bracketed rows and
                // every call block.
                if (block.BlockInformation.BlockType.Equals((int)Helper.BlockType.MethodSignatureBlock))
                {
                    string messageBoxText = "Вместе с удалением данного блока будут удалены все блоки вызова метода!\n Вы уверены, что хотите удалить блок?";
                    string caption = "Подтвердить удаление блока создания метода";
                    MessageBoxButton button = MessageBoxButton.YesNoCancel;
                    MessageBoxImage icon = MessageBoxImage.Exclamation;
                    MessageBoxResult result = MessageBox.Show(messageBoxText, caption, button, icon);
                    // No and Cancel leave before anything is removed; closing the dialog also
                    // gives Cancel.
                    switch (result)
                    {
                        case MessageBoxResult.Yes:
                            break;
                        case MessageBoxResult.No:
                            return;
                        case MessageBoxResult.Cancel:
                            return;
                    }

                    // The bracket rows are read while the brackets are still in the tree, because
                    // RowIndex climbs from Parent.
                    int leftBracketIndex = block.Brackets.First().RowIndex;
                    int rightBracketIndex = block.Brackets.Last().RowIndex;
                    // This temporary row serves only as the object on which DeleteRow is called.
                    UcRowConstructor blockSequence = new UcRowConstructor(DataProvider);
                    // The count is the bracket distance plus 2. For left 5 and right 8, there are
                    // 5 passes at Items[4], each acting on whatever row currently sits in that
                    // slot.
                    for (int i = 0; i < Math.Abs(leftBracketIndex - rightBracketIndex) + 2; i++)
                    {
                        blockSequence.DeleteRow(DataProvider.ConstTab.StplConstructorBlocks.Items[(leftBracketIndex - 1)] as UcRowConstructor, true);
                    }

                    // The tracked variable is matched by comparing its declaring BlockInfo with
                    // this block's BlockInformation.
                    var declaringVar = VarTracker.VarTrackList.Find(x => x.DeclareVarBlock.Equals(block.BlockInformation));
                    DataProvider.ConstTab.CmbxFunctions.ItemsSource.OfType<FunctionCategoryModel>()
                        .ToList()
                        .Find(x => x.Name == "Переменные в коде")
                        .Items.Remove(declaringVar.ButtonVarInfo);

                    // Parameter buttons are removed from the same "Переменные в коде" category as
                    // the method button.
                    foreach(var b in declaringVar.ParamsButtonInfo)
                    {
                        DataProvider.ConstTab.CmbxFunctions.ItemsSource.OfType<FunctionCategoryModel>()
                        .ToList()
                        .Find(x => x.Name == "Переменные в коде")
                        .Items.Remove(b);
                    }
                    // Each related block goes through DeleteBlock with isFromCode false, so it
                    // gets its own checks and history entry.
                    foreach (var relBlock in declaringVar.RelatedVarList)
                        this.DeleteBlock(relBlock);
                    // After this branch, control falls through to the final removal of the
                    // signature block at the end.
                    DataProvider.ConstTab.PropsControl.CurrentProperties.Children.Clear();
                }
                if (block.BlockInformation.BlockType.Equals((int)Helper.BlockType.BracketGroup) && !isFromCode)
                {
                    // A group with no brackets is simply removed, with no row changes.
                    if (!block.Brackets.Any())
                    {
                        parentItemsControl.Children.Remove(block);
                        return;
                    }
                    var ucRow = block.OriginalRow;
                    var constructor = DataProvider.ConstTab.StplConstructorBlocks;
                    // The opening row regains its normal flags: it can accept blocks, can be
                    // deleted and is no longer a loop.
                    ucRow.IsCanAdd = true;
                    ucRow.IsLoop = false;
                    ucRow.IsDeletable = true;
                    // Begin and end are read before the brackets leave their panels, because
                    // afterwards RowIndex cannot find their rows.
                    int begin = block.RowIndex;
                    int end = block.Brackets.Last().RowIndex;
                    foreach (var bracket in block.Brackets)
                    {
                        (bracket.Parent as StackPanel).Children.Remove(bracket);
                        bracket.OriginalRow.IsCanAdd = true;
                        bracket.OriginalRow.IsLeftBracket = false;
                        bracket.OriginalRow.IsRightBracket = false;
                        bracket.OriginalRow.IsDeletable = true;

                    }

                    // Rows in the range that are still flagged as left or right brackets are
                    // skipped; every other row loses one applied loop.
                    for (int i = begin; i <= end; i++)
                    {
                        if (!(RowFromItem(constructor.Items[i]).IsLeftBracket ||
                            RowFromItem(constructor.Items[i]).IsRightBracket))
                        {
                            RowFromItem(constructor.Items[i]).AppliedLoops--;
                        }
                    }
                    parentItemsControl.Children.Remove(block);
                    // The return skips the variable branch and the final removal, since the group
                    // block is already gone.
                    return;
                }

                // These block types can declare a tracked variable, and only user deletes update
                // the variable lists.
                if (block.BlockInformation.BlockType.Equals((int)Helper.BlockType.Const) ||
                    block.BlockInformation.BlockType.Equals((int)Helper.BlockType.VarDeclaringBlock) ||
                    block.BlockInformation.BlockType.Equals((int)Helper.BlockType.VarSettingBlock) ||
                    block.BlockInformation.BlockType.Equals((int)Helper.BlockType.ArrayDeclaringBlock))
                {
                    if (!isFromCode)
                    {
                        var trackedVar = VarTracker.VarTrackList.Find(x => x.DeclareVarBlock.Equals(block.BlockInformation));
                        if (trackedVar != null)
                        {
                            // A variable still used by other blocks needs confirmation. Every
                            // answer ends in the return below, so the final removal never runs
                            // twice.
                            if (trackedVar.RelatedVarList.Any())
                            {
                                string messageBoxText = "Вместе с удалением данного блока будут удалены все блоки переменной!\n Вы уверены, что хотите удалить блок?";
                                string caption = "Подтвердить удаление блока создания переменной";
                                MessageBoxButton button = MessageBoxButton.YesNoCancel;
                                MessageBoxImage icon = MessageBoxImage.Exclamation;
                                MessageBoxResult result = MessageBox.Show(messageBoxText, caption, button, icon);
                                switch (result)
                                {
                                    case MessageBoxResult.Yes:
                                        BlockInfo info;
                                        // DeleteVariable returns, through info, the list entry
                                        // that has to be taken out of the function category.
                                        VarTracker.DeleteVariable(block, out info);
                                        DataProvider.ConstTab.CmbxFunctions.ItemsSource.OfType<FunctionCategoryModel>()
                                           .ToList()
                                           .Find(x => x.Name == "Переменные в коде")
                                           .Items.Remove(info);

                                        parentItemsControl.Children.Remove(block);
                                        if (DataProvider.ConstTab.CurrentVars.Contains(trackedVar.ButtonVarInfo))
                                        { 
                                            DataProvider.ConstTab.CurrentVars.Remove(trackedVar.ButtonVarInfo);
                                        }
                                        break;
                                    case MessageBoxResult.No:
                                        break;
                                    case MessageBoxResult.Cancel:
                                        break;
                                }
                                return;

                            }
                            else
                            {
                                // With no related blocks, only the variable's button is dropped,
                                // and the block falls through to the final removal.
                                DataProvider.ConstTab.CmbxFunctions.ItemsSource.OfType<FunctionCategoryModel>()
                                           .ToList()
                                           .Find(x => x.Name == "Переменные в коде")
                                           .Items.Remove(trackedVar.ButtonVarInfo);
                                if (DataProvider.ConstTab.CurrentVars.Contains(trackedVar.ButtonVarInfo))
                                { 
                                    DataProvider.ConstTab.CurrentVars.Remove(trackedVar.ButtonVarInfo);
                                }
                            }
                        }
                    }

                }
                // Reached by every branch that did not return: non-variable blocks, code-driven
                // deletes and confirmed method signatures.
                parentItemsControl.Children.Remove(block);

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// метод блокировки блока от перетаскивания, чтобы перетащить можно было только весь ряд
        /// </summary>
        public void MakeNotDragable()
        {
            // Hovering shows the No cursor so the user can see the block cannot be dragged.
            this.MouseEnter += block_MouseEnter;
            this.MouseLeave += block_MouseLeave;
            IsDragable = false;
            // AllowDrop false means the block no longer accepts dropped items.
            AllowDrop = false;
            // The row is marked too, when it is known.
            if (OriginalRow != null)
                OriginalRow.IsDragable = false;
            return;
        }

        /// <summary>
        /// Измения курсор для пользователья при наведении на не перетаскиваемый блок
        /// </summary>
        private void block_MouseEnter(object sender, MouseEventArgs e)
        {
            // OverrideCursor applies to the whole application, not only to this block.
            Mouse.OverrideCursor = Cursors.No;

        }
        /// <summary>
        /// Изменят курсор обратно при убирании курсора мыши с не перетаскиваемого блока
        /// </summary>
        private void block_MouseLeave(object sender, MouseEventArgs e)
        {
            // The arrow is set as an application-wide override rather than cleared.
            Mouse.OverrideCursor = Cursors.Arrow;

        }

        /// <summary>
        /// Метод при потере фокуса блоком (не используется) 
        /// </summary>
        private void block_LostFocus(object sender, RoutedEventArgs e)
        {
        }
    }
}
