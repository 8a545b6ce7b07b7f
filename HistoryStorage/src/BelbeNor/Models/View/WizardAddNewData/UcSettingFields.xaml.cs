/*
 * Wizard page where the user sets a data file's column order, timeframe, field separator, first
 * and last rows and date/time formats, then reads the file into candles for preview. Each field
 * chosen in the panel is a menu item, and every change is written back through SaveParam into
 * _data.SocketColumns; the constructor rebuilds the panel from that string. Choosing a timeframe
 * drives the main chain: read the first 100 lines, guess the separator and date/time formats,
 * count the non-empty lines, then parse the file with FileService. The parsed candles go into
 * _data.ListCandleModel, and the shared finish button shows only when at least one candle was
 * read. State is shared with the rest of the wizard through _storages buffers and the
 * DataSourceItemModel.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using HistoryStorage.Model;
using BelbeNor.Models.FileSettingsModel;
using BelbeNor.Models.TimeFrameTransformModel;
using BelbeNor.Models.View.WizardAddNewData.Comparer;
using StyleAndControls.Event;

namespace BelbeNor.Models.View.WizardAddNewData
{
    public partial class UcSettingFields : UserControl, ITesterrorsForUc
    {
        #region Variable

        /// <summary>
        /// Items source of the list box; SetEnabledFieldOnPnlFieldFile looks up panel headers in it
        /// by IndexOf, which gives -1 for absent names.
        /// </summary>
        private ObservableCollection<string> listFieldFile;
        private Storages _storages;
        private DataSourceItemModel _data;
        private Button _btnFinish;
        /// <summary>
        /// Candles from the most recent successful OpenFileAscii call.
        /// </summary>
        private ObservableCollection<CandleModel> _fileData;
        private List<string[]> itemRowFromFileArr;
        /// <summary>
        /// Raw lines collected on timeframe changes; it is appended to and never cleared, so index
        /// 0 stays the first line of the first read.
        /// </summary>
        private List<string> itemRowFromFile;
        #endregion
        #region FirstTimeLoadind        
        public UcSettingFields(Storages storages, DataSourceItemModel data, Button btnFinish)
        {
            InitializeComponent();
            _storages = storages;
            // новый мастер читает файл и при том же таймфрейме, что выбирался в прошлом
            _storages.TimeframeSelectionChanged = -1;
            _data = data;
            _btnFinish = btnFinish;
            itemRowFromFile = new List<string>();

            GridSetting.DataContext = _data;
            SetFromData();

            listFieldFile = new ObservableCollection<string>();
            LbxSettingFields.ItemsSource = listFieldFile;

            TxbxFormatDate.Text = _data.FormatDate;
            TxbxFormatTime.Text = _data.FormatTime;
            // таймфрейм файла (его выбор читает файл), разделитель полей и первая строка данных
            CmbxTimeFrame.ItemsSource = Enum.GetValues(typeof(ETimeFrame));
            CmbxSeparatorFields.ItemsSource = new[] { ";", " ", ",", ":" };
            // BuffSeparatorField is kept 1-based: "1" selects index 0 (";"). The array order must
            // match the 1..4 mapping in OpenFileAscii.
            CmbxSeparatorFields.SelectedIndex = Int32.Parse(_storages.BuffSeparatorField) - 1;
            CmbxSeparatorFields.SelectionChanged += (s, e) => _storages.BuffSeparatorField = (CmbxSeparatorFields.SelectedIndex + 1).ToString();
            // The stored value is 0-based and shown 1-based; OpenFileAscii subtracts one again
            // when it builds SkipRows.
            TxbxIngorFirstRow.Text = (_data.IgnoreRowStratFile + 1).ToString();
        }
        #endregion

        #region List File Settings

        /// <summary>
        /// Rebuilds the panel from the saved column string, then re-serializes it so SocketColumns
        /// always reflects what the panel holds.
        /// </summary>
        private void SetFromData()
        {
            // SeparatorFields must be non-empty, because its first char is the split char.
            // Example: "0;3;" with ";" gives ["0","3",""]; the trailing empty part fails TryParse
            // and is skipped.
            string[] arrSetFields = _data.SocketColumns.Split(_data.SeparatorFields[0]);
            // An empty saved string splits into one empty element, so the panel stays empty.
            if (!arrSetFields[0].Equals(""))
            {
                int indexList = 0;
                for (int i = 0; i < arrSetFields.Length; i++)
                {
                    int indexField;
                    if (Int32.TryParse(arrSetFields[i], out indexField))
                    {
                        // Every model whose Index equals the parsed number adds an item, so a
                        // number matching no model adds nothing.
                        NameFieldFileItemModel.GetListNameFieldFile().ForEach(delegate(NameFieldFileItemModel model)
                        {
                            // Each saved field is appended to the panel in saved order.
                            if (model.Index == indexField)
                            {
                                MenuItem it = CreateMenuItem(model.Name);
                                it.StaysOpenOnClick = false;
                                // The panel child is added at the end, in position indexList.
                                PnlFieldFile.Children.Add(it);
                                indexList++;
                            }
                        });
                    }
                }
            }
            SaveParam();
        }
        #endregion
        #region PanelFieldFile
        /// <summary>
        /// Appends a panel item for the buffered field name, using the first known name when the
        /// buffer is empty, then saves the new column order.
        /// </summary>
        private void AddFieldFileOnButtonAdd()
        {
            string name = _storages.BuffNameFieldFile;
            if (_storages.BuffNameFieldFile.Equals(""))
                name = NameFieldFileItemModel.GetListNameFieldFile()[0].Name;
            MenuItem it = CreateMenuItem(name);
            PnlFieldFile.Children.Add(it);
            // The submenu adjustment runs only once at least two fields are in the panel.
            if (PnlFieldFile.Children.Count>=2)
            {
                SetEnabledFieldOnPnlFieldFile();
            }
            SaveParam();
        }
        /// <summary>
        /// Builds a panel item whose submenu lists every known field name. The entry equal to the
        /// item's own header is disabled, so picking it again is not possible; every other entry
        /// routes to menu_Click.
        /// </summary>
        private MenuItem CreateMenuItem(string header)
        {
            MenuItem menuItem = new MenuItem { Header = header, StaysOpenOnClick = true };
            List<NameFieldFileItemModel> list = NameFieldFileItemModel.GetListNameFieldFile();
            foreach (var item in list)
            {
                MenuItem menu = new MenuItem { Header = item.Name };
                menu.Click += menu_Click;
                if (header.Equals(item.Name))
                    menu.IsEnabled = false;
                menuItem.Items.Add(menu);
            }
            return menuItem;
        }

        /// <summary>
        /// Swaps a panel item for a fresh one headed by the chosen name. The new item is rebuilt
        /// rather than renamed so that its disabled submenu entry moves to the new name.
        /// </summary>
        private void menu_Click(object sender, RoutedEventArgs e)
        {
            // e.Source is the clicked submenu entry; its Parent is the panel item that owns it.
            MenuItem menuItemSelected = ((MenuItem)((MenuItem)e.Source).Parent);
            string headerItem = ((MenuItem)e.Source).Header.ToString();
            int index = PnlFieldFile.Children.IndexOf(menuItemSelected);
            MenuItem menuItem = CreateMenuItem(headerItem);
            // The old item is removed and the new one inserted at the same index, so the column
            // keeps its position in the saved order.
            PnlFieldFile.Children.RemoveAt(index);
            PnlFieldFile.Children.Insert(index, menuItem);
            SaveParam();
        }
        #endregion
        #region function for drag and drop
        /// <summary>
        /// Adds to each panel item any known name that none of its submenu MenuItems carries as a
        /// header, then removes the values collected in listIndex from each item's Items.
        /// </summary>
        private void SetEnabledFieldOnPnlFieldFile()
        {
            foreach (MenuItem item in PnlFieldFile.Children)
            {
                NameFieldFileItemModel.GetListNameFieldFile().ForEach(delegate(NameFieldFileItemModel model)
                {
                    // StaysOpenOnClick is set on every callback, not only when a name is added,
                    // because it sits after the if statement.
                    if (!item.Items.OfType<MenuItem>().Any(m => model.Name.Equals(m.Header))) item.Items.Add(model.Name); item.StaysOpenOnClick = true;
                });
            }

            // listIndex is filled once per outer pass and never cleared, so it grows with each i.
            List<int> listIndex = new List<int>();
            for (int i = 0; i < PnlFieldFile.Children.Count; i++)
            {
                foreach (MenuItem item in PnlFieldFile.Children)
                {
                    int index = listFieldFile.IndexOf(item.Header.ToString());
                    listIndex.Add(index);
                }

                foreach (int item in listIndex)
                {
                    ((MenuItem)PnlFieldFile.Children[i]).Items.Remove(item);
                }
            }
        }
        #endregion
        #region Button
        private void BtnAdd_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Nothing is added until a field name has been buffered.
                if (_storages.BuffNameFieldFile.Equals(""))
                    return;

                AddFieldFileOnButtonAdd();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.StackTrace.ToString());
            }
        }

        private void BtnDelete_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (LbxSettingFields.SelectedIndex == -1)
                    return;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.StackTrace.ToString());
            }
        }

        private void LbxSettingFields_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        private void BtnUp_Click(object sender, RoutedEventArgs e)
        {
        }

        private void BtnDown_Click(object sender, RoutedEventArgs e)
        {
        }
        #endregion

        /// <summary>
        /// save vvededennie parametrs 
        /// </summary>
        private void UcSettingFields_OnUnloaded(object sender, RoutedEventArgs e)
        {
            // Copies the typed formats back into the model when the page unloads, so they persist
            // when the wizard moves on.
            try
            {
                _data.FormatDate = TxbxFormatDate.Text;
                _data.FormatTime = TxbxFormatTime.Text;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.StackTrace.ToString());
            }
        }
        /// <summary>
        /// Serializes the panel into SocketColumns as list positions each followed by the
        /// separator. Example: headers at positions 0 and 3 with ";" give "0;3;". SetFromData reads
        /// this back.
        /// </summary>
        private void SaveParam()
        {
            string param = "";
            foreach (MenuItem item in PnlFieldFile.Children)
            {
                // FindIndex gives a header's position in the name list, or -1 when no name
                // matches.
                int index = NameFieldFileItemModel.GetListNameFieldFile().FindIndex(delegate(NameFieldFileItemModel model)
                {
                    return model.Name.Equals(item.Header);
                });
                param += index.ToString() + _data.SeparatorFields[0];
            }

            _data.SocketColumns = param;
        }

        #region error
        public bool IsErrors()
        {
            return true;
        }
        #endregion

        #region red file

        private void OpenFileAscii()
        {
            try
            {
                // Both row boxes must hold integers; the "path not defined" placeholder written by
                // SetIgnoreRowEndFile makes Parse throw, and the catch below shows the message.
                int lastRow = Int32.Parse(TxbxIngorRowEndFile.Text);
                int firstRow = Int32.Parse(TxbxIngorFirstRow.Text);
                int separatorField = Int32.Parse(_storages.BuffSeparatorField);
                // SkipRows converts the 1-based first row to a count: first row 1 skips 0 rows.
                // Separator code 1 gives ";", 2 " ", 3 ",", and anything else ":".
                FormatFileSettingsModel fileSettings = new FormatFileSettingsModel
                {
                    DateFormat = Int32.Parse(_storages.BuffDateFormat),
                    DivideDateFormat = Int32.Parse(_storages.BuffDivideDateFormat),
                    TimeZone = Int32.Parse(_storages.BuffBar1Time),
                    SkipRows = firstRow - 1,
                    StayRows = lastRow,
                    Timeframe = _data.TimeFrame,
                    SeparatorField = separatorField == 1 ? ";" : (separatorField == 2 ? " " : (separatorField == 3 ? "," : ":"))
                };
                // Date and time formats are joined by a space, e.g. "DD.MM.YYYY HH:MM".
                string format = _data.FormatDate + " " + _data.FormatTime;
                _fileData = FileService.ReadFileAscii(_data.PathDataSource, format, fileSettings);
                DtgdDataFile.ItemsSource = FileService.CandleToCandleView(_fileData);
                // прочитанные свечи загрузит завершение мастера
                _data.ListCandleModel = new List<List<CandleModel>> { _fileData.ToList() };
                TxblErrorReadFile.Visibility = Visibility.Collapsed;
                // Hidden keeps the button's layout slot, unlike Collapsed; the button appears only
                // when at least one candle was read.
                _btnFinish.Visibility = _fileData.Count > 0 ? Visibility.Visible : Visibility.Hidden;
            }
            catch (Exception ex)
            {
                // Any failure while parsing settings or reading the file shows its message instead
                // of the grid data.
                TxblErrorReadFile.Visibility = Visibility.Visible;
                TxblErrorReadFile.Text = "Ошибка: " + ex.Message;
            }
        }

        /// <summary>
        /// Puts the count of non-empty lines in the last-row box, so OpenFileAscii reads the whole
        /// file by default. Example: three lines with one blank gives 2. The placeholder text stays
        /// when the path is empty or reading fails.
        /// </summary>
        private void SetIgnoreRowEndFile()
        {
            try
            {
                TxbxIngorRowEndFile.Text = "Путь не определен";
                if (!_data.PathDataSource.Equals(""))
                {
                    String pathFile = _data.PathDataSource;
                    using (StreamReader sr = File.OpenText(pathFile))
                    {
                        String line = "";
                        int count = 0;
                        while ((line = sr.ReadLine()) != null)
                        {
                            if (!line.Equals(""))
                                count++;
                        }
                        TxbxIngorRowEndFile.Text = count.ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.StackTrace.ToString());
            }
        }
        /// <summary>
        /// Set format date and time
        /// </summary>
        private void SetFormatData()
        {
            try
            {
                // Marks that format detection has been attempted before running it.
                _storages.FirstAccessToDetectedFotmatDate = true;
                AutoDetectedFormatDateTime();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.StackTrace.ToString());
            }
        }
        /// <summary>
        /// Static, so every instance shares it. It first holds the detected field separator, and
        /// SetFormatDate then switches it to the date separator.
        /// </summary>
        private static char SeparatorFiled;
        /// <summary>
        /// Remains '\0' until the array overload of SetFormatTime stores the field separator in it.
        /// </summary>
        char _separatorTime;
        /// <summary>
        /// Guesses the field separator and date/time formats from the first collected line, then
        /// splits every collected line by that separator.
        /// </summary>
        private void AutoDetectedFormatDateTime()
        {
            try
            {
                // The literal text "null" counts as no data. An empty list throws here, and the
                // catch prints the message.
                if (!itemRowFromFile[0].Equals("null"))
                {
                    // The checks run in order ";", space, ":", ",". Example: "01.02.2020;10:00"
                    // picks ';' even though ':' is present. If none matches, the previous static
                    // value is kept.
                    if (itemRowFromFile[0].IndexOf(";") >= 0)
                        SeparatorFiled = ';';
                    else if (itemRowFromFile[0].IndexOf(" ") >= 0)
                        SeparatorFiled = ' ';
                    else if (itemRowFromFile[0].IndexOf(":") >= 0)
                        SeparatorFiled = ':';
                    else if (itemRowFromFile[0].IndexOf(",") >= 0)
                        SeparatorFiled = ',';

                    itemRowFromFileArr = itemRowFromFile.Select(o =>
                    {
                        return o.Split(SeparatorFiled);
                    }).ToList();
                    var date = itemRowFromFileArr[0][0];
                    // A first field containing at least one '.' is treated as a date; otherwise
                    // only the time format is set.
                    if (date.Split('.').Length >= 2)
                        SetFormatDateTime(date);
                    else
                        SetFormatTime(date);
                }
            }
            catch (Exception exception)
            {
                Console.WriteLine(exception.Message);
            }
        }
        
        /// <summary>
        /// The argument is not read; the format depends only on the stored timeframe.
        /// </summary>
        private void SetFormatTime(string time)
        {
            // TimeFrame is the combo SelectedIndex over the enum values, compared here with
            // Min30's integer value.
            if (_data.TimeFrame <= (int)ETimeFrame.Min30)
                _data.FormatTime = "HH:MM";
            else
                _data.FormatTime = "HH:MM:SS";
        }
        /// <summary>
        /// Chooses a date layout from numeric parts. long.Parse throws on non-numeric parts, which
        /// propagates to the caller's catch.
        /// </summary>
        private void SetFormatDateTime(string date)
        {
            string[] arr = date.Split('.');
            if (arr.Length >= 2)
            {
                // Trace "05.03.2020": 5 is not above 24, 2020 is not below 100, and 2020 is above
                // 24, so DD.MM.YYYY is chosen. "05.03.20" ends below 100 and gets DD.MM.YY.
                if (long.Parse(arr[0]) > 24)
                    SetFormatDate(arr, ".", "DD.MM.YYYY");
                else if (long.Parse(arr[arr.Length - 1]) < 100)
                {
                    SetFormatDate(arr, ".", "DD.MM.YY");
                }
                else if (long.Parse(arr[arr.Length - 1]) > 24)
                    SetFormatDate(arr, ".", "DD.MM.YYYY");
                else if (CheckDetectedFormatDate("DD.MM.YY", date))
                    SetFormatDate(arr, ".", "DD.MM.YY");
                else
                    SetFormatDate(arr, ".", "MM.DD.YYYY");
            }
            else
            {
                // Without a '.', the date is split on _separatorTime and given slash layouts.
                arr = date.Split(_separatorTime);
                if (arr.Length >= 2)
                {
                    if (Int32.Parse(arr[0]) > 24)
                        SetFormatDate(arr, "/", "DD/MM/YYYY");
                    else if (Int32.Parse(arr[arr.Length - 1]) < 100)
                    {
                        SetFormatDate(arr, "/", "DD/MM/YY");
                    }

                    else
                        SetFormatDate(arr, "/", "DD/MM/YYYY");
                }
            }
        }
        /// <summary>
        /// Normalizes the split date and, if the reordered text parses, stores the layout as the
        /// model's date format. arr is changed in place and needs at least three parts.
        /// </summary>
        private void SetFormatDate(string[] arr, string separator, string example)
        {
            // The field separator is saved into the model before SeparatorFiled is switched to the
            // date separator; reversing these lines would store the date separator instead.
            _data.SeparatorFields = SeparatorFiled.ToString();
            SeparatorFiled = GetSeparator(separator);
            bool yyFormat = false;

            // Day and month are padded to two digits: "5" becomes "05".
            for (int i = 0; i < 2; i++)
            {
                if (arr[i].Length == 1)
                {
                    arr[i] = "0" + arr[i];
                }
            }
            if (arr[2].Length == 2)
            {
                yyFormat = true;
            }
            string Mins = null;
            // When the middle part is 24 or more, it is swapped with the last part and the
            // layout's first two tokens are swapped too.
            if (Int32.Parse(arr[1]) >= 24)
            {
                Mins = arr[1];
                arr[1] = arr[2];
                arr[2] = Mins;
                string buf = example.Substring(0, 2);
                // Substring(6, 4) needs a layout of at least ten characters. "DD.MM.YYYY" becomes
                // "MM.DD.YYYY" with the current separator char.
                example = example.Substring(3, 2) + SeparatorFiled + buf + SeparatorFiled + example.Substring(6, 4);
            }
            if (yyFormat && example.EndsWith("YYYY"))
            {
                // A two-digit year turns a four-digit-year layout into "yy", e.g. "DD.MM.YYYY"
                // becomes "DD.MM.yy".
                example = example.Substring(0, example.Length - 4) + "yy";
            }
            string text;
            if (arr[1].Equals("00"))
            {
                text = arr[1] + SeparatorFiled + arr[0] + SeparatorFiled + arr[2];
            }
            else
            {
                text = arr[1] + SeparatorFiled + arr[0] + SeparatorFiled + arr[2];
            }
            try
            {
                // The parse only validates the reordered text under the invariant culture; the
                // result is discarded. FormatDate is updated only when the parse succeeds,
                // otherwise the previous value stays.
                DateTime dt = DateTime.Parse(text, CultureInfo.InvariantCulture);
                _data.FormatDate = example;
            }
            catch (Exception exception)
            {
                Console.WriteLine(exception.Message);
            }
        }
        /// <summary>
        /// Returns true only if the start of every collected non-empty, non-"null" line parses
        /// exactly with the format prefixed by ".". The first exception, including a line shorter
        /// than the example, gives false.
        /// </summary>
        private bool CheckDetectedFormatDate(string format, string example)
        {
            try
            {
                string addSeparator = "." + format;
                for (int i = 0; i < itemRowFromFile.Count; i++)
                {
                    if (!itemRowFromFile[i].Equals("null") && !itemRowFromFile[i].Equals(""))
                    {
                        // Each line is cut to the example's length, so only the leading date part
                        // is parsed.
                        DateTime.ParseExact(
                            itemRowFromFile[i].Substring(0, example.Length), addSeparator,
                            CultureInfo.InvariantCulture);
                    }
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Maps the four field separators to chars; any other string, including "." and "/", yields
        /// '.'.
        /// </summary>
        private char GetSeparator(string separator)
        {
            switch (separator)
            {
                case ";":
                    return ';';

                case " ":
                    return ' ';

                case ":":
                    return ':';

                case ",":
                    return ',';
                default:
                    break;
            }
            return '.';
        }
        /// <summary>
        /// With three parts, saves the field separator into _separatorTime and the model, switches
        /// SeparatorFiled, and sets FormatTime only when the rebuilt text parses.
        /// </summary>
        private void SetFormatTime(string[] arr, string separator, string example)
        {
            if (arr.Length == 3)
            {
                _separatorTime = SeparatorFiled;
                _data.SeparatorFields = SeparatorFiled.ToString();
                SeparatorFiled = GetSeparator(separator);
                // The text is built before the padding loop, so padded values do not reach the
                // parse.
                string text = arr[0] + SeparatorFiled + arr[1] + SeparatorFiled + arr[2];
                for (int i = 0; i < arr.Length; i++)
                {
                    if (arr[i].Length == 1)
                    {
                        arr[i] = "0" + arr[i];
                    }
                }

                try
                {
                    // Parsing uses the model's date format, not the example, and only success lets
                    // the example become FormatTime.
                    DateTime dt = DateTime.ParseExact(text, _data.FormatDate, CultureInfo.InvariantCulture);

                    _data.FormatTime = example;
                }
                catch (Exception exception)
                {
                    Console.WriteLine(exception.Message);
                }
            }
            else
            {
                if (Int32.Parse(arr[2]) > 24 && Int32.Parse(arr[1]) > 59)
                {
                    SetFormatTime(arr, SeparatorFiled + "", "HH" + SeparatorFiled + "MM" + SeparatorFiled + "XMl");
                    return;
                }

                Console.WriteLine("другой формат времени :...");
            }
        }
        #endregion

        /// <summary>
        /// Re-reads the file with the settings currently on the page; OpenFileAscii shows its own
        /// read errors.
        /// </summary>
        private void BtnApplayChange_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                OpenFileAscii();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.StackTrace.ToString());
                TxblErrorReadFile.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Stores the chosen timeframe and, on a real change, re-reads the file head, redetects
        /// formats and reloads the candles.
        /// </summary>
        private void CmbxTimeFrame_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            _data.TimeFrame = CmbxTimeFrame.SelectedIndex;
            // Repeated notifications for the same timeframe are ignored, so the file is read once
            // per distinct choice.
            if (_data.TimeFrame == _storages.TimeframeSelectionChanged)
                return;
            else
                _storages.TimeframeSelectionChanged = _data.TimeFrame;
            // The shared row counters get 100 rows; the skip counter grows by 100 on each change
            // while the others are reset.
            int numRow = 100;
            _storages.NumberRowPrev = numRow;
            _storages.NumberSkipRowPrev += numRow;
            _storages.NumberLastRowPrev = numRow;
            try
            {
                // Up to the first 100 lines are appended, stopping early at end of file.
                using (var reader = new StreamReader(_data.PathDataSource))
                {
                    for (int i = 0; i < 100; i++)
                    {
                        if (reader.EndOfStream)
                            break;
                        itemRowFromFile.Add(reader.ReadLine());
                    }
                }
            }
            catch (Exception)
            {
                // If reading fails, a non-empty path falls back to the stored split orders; an
                // empty path reports that the file was not found.
                if (!_data.PathDataSource.Equals(""))
                    ReadFromFile();
                else
                {
                    var dlg = new DialogWindow("Набор данных" + _data.Name, _data.PathDataSource + " - данный файл не найден!", DialogWindow.DialogType.Notification);
                    dlg.ShowDialog();
                }
            }
            // Detection runs first so the formats are set before parsing, and the row count is
            // filled so the last-row box holds a number when OpenFileAscii parses it.
            SetFormatData();
            SetIgnoreRowEndFile();
            OpenFileAscii();
        }
        /// <summary>
        /// Advances each stored split order by the shared counters, then registers this page with
        /// the storages along with the finish button.
        /// </summary>
        private void ReadFromFile()
        {
            foreach (var splitOrder in _storages.ListSplitOrderPrev)
            {
                // Pre-increment gives each split order values one higher than the previous one.
                // Example: counters at 100 and two orders give 101 to the first and 102 to the
                // second.
                splitOrder.Take((++_storages.NumberSkipRowPrev), true);
                splitOrder.Take((++_storages.NumberRowPrev));
            }
            _storages.NumUpdateEvent = false;
            _storages.Button = _btnFinish;

            _storages.AddStorages(this);
        }
    }
}
