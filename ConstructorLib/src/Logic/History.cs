/*
 * Keeps undo and redo histories for edits in the constructor. Each Save method records one
 * Operation for a row or block change on the undo stack. UndoAction and RedoAction pop an entry,
 * push it onto the opposite stack, then reverse or replay it on the live WPF controls. Rows sit as
 * ListBoxItem wrappers in DataProvider.ConstTab.StplConstructorBlocks and blocks are children of
 * StackPanels, so each case puts the control back into the right container and position. Some
 * cases rewrite fields of the popped Operation (StackPanel, RowIndex) so the same entry can be
 * replayed in the other direction.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices.ComTypes;
using System.Windows.Controls;
using ConstructorLib.Config;
using static ConstructorLib.Config.Helper;
using ConstructorLib.View.Contorols;
using Math = System.Math;

namespace ConstructorLib.Logic {
    public static class History {
        /// <summary>
        /// Both stacks are shared by every caller and are created with the same argument of 30; the
        /// Save methods push only to the undo stack and leave the redo stack as it is.
        /// </summary>
        static HistoryStack<Operation> OperationUndoHistory { get; set; } = new HistoryStack<Operation>(30);
        static HistoryStack<Operation> OperationRedoHistory { get; set; } = new HistoryStack<Operation>(30);

        /// <summary>
        /// Supplies the constructor tab whose row list undo and redo edit, and is passed to the
        /// temporary row and block objects used for deletion; it must be set before row actions or
        /// a block-delete redo are replayed.
        /// </summary>
        public static Provider DataProvider { get; set; }

        /// <summary>
        /// Records the row with its list position so undo can wrap it in a new ListBoxItem at that
        /// index.
        /// </summary>
        public static void SaveRowDelete(UcRowConstructor row, int index) {
            OperationUndoHistory.Push(new Operation() {
                Row = row, RowIndex = index, Action = UndoLastAction.RowDelete
            });
        }

        /// <summary>
        /// The index is the block's position in stackPanel; undo reinserts it there unless the
        /// panel already holds it.
        /// </summary>
        public static void SaveBlockDelete(ConstBlock block, StackPanel stackPanel, int index) {
            OperationUndoHistory.Push(new Operation() {
                Block = block, StackPanel = stackPanel, DropIndex = index,
                Action = UndoLastAction.BlockDelete
            });
        }

        /// <summary>
        /// Undo removes the block from customStackPanel and redo inserts it back at
        /// droptargetIndex; RowIndex is stored, but neither replay reads it for this action.
        /// </summary>
        public static void SaveBlockCreation(ConstBlock block, CustomStackPanel customStackPanel, int RowIndex,
            int droptargetIndex) {
            OperationUndoHistory.Push(new Operation() {
                Block = block, StackPanel = customStackPanel, DropIndex = droptargetIndex, RowIndex = RowIndex,
                Action = UndoLastAction.BlockCreation
            });
        }

        /// <summary>
        /// The index is read from the row at save time, and redo inserts the row back at that
        /// position.
        /// </summary>
        public static void SaveRowCreation(UcRowConstructor row) {
            OperationUndoHistory.Push(new Operation() {
                Row = row, RowIndex = row.GetIndex(), Action = UndoLastAction.RowCreation
            });
        }

        /// <summary>
        /// stackPanel is the panel the block goes back to on undo; the block is appended there, not
        /// put back at its old position.
        /// </summary>
        public static void SaveBlockDrag(ConstBlock block, StackPanel stackPanel) {
            OperationUndoHistory.Push(new Operation() {
                Block = block, StackPanel = stackPanel, Action = UndoLastAction.BlockDrag
            });
        }

        /// <summary>
        /// The list is copied so later changes to the caller's list don't alter this entry; index
        /// is the target that undo and redo compare with the first row's current index.
        /// </summary>
        public static void SaveRowDrag(List<UcRowConstructor> rowList, int index) {
            OperationUndoHistory.Push(new Operation() {
                RowList = new List<UcRowConstructor>(rowList), RowIndex = index, Action = UndoLastAction.RowDrag
            });
        }

        /// <summary>
        /// Deep-clones the block's information as a snapshot; neither UndoAction nor RedoAction
        /// reads it, so the entry only moves between the stacks.
        /// </summary>
        public static void SaveBlockChanging(ConstBlock block) {
            OperationUndoHistory.Push(new Operation() {
                Block = block, BlockInfo = BlockInfo.DeepCloneBlockInfo(block.BlockInformation),
                Action = UndoLastAction.BlockChanging
            });
        }

        /// <summary>
        /// The entry is pushed to the redo stack before the switch runs, so it moves even when its
        /// case changes nothing, as with BlockChanging or a null Row.
        /// </summary>
        public static void UndoAction() {
            var operationItem = OperationUndoHistory.Pop();
            // A null result means there is nothing left to undo.
            if (operationItem == null) return;

            OperationRedoHistory.Push(operationItem);

            switch (operationItem.Action) {
                case UndoLastAction.RowDelete:
                    if (operationItem.Row != null) {
                        DataProvider.ConstTab.StplConstructorBlocks.Items.Insert(operationItem.RowIndex,
                            new ListBoxItem() {
                                Content = operationItem.Row
                            });
                        DataProvider.ConstTab.RecalculateRowsIndex();
                    }

                    break;

                case UndoLastAction.BlockDelete:
                    if (operationItem.Block != null && operationItem.StackPanel != null &&
                        !operationItem.StackPanel.Children.Contains(operationItem.Block)) {
                        // The Contains check keeps the block from being inserted a second time
                        // into the same panel.
                        operationItem.StackPanel.Children.Insert(operationItem.DropIndex, operationItem.Block);
                    }

                    break;

                case UndoLastAction.RowCreation:
                    if (operationItem.Row != null) {
                        // A temporary row constructor is created only to call DeleteRow on the
                        // recorded row, with false as the second argument.
                        var rowConstr = new UcRowConstructor(DataProvider);
                        rowConstr.DeleteRow(operationItem.Row, false);
                    }

                    break;

                case UndoLastAction.BlockDrag:
                    if (operationItem.Block != null) {
                        // Undo and redo run the same swap: the block leaves its current parent, is
                        // appended to the stored panel, and the parent it left is stored in its
                        // place, so the next replay moves it back.
                        var oldStackPanel = operationItem.Block.Parent as StackPanel;

                        //remove block from old stackPanel
                        oldStackPanel.Children.Remove(operationItem.Block);

                        //return block to saved stackPanel
                        operationItem.StackPanel.Children.Add(operationItem.Block);

                        //save old stackpanel for redo operation
                        operationItem.StackPanel = oldStackPanel;
                    }

                    break;

                case UndoLastAction.RowDrag:
                    if (operationItem.RowList.Any()) {
                        // Positions of the first and last moved rows as they stand now, before
                        // this move.
                        var firstIndex = operationItem.RowList.First().GetIndex();
                        var lastIndex = operationItem.RowList.Last().GetIndex();

                        // Loop settings for the moved rows are copied from the row just above the
                        // target index, or from row 0 when the target is the top.
                        var appliedLoops = Helper
                            .RowFromItem(
                                DataProvider.ConstTab.StplConstructorBlocks
                                    .Items[(operationItem.RowIndex - 1) < 0
                                        ? 0
                                        : operationItem.RowIndex - 1])
                            .AppliedLoops;

                        // Moving down: each removal above the target shifts the rows already
                        // inserted up by one, so inserting every row at the same index keeps their
                        // order; rows a, b at 2 and 3 with target 5 end as a then b. When RowIndex
                        // equals firstIndex neither branch moves anything.
                        if (operationItem.RowIndex > firstIndex) {
                            foreach (var uiRow in operationItem.RowList) {
                                uiRow.AppliedLoops = appliedLoops;
                                if (uiRow.Parent != null) {
                                    DataProvider.ConstTab.StplConstructorBlocks.Items.Remove(uiRow.Parent);
                                }

                                DataProvider.ConstTab.StplConstructorBlocks.Items.Insert(operationItem.RowIndex,
                                    new ListBoxItem() {
                                        Content = uiRow
                                    });
                            }
                        }

                        // Moving up: removals below the target don't shift it, so inserting at one
                        // index would reverse the rows. The list is reversed first and restored
                        // after, so First and Last still name the top and bottom rows. For rows a,
                        // b at 4 and 5 with target 1, b is inserted and then a, giving a at 1 and
                        // b at 2.
                        if (operationItem.RowIndex < firstIndex) {
                            operationItem.RowList.Reverse();
                            foreach (var ucRow in operationItem.RowList) {
                                ucRow.AppliedLoops = appliedLoops;
                                if (ucRow.Parent != null) {
                                    DataProvider.ConstTab.StplConstructorBlocks.Items.Remove(ucRow.Parent);
                                }
                                DataProvider.ConstTab.StplConstructorBlocks.Items.Insert(operationItem.RowIndex,
                                    new ListBoxItem() {
                                        Content = ucRow
                                    });
                            }

                            operationItem.RowList.Reverse();
                        }

                        DataProvider.ConstTab.RecalculateRowsIndex();
                        // The redo target becomes firstIndex plus the span of the moved rows,
                        // which equals lastIndex when lastIndex is not below firstIndex; rows at 2
                        // and 4 give 4.
                        operationItem.RowIndex = firstIndex + Math.Abs(firstIndex - lastIndex);
                    }

                    break;

                case UndoLastAction.BlockCreation:
                    if (operationItem.Block != null && operationItem.StackPanel != null) {
                        // Undoing a creation only detaches the block; the entry keeps the block
                        // and panel so redo can reinsert it.
                        operationItem.StackPanel.Children.Remove(operationItem.Block);
                    }

                    break;

                case UndoLastAction.BlockChanging:
                    break;
            }
        }

        /// <summary>
        /// Mirrors UndoAction: the entry goes back onto the undo stack before it is replayed, so
        /// undo and redo can alternate on the same Operation.
        /// </summary>
        public static void RedoAction() {
            var operationItem = OperationRedoHistory.Pop();
            if (operationItem == null) return;

            OperationUndoHistory.Push(operationItem);

            switch (operationItem.Action) {
                case UndoLastAction.RowDelete:
                    if (operationItem.Row != null) {
                        var rowConstr = new UcRowConstructor(DataProvider);
                        // Removes the recorded row again through a temporary row constructor, the
                        // same call undo uses for a created row.
                        rowConstr.DeleteRow(operationItem.Row, false);
                    }

                    break;

                case UndoLastAction.BlockDelete:
                    if (operationItem.Block != null && operationItem.StackPanel != null) {
                        var constrBlock = new ConstBlock(DataProvider);
                        // A temporary ConstBlock built from DataProvider calls DeleteBlock on the
                        // recorded block with true; the stored panel and index stay in the entry
                        // for the next undo.
                        constrBlock.DeleteBlock(operationItem.Block, true);
                    }

                    break;

                case UndoLastAction.RowCreation:
                    if (operationItem.Row != null) {
                        // Reinserts the row at the index read when it was created.
                        DataProvider.ConstTab.StplConstructorBlocks.Items.Insert(operationItem.RowIndex,
                            new ListBoxItem() {
                                Content = operationItem.Row
                            });
                        DataProvider.ConstTab.RecalculateRowsIndex();
                    }

                    break;

                case UndoLastAction.BlockDrag:
                    if (operationItem.Block != null) {
                        // Same swap as in UndoAction; afterwards the entry again names the panel
                        // the block must return to.
                        var oldStackPanel = operationItem.Block.Parent as StackPanel;

                        //remove block from old stackPanel
                        oldStackPanel.Children.Remove(operationItem.Block);

                        //return block to saved stackPanel
                        operationItem.StackPanel.Children.Add(operationItem.Block);

                        //save old stackpanel for redo operation
                        operationItem.StackPanel = oldStackPanel;
                    }

                    break;

                case UndoLastAction.RowDrag:
                    if (operationItem.RowList.Any()) {
                        var firstIndex = operationItem.RowList.First().GetIndex();
                        var lastIndex = operationItem.RowList.Last().GetIndex();

                        var appliedLoops = Helper.RowFromItem(
                                DataProvider.ConstTab.StplConstructorBlocks.Items[
                                    (operationItem.RowIndex - 1) < 0
                                        ? 0
                                        : operationItem.RowIndex - 1])
                            .AppliedLoops;

                        // Same reordering as in UndoAction, aimed at the target that the undo
                        // stored.
                        if (operationItem.RowIndex > firstIndex) {
                            foreach (var uiRow in operationItem.RowList) {
                                uiRow.AppliedLoops = appliedLoops;
                                if (uiRow.Parent != null)
                                    DataProvider.ConstTab.StplConstructorBlocks.Items.Remove(uiRow.Parent);
                                DataProvider.ConstTab.StplConstructorBlocks.Items.Insert(operationItem.RowIndex,
                                    new ListBoxItem() {
                                        Content = uiRow
                                    });
                            }
                        }

                        if (operationItem.RowIndex < firstIndex) {
                            operationItem.RowList.Reverse();
                            foreach (var ucRow in operationItem.RowList) {
                                ucRow.AppliedLoops = appliedLoops;
                                if (ucRow.Parent != null)
                                    DataProvider.ConstTab.StplConstructorBlocks.Items.Remove(ucRow.Parent);
                                DataProvider.ConstTab.StplConstructorBlocks.Items.Insert(operationItem.RowIndex,
                                    new ListBoxItem() {
                                        Content = ucRow
                                    });
                            }

                            operationItem.RowList.Reverse();
                        }

                        DataProvider.ConstTab.RecalculateRowsIndex();
                        // Stores the first row's position from before this redo, so the next undo
                        // moves the rows back there.
                        operationItem.RowIndex = firstIndex;
                    }

                    break;

                case UndoLastAction.BlockCreation:
                    if (operationItem.Block != null && operationItem.StackPanel != null &&
                        !operationItem.StackPanel.Children.Contains(operationItem.Block)) {
                        // Inserts at the recorded drop index unless the panel already contains the
                        // block.
                        operationItem.StackPanel.Children.Insert(operationItem.DropIndex, operationItem.Block);
                    }

                    break;

                case UndoLastAction.BlockChanging:
                    break;
            }
        }
    }
}
