// Помощь в работе с визуальным деревом.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace StyleAndControls.Utils
{
    public static class ControlsHelper
    {
        /// <summary>
        /// Ближайший родитель типа T в визуальном дереве (или сам элемент), иначе null.
        /// </summary>
        public static T FindParant<T>(DependencyObject child) where T : DependencyObject
        {
            while (child != null && !(child is T))
                child = child is Visual ? VisualTreeHelper.GetParent(child) : LogicalTreeHelper.GetParent(child);
            return child as T;
        }

        /// <summary>
        /// Выделение в таблице - строка целиком.
        /// </summary>
        public static void MyLineUnclickMultiSelect(this DataGrid table)
        {
            if (table != null) table.SelectionUnit = DataGridSelectionUnit.FullRow;
        }
    }
}
