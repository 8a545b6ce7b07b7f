using ConstructorLib.Config;
using ConstructorLib.Logic;
using ConstructorLib.View.Windows;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using static ConstructorLib.Config.Helper;

namespace ConstructorLib.View.Contorols
{
    /// <summary>
    /// Вкладка конструктора: палитра блоков, строки с блоками, настройки выбранного блока
    /// </summary>
    public partial class ConstructorTab : UserControl
    {
        /// <summary>
        /// Окно логов конструктора
        /// </summary>
        public static Logs LogWin { get; set; }

        public Provider DataProvider { get; set; }
        public BlockCreator BlockCreator { get; set; }
        public JsonData JsonDataObj { get; set; }

        public List<BlockInfo> CurrentElements { get; set; }
        public List<BlockInfo> CurrentVars { get; set; } = new List<BlockInfo>();
        public List<BlockInfo> CurrentMethods { get; set; } = new List<BlockInfo>();
        public List<BlockInfo> CurrentClasses { get; set; } = new List<BlockInfo>();

        /// <summary>
        /// Пока false, номера строк не пересчитываются (массовое добавление строк)
        /// </summary>
        public bool IsRecalcEnabled { get; set; } = true;
        public bool IsIntialLoadComplete { get; set; }

        public ConstBlock BlockCopyBuffer { get; set; }
        public List<UcRowConstructor> RowsCopyBuffer { get; set; } = new List<UcRowConstructor>();
        public CopyMode CopyMode { get; set; }

        public ConstructorTab()
        {
            InitializeComponent();
            // The static log window is replaced by every new tab, so the last tab created owns it.
            LogWin = new Logs();

            CurrentElements = Initialization.GetInitialElements();
            JsonDataObj = new JsonData(JsonData.ReadMethodsInfo());

            DataProvider = new Provider(this);
            BlockCreator = new BlockCreator(DataProvider);
            // These static helpers keep one provider, so the most recently created tab's provider
            // is the one they use.
            History.DataProvider = DataProvider;
            Region.DataProvider = DataProvider;
            PropValUpdate.DataProvider = DataProvider;

            // The Hidden category never reaches the palette. Each remaining category is named by
            // its enum name.
            var categories = CurrentElements.Where(x => x.Category != (int)CategoryType.Hidden)
                .GroupBy(x => x.Category)
                .Select(x => new FunctionCategoryModel { Name = ((CategoryType)x.Key).ToString(), Items = new System.Collections.ObjectModel.ObservableCollection<BlockInfo>(x) })
                .ToList();
            // These two categories start with no items.
            categories.Add(new FunctionCategoryModel { Name = "Переменные в коде" });
            categories.Add(new FunctionCategoryModel { Name = "Методы в коде" });
            var generic = Initialization.GetGenericCategories();
            if (generic != null)
            {
                categories.AddRange(generic);
                // Generic items also join CurrentElements, so that list holds them alongside the
                // initial elements.
                CurrentElements.AddRange(generic.SelectMany(x => x.Items));
            }
            CmbxFunctions.ItemsSource = categories;
            CmbxFunctions.SelectedIndex = 0;

            CmbxScale.ItemsSource = Scales;
            // This fires SelectionChanged, which returns early because IsIntialLoadComplete is
            // still false.
            CmbxScale.SelectedItem = Scale100;

            // The tab always starts with one empty row.
            AddRow(0);
            IsIntialLoadComplete = true;
        }

        /// <summary>
        /// Ставит блок в строку: в конец или на место index
        /// </summary>
        public static void AddBlockToRow(ConstBlock block, UcRowConstructor row, int index = -1)
        {
            // OriginalRow is set even when appending. A negative or too large index appends.
            block.OriginalRow = row;
            if (index < 0 || index > row.StplRow.Children.Count)
                row.StplRow.Children.Add(block);
            else
                row.StplRow.Children.Insert(index, block);
        }

