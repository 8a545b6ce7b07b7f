using ConstructorLib;
using ConstructorLib.Config;
using ConstructorLib.View.Contorols;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ConstructorLib.Logic
{
    /// <summary>
    /// Логика, связанная с выделениями с помощью мыши
    /// </summary>
    public class MouseSelection
    {
        /// <summary>
        /// Нажата ли левая кнопка
        /// </summary>
        bool isLeftMouseButtonDownOnWindow;

        /// <summary>
        /// Выделяется ли в данный момент
        /// </summary>
        bool isDraggingSelectionRect;

        /// <summary>
        /// С какого места необходимо выделить
        /// </summary>
        Point origMouseDownPoint;

        /// <summary>
        /// Необходимо ли доп. выделение
        /// </summary>
        public bool tmp;

        /// <summary>
        /// Главный провайдер
        /// </summary>
        public Provider DataProvider { get; set; }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="provider">Главный провайдер</param>
        public MouseSelection(Provider provider)
        {
            DataProvider = provider;
        }

        /// <summary>
        /// Событие при нажатии на рабочее поле
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Only a left press directly on an unhighlighted row starts a drag; presses on its
            // TextBlock or Border children, or on an already highlighted row, fall to the else
            // branch.
            if ((e.ChangedButton == MouseButton.Left) && (!Highlighting.highlightedRows.Contains(e.Source) && e.Source.GetType() == typeof(UcRowConstructor) && e.OriginalSource.GetType() != typeof(TextBlock) && e.OriginalSource.GetType() != typeof(Border)))
            {
                Highlighting.Highlight(e.Source as UcRowConstructor);

                isLeftMouseButtonDownOnWindow = true;
                // The start point is taken relative to ConstTab so later move points and the
                // selection rectangle share one coordinate space.
                origMouseDownPoint = e.GetPosition(DataProvider.ConstTab);
                // tmp is true while a press on a row may still become a drag selection, and is
                // reset when the selection is applied or the press does not qualify.
                tmp = true;

                // So we can get mouse move/up events outside the window
                DataProvider.ConstTab.CaptureMouse();
            }
            else
            {
                tmp = false;
            }   
        }

        /// <summary>
        /// Событие при отпускании кнопки мыши над рабочим полем
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void Window_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if ((e.ChangedButton == MouseButton.Left))
            {
                // The rectangle is applied before the capture is released, and both branches can
                // run on the same release.
                if (isDraggingSelectionRect)
                {
                    isDraggingSelectionRect = false;
                    ApplyDragSelectionRect();

                    e.Handled = true;
                }

                if (isLeftMouseButtonDownOnWindow)
                {
                    isLeftMouseButtonDownOnWindow = false;
                    // Releasing capture here pairs with CaptureMouse in Window_MouseDown; it is
                    // only done when that press set the flag.
                    DataProvider.ConstTab.ReleaseMouseCapture();

                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Мышь над рабочим полем
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void Window_MouseMove(object sender, MouseEventArgs e)
        {
            if (isDraggingSelectionRect)
            {
                Point curMouseDownPoint = e.GetPosition(DataProvider.ConstTab);
                UpdateDragSelectionRect(origMouseDownPoint, curMouseDownPoint);

                e.Handled = true;
            }
            else if (isLeftMouseButtonDownOnWindow)
            {
                Point curMouseDownPoint = e.GetPosition(DataProvider.ConstTab);

                // Movement up to DragThreshold (5 units) is treated as a click; for example a move
                // from (10,10) to (13,14) has length 5 and does not start a drag.
                if (Math.Abs((curMouseDownPoint - origMouseDownPoint).Length) > DragThreshold)
                {
                    // When the mouse has been dragged more than the threshold value commence drag selection
                    isDraggingSelectionRect = true;
                    // The rectangle is drawn from the original press point, not from where the
                    // threshold was crossed.
                    InitDragSelectionRect(origMouseDownPoint, curMouseDownPoint);
                }

                e.Handled = true;
            }
        }

        /// <summary>
        /// Начать выделение
        /// </summary>
        /// <param name="pt1">Начала выделения</param>
        /// <param name="pt2">Конец выделения</param>
        public void InitDragSelectionRect(Point pt1, Point pt2)
        {
            UpdateDragSelectionRect(pt1, pt2);
            DataProvider.ConstTab.dragSelectionCanvas.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Обновить выделение
        /// </summary>
        /// <param name="pt1"></param>
        /// <param name="pt2"></param>
        public void UpdateDragSelectionRect(Point pt1, Point pt2)
        {
            double x, y, width, height;

            // Define the Canvas.Left and Canvas.Top values based on the current point's coordinate being smaller than Point1's or not.
            if (pt2.X < pt1.X)
            {
                x = pt2.X;
                width = pt1.X - pt2.X;
            }
            else
            {
                x = pt1.X;
                width = pt2.X - pt1.X;
            }

            if (pt2.Y < pt1.Y)
            {
                y = pt2.Y;
                height = pt1.Y - pt2.Y;
            }
            else
            {
                y = pt1.Y;
                height = pt2.Y - pt1.Y;
            }

            Canvas.SetLeft(DataProvider.ConstTab.dragSelectionBorder, x);
            Canvas.SetTop(DataProvider.ConstTab.dragSelectionBorder, y);
            DataProvider.ConstTab.dragSelectionBorder.Width = width;
            DataProvider.ConstTab.dragSelectionBorder.Height = height;
        }

        /// <summary>
        /// Закончить выделение
        /// </summary>
        public void ApplyDragSelectionRect()
        {
            // The bounds are read back from the border itself, so they are whatever the last
            // UpdateDragSelectionRect call set.
            DataProvider.ConstTab.dragSelectionCanvas.Visibility = Visibility.Collapsed;

            double x = Canvas.GetLeft(DataProvider.ConstTab.dragSelectionBorder);
            double y = Canvas.GetTop(DataProvider.ConstTab.dragSelectionBorder);
            double width = DataProvider.ConstTab.dragSelectionBorder.Width;
            double height = DataProvider.ConstTab.dragSelectionBorder.Height;
            Rect dragRect = new Rect(x, y, width, height);

            List<UcRowConstructor> curConstBlocks = new List<UcRowConstructor>();
            foreach (UIElement curConstBlock in DataProvider.ConstTab.StplConstructorBlocks.Items)
            {
                // Only ListBoxItem entries are tested; other elements in Items are skipped.
                if (curConstBlock.GetType() == typeof(ListBoxItem))
                {
                    // Translating the canvas origin into row coordinates and negating it gives the
                    // row's top-left in canvas coordinates; a result of (-15,-80) places the row
                    // at (15,80).
                    Point tmpPoint = DataProvider.ConstTab.dragSelectionCanvas.TranslatePoint(new Point(0.0, 0.0), Helper.RowFromItem(curConstBlock).StplRow);

                    double xConstBlock = -tmpPoint.X;
                    double yConstBlock = -tmpPoint.Y;
                    double widthConstBlock = Helper.RowFromItem(curConstBlock).ActualWidth;
                    double heightConstBlock = Helper.RowFromItem(curConstBlock).ActualHeight;
                    Rect curConstBlockPos = new Rect(xConstBlock, yConstBlock, widthConstBlock, heightConstBlock);

                    // IntersectsWith counts partial overlap, so a row only touched by the
                    // rectangle is still selected.
                    if (dragRect.IntersectsWith(curConstBlockPos))
                    {
                        curConstBlocks.Add(Helper.RowFromItem(curConstBlock));
					}
                }
            }

            // Matching rows are passed to Highlighting together; an empty list is passed when
            // nothing intersects.
            Highlighting.Highlight(curConstBlocks);
            tmp = false;
        }

        /// <summary>
        /// Порог для выделения
        /// </summary>
        static readonly double DragThreshold = 5;
    }
}
