using ConstructorLib.Config;
using ConstructorLib.View.Contorols;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ConstructorLib.Logic
{
    #region Stack
    // Since we are only ever pushing to the back of the HistoryStack, a LinkedList is an ideal fit! It will also manage its own memory,  
    // quickly remove old nodes as we approach the capacity of the HistoryStack,  and constrain the HistoryStack's size.
    public class HistoryStack<T>
    {
        #region LinkedList
        LinkedList<T> items = new LinkedList<T>();
        #endregion

        #region Properties
        /// <summary>
        /// Returns a new list copy ordered oldest to newest; changing it does not change the stack.
        /// </summary>
        public List<T> Items
        {
            get
            {
                return items.ToList<T>();
            }
        }
        public int Capacity { get; }
        #endregion

        #region Constructor
        public HistoryStack(int capacity)
        {
            Capacity = capacity;
        }
        #endregion

        #region Methods
        public void Push(T item)
        {
            // At capacity the oldest entry is dropped first, so the count never exceeds Capacity.
            if (items.Count == Capacity)
            {
                // Remove from LinkedList
                items.RemoveFirst();
                // Insert into LinkedList
                items.AddLast(item);
            }
            else
            {
                items.AddLast(new LinkedListNode<T>(item));
            }
        }

        /// <summary>
        /// Returns the newest entry; an empty stack gives default(T) instead of throwing, so null
        /// can mean nothing left to undo.
        /// </summary>
        public T Pop()
        {
            if (items.Count == 0)
                return default(T);

            LinkedListNode<T> lastNode = items.Last;
            items.RemoveLast();
            if (lastNode != null)
                return lastNode.Value;

            return default(T);
        }
        #endregion

    }
    #endregion

    #region Operation

    public class Operation
    {
        #region Action
        public Config.Helper.UndoLastAction Action { get; set; }
        #endregion
        #region State
        public ConstructorLib.View.Contorols.ConstBlock Block { get; set; }
        public object Sender { get; set; }
        public DragEventArgs DragEvent { get; set; }
        public ConstructorLib.View.Contorols.UcRowConstructor Row { get; set; }
        public StackPanel StackPanel { get; set; }
        public List<UcRowConstructor> RowList { get; set; } = new List<UcRowConstructor>();

        /// <summary>
        /// -1 marks an index that was not recorded for this operation.
        /// </summary>
        public int RowIndex { get; set; } = -1;
        public int DropIndex { get; set; } = -1;

        public BlockInfo BlockInfo { get; set; }
        #endregion
    }
    #endregion
}