        /// <summary>
        /// Создает пустую строку на месте index
        /// </summary>
        public UcRowConstructor AddRow(int index)
        {
            var row = new UcRowConstructor(DataProvider);
            row.MouseRightButtonUp += rightClickOnEmptyRow;
            row.BorderBrush = Brushes.Orange;
            row.MouseLeftButtonDown += DataProvider.DnD.DnD_PreviewMouseLeftButtonDownRow;
            row.MouseLeftButtonUp += DataProvider.DnD.DnD_PreviewMouseLeftButtonUp;
            row.MouseMove += DataProvider.DnD.DnD_PreviewMouseMoveRow;
            row.DragEnter += DataProvider.DnD.Uc_DragEnter;
            row.DragLeave += DataProvider.DnD.Uc_DragLeave;
            row.Drop += DataProvider.DnD.DnD_DropRow;
            // While a palette button is dragged, CurrentBlockDragged is set, and this binding
            // recolours the row through SuggestConverter.
            row.StplRow.SetBinding(StackPanel.BackgroundProperty, new Binding { Source = DataProvider.RowSuggestions, Mode = BindingMode.OneWay, Converter = new SuggestConverter(row), Path = new PropertyPath("CurrentBlockDragged") });

            // -1 or any index past the end appends the row.
            if (index < 0 || index > StplConstructorBlocks.Items.Count)
                index = StplConstructorBlocks.Items.Count;
            StplConstructorBlocks.Items.Insert(index, new ListBoxItem { Content = row });
            // Skipped while IsRecalcEnabled is false, so bulk adders must call
            // RecalculateRowsIndex afterwards.
            RecalculateRowsIndex();
            return row;
        }

        /// <summary>
        /// Номер строки (Tag и текст) по ее месту в списке
        /// </summary>
        public void RecalculateRowsIndex()
        {
            if (!IsRecalcEnabled)
                return;
            for (int i = 0; i < StplConstructorBlocks.Items.Count; i++)
            {
                var row = RowFromItem(StplConstructorBlocks.Items[i]);
                if (row == null)
                    continue;
                // Numbers are 1-based: the first item gets Tag 1 and text "1".
                row.RowNumber.Tag = i + 1;
                row.RowNumber.Text = (i + 1).ToString();
            }
        }

        /// <summary>
        /// Показывает настройки блока; настройка "desc" (первая) не показывается
        /// </summary>
        public void DisplayProps(ConstBlock block)
        {
            var panel = PropsControl.CurrentProperties;
            panel.Children.Clear();
            // The first property is "desc" and is never shown.
            foreach (var prop in block.BlockInformation.BlockProps.Skip(1))
            {
                switch ((InputTypes)prop.PropertyInputType)
                {
                    case InputTypes.CheckBox:
                        var chk = new PropertyRowCheckbox(block, DataProvider);
                        chk.nameText.Text = prop.PropertyDisplayName;
                        chk.chkBox.DataContext = prop;
                        chk.chkBox.IsChecked = prop.ValIsChecked;
                        panel.Children.Add(chk);
                        break;
                    case InputTypes.ComboBox:
                        var cmb = new PropertyRowComboBox(block, prop, DataProvider);
                        cmb.TxblNameText.Text = prop.PropertyDisplayName;
                        panel.Children.Add(cmb);
                        break;
                    case InputTypes.DatePicker:
                        var date = new PropertyRowDatePicker(block, prop, DataProvider);
                        date.nameText.Text = prop.PropertyDisplayName;
                        panel.Children.Add(date);
                        break;
                    case InputTypes.TimePicker:
                        var time = new PropertyTimePicker(block, prop, DataProvider);
                        time.nameText.Text = prop.PropertyDisplayName;
                        panel.Children.Add(time);
                        break;
                    default:
                        var row = new PropertyRow(block, prop, DataProvider);
                        row.nameText.Text = prop.PropertyDisplayName;
                        // Hidden properties still get a row in the panel, only collapsed.
                        if (prop.PropertyInputType == (int)InputTypes.Hidden)
                            row.Visibility = Visibility.Collapsed;
                        panel.Children.Add(row);
                        break;
                }
            }
        }

