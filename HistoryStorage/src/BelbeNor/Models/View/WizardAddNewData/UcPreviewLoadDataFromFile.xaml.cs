/*
 * Reads the candle file at the shared model's PathToData when the control loads and shows the rows
 * in a grid, along with the path. The first line picks one of two text layouts. A line containing
 * <SYMBOL> is a MetaTrader header that is skipped. Otherwise every line, including the first, is
 * read as a timestamp row. The detected layout is written back to the model's TypeFileFormat.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using BelbeNor.ConvertData;
using BelbeNor.Models.TimeFrameTransformModel;

namespace BelbeNor.Models.View.WizardAddNewData
{
    using HistoryStorage.Model;

    public partial class UcPreviewLoadDataFromFile : UserControl
    {
        /// <summary>
        /// The wizard model that supplies PathToData and receives the detected TypeFileFormat.
        /// </summary>
        private DataSourceItemModel _data;

        public UcPreviewLoadDataFromFile(DataSourceItemModel data)
        {
            this.InitializeComponent();
            this._data = data;
        }

        /// <summary>
        /// Fills and returns the same collection it is given. An empty file, or an empty first
        /// line, leaves the collection empty and TypeFileFormat unchanged.
        /// </summary>
        private ObservableCollection<CandleModel> OpenFileAscii(ObservableCollection<CandleModel> fileData)
        {

            using (var streamReader = new StreamReader(this._data.PathToData))
            {
                var line = streamReader.ReadLine();

                if (!string.IsNullOrEmpty(line))
                {
                    #region Format plik: Symbol, Timeframe, Date, Time, Open, High, Low, Close, TickVol, Vol, Spread

                    if (line.Contains("<SYMBOL>"))
                    {
                        this._data.TypeFileFormat = DataSourceItemModel.EnumTypeFileFormat.TypeMetaTrader4;
                        string[] data;

                        // A file that holds only the header returns an empty collection.
                        if ((line = streamReader.ReadLine()) == null)
                            return fileData;

                        do
                        {
                            // Fields by position are symbol, timeframe, date, time, open, high,
                            // low and close. The symbol at index 0 and anything after close are
                            // not kept.
                            data = line.Split(new[] {',', '\t'});

                            // Reading stops at the first row with fewer than ten fields, and the
                            // rows parsed before it stay in the collection.
                            if (data.Length < 10)
                                return fileData;

                            var candle = new CandleModel
                            {
                                Timeframe = Convert.ToInt32(data[1]),
                                DateTime = UtilsForData.ParseDateTime(data[2], data[3]),
                                Open = Convert.ToDouble(data[4], CultureInfo.InvariantCulture),
                                High = Convert.ToDouble(data[5], CultureInfo.InvariantCulture),
                                Low = Convert.ToDouble(data[6], CultureInfo.InvariantCulture),
                                Close = Convert.ToDouble(data[7], CultureInfo.InvariantCulture)
                            };

                            fileData.Add(candle);

                        } while ((line = streamReader.ReadLine()) != null);

                        return fileData;
                    }

                    #endregion
                    #region Format Plik: TimeStamp (YYYYMMDDtHHMMSS (t-Csharp ToString(format:"yyyyMMddTHHmmss")), Open, High, Low, Close, Vol

                    if (!string.IsNullOrEmpty(line))
                    {
                        this._data.TypeFileFormat = DataSourceItemModel.EnumTypeFileFormat.TypeTimeStamp;
                        string[] data;

                        do
                        {
                            // For example, 20200101T000000;1.1;1.2;1.0;1.15;42 splits into six
                            // fields: timestamp, open, high, low, close and volume.
                            data = line.Split(new[] {',', '\t', ';'});

                            // Short rows are skipped: continue jumps to the loop condition, which
                            // reads the next line.
                            if (data.Length < 6)
                                continue;

                            // A field that is not a number makes Convert throw, which ends the
                            // method; the using block still closes the reader.
                            var candle = new CandleModel
                            {
                                DateTime = UtilsForData.ParseDateTime(data[0]),
                                Open = Convert.ToDouble(data[1], CultureInfo.InvariantCulture),
                                High = Convert.ToDouble(data[2], CultureInfo.InvariantCulture),
                                Low = Convert.ToDouble(data[3], CultureInfo.InvariantCulture),
                                Close = Convert.ToDouble(data[4], CultureInfo.InvariantCulture),
                                Vol = Convert.ToInt32(data[5])
                            };

                            fileData.Add(candle);
                            
                        } while ((line = streamReader.ReadLine()) != null);
                    }
                    #endregion
                }
            }

            return fileData;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The whole file is read synchronously inside the Loaded handler before the grid gets
            // its rows.
            var fileData = new ObservableCollection<CandleModel>();
            fileData = this.OpenFileAscii(fileData);

            this.DtgdDataFile.ItemsSource = fileData;
            this.TxblPathToFolder.Text = this._data.PathToData;
        }
    }
}
