/*
 * Implements mouse-driven drag and drop of code blocks and whole rows inside the constructor tab,
 * along with the placeholder rectangles that show where a drop will land. A press on a row or
 * block records the source and start point, and a move past the system drag threshold starts a WPF
 * DoDragDrop. DragEnter handlers on blocks, rows and argument panels then move one of two shared
 * placeholders, and the Drop handlers move the source to the placeholder's position, or copy it
 * when Ctrl is held. DnDEnd closes the drag by clearing the flags, releasing mouse capture,
 * resetting the drag kind and removing both placeholders. Drags whose data lacks the "UIElement"
 * entry are handed to ConstTab.StackPanel_Drop instead.
 */
using ConstructorLib.Config;
using ConstructorLib.View.Contorols;
using ConstructorLib.View.Windows;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Controls.Primitives;

namespace ConstructorLib.Logic
{
    /// <summary>
    /// Per-drag state lives in instance fields, while the placeholder rectangles are static, so
    /// every instance shares the same two placeholders.
    /// </summary>
    public class DragAndDrop
    {
        /// <summary>
        /// Тип DragObj (0.block, 1.row, 2.button)
        /// </summary>
        private int dragObjType = (int)dragObjTypeEnum.button;

        /// <summary>
        /// Button is the initial value and the value restored after every drag.
        /// </summary>
        private enum dragObjTypeEnum
        {
            block = 0,
            row,
            button
        }

        /// <summary>
        /// Объект провайдера
        /// </summary>
        public Provider DataProvider { get; set; }

        /// <summary>
        /// Объект фабрики создания копии блоков
        /// </summary>
        public BlockCreator BlockCreator { get; set; }

        /// <summary>
        /// Объект фабрикт создания подсказок для блоков
        /// </summary>
        public RowSuggestions RowSuggest { get; set; }

        /// <summary>
        /// Every handler reads DataProvider.ConstTab and DnDEnd reads DataProvider.RowSuggestions,
        /// so the provider must be usable before any handler runs.
        /// </summary>
        public DragAndDrop(Provider provider)
        {
            DataProvider = provider;
            RowSuggest = new RowSuggestions(DataProvider);
            BlockCreator = new BlockCreator(DataProvider);

            // A drop landing on the row placeholder itself is handled as a row drop.
            TargetSpotRow.Drop += DnD_DropRow;
        }



        /// <summary>
        /// Флаг указывающий нажата ли кнопка мыши для Drag&Drop
        /// </summary>
        private bool _isDown;

        /// <summary>
        /// Флаг указывающий что началось перетаскивание объекта
        /// </summary>
        private bool _isDragging;
        
        /// <summary>
        /// Объект-источник перетаскивания 
        /// </summary>
        private UIElement _realDragSource = new UIElement();

        /// <summary>
        /// Объект-батут перетаскивания
        /// </summary>
        private UIElement _dummyDragSource = new UIElement();

        /// <summary>
        /// Стартовая позиция Drag&Drop
        /// </summary>
        private Point _startPoint;

        /// <summary>
        /// Позиция цели Drag&Drop блока
        /// </summary>
        public static Rectangle TargetSpotBlock { get; set; } = new Rectangle
        {
            Width = 30,
            Height = 30,
            Fill = Brushes.DarkGray,
            Opacity = 0.75,
            IsHitTestVisible = false,
        };

        /// <summary>
        /// Позиция цели Drag&Drop строки
        /// </summary>
        public static Rectangle TargetSpotRow { get; set; } = new Rectangle
        {
            Width = double.NaN,
            Height = 30,
            Fill = Brushes.DarkGray,
            Opacity = 0.75,
            AllowDrop = true,
        };

        /// <summary>
        /// Records a row press. Rows that are not dragable and loop rows swallow the press, so no
        /// drag can start from them.
        /// </summary>
        public void DnD_PreviewMouseLeftButtonDownRow(object sender, MouseButtonEventArgs e)
        {
            if (!(sender as UcRowConstructor).IsDragable ||
                (sender as UcRowConstructor).IsLoop)
            {
                e.Handled = true;
                return;
            }

            // Marks this as a row drag, so Uc_DragEnter shows the row placeholder and the drop
            // takes the row branch.
            dragObjType = (int)dragObjTypeEnum.row;
            _realDragSource = e.Source as UcRowConstructor;
            _isDown = true;
            _startPoint = e.GetPosition(this as IInputElement);
            e.Handled = true;                       // Событие обработано
        }

        /// <summary>
        /// Block counterpart of the row press. Only IsDragable is checked here; loop state is not.
        /// </summary>
        public void DnD_PreviewMouseLeftButtonDownBlock(object sender, MouseButtonEventArgs e)
        {
            if (!(sender as ConstBlock).IsDragable)
            {
                e.Handled = true;
                return;
            }

            dragObjType = (int)dragObjTypeEnum.block;
            _realDragSource = e.Source as ConstBlock;
            _isDown = true;
            _startPoint = e.GetPosition(this as IInputElement);
            e.Handled = true;                       // Событие обработано
        }