        /// <summary>
        /// Пункт контекстного меню блока объявления: кладет блок переменной в буфер для вставки
        /// </summary>
        public void AddContextMenuVarButton(ConstBlock block, BlockInfo varInfo)
        {
            var item = new MenuItem { Header = "Блок переменной " + varInfo.BlockBaseInfo.VarName };
            item.Click += (s, e) =>
            {
                // The block is created at click time. Copy mode makes every paste take a fresh
                // copy, so the buffer can be pasted repeatedly.
                BlockCopyBuffer = BlockCreator.CreateBlockById(varInfo.Id, varInfo);
                CopyMode = CopyMode.Copy;
            };
            (block.FindResource("cmForBlock") as ContextMenu).Items.Add(item);
        }

        /// <summary>
        /// Копия цикла (или метода) со скобками и строками внутри на место index
        /// </summary>
        public void CopyLoop(ConstBlock loopBlock, int index, int appliedLoops)
        {
            var innerRows = new List<UcRowConstructor>();
            // Rows strictly between the two bracket RowIndex values are collected before any row
            // is inserted, because insertion shifts indices. Brackets at 3 and 7 give rows 4, 5
            // and 6.
            for (int i = loopBlock.Brackets.First().RowIndex + 1; i < loopBlock.Brackets.Last().RowIndex; i++)
                innerRows.Add(RowFromItem(StplConstructorBlocks.Items[i]));

            var row = AddRow(index);
            row.AppliedLoops = appliedLoops;
            var copy = BlockCreator.CopyBlock(loopBlock);
            AddBlockToRow(copy, row);
            // The brackets must exist before the copy's first inner row can be looked up after the
            // opening bracket.
            BlockCreator.CreateBracketsAndTabs(copy);

            var target = RowFromItem(StplConstructorBlocks.Items[copy.Brackets.First().RowIndex + 1]);
            foreach (var inner in innerRows)
            {
                foreach (var block in inner.StplRow.Children.OfType<ConstBlock>().ToList())
                    AddBlockToRow(BlockCreator.CopyBlock(block), target);
                // The first inner row fills the row created with the brackets. Each further one
                // gets a new row below it, nested one loop deeper.
                if (inner != innerRows.Last())
                {
                    target = AddRow(target.GetIndex() + 1);
                    target.AppliedLoops = appliedLoops + 1;
                }
            }
        }

        /// <summary>
        /// Масштаб блоков строки по выбранному масштабу вкладки
        /// </summary>
        public void Scale(UcRowConstructor row, double scaleRate)
        {
            // "150%" gives 1.5. With no selection, Scale100 is used. The parse uses the current
            // culture.
            var scale = double.Parse(((CmbxScale.SelectedItem as string) ?? Scale100).Replace("%", "").Trim()) / 100d;
            foreach (var block in row.StplRow.Children.OfType<ConstBlock>())
                BlockVisual.ScaleBlock(block, scale, scaleRate);
        }

        /// <summary>
        /// Бросок кнопки палитры на строку, блок или аргумент: создается новый блок
        /// </summary>
        public void StackPanel_Drop(object sender, DragEventArgs e)
        {
            // Only palette drags carry a Button with a BlockInfo. Anything else is left unhandled.
            var info = (e.Data.GetData(typeof(Button)) as Button)?.DataContext as BlockInfo;
            if (info == null)
                return;
            e.Handled = true;

            var block = BlockCreator.RightBlockCreate(BlockCreator.CreateBlockById(info.Id, info));
            BlockVisual.BlockUpdateTitle(block);

            // In this method only argument-panel drops are recorded in History, with the block at
            // the panel's end.
            if (sender is CustomStackPanel argPanel)
            {
                argPanel.Children.Add(block);
                History.SaveBlockCreation(block, argPanel, -1, argPanel.Children.IndexOf(block));
            }
            else
            {
                var row = sender as UcRowConstructor ?? (sender as ConstBlock)?.OriginalRow;
                if (row == null)
                    return;
                // A drop on a block inserts right after it, and a drop on a row appends.
                var index = sender is ConstBlock target ? row.StplRow.Children.IndexOf(target) + 1 : -1;
                AddBlockToRow(block, row, index);
                // As in CopyLoop, brackets are made only after the block sits in a row.
                if (block.BlockInformation.BlockType == (int)BlockType.Loop || block.BlockInformation.BlockType == (int)BlockType.Method)
                    BlockCreator.CreateBracketsAndTabs(block);
            }

            Highlighting.Highlight(block);
            DisplayProps(block);
        }

