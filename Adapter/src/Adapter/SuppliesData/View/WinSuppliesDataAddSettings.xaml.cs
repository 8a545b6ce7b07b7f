/*
 * Lets the user pick an instrument symbol and a supply type, then loads a semicolon-separated text
 * file into a list box, where each raw line is followed by a record parsed from it. The
 * constructor fills the symbol and type lists from the terminal and the enum, and sets a static
 * flag shared with MainSuppliesData. Changing the type swaps the set of interval choices. Loading
 * reads lines until the end of the file or until the first line that cannot be parsed; lines
 * already shown stay in the list.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using Adapter.SuppliesData.model;
using BelbeNor;
using TextBox = System.Windows.Controls.TextBox;

namespace Adapter.SuppliesData.View
{
    /// <summary>
    /// Логика взаимодействия для WinSuppliesDataAddSettings.xaml
    /// </summary>
    public partial class WinSuppliesDataAddSettings : System.Windows.Window
    {
        /// <summary>
        /// Все бумаги подлючаемые к адаптеру
        /// </summary>
        private ObservableCollection<ForeignInstrumentModel> _foreignInstrument;


        private SuppliesModel _curSupplies;

        /// <summary>
        /// Конструктор
        /// </summary>
        public WinSuppliesDataAddSettings(AbstractTerminal abstractTerminal, ObservableCollection<ForeignInstrumentModel> foreignInstrument)
        {
            InitializeComponent();
            // Each instrument's Symbol is added as a plain string, so the combo holds symbols
            // rather than instrument objects.
            foreach (var item in abstractTerminal.TerminalInstrument)
            {
                CmbxSymbol.Items.Add(item.Symbol);
            }
            // With no instruments the combo is left with no selection (-1) instead of selecting a
            // missing item.
            CmbxSymbol.SelectedIndex = CmbxSymbol.Items.Count > 0 ? 0 : -1;
            // Types are listed in enum declaration order, so list indices match enum positions;
            // the interval handler relies on this.
            CmbxTypeSuppliesData.ItemsSource =
                Enum.GetValues(typeof(TypeSuppliesForRequest))
                    .Cast<TypeSuppliesForRequest>()
                    .ToList();
            CmbxTypeSuppliesData.SelectedIndex = 0;
            _foreignInstrument = foreignInstrument;
            // Sets the static stop flag on MainSuppliesData; nothing in this window clears it.
            MainSuppliesData._stopUpdate = true;
        }

        /// <summary>
        /// Обработчик события, изменение типа загружаемых исторический
        /// данных
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CmbxTypeSuppliesData_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Types at positions 0 and 2 get intraday intervals (TypeIntervalTime); every other
            // type gets day-based intervals (TypeIntervalTimeDay).
            if (CmbxTypeSuppliesData.SelectedIndex == 0 || CmbxTypeSuppliesData.SelectedIndex == 2)
            {
                CmbxTypeInterval.ItemsSource =
                    Enum.GetValues(typeof(TypeIntervalTime))
                        .Cast<TypeIntervalTime>()
                        .ToList();
            }
            else
            {
                CmbxTypeInterval.ItemsSource =
                    Enum.GetValues(typeof(TypeIntervalTimeDay))
                        .Cast<TypeIntervalTimeDay>()
                        .ToList();
            }
            // The item source was just replaced, so the first interval is selected again to keep a
            // valid choice.
            CmbxTypeInterval.SelectedIndex = 0;
        }

        /// <summary>
        /// Открытие окна выбора файла
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TxbxLoad_Click(object sender, RoutedEventArgs e)
        {
            // Accepts only a single .txt file, and RestoreDirectory puts the working directory
            // back after the dialog closes.
            var open = new OpenFileDialog
            {
                Multiselect = false,
                Filter = @"*.txt|*.txt",
                RestoreDirectory = true
            };
            if (open.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // Clears output from any earlier load before the new file is shown.
                LbxDataLoad.Items.Clear();
                using (var stream = new StreamReader(open.FileName))
                {
                    string stt;
                    while ((stt = stream.ReadLine()) != null)
                    {
                        // The raw line is added before parsing, so a line that fails still appears
                        // as text.
                        LbxDataLoad.Items.Add(stt);
                        try
                        {
                            // A missing field (IndexOutOfRangeException) or a bad date or number
                            // (FormatException) ends the loop and skips the rest of the file; any
                            // other exception is not caught here.
                            SetHistory(stt);
                        }
                        catch (IndexOutOfRangeException)
                        {
                            break;
                        }
                        catch (FormatException)
                        {
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Заполнение отображения истории в окне
        /// </summary>
        /// <param name="data"></param>
        private void SetHistory(string data)
        {
            // Fields are split on ';' and read by position; fields past the ones a type uses are
            // ignored.
            var str = data.Split(';');
            var q = new TradeRealTime();
            #region temp
            // Matching is done on the enum name of the selected type; a type not listed here still
            // adds a record, with only default field values.
            switch (CmbxTypeSuppliesData.SelectedItem.ToString())
            {
                case "TEL2_MAIN":
                    // Format is time;price;value with a date-only time, e.g. "<date>;10.5;3" gives
                    // Price 10.5 and Value 3.
                    q.Time = DateTime.ParseExact(str[0], SettingsSuppliesData.DateFormat,
                           System.Globalization.CultureInfo.InvariantCulture);
                    q.Name = ((TypeSuppliesForRequest)CmbxTypeSuppliesData.SelectedItem).ToString();
                    q.Price = Convert.ToDecimal(str[1], CultureInfo.InvariantCulture);
                    q.Value = Convert.ToDecimal(str[2], CultureInfo.InvariantCulture);
                    break;
                case "TAL2_MAIN":
                    // Same three fields as TEL2_MAIN, but the time must include milliseconds.
                    q.Time = DateTime.ParseExact(str[0], SettingsSuppliesData.DateTimeFormatMs,
                           System.Globalization.CultureInfo.InvariantCulture);
                    q.Name = ((TypeSuppliesForRequest)CmbxTypeSuppliesData.SelectedItem).ToString();
                    q.Price = Convert.ToDecimal(str[1], CultureInfo.InvariantCulture);
                    q.Value = Convert.ToDecimal(str[2], CultureInfo.InvariantCulture);
                    break;
                // Format is time;open;high;low;close, which needs five fields.
                case "AND2_MAIN":
                    q.Time = DateTime.ParseExact(str[0], SettingsSuppliesData.DateFormat,
                           System.Globalization.CultureInfo.InvariantCulture);
                    q.Name = ((TypeSuppliesForRequest)CmbxTypeSuppliesData.SelectedItem).ToString();
                    q.Open = Convert.ToDecimal(str[1], CultureInfo.InvariantCulture);
                    q.Height = Convert.ToDecimal(str[2], CultureInfo.InvariantCulture);
                    q.Low = Convert.ToDecimal(str[3], CultureInfo.InvariantCulture);
                    q.Close = Convert.ToDecimal(str[4], CultureInfo.InvariantCulture);
                    break;
                // Needs seven fields: time with milliseconds, open, high, low, close, volume and
                // current volume.
                case "TAN2_MAIN":
                    q.Time = DateTime.ParseExact(str[0], SettingsSuppliesData.DateTimeFormatMs,
                           System.Globalization.CultureInfo.InvariantCulture);
                    q.Name = ((TypeSuppliesForRequest)CmbxTypeSuppliesData.SelectedItem).ToString();
                    q.Open = Convert.ToDecimal(str[1], CultureInfo.InvariantCulture);
                    q.Height = Convert.ToDecimal(str[2], CultureInfo.InvariantCulture);
                    q.Low = Convert.ToDecimal(str[3], CultureInfo.InvariantCulture);
                    q.Close = Convert.ToDecimal(str[4], CultureInfo.InvariantCulture);
                    q.Volume = Convert.ToDecimal(str[5], CultureInfo.InvariantCulture);
                    q.Curvol = Convert.ToDecimal(str[6], CultureInfo.InvariantCulture);
                    break;
                // Format is time;Bid;Biv;Ask;Ash, all read as decimals with '.' as the decimal
                // point.
                case "TP1_BESTQ":
                    q.Time = DateTime.ParseExact(str[0], SettingsSuppliesData.DateFormat,
                           System.Globalization.CultureInfo.InvariantCulture);
                    q.Name = ((TypeSuppliesForRequest)CmbxTypeSuppliesData.SelectedItem).ToString();
                    q.Bid = Convert.ToDecimal(str[1], CultureInfo.InvariantCulture);
                    q.Biv = Convert.ToDecimal(str[2], CultureInfo.InvariantCulture);
                    q.Ask = Convert.ToDecimal(str[3], CultureInfo.InvariantCulture);
                    q.Ash = Convert.ToDecimal(str[4], CultureInfo.InvariantCulture);
                    break;
            }
            #endregion
            // The parsed record goes right after its raw line, so successful lines show up as text
            // followed by a record.
            LbxDataLoad.Items.Add(q);
        }
    }
}
