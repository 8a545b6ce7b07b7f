/*
 * Tracks which constructor rows and blocks are selected and shows that selection on screen: a row
 * gets a one-pixel border, and a block shows its highlight element. The selection lives in static
 * lists and the LastClickedObj flag that every caller shares. Each method first removes the
 * previous selection's visuals and then marks the new one.
 */
using static ConstructorLib.Config.Helper;
using ConstructorLib.View.Contorols;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace ConstructorLib.Logic
{
    internal static class Highlighting
    {
        #region Props

        /// <summary>
        /// Последний кликнутый объект в списке контроллера
        /// </summary>
        public static ClickObj LastClickedObj { get; set; } = ClickObj.unknown;

        #endregion Props

        #region Fields

        /// <summary>
        /// Выбранные к данное время блоки
        /// </summary>
        public static List<ConstBlock> highlightedBlocks = new List<ConstBlock>();

        /// <summary>
        /// Выбранные к данное время строки
        /// </summary>
        public static List<UcRowConstructor> highlightedRows = new List<UcRowConstructor>();

        /// <summary>
        /// Border thickness for a selected row; borderHighlightFalse hides the border again.
        /// </summary>
        public static readonly Thickness borderHighlightTrue = new Thickness(1);

        public static readonly Thickness borderHighlightFalse = new Thickness(0);

        #endregion Fields

        #region Methods

        public static void Highlight(UcRowConstructor row)
        {
            // Writes a trace line to the log window before changing the selection.
            ConstructorTab.LogWin.txtBlock.Text += "Highlight Row" + '\n';
            LastClickedObj = ClickObj.row;
            row.Focus();
            try
            {
                // The current count picks the path. For example, with one row selected, clicking
                // that same row again changes nothing.
                switch (highlightedRows.Count)
                {
                    case 0:
                        row.BorderThickness = borderHighlightTrue;
                        highlightedRows.Add(row);
                        break;

                    case 1:

                        if (!highlightedRows.Contains(row))
                        {
                            // With exactly one entry, FirstOrDefault returns that row, so its
                            // border is removed before the new row replaces it.
                            highlightedRows.FirstOrDefault().BorderThickness = borderHighlightFalse;
                            highlightedRows.Clear();
                            row.BorderThickness = borderHighlightTrue;
                            highlightedRows.Add(row);
                        }
                        break;

                    // Two or more rows can only come from the list overload; a single click
                    // shrinks that multi-selection back to one row.
                    default:
                        foreach (var item in highlightedRows)
                        {
                            item.BorderThickness = borderHighlightFalse;
                        }
                        highlightedRows.Clear();
                        row.BorderThickness = borderHighlightTrue;
                        highlightedRows.Add(row);
                        break;
                }
            }
            catch
            { }
        }

        public static void Highlight(List<UcRowConstructor> rows)
        {
            LastClickedObj = ClickObj.row;
            // First() throws on an empty list, after LastClickedObj is set but before any borders
            // change.
            rows.First().Focus();


            foreach (var item in highlightedRows)
            {
                item.BorderThickness = borderHighlightFalse;
            }

            highlightedRows.Clear();

            // The caller's list object becomes the shared selection, so a later Clear here also
            // empties the caller's list.
            highlightedRows = rows;

            foreach (var item in rows)
            {
                item.BorderThickness = borderHighlightTrue;
            }
        }

        public static void Highlight(ConstBlock block)
        {
            ConstructorTab.LogWin.txtBlock.Text += "Highlight Block" + '\n';
            LastClickedObj = ClickObj.block;
            // Blocks keep at most one entry. Clicking the selected block again hides it and then
            // shows it, so it ends up visible.
            if (highlightedBlocks.Count > 0)
            {
                var fisrtBlock = highlightedBlocks.FirstOrDefault();

                fisrtBlock.highlight.Visibility = Visibility.Collapsed;
                highlightedBlocks.Clear();
                highlightedBlocks.Add(block);
                block.highlight.Visibility = Visibility.Visible;
            }
            else
            {
                highlightedBlocks.Add(block);
                block.highlight.Visibility = Visibility.Visible;
            }
        }

        #endregion Methods
    }
}