        public void highlightClickFromBlock(object sender, MouseButtonEventArgs e)
        {
            if (sender is ConstBlock block)
            {
                Highlighting.Highlight(block);
                DisplayProps(block);
            }
        }

        public void rightClickOnEmptyRow(object sender, MouseButtonEventArgs e)
        {
            var cm = FindResource("cmForRow") as ContextMenu;
            // Paste and New row read PlacementTarget to find the clicked row.
            cm.PlacementTarget = sender as UcRowConstructor;
            cm.IsOpen = true;
            e.Handled = true;
        }

        private void Paste_Click(object sender, RoutedEventArgs e)
        {
            var row = ((sender as MenuItem).Parent as ContextMenu).PlacementTarget as UcRowConstructor;
            if (row == null || BlockCopyBuffer == null)
                return;
            ConstBlock block = BlockCopyBuffer;
            // Copy keeps the buffer for further pastes. Otherwise the block is moved: it is
            // detached from its old parent, opacity is reset to 1 and the buffer is cleared, so it
            // pastes once.
            if (CopyMode == CopyMode.Copy)
                block = BlockCreator.CopyBlock(BlockCopyBuffer);
            else
            {
                (BlockCopyBuffer.Parent as Panel)?.Children.Remove(BlockCopyBuffer);
                BlockCopyBuffer.Opacity = 1;
                BlockCopyBuffer = null;
            }
            AddBlockToRow(block, row);
        }

        private void NewRow_Click(object sender, RoutedEventArgs e)
        {
            var row = ((sender as MenuItem).Parent as ContextMenu).PlacementTarget as UcRowConstructor;
            // Without a row the new one is appended. It inherits the nesting depth (AppliedLoops).
            var newRow = AddRow(row == null ? -1 : row.GetIndex() + 1);
            newRow.AppliedLoops = row?.AppliedLoops ?? 0;
        }

        private void PaletteButton_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                DataProvider.RowSuggestions.CurrentBlockDragged = (sender as Button).DataContext as BlockInfo;
                // DoDragDrop returns only when the drag ends, so CurrentBlockDragged is set just
                // for the drag. The Button type key matches GetData in StackPanel_Drop.
                DragDrop.DoDragDrop(sender as Button, new DataObject(typeof(Button), sender), DragDropEffects.Copy);
                DataProvider.RowSuggestions.CurrentBlockDragged = null;
            }
        }

        private void ConstructorTab_MouseMove(object sender, MouseEventArgs e) => DataProvider.MouseSelect.Window_MouseMove(sender, e);

        private void ConstructorTab_MouseUp(object sender, MouseButtonEventArgs e) => DataProvider.MouseSelect.Window_MouseUp(sender, e);

        private void Undo_Click(object sender, RoutedEventArgs e) => History.UndoAction();

        private void Redo_Click(object sender, RoutedEventArgs e) => History.RedoAction();

        /// <summary>
        /// Splitting on '\n' and trimming '\r' gives the same lines for CRLF and LF text.
        /// </summary>
        private void CodeToBlocks_Click(object sender, RoutedEventArgs e) => DataProvider.BL.DecryptFromCSharp(TxtCode.Text.Split('\n').Select(x => x.TrimEnd('\r')).ToList());

        private void Logs_Click(object sender, RoutedEventArgs e) => LogWin.Show();

        private void CmbxScale_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Selection changes raised during construction are ignored.
            if (!IsIntialLoadComplete)
                return;
            foreach (var item in StplConstructorBlocks.Items)
            {
                var row = RowFromItem(item);
                if (row != null)
                    Scale(row, 0);
            }
        }
    }
}