        /// <summary>
        /// Any left-button release ends the drag state, including a press that never moved far
        /// enough to start a drag.
        /// </summary>
        public void DnD_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            DnDEnd();
        }

        /// <summary>
        /// Turns a press into a drag once the pointer has moved more than the system minimum
        /// distance along either axis. The check runs only while pressed and not yet dragging, so
        /// DoDragDrop is not entered again on later moves.
        /// </summary>
        public void DnD_PreviewMouseMoveRow(object sender, MouseEventArgs e)
        {
            try
            {
                if (_isDown)
                {
                    if (!_isDragging)
                    {
                        // If the minimum horizontal distance were 4, a start X of 100 and a
                        // current X of 103 would start nothing, while 105 gives a difference of 5
                        // and starts the drag.
                        if ((Math.Abs(e.GetPosition(DataProvider.ConstTab.FindName("block") as IInputElement).X - _startPoint.X) >
                             SystemParameters.MinimumHorizontalDragDistance) ||
                            (Math.Abs(e.GetPosition(DataProvider.ConstTab.FindName("block") as IInputElement).Y -
                                      _startPoint.Y) > SystemParameters.MinimumVerticalDragDistance))
                        {
                            _isDragging = true;
                            // Capturing the mouse on the real source keeps mouse events routed to
                            // it while the pointer passes over other elements.
                            _realDragSource.CaptureMouse();
                            // DoDragDrop does not return until the drop or cancel. The dummy
                            // element acts as the drag source, and the data carries the event
                            // source under the "UIElement" key that the Drop handlers test for.
                            DragDrop.DoDragDrop(_dummyDragSource, new DataObject("UIElement", e.Source, true), DragDropEffects.Copy);
                        }
                    }
                }
            }
            catch (Exception) {}
        }

        /// <summary>
        /// Same logic as DnD_PreviewMouseMoveRow, and any exception raised while starting the drag
        /// is swallowed.
        /// </summary>
        public void DnD_PreviewMouseMoveBlock(object sender, MouseEventArgs e)
        {
            try
            {
                if (_isDown)
                {
                    if (!_isDragging)
                    {
                        if ((Math.Abs(e.GetPosition(DataProvider.ConstTab.FindName("block") as IInputElement).X - _startPoint.X) >
                             SystemParameters.MinimumHorizontalDragDistance) ||
                            (Math.Abs(e.GetPosition(DataProvider.ConstTab.FindName("block") as IInputElement).Y -
                                      _startPoint.Y) > SystemParameters.MinimumVerticalDragDistance))
                        {
                            _isDragging = true;
                            _realDragSource.CaptureMouse();
                            DragDrop.DoDragDrop(_dummyDragSource, new DataObject("UIElement", e.Source, true), DragDropEffects.Copy);
                        }
                    }
                }
            }
            catch (Exception) {}
        }

