/*
 * Reads historical market data from local files into two in-memory lists. Ticks come from per-day
 * tab-separated files named yyyy-MM-dd.txt or from one semicolon-separated file, and order-log
 * records come from per-day comma-separated files whose names start with yyyyMMdd and contain
 * OrdLog. SetFilesName and SetFilesNameOrdersLog list a directory, pick and order the days, open
 * the day at index 0 and read a first batch; later ReadFile and ReadFileOrdersLog calls continue
 * that stream and, on a change of day or an exhausted file, drop index 0 and open the next day.
 * The single-file source runs through CreateTxtFile and then ReadTxtFile. _path, _finish and the
 * StreamReader fields are shared, so the last listing or opening call decides where later reads
 * look, and callers watch LastTick and LastOrdersLog, the list counts after each read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace ModulSolution.Model.HistoryTest
{
    using System.Globalization;

    using HistoryStorage.Model;

    using DralaTec.Model.Interfaces;

    using BelbeNor.Enums.History;
    using BelbeNor.Models;
    using BelbeNor.Models.Collections;
    using BelbeNor.Models.TimeFrameTransformModel;
    using BelbeNor.Table.Models;

    public class ReadFromCsvFile
    {

        private IFinInfoInstrument _finInfo = null;
        private bool _isTicks = false;
        private bool _isOrdersLog = false;
        /// <summary>
        /// Set by SetFilesName when any *qs*.xml file exists in the listed directory.
        /// </summary>
        private bool _isXml = false;
        private bool _isTxt = false;
        private bool _isQshOrdersLog = false;
        /// <summary>
        /// Time of the first tick kept from the open day file; the default DateTime means unset,
        /// and ReadFile compares each tick's date against it to detect a change of day.
        /// </summary>
        public DateTime curMinDate = new DateTime();
        /// <summary>
        /// Set by GetQsh; while true CreateTxtFile returns at once, so the single-file source is
        /// not opened in per-day mode.
        /// </summary>
        public bool IsMain = false;

        private int _lastDealQsh = 0;
        private int _addHour = 0;

        /// <summary>
        /// Days of the order-log files still to read; index 0 is the day whose reader is open.
        /// </summary>
        public List<DateTime> NameFilesOrdersLog = new List<DateTime>();

        public List<BelbeNor.Table.IOrdersLog> ListOrdersLog = new List<BelbeNor.Table.IOrdersLog>();

        /// <summary>
        /// Order-log counterpart of curMinDate, holding the time of the first record kept from the
        /// open order-log file.
        /// </summary>
        public DateTime curMinDateOrdersLog = new DateTime();

        public int LastOrdersLog = 0;

        /// <summary>
        /// Set while listing order-log files when the first day found lies after the start date;
        /// with at most one day left, ReadFileOrdersLog then closes the reader after each batch.
        /// </summary>
        public bool finishOrdersLog = false;

        private StreamReader readerOrdersLog = null;

        public IFinInfoInstrument finInfo
        {
            get
            {
                return _finInfo;
            }
            set
            {
                _finInfo = value;
            }
        }

        public bool IsTicks
        {
            get
            {
                return _isTicks;
            }
            set
            {
                _isTicks = value;
            }
        }

        public bool IsOrdersLog
        {
            get
            {
                return _isOrdersLog;
            }
            set
            {
                _isOrdersLog = value;
            }
        }

        public bool IsXml
        {
            get
            {
                return _isXml;
            }
            set
            {
                _isXml = value;
            }
        }

        public bool IsTxt
        {
            get
            {
                return _isTxt;
            }
            set
            {
                _isTxt = value;
            }
        }

        public bool IsQshOrdersLog
        {
            get
            {
                return _isQshOrdersLog;
            }
            set
            {
                _isQshOrdersLog = value;
            }
        }

        public int LastDealQsh
        {
            get
            {
                return _lastDealQsh;
            }

            set
            {
                _lastDealQsh = value;
            }
        }

        public int AddHour
        {
            get
            {
                return _addHour;
            }
            set
            {
                _addHour = value;
            }
        }

        /// <summary>
        /// Days of the tick files still to read; CreateReader opens index 0 and drops it when
        /// moving on.
        /// </summary>
        public List<DateTime> NameFiles = new List<DateTime>();
        /// <summary>
        /// Directory listed by the last SetFilesName or SetFilesNameOrdersLog call, or the file
        /// path stored by CreateTxtFile; tick and order-log opens both build their paths from it.
        /// </summary>
        private string _path = String.Empty;
        /// <summary>
        /// Set by any failure while listing or opening, by SetMinDate when no tick days are listed,
        /// and by SetFilesName's later-date branch; once set, both listing methods return at once.
        /// </summary>
        private bool _finish = false;

        public int LastTick = 0;

        public List<CandleModel> ListTicks = new List<CandleModel>();

        private StreamReader reader = null;
        private StreamReader _readerTxt = null;
        /// <summary>
        /// Source item whose path CreateTxtFile opened; ReadTxtFile reads only while _path still
        /// equals that item's effective path.
        /// </summary>
        private DataSourceItemModel _modelTxt = null;

        /// <summary>
        /// Switches to per-day mode by setting IsTicks, IsQshOrdersLog and IsMain, then lists the
        /// tick days, which also opens the first file and reads up to 10000 ticks. When the path
        /// does not end in .qsh, the listing runs a second time with the first listed day's short
        /// date string as the directory.
        /// </summary>
        public void GetQsh(DataSourceItemModel dataSourceItemModul, Storages storageItem)
        {
            if (dataSourceItemModul == null) return;
            if (storageItem == null) return;

            IsTicks = true;
            IsQshOrdersLog = true;

            curMinDate = new DateTime();

            IsMain = true;

            // With days still listed, only the flags are refreshed; nothing is listed or read
            // again.
            if (NameFiles.Count > 0) return;

            var path = dataSourceItemModul.FullPath;
            // FullPath wins; Path is used only when FullPath is null or empty.
            if (String.IsNullOrEmpty(path)) path = dataSourceItemModul.Path;

            SetFilesName(path, dataSourceItemModul.Period);
            SetMinDate(dataSourceItemModul.Period);

            if (NameFiles.Count <= 0 && !path.EndsWith(".qsh")) return;

            if (!path.EndsWith(".qsh"))
            {
                var item = NameFiles[0];
                // ToShortDateString follows the current culture, and SetFilesName replaces
                // NameFiles; it returns at once if the first pass set _finish.
                SetFilesName(item.ToShortDateString(), dataSourceItemModul.Period);
                SetMinDate(dataSourceItemModul.Period);
            }
        }

        /// <summary>
        /// Lists *OrdLog*.log files under path and selects days the same way SetFilesName does,
        /// with finishOrdersLog taking the place of _finish in the later-date branch, then opens
        /// index 0 and reads up to 10000 records.
        /// </summary>
        public void SetFilesNameOrdersLog(string path, PeriodTestModel periodTest)
        {
            _path = path;
            if (_finish) return;
            try
            {

                foreach (var itemDir in Directory.GetFiles(_path, @"*OrdLog*.log"))
                {
                    var nameOrderLog = itemDir;

                    // The day comes from the eight characters after the last backslash of the full
                    // path, read as yyyyMMdd, so 20200103OrdLog.log gives 2020-01-03; a short or
                    // non-numeric name throws and is caught below.
                    var yearOrderLog = int.Parse(nameOrderLog.Substring(nameOrderLog.LastIndexOf("\\") + 1, 4));
                    var monthOrderLog = int.Parse(nameOrderLog.Substring(nameOrderLog.LastIndexOf("\\") + 5, 2));
                    var dayOrderLog = int.Parse(nameOrderLog.Substring(nameOrderLog.LastIndexOf("\\") + 7, 2));

                    var pathOrdersLog = new DateTime(yearOrderLog, monthOrderLog, dayOrderLog);

                    // The first file found is always added. After that, if that day is after the
                    // start date only days on or before it are added; otherwise only days on or
                    // after the start date.
                    if (NameFilesOrdersLog.Count > 0)
                    {
                        if (NameFilesOrdersLog[0].Date > periodTest.StartTime.Date)
                        {
                            if (pathOrdersLog <= NameFilesOrdersLog[0])
                            {
                                NameFilesOrdersLog.Add(pathOrdersLog);
                                finishOrdersLog = true;
                            }
                        }
                        else
                        {
                            if (pathOrdersLog >= periodTest.StartTime.Date)
                            {
                                NameFilesOrdersLog.Add(pathOrdersLog);
                            }
                        }
                    }
                    else
                    {
                        NameFilesOrdersLog.Add(pathOrdersLog);
                    }
                }
            }
            catch (Exception ex)
            {
                // A parse or directory error ends the listing; days added before the error stay
                // listed.
                _finish = true;
            }

            if (NameFilesOrdersLog.Count > 0)
            {
                // FirstOrDefault yields DateTime.MinValue when no day matches the start date, and
                // then the unconditionally added first entry is dropped.
                var item = NameFilesOrdersLog.FirstOrDefault(p => p.Date == periodTest.StartTime.Date);

                if (item == DateTime.MinValue)
                {
                    NameFilesOrdersLog.RemoveAt(0);
                }

                // After reversing, index 0 holds the last day added, which is the file
                // CreateReaderOrderLog opens.
                NameFilesOrdersLog.Reverse();
            }

            var next = false;

            // A reader is opened only when days remain; ReadFileOrdersLog then returns at once on
            // an empty list.
            if (NameFilesOrdersLog.Count > 0)
                CreateReaderOrderLog(next);
            ReadFileOrdersLog(10000);
        }

        /// <summary>
        /// Opens the file for NameFilesOrdersLog[0]. With next set, it first discards that day. The
        /// file is the first one matching yyyyMMdd*OrdLog*.log for that day. Any failure sets
        /// _finish instead of throwing.
        /// </summary>
        public void CreateReaderOrderLog(bool next)
        {

            if (NameFilesOrdersLog.Count <= 0)
            {
                LastOrdersLog = 0;
                return;
            }
            try
            {
                curMinDateOrdersLog = new DateTime();
                if (next)
                {
                    NameFilesOrdersLog.RemoveAt(0);
                }

                if (NameFilesOrdersLog.Count <= 0)
                {
                    LastOrdersLog = 0;
                    CloseOrdersLogReader();
                    return;
                }

                if (readerOrdersLog != null)
                {
                    CloseOrdersLogReader();
                    curMinDateOrdersLog = new DateTime();
                }

                // The search uses the shared _path, so a later SetFilesName or CreateTxtFile call
                // changes where this looks.
                var path = Directory.GetFiles(_path, NameFilesOrdersLog[0].ToString("yyyyMMdd") + "*OrdLog*.log").FirstOrDefault();
                readerOrdersLog = new StreamReader(path);
            }
            catch (Exception ex)
            {
                _finish = true;
            }

        }

        /// <summary>
        /// Appends up to deep records from the open order-log file to ListOrdersLog; deep of 0 or
        /// less sets no limit. A call that finds the file already exhausted, or meets a record from
        /// another day, drops the current day and opens the next; a stop at the limit, at a line
        /// under 15 fields, at end of file mid-batch, or at a NUL leaves the current day in place.
        /// </summary>
        public void ReadFileOrdersLog(int deep)
        {
            var next = false;

            if (NameFilesOrdersLog.Count <= 0)
            {
                LastOrdersLog = 0;
                return;
            }

            if (readerOrdersLog == null) return;

            var i = 0;
            var line = readerOrdersLog.ReadLine();

            if (line == null)
            {
                next = true;
            }


            while (line != null)
            {
                var item = line.Split(',');

                // The short line is consumed and not stored.
                if (item.Length < 15) break;

                // Comment lines starting with # and the SECCODE header row are skipped without
                // counting toward deep.
                if (item[0].StartsWith("#") || item[0].StartsWith("SECCODE"))
                {
                    line = readerOrdersLog.ReadLine();
                    continue;
                }

                // Field 14 holds the timestamp: characters 0–7 are yyyyMMdd, character 8 is
                // skipped and 9–14 are HHmmss, so 20200103 101530 gives 2020-01-03 10:15:30;
                // anything after is ignored.
                var year = int.Parse(item[14].Substring(0, 4));
                var month = int.Parse(item[14].Substring(4, 2));
                var day = int.Parse(item[14].Substring(6, 2));

                var hour = int.Parse(item[14].Substring(9, 2));
                var minute = int.Parse(item[14].Substring(11, 2));
                var sec = int.Parse(item[14].Substring(13, 2));

                var dtNow = new DateTime(year, month, day, hour, minute, sec);

                // A record is kept only if curMinDateOrdersLog is unset or has the same date.
                // When that does not hold, the reader closes and moves to the next file.
                if (NameFilesOrdersLog.Count > 0 && curMinDateOrdersLog != new DateTime() && curMinDateOrdersLog.Date != dtNow.Date)
                {
                    // The record from the new day is not stored; next makes the end of the method
                    // drop this day and open the next file.
                    CloseOrdersLogReader();
                    line = null;
                    next = true;
                }
                else
                {
                    var orderLog = new BelbeNor.Table.OrdersLog();

                    var buySell = String.Empty;
                    var dealState = String.Empty;

                    orderLog.Board = item[0];
                    orderLog.CodeInstr = item[1];
                    buySell = item[2];
                    // Prices are parsed with the invariant culture.
                    orderLog.Active = Decimal.Parse(item[8], CultureInfo.InvariantCulture);
                    orderLog.Price = Decimal.Parse(item[9], CultureInfo.InvariantCulture);
                    dealState = item[16];
                    orderLog.OrderNumber = long.Parse(item[27]);
                    orderLog.DealNumber = long.Parse(item[28]);


                    orderLog.AddTime = dtNow;
                    // AddOrder is the local clock time when the record was read, not a market
                    // time.
                    orderLog.AddOrder = DateTime.Now;

                    // "B" means Buy and any other value Sell; a deal state of "1" gives Start and
                    // any other value Finish.
                    orderLog.BuySell = buySell == "B" ? BuySell.Buy : BuySell.Sell;
                    orderLog.Dir = BelbeNor.Table.Models.Direction.Forward;
                    orderLog.DealState = dealState == "1" ? DealState.Start : DealState.Finish;

                    if (curMinDateOrdersLog == new DateTime())
                    {
                        curMinDateOrdersLog = orderLog.AddTime;
                    }

                    ListOrdersLog.Add(orderLog);

                    // A NUL after the first character is taken as the end of usable data, so
                    // reading stops without fetching another line.
                    if (line.IndexOf('\0') > 0)
                        line = null;
                    else
                        line = readerOrdersLog.ReadLine();
                }

                i++;

                if ((i >= deep && deep > 0) || line == null) break;
            }

            // With the later-date branch hit during listing and at most one day left, the reader
            // is closed after each batch, so the next call returns at the null-reader check.
            if (finishOrdersLog && NameFilesOrdersLog.Count <= 1) CloseOrdersLogReader();

            // LastOrdersLog is the total list count, not the number read in this call.
            LastOrdersLog = ListOrdersLog.Count;

            if (next) CreateReaderOrderLog(next);

        }

        public bool finish
        {
            get
            {
                return _finish;
            }
            set
            {
                _finish = value;
            }
        }

        /// <summary>
        /// Lists *.txt files under path, reading each name as yyyy-MM-dd, selects and orders days
        /// as the order-log listing does, then opens index 0 and reads up to 10000 ticks. Example:
        /// files for 01-01, 01-02 and 01-04 found in that order with start date 01-03 give [01-01,
        /// 01-04]; no day matches 01-03, so 01-01 is dropped, leaving [01-04].
        /// </summary>
        public void SetFilesName(string path, PeriodTestModel periodTest)
        {
            _path = path;
            if (_finish) return;

            // Each call that passes the _finish check starts a fresh list, so earlier days are
            // discarded.
            NameFiles = new List<DateTime>();

            try
            {

                foreach (var itemDir in Directory.GetFiles(_path, "*.txt"))
                {
                    var nameTxt = Path.GetFileNameWithoutExtension(itemDir);

                    var year = int.Parse(nameTxt.Substring(0, 4));
                    var month = int.Parse(nameTxt.Substring(5, 2));
                    var day = int.Parse(nameTxt.Substring(8, 2));

                    var pathTxt = new DateTime(year, month, day);

                    if (NameFiles.Count > 0)
                    {
                        if (NameFiles[0].Date > periodTest.StartTime.Date)
                        {
                            if (pathTxt <= NameFiles[0])
                            {
                                NameFiles.Add(pathTxt);
                                // This sets _finish through the property, so ReadFile closes the
                                // tick reader after each batch once at most one day remains, and
                                // later listings return at once.
                                finish = true;
                            }
                        }
                        else
                        {
                            if (pathTxt >= periodTest.StartTime.Date)
                            {
                                NameFiles.Add(pathTxt);
                            }
                        }
                    }
                    else
                    {
                        NameFiles.Add(pathTxt);
                    }
                }
            }
            catch (Exception ex)
            {
                _finish = true;
            }

            // Checked first because GetFiles throws on a missing directory and this probe sits
            // outside the try block.
            if (Directory.Exists(_path))
                foreach (var itemFile in Directory.GetFiles(_path, "*qs*.xml"))
                {
                    IsXml = true;
                }

            if (NameFiles.Count > 0)
            {
                var item = NameFiles.FirstOrDefault(p => p.Date == periodTest.StartTime.Date);

                if (item == DateTime.MinValue)
                {
                    NameFiles.RemoveAt(0);
                }

                NameFiles.Reverse();
            }

            var next = false;
            // Called even with an empty list; CreateReader then only sets LastTick to 0.
            CreateReader(next);
            ReadFile(10000);
        }

        /// <summary>
        /// Marks the tick source finished when no days are listed; otherwise, if the day at index 0
        /// is the start day, curMinDate becomes the start time itself rather than the first tick's
        /// time.
        /// </summary>
        public void SetMinDate(PeriodTestModel startTime)
        {
            if (NameFiles.Count <= 0)
            {
                _finish = true;
                return;
            }

            if (NameFiles[0].Date == startTime.StartTime.Date)
            {
                curMinDate = startTime.StartTime;
            }
        }

        public ReadFromCsvFile()
        {
            curMinDate = new DateTime();
        }

        /// <summary>
        /// Opens _path\yyyy-MM-dd.txt for NameFiles[0], first dropping that day when next is set.
        /// With no day left it closes the reader and sets LastTick to 0; a failure such as a
        /// missing file sets _finish.
        /// </summary>
        public void CreateReader(bool next)
        {
            if (NameFiles.Count <= 0)
            {
                LastTick = 0;
                return;
            }
            try
            {
                // Clearing curMinDate lets ReadFile take the date of the first tick it reads
                // from the freshly opened file.
                curMinDate = new DateTime();
                if (next)
                {
                    NameFiles.RemoveAt(0);
                }
                if (NameFiles.Count <= 0)
                {
                    LastTick = 0;
                    CloseTickReader();
                    return;
                }

                if (reader != null)
                {
                    CloseTickReader();
                    curMinDate = new DateTime();
                }

                var path = _path + @"\" + NameFiles[0].ToString("yyyy-MM-dd") + ".txt";
                reader = new StreamReader(path);
            }
            catch (Exception ex)
            {
                _finish = true;
            }
        }

        /// <summary>
        /// Appends up to deep ticks from the open tick file to ListTicks, with deep of 0 or less
        /// meaning no limit, and skips SESSION and END lines. It stops the same ways as
        /// ReadFileOrdersLog, with fewer than 7 fields as the short-line case, and only a call that
        /// finds the file exhausted or a tick from another day moves to the next file.
        /// </summary>
        public void ReadFile(int deep)
        {
            var next = false;

            if (NameFiles.Count <= 0)
            {
                LastTick = 0;
                return;
            }

            if (reader == null) return;

            var i = 0;
            var line = reader.ReadLine();

            if (line == null)
            {
                next = true;
            }

            while (line != null)
            {
                var item = line.Split('\t');

                if (item.Length < 7) break;
                if (item[0].StartsWith("SESSION") || item[0].StartsWith("END"))
                {
                    line = reader.ReadLine();
                    continue;
                }

                // Fields 2 and 3 are the date ddMMyy and time HHmmssfff: 030120 and 101530250 give
                // 2020-01-03 10:15:30.250.
                var dtNow = DateTime.ParseExact(item[2] + " " + item[3], "ddMMyy HHmmssfff", null);

                // A tick from another day than curMinDate is dropped, the reader closes and the
                // next file is opened at the end of the method.
                if (NameFiles.Count > 0 && curMinDate != new DateTime() && curMinDate.Date != dtNow.Date)
                {
                    CloseTickReader();
                    line = null;
                    next = true;
                }
                else
                {
                    var cat = new CandleModel();

                    // Commas become dots before invariant parsing, so 101,5 and 101.5 both give
                    // 101.5; each tick is stored as a candle whose four prices are equal.
                    cat.Open = Decimal.Parse(item[4].Replace(',', '.'), CultureInfo.InvariantCulture);
                    cat.Close = cat.Open;
                    cat.High = cat.Open;
                    cat.Low = cat.Open;
                    cat.Volume = Decimal.Parse(item[5].Replace(',', '.'), CultureInfo.InvariantCulture);

                    if (curMinDate == new DateTime()) curMinDate = dtNow;

                    cat.TimeMarketTick = dtNow;
                    // AddTime records when the tick was read, in UTC.
                    cat.AddTime = DateTime.Now.ToUniversalTime();

                    ListTicks.Add(cat);

                    if (line.IndexOf('\0') > 0)
                        line = null;
                    else
                        line = reader.ReadLine();
                }

                i++;

                if ((i >= deep && deep > 0) || line == null) break;
            }

            // Same closing rule as the order log, keyed on _finish instead of finishOrdersLog.
            if (finish && NameFiles.Count <= 1) CloseTickReader();

            LastTick = ListTicks.Count;

            if (next) CreateReader(next);
         
        }

        /// <summary>
        /// Reopens the current tick file and the current order-log file from their start, without
        /// advancing, and reads each to its end or to the next change of day; ListTicks and
        /// ListOrdersLog are not cleared first. Runs only when IsTicks and IsQshOrdersLog are both
        /// true, as GetQsh leaves them.
        /// </summary>
        public void ReadQsh()
        {
            if (IsTicks && IsQshOrdersLog)
            {
                CreateReader(false);
                ReadFile(0);

                CreateReaderOrderLog(false);
                ReadFileOrdersLog(0);
            }
        }

        /// <summary>
        /// Closes both the tick reader and the order-log reader. Each stream, when it ends,
        /// closes only its own reader.
        /// </summary>
        public void CloseReader()
        {
            if (reader != null)
            {
                reader.Close();
                reader = null;
            }

            if (readerOrdersLog != null)
            {
                readerOrdersLog.Close();
                readerOrdersLog = null;
            }
        }

        /// <summary>
        /// Nulling the field makes ReadFile return at its null check and keeps CreateReader from
        /// closing the same stream again.
        /// </summary>
        private void CloseTickReader()
        {
            if (reader != null)
            {
                reader.Close();
                reader = null;
            }
        }

        private void CloseOrdersLogReader()
        {
            if (readerOrdersLog != null)
            {
                readerOrdersLog.Close();
                readerOrdersLog = null;
            }
        }

        /// <summary>
        /// Opens the single tick file named by the item's FullPath, or Path when that is empty, and
        /// discards its first line so ReadTxtFile parses the rest. Nothing happens when IsMain is
        /// set, when the file is missing or empty, or when the same path already has an open
        /// reader; a new path closes the previous reader first.
        /// </summary>
        public void CreateTxtFile(DataSourceItemModel dataSourceItemModul, Storages storageItem)
        {
            if (dataSourceItemModul == null) return;
            if (storageItem == null) return;

            // IsTicks is set even when the checks below return early.
            IsTicks = true;

            if (IsMain) return;

            var path = dataSourceItemModul.FullPath;
            if (String.IsNullOrEmpty(path)) path = dataSourceItemModul.Path;

            if (!File.Exists(path)) return;

            FileInfo fi_Text;
            fi_Text = new FileInfo(path);
            long propertySize = fi_Text.Length;

            if (propertySize == 0) return;

            if (_path != path)
            {
                if (_readerTxt != null)
                {
                    _readerTxt.Close();
                }
                _modelTxt = dataSourceItemModul;
                _path = path;
                _readerTxt = new StreamReader(path);
                var lineTxt = _readerTxt.ReadLine();
            }
            else
            {
                _path = path;
                if (_readerTxt == null)
                {
                    _modelTxt = dataSourceItemModul;
                    _readerTxt = new StreamReader(path);
                    var lineTxt = _readerTxt.ReadLine();
                }
            }
        }

        /// <summary>
        /// Appends up to deep ticks from the single file to ListTicks, with deep of 0 or less
        /// meaning no limit, and sets LastTick to the list count. It reads only while _path still
        /// equals the stored item's path, so a later listing call stops it, and a missing reader is
        /// reopened through CreateTxtFile first. Reading stops at end of file or at a line with
        /// fewer than 5 fields, and the reader stays open.
        /// </summary>
        public void ReadTxtFile(Storages storageItem, int deep)
        {
            if (_modelTxt == null) return;
            if (_path != (String.IsNullOrEmpty(_modelTxt.FullPath) ? _modelTxt.Path : _modelTxt.FullPath)) return;

            if (storageItem == null) return;
            if (_readerTxt == null) CreateTxtFile(_modelTxt, storageItem);

            if (_readerTxt == null) return;

            var i = 0;
            var line = _readerTxt.ReadLine();

            while (line != null)
            {
                var item = line.Split(';');


                if (item.Length < 5) break;

                var cat = new CandleModel();

                // Field 3 is the price, parsed with the invariant culture; field 4 is the volume,
                // parsed with the current culture after dots become commas, so its value depends
                // on that culture's separators.
                cat.Open = Decimal.Parse(item[3], System.Globalization.CultureInfo.InvariantCulture);
                cat.Close = cat.Open;
                cat.High = cat.Open;
                cat.Low = cat.Open;
                cat.Volume = Decimal.Parse(item[4].Replace('.', ','));

                // Field 0 is yyyyMMdd and field 1 is HHmmssfff: 20200103 and 101530250 give
                // 2020-01-03 10:15:30.250.
                var dtNow = new DateTime(int.Parse(item[0].Substring(0, 4)),
                    int.Parse(item[0].Substring(4, 2)), int.Parse(item[0].Substring(6, 2)), int.Parse(item[1].Substring(0, 2)), int.Parse(item[1].Substring(2, 2)), int.Parse(item[1].Substring(4, 2)), int.Parse(item[1].Substring(6, 3)));
                
                // The market time moves back three hours, so the example becomes 07:15:30.250.
                dtNow = dtNow.AddHours(-3);
                cat.TimeMarketTick = dtNow;

                if (LastDealQsh > 0)
                {
                    dtNow = DateTime.Now.ToUniversalTime();
                }
                else
                {
                    dtNow = DateTime.Now.ToUniversalTime();
                }
                cat.AddTime = dtNow;

                ListTicks.Add(cat);

                line = _readerTxt.ReadLine();

                i++;

                // No day-change check applies here; the whole file is read as one stream.
                if (i >= deep && deep > 0) break;
            }
            LastTick = ListTicks.Count;
        }
    }
}