        /// <summary>
        /// Handles drops on rows or on the row placeholder. A block drag places the block at the
        /// block placeholder; for BlockType 5 or 16 it instead moves or copies the whole span of
        /// rows that the block opens. A row drag moves or copies the dragged row, or all
        /// highlighted rows, to the row placeholder. Any exception ends the drag and marks the
        /// event handled.
        /// </summary>
        public void DnD_DropRow(object sender, DragEventArgs e)
        {
            try
            {
                // Data from other sources, such as a toolbox button, goes to the tab's own drop
                // handler.
                if (!e.Data.GetDataPresent("UIElement")) 
                {
                    DataProvider.ConstTab.StackPanel_Drop(sender, e);

                    return;
                }

                var _element = e.Source as UIElement;
                UcRowConstructor _uc = null;

                switch (dragObjType)
                {
                    // Стандартный блок
                    case (int)dragObjTypeEnum.block:
                        ConstBlock dragBlock;
                        // The exact type is compared, so a subclass of ConstBlock does not match
                        // and the drag just ends.
                        if (_realDragSource.GetType().Equals(typeof(ConstBlock))) 
                        {
                            dragBlock = _realDragSource as ConstBlock;
                        } 
                        else
                        {
                            DnDEnd();
                            e.Handled = true;

                            break;
                        }

                        // The target is the row currently holding the block placeholder; it is
                        // null when the placeholder is not inside a row.
                        _uc = GetUcRowTargetSpot();

                        if (dragBlock.BlockInformation != null)
                        {
                            // Blocks of type 5 or 16 travel together with every row from their own
                            // row down to the row of the bracket whose Id contains "r_action".
                            if (dragBlock.BlockInformation.BlockType.Equals(5) || 
                                dragBlock.BlockInformation.BlockType.Equals(16))
                            {
                                // RowNumber text is one-based, so row "4" gives index 3.
                                int targetSpotIndex = int.Parse(_uc.RowNumber.Text) - 1;

                                //Переносим все строки важные строки
                                //Получаем и конвертируем все строки в переносим
                                var stackPanelItemsArray = new System.Collections.Generic.List<UcRowConstructor>();
                                int currentRowIndex = dragBlock.RowIndex;
                                // Если достали блок do, то берем не слаживание do, а результат выполнения while
                                int lastRow;
                                // A related block's brackets are searched first; otherwise the
                                // block's own brackets give the last row.
                                if (dragBlock.RelatedBlockList.Count > 0)
                                    lastRow = dragBlock.RelatedBlockList[0].Brackets.Find(x => x.BlockInformation.Id.Contains("r_action")).RowIndex;
                                else
                                    lastRow = dragBlock.Brackets.Find(x => x.BlockInformation.Id.Contains("r_action")).RowIndex;

                                // A block on row 2 whose bracket sits on row 4 collects items 2, 3
                                // and 4.
                                for (int i = currentRowIndex; i <= lastRow; i++)
                                {
                                    stackPanelItemsArray.Add(Helper.RowFromItem(DataProvider.ConstTab.StplConstructorBlocks.Items[i]));
                                }

                                //Проверка если пытаешься перенести строку циклв цикл
                                stackPanelItemsArray.Reverse();

                                // Nesting depth of the block's own row, used below to shift every
                                // moved row by the depth difference.
                                int currentAppliedLoops = dragBlock.OriginalRow.AppliedLoops;
                                
                                // Dropping inside the span itself is refused: for rows 2 to 4, a
                                // target index of 3 or 4 ends the drag with nothing moved.
                                if (dragBlock.RowIndex < targetSpotIndex)
                                {
                                    if(targetSpotIndex <= lastRow)
                                    {
                                        DnDEnd();
                                        e.Handled = true;

                                        break;
                                    }
                                }

                                // With Ctrl held, ConstTab.CopyLoop copies the span to the target
                                // index and depth, and the original rows stay in place.
                                if (e.KeyStates.HasFlag(DragDropKeyStates.ControlKey))
                                {
                                    DataProvider.ConstTab.CopyLoop(dragBlock, targetSpotIndex, _uc.AppliedLoops);
                                    DnDEnd();
                                    e.Handled = true;
                                    break;
                                }

                                // The containers are removed first, so the insert indices below
                                // refer to the list without the span.
                                foreach (var item in stackPanelItemsArray)
                                {
                                    DataProvider.ConstTab.StplConstructorBlocks.Items.Remove(item.Parent);
                                }

                                for (int i = 0; i < stackPanelItemsArray.Count; i++)
                                {
                                    // Each row's depth changes by the target depth minus the old
                                    // depth plus one, so a span at depth 0 dropped onto a row at
                                    // depth 1 gains 2 per row.
                                    stackPanelItemsArray[i].AppliedLoops += _uc.AppliedLoops - currentAppliedLoops + 1;
                                    // The list was reversed, so inserting each row at one fixed
                                    // index restores the original order: inserting 4, 3, 2 at
                                    // index 0 yields 2, 3, 4. When moving down, the index is
                                    // pulled back by the span length minus one; a target of 7 with
                                    // three rows gives 7 - 3 + 1 = 5.
                                    if (targetSpotIndex < currentRowIndex)
                                    {
                                        DataProvider.ConstTab.StplConstructorBlocks.Items.Insert(targetSpotIndex, new ListBoxItem()
                                        { Content = stackPanelItemsArray[i] });
                                    }
                                    else
                                    {
                                        DataProvider.ConstTab.StplConstructorBlocks.Items.Insert(targetSpotIndex - stackPanelItemsArray.Count + 1, new ListBoxItem()
                                        { Content = stackPanelItemsArray[i] });
                                    }

                                }
                                // Row indices are recalculated only after the whole span has been
                                // reinserted.
                                DataProvider.ConstTab.RecalculateRowsIndex();

                                DnDEnd();
                                e.Handled = true;
                                break;
                            }
                        }

                        // For ordinary blocks, Ctrl places a copy and leaves the original in
                        // place; blocks that are not deletable are not copied.
                        if (e.KeyStates.HasFlag(DragDropKeyStates.ControlKey))
                        {
                            var block = dragBlock;
                            if (!block.IsDeletable)
                                break;

                            var blockCopy = BlockCreator.CopyBlock(block);
                            // The copy is assigned the target row before it is inserted at the
                            // placeholder.
                            blockCopy.OriginalRow = _uc;
                            BlockToTargetSpot(blockCopy);
                            BlockVisual.BlockUpdateTitle(blockCopy);
                        }
                        else
                        {
                            // Without Ctrl, the block itself is moved and now belongs to the
                            // target row.
                            dragBlock.OriginalRow = _uc; 
                            BlockToTargetSpot(dragBlock);
                        } 

                        DnDEnd();
                        e.Handled = true;
                        break;
                    // Строка
                    case (int)dragObjTypeEnum.row:
                        UcRowConstructor dragRow;
                        if (_realDragSource.GetType().Equals(typeof(UcRowConstructor)))
                        {
                            dragRow = _realDragSource as UcRowConstructor;
                        }
                        else
                        {
                            DnDEnd();
                            e.Handled = true;
                            break;
                        }

                        // _uc is set only when the drop landed on a row itself, not on the
                        // placeholder.
                        if (_element.GetType().Equals(typeof(UcRowConstructor)))
                        {
                            _uc = _element as UcRowConstructor;
                        }

                        // With more than one highlighted row, the whole selection is moved or
                        // copied instead of the dragged row alone.
                        if (Highlighting.highlightedRows.Count > 1)
                        {
                            foreach (var row in Highlighting.highlightedRows)
                            {
                                if (!row.IsDragable)
                                {
                                    DnDEnd();
                                    e.Handled = true;

                                    break;
                                }
                            }

                            if (e.KeyStates.HasFlag(DragDropKeyStates.ControlKey))
                            {
                                // The selection is reversed for the copy loop and reversed back
                                // afterwards, so Highlighting.highlightedRows keeps its order.
                                Highlighting.highlightedRows.Reverse();

                                foreach (var rw in Highlighting.highlightedRows)
                                {
                                    // Each copy gets a fresh row created at the row placeholder's
                                    // index. Only deletable ConstBlock children are copied into
                                    // it; other children are skipped.
                                    var row = NewRowToTargetSpot();

                                    DataProvider.ConstTab.RecalculateRowsIndex();

                                    foreach (var bl in rw.StplRow.Children)
                                    {
                                        if (bl.GetType().Equals(typeof(ConstBlock)) && (bl as ConstBlock).IsDeletable)
                                        {
                                            row.StplRow.Children.Add(BlockCreator.CopyBlock((bl as ConstBlock)));
                                        }
                                    }
                                }

                                Highlighting.highlightedRows.Reverse();
                            }
                            else
                            {
                                // Without Ctrl, all highlighted rows move together to the
                                // placeholder.
                                RowToTargetSpot(Highlighting.highlightedRows);
                            }

                            DataProvider.ConstTab.RecalculateRowsIndex();
                        }
                        else
                        {
                            // A single row with Ctrl: a new row is added at the placeholder and
                            // filled with copies of the dragged row's deletable blocks.
                            if (e.KeyStates.HasFlag(DragDropKeyStates.ControlKey))
                            {
                                var row = NewRowToTargetSpot();

                                DataProvider.ConstTab.RecalculateRowsIndex();

                                foreach (var bl in dragRow.StplRow.Children)
                                {
                                    if (!(bl is ConstBlock))
                                        continue;

                                    if ((bl as ConstBlock).IsDeletable)
                                        row.StplRow.Children.Add(BlockCreator.CopyBlock(bl as ConstBlock));
                                }

                                DnDEnd();

                                break;
                            }

                            // Dropping a row onto itself changes nothing; any other target moves
                            // it to the placeholder.
                            if (!_realDragSource.Equals(_element))
                            {
                                RowToTargetSpot(dragRow);
                                DataProvider.ConstTab.RecalculateRowsIndex();
                            }
                        }

                        DnDEnd();

                        break;
                }
            }
            catch (Exception)
            {
                DnDEnd();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Walks up the visual tree from the block placeholder's parent until a UcRowConstructor is
        /// found. Returns null when the placeholder has no parent or no row encloses it.
        /// </summary>
        public UcRowConstructor GetUcRowTargetSpot()
        {
            var parent = TargetSpotBlock.Parent;

            while (parent != null)
            {
                if (parent is UcRowConstructor) break;

                parent = VisualTreeHelper.GetParent(parent);
            }
            return parent as UcRowConstructor;
        }

        /// <summary>
        /// Handles drops on a block. Only block drags are accepted, and the dropped-on element must
        /// itself be a ConstBlock. The dragged block lands at the placeholder that Block_DragEnter
        /// put just before the target, while row drags only end the drag.
        /// </summary>
        public void DnD_DropBlock(object sender, DragEventArgs e)
        {
            try
            {
                if (!e.Data.GetDataPresent("UIElement"))
                {
                    DataProvider.ConstTab.StackPanel_Drop(sender, e);

                    return;
                }

                var element = e.Source as UIElement;

                switch (dragObjType)
                {
                    // Стандартный блок
                    case (int)dragObjTypeEnum.block:
                        ConstBlock dragBlock, 
                                   targetBlock;
                        if (_realDragSource.GetType().Equals(typeof(ConstBlock)))
                        {
                            dragBlock = _realDragSource as ConstBlock;
                        }
                        else
                        {
                            DnDEnd();
                            e.Handled = true;
                            break;
                        }

                        // Exact type test: a drop whose source is a child element inside a block,
                        // rather than the block itself, ends the drag.
                        if (element.GetType().Equals(typeof(ConstBlock)))
                        {
                            targetBlock = element as ConstBlock;
                        }
                        else
                        {
                            DnDEnd();
                            e.Handled = true;
                            break;
                        }

                        // The placed block, moved or copied, takes the target block's row.

                        // Если нажат Ctrl, то копируем блок
                        if (e.KeyStates.HasFlag(DragDropKeyStates.ControlKey))
                        {
                            var block = dragBlock;
                            // A block that is not deletable cannot be copied, so the copy branch
                            // leaves early.
                            if (!block.IsDeletable)
                                break;

                            var blockCopy = BlockCreator.CopyBlock(block);
                            blockCopy.OriginalRow = targetBlock.OriginalRow;
                            BlockToTargetSpot(blockCopy);
                            BlockVisual.BlockUpdateTitle(blockCopy);
                        }
                        else
                        {
                            dragBlock.OriginalRow = targetBlock.OriginalRow;
                            BlockToTargetSpot(dragBlock);
                        }

                        DnDEnd();
                        e.Handled = true;
                        break;
                    // Строка
                    case (int)dragObjTypeEnum.row: DnDEnd(); break;
                }
            }
            catch (Exception)
            {
                DnDEnd();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Handles drops onto an argument panel (CustomStackPanel). The block is inserted at the
        /// placeholder already put in the panel and is moved, or copied when Ctrl is held, but its
        /// OriginalRow is left unchanged.
        /// </summary>
        public void DnD_DropArg(object sender, DragEventArgs e)
        {
            try
            {
                if (!e.Data.GetDataPresent("UIElement"))
                {
                    DataProvider.ConstTab.StackPanel_Drop(sender, e);

                    return;
                }

                var element = e.Source as UIElement;

                switch (dragObjType)
                {
                    // Стандартный блок
                    case (int)dragObjTypeEnum.block:
                        ConstBlock dragBlock;

                        if (_realDragSource.GetType().Equals(typeof(ConstBlock)))
                        {
                            dragBlock = _realDragSource as ConstBlock;
                        }
                        else
                        {
                            DnDEnd();
                            e.Handled = true;
                            break;
                        }

                        CustomStackPanel targetStpl;

                        if (element.GetType().Equals(typeof(CustomStackPanel)))
                        {
                            targetStpl = element as CustomStackPanel;
                        }
                        else
                        {
                            DnDEnd();
                            e.Handled = true;
                            break;
                        }

                        // A block cannot be dropped into one of its own argument panels. When the
                        // target panel's parent Grid is among the block's argument grids, the drag
                        // ends with nothing placed.
                        if (dragBlock.StplForArgs.Children.Contains(targetStpl.Parent as Grid))
                        {
                            DnDEnd();

                            return;
                        }

                        if (e.KeyStates.HasFlag(DragDropKeyStates.ControlKey))
                        {
                            var block = dragBlock;
                            if (!block.IsDeletable)
                                break;

                            var blockCopy = BlockCreator.CopyBlock(block);
                            BlockToTargetSpot(blockCopy);
                            BlockVisual.BlockUpdateTitle(blockCopy);
                        }
                        else
                        {
                            BlockToTargetSpot(dragBlock);
                        }

                        DnDEnd();
                        e.Handled = true;
                        break;
                    // Строка
                    case (int)dragObjTypeEnum.row: DnDEnd(); break;
                }
            }
            catch (Exception)
            {
                DnDEnd();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Resets all drag state; it runs on mouse-up and on the drop handlers' exit paths. It
        /// releases the capture taken when the drag started, clears the dragged block held by the
        /// provider's row suggestions and removes both placeholders from the view.
        /// </summary>
        private void DnDEnd()
        {
            _isDown = false;
            _isDragging = false;

            if (_realDragSource != null)
            {
                _realDragSource.ReleaseMouseCapture();
            }

            DataProvider.RowSuggestions.CurrentBlockDragged = null;

            // After the reset, a drop runs no switch case until a new press sets the kind again.
            dragObjType = (int)dragObjTypeEnum.button;

            ClearTargetSpotBlock();
            ClearTargetSpotRow();
        }

        /// <summary>
        /// Moves the shared block placeholder into stpl at index, or appends it when index is -1.
        /// It is first detached from its previous panel, because a WPF element can have only one
        /// parent.
        /// </summary>
        public void AddTargetSpotBlock(StackPanel stpl, int index = -1)
        {
            if (TargetSpotBlock.Parent != null)
            {
                if (TargetSpotBlock.Parent.GetType().Equals(typeof(StackPanel)) ||
                    TargetSpotBlock.Parent.GetType().Equals(typeof(CustomStackPanel)))
                {
                    (TargetSpotBlock.Parent as StackPanel).Children.Remove(TargetSpotBlock);
                }
            }

            if (index != -1)
            {
                stpl.Children.Insert(index, TargetSpotBlock);

                return;
            }

            stpl.Children.Add(TargetSpotBlock);
        }

        /// <summary>
        /// Moves the shared row placeholder into the constructor list at index, or appends it when
        /// index is -1. Any existing entry is removed first, so the list never holds it twice.
        /// </summary>
        public void AddTargetSpotRow(int index = -1)
        {
            var stpl = DataProvider.ConstTab.StplConstructorBlocks;

            if (TargetSpotRow.Parent != null && TargetSpotRow.Parent.GetType().Equals(typeof(ListBox)))
            {
                stpl.Items.Remove(TargetSpotRow);
            }

            if (index != -1)
            {
                stpl.Items.Insert(index, TargetSpotRow);
                return;
            }

            stpl.Items.Add(TargetSpotRow);
        }

        /// <summary>
        /// Inserts dragBlock just before the block placeholder, which DnDEnd removes afterwards.
        /// Nothing happens unless the placeholder sits in a StackPanel or CustomStackPanel.
        /// </summary>
        public void BlockToTargetSpot(ConstBlock dragBlock)
        {
            if (TargetSpotBlock.Parent != null)
            {
                if (TargetSpotBlock.Parent.GetType().Equals(typeof(StackPanel)) ||
                    TargetSpotBlock.Parent.GetType().Equals(typeof(CustomStackPanel)))
                {
                    if (dragBlock.Parent != null)
                    {
                        if (dragBlock.Parent.GetType().Equals(typeof(StackPanel)) ||
                            dragBlock.Parent.GetType().Equals(typeof(CustomStackPanel)))
                        {
                            // History receives the block and its old panel before the removal,
                            // while that panel is still its parent.
                            History.SaveBlockDrag(dragBlock, dragBlock.Parent as StackPanel);
                            (dragBlock.Parent as StackPanel).Children.Remove(dragBlock);
                        }
                    }

                    // The placeholder's index is read after the removal. In a panel [A, block,
                    // spot, B], removing the block moves the spot to index 1, and inserting there
                    // restores [A, block, spot, B] without an off-by-one.
                    var index = (TargetSpotBlock.Parent as StackPanel).Children.IndexOf(TargetSpotBlock);
                    (TargetSpotBlock.Parent as StackPanel).Children.Insert(index, dragBlock);
                }
            }
        }

        /// <summary>
        /// Moves several rows as a group to the row placeholder, giving each row the nesting depth
        /// of the item just above the placeholder. Nothing happens when the placeholder is not in
        /// the list.
        /// </summary>
        public void RowToTargetSpot(System.Collections.Generic.List<UcRowConstructor> rows)
        {
            var stpl = DataProvider.ConstTab.StplConstructorBlocks;

            if (TargetSpotRow.Parent != null && TargetSpotRow.Parent.GetType().Equals(typeof(ListBox)))
            {
                // oldIndex stays 0 when the first row has no container.
                var oldIndex = 0;
                var newIndex = stpl.Items.IndexOf(TargetSpotRow);

                if (rows.First().Parent != null)
                {
                    oldIndex = rows.First().GetIndex();
                }

                if (rows.Last().Parent != null)
                {
                    var ucIndex = rows.Last().GetIndex();
                }

                var appliedLoops = 0;

                // At index 0 there is no item above the placeholder, so depth 0 is used.
                if (newIndex > 0)
                {
                    appliedLoops = Helper.RowFromItem(stpl.Items[newIndex - 1]).AppliedLoops;
                }

                // Moving down inserts the rows in list order. Moving up reverses the list first,
                // so each insert at the same index keeps the original order, then reverses it back
                // for callers that keep using the same list.
                if (newIndex > oldIndex)
                {
                    foreach (var row in rows)
                    {
                        row.AppliedLoops = appliedLoops;

                        if (row.Parent != null)
                        {
                            stpl.Items.Remove(row.Parent);
                        }

                        stpl.Items.Insert(newIndex, new ListBoxItem { Content = row });
                    }
                }

                if (newIndex < oldIndex)
                {
                    rows.Reverse();

                    foreach (var row in rows)
                    {
                        row.AppliedLoops = appliedLoops;

                        if (row.Parent != null)
                        {
                            stpl.Items.Remove(row.Parent);
                        }

                        stpl.Items.Insert(newIndex, new ListBoxItem() { Content = row });
                    }

                    rows.Reverse();
                }

                DataProvider.ConstTab.RecalculateRowsIndex();

                // History gets the group and its former index after the move.
                History.SaveRowDrag(rows, oldIndex);
            }
        }

        /// <summary>
        /// Moves one row to the row placeholder. History is recorded first, while row.GetIndex
        /// still returns the old position; the row then takes the depth of the item above the
        /// placeholder.
        /// </summary>
        public void RowToTargetSpot(UcRowConstructor row)
        {
            var stpl = DataProvider.ConstTab.StplConstructorBlocks;

            if (TargetSpotRow.Parent != null && TargetSpotRow.Parent.GetType().Equals(typeof(ListBox)))
            {
                History.SaveRowDrag(new System.Collections.Generic.List<UcRowConstructor> { row }, row.GetIndex());

                var index = stpl.Items.IndexOf(TargetSpotRow);
                int appliedLoops = 0;

                if (index > 0)
                {
                    appliedLoops = Helper.RowFromItem(stpl.Items[index - 1]).AppliedLoops;
                }

                // The old ListBoxItem is dropped and a new one wraps the row, since the row can
                // have only one parent.
                if (row.Parent != null)
                {
                    stpl.Items.Remove(row.Parent);
                }

                row.AppliedLoops = appliedLoops;

                stpl.Items.Insert(index, new ListBoxItem() { Content = row });

                DataProvider.ConstTab.RecalculateRowsIndex();
            }
        }

        /// <summary>
        /// Creates an empty row through ConstTab.AddRow at the row placeholder's index and returns
        /// it. Returns null when the placeholder is not shown.
        /// </summary>
        public UcRowConstructor NewRowToTargetSpot()
        {
            var stpl = DataProvider.ConstTab.StplConstructorBlocks;

            if (TargetSpotRow.Parent != null && TargetSpotRow.Parent.GetType().Equals(typeof(ListBox)))
            {
                var targetIndex = stpl.Items.IndexOf(TargetSpotRow);

                return DataProvider.ConstTab.AddRow(targetIndex);
            }

            return null;
        }

        /// <summary>
        /// Detaches the block placeholder from its panel; a placeholder with no parent, or with
        /// another kind of parent, is left as is.
        /// </summary>
        public void ClearTargetSpotBlock()
        {
            if (TargetSpotBlock.Parent != null)
            {
                if (TargetSpotBlock.Parent.GetType().Equals(typeof(StackPanel)) ||
                    TargetSpotBlock.Parent.GetType().Equals(typeof(CustomStackPanel)))
                {
                    (TargetSpotBlock.Parent as StackPanel).Children.Remove(TargetSpotBlock);
                }
            }
        }

        /// <summary>
        /// Removes the row placeholder from the constructor list, but only when its parent is a
        /// ListBox.
        /// </summary>
        public void ClearTargetSpotRow()
        {
            var stpl = DataProvider.ConstTab.StplConstructorBlocks;

            if (TargetSpotRow.Parent != null && TargetSpotRow.Parent.GetType().Equals(typeof(ListBox)))
            {
                stpl.Items.Remove(TargetSpotRow);
            }
        }

        /// <summary>
        /// Shows the block placeholder just before the block under the pointer. Row drags return
        /// without handling the event, so it keeps routing to enclosing elements. A target whose
        /// row cannot accept blocks, or is a loop, gets no placeholder.
        /// </summary>
        public void Block_DragEnter(object sender, DragEventArgs e)
        {
            if (_realDragSource.GetType().Equals(typeof(UcRowConstructor)))
            {
                return;
            }

            var targetBlock = sender as ConstBlock;

            if (targetBlock.OriginalRow != null)
            {
                if (!targetBlock.OriginalRow.IsCanAdd ||
                    targetBlock.OriginalRow.IsLoop)
                {
                    e.Handled = true;
                    return;
                }
            }

            // Inside an argument panel, the dragged block's info comes from the real source, or
            // from a dragged button's DataContext. It is refused when its Id is on the argument's
            // black list or when the panel sits inside a block with the same info.
            if (targetBlock.Parent.GetType().Equals(typeof(CustomStackPanel)))
            {
                BlockInfo blockData;

                if (_realDragSource.GetType().Equals(typeof(ConstBlock)))
                {
                    blockData = (_realDragSource as ConstBlock).BlockInformation;
                }
                else
                {
                    var btn = e.Data.GetData(typeof(Button)) as Button;
                    blockData = btn.DataContext as BlockInfo;
                }

                if ((((targetBlock.Parent as CustomStackPanel).DataContext as Argument).BlackListId.Any(x => x == blockData.Id)))
                {
                    e.Handled = true;
                    return;
                }

                if (IsSelfDrop(targetBlock.Parent as CustomStackPanel, blockData))
                {
                    e.Handled = true;
                    return;
                }
            }

            var index = -1;
            int i = 0;

            // Linear search for the target among its siblings. With [A, target, B] the index
            // becomes 1, and the placeholder inserted there pushes the target to 2.
            foreach (var item in ((targetBlock.Parent as StackPanel)).Children)
            {
                if (item.Equals(targetBlock))
                {
                    index = i;
                    break;
                }
                i++;
            }

            if (index != -1)
            {
                AddTargetSpotBlock((targetBlock.Parent as StackPanel), index);
            }

            e.Handled = true;
        }

        /// <summary>
        /// Walks up from the panel to the enclosing row and returns true if any ConstBlock on the
        /// way has BlockInformation equal to blockData, since a drop there would put a block inside
        /// itself. The walk stops only at a UcRowConstructor, so the panel must sit inside a row.
        /// </summary>
        private static bool IsSelfDrop(CustomStackPanel customStpl, BlockInfo blockData)
        {
            DependencyObject parent = VisualTreeHelper.GetParent(customStpl);
            while (!(parent is UcRowConstructor))
            {
                if (parent.GetType().Equals(typeof(ConstBlock)))
                {
                    if ((parent as ConstBlock).BlockInformation.Equals(blockData))
                    {
                        return true;
                    }
                }

                parent = VisualTreeHelper.GetParent(parent);
            }

            return false;
        }

        /// <summary>
        /// Leaving a block only marks the event handled. The placeholder stays until another
        /// DragEnter moves it or DnDEnd clears it.
        /// </summary>
        public void Block_DragLeave(object sender, DragEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// For row drags, shows the row placeholder at the row's own index, above that row, except
        /// over loop rows and left-bracket rows. For other drags, appends the block placeholder to
        /// the end of the row's block panel when the row accepts it.
        /// </summary>
        public void Uc_DragEnter(object sender, DragEventArgs e)
        {
            if (dragObjType.Equals((int)dragObjTypeEnum.row))
            {
                // The row's parent is its ListBoxItem, so the index in Items is the row's
                // position.
                int index = DataProvider.ConstTab.StplConstructorBlocks.Items.IndexOf(
                    (sender as UcRowConstructor).Parent);

                if (!(sender as UcRowConstructor).IsLoop &&
                    !(sender as UcRowConstructor).IsLeftBracket)
                {
                    AddTargetSpotRow(index);
                }
            }
            else
            {
                var targetUc = sender as UcRowConstructor;

                if (!targetUc.IsCanAdd)
                {
                    e.Handled = true;
                    return;
                }
                if (!targetUc.AllowDrop)
                {
                    e.Handled = true;
                    return;
                }

                // A placeholder already in this row is left alone, so a position chosen by
                // Block_DragEnter is not overridden by an append to the end.
                if (targetUc.StplRow.Children.Contains(TargetSpotBlock))
                {
                    e.Handled = true;
                    return;
                }

                AddTargetSpotBlock(targetUc.StplRow);
                e.Handled = true;
            }
        }

        public void Uc_DragLeave(object sender, DragEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Leaving an argument panel keeps the placeholder where it is.
        /// </summary>
        public void Arg_DragLeave(object sender, DragEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Appends the block placeholder to an argument panel. Row drags are refused, and the
        /// black-list and self-drop checks run only when the argument's black list is not empty.
        /// </summary>
        public void Arg_DragEnter(object sender, DragEventArgs e)
        {
            if (dragObjType.Equals((int)dragObjTypeEnum.row))
            {
                e.Handled = true;
                return;
            }

            // Попытка подставить себя в аргумент нежелателнена
            var arg = (sender as CustomStackPanel).DataContext as Argument;
            if (arg.BlackListId.Any())
            {
                BlockInfo blockData;

                // A Button in the data means the drag came from a button; otherwise the dragged
                // block's own info is used.
                if (e.Data.GetDataPresent(typeof(Button)))
                {
                    var btn = e.Data.GetData(typeof(Button)) as Button;
                    blockData = btn.DataContext as BlockInfo;
                }
                else
                {
                    blockData = (_realDragSource as ConstBlock).BlockInformation;
                }

                if (arg.BlackListId.Any(x => x == blockData.Id))
                {
                    e.Handled = true;
                    return;
                }

                if (IsSelfDrop(sender as CustomStackPanel, blockData))
                {
                    e.Handled = true;
                    return;
                }
            }

            // The placeholder is not moved when it is already in this panel, so a position set by
            // Block_DragEnter survives a repeated enter.
            if ((sender as StackPanel).Children.Contains(TargetSpotBlock))
            {
                e.Handled = true;
                return;
            }

            AddTargetSpotBlock(sender as StackPanel);
            e.Handled = true;
        }
    }
}
