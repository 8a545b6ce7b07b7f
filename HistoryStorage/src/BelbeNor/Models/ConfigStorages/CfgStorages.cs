/*
 * Holds the shared static settings for importing price history from files. These cover timeframe
 * sizes and types, file masks, field and decimal separators, date and time format patterns, column
 * tags and a shared tick list. The methods turn a choice from those lists into what a parser
 * needs: a separator character, a cleaned or normalized number string, or a DateTime read from
 * fixed character positions. GetRowdata uses several of them to turn one split line of eight
 * fields into a CandleModel. All state is static, so every caller shares it, and the lists are
 * built once when the class is first used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelbeNor.Config;
using BelbeNor.Models.TimeFrameTransformModel;
using BelbeNor.Table;

namespace BelbeNor.Models.ConfigStorages
{
    class CfgStorages
    {
        #region variable

        #region TimeFrame

        /// <summary>
        /// Sizes are counted in the unit given by the matching entry of TimeFrameTypeList, so
        /// several entries are 1. TimeFrameList takes these values when the class is initialized,
        /// and assigning a field afterwards leaves the list unchanged.
        /// </summary>
        public static int TimeFrameOneTick = 1;
        public static int TimeFrameOneMinute = 1;
        public static int TimeFrameFiveMinutes = 5;
        public static int TimeFrameTenMinutes = 10;
        public static int TimeFrameFifteenMinutes = 15;
        public static int TimeFrameThirtyMinutes = 30;
        public static int TimeFrameOneHour = 60;
        public static int TimeFrameTwoHours = 120;
        public static int TimeFrameFourHours = 240;
        public static int TimeFrameOneDay = 1;
        public static int TimeFrameOneWeek = 1;
        public static int TimeFrameOneMonth = 1;

        /// <summary>
        /// Размеры таймфреймов в порядке ETimeFrame
        /// </summary>
        public static List<int> TimeFrameList = new List<int>
        {
            TimeFrameOneTick, TimeFrameOneMinute, TimeFrameFiveMinutes, TimeFrameTenMinutes, TimeFrameFifteenMinutes, TimeFrameThirtyMinutes,
            TimeFrameOneHour, TimeFrameTwoHours, TimeFrameFourHours, TimeFrameOneDay, TimeFrameOneWeek, TimeFrameOneMonth
        };

        /// <summary>
        /// Типы таймфреймов (CfgBelbeNor.TypeTimeFrame*) в порядке ETimeFrame: вместе с размером
        /// отличают тик, день, неделю и месяц от минуты
        /// </summary>
        public static List<string> TimeFrameTypeList = new List<string>
        {
            CfgBelbeNor.TypeTimeFrameTicks, CfgBelbeNor.TypeTimeFrameMinutes, CfgBelbeNor.TypeTimeFrameMinutes, CfgBelbeNor.TypeTimeFrameMinutes,
            CfgBelbeNor.TypeTimeFrameMinutes, CfgBelbeNor.TypeTimeFrameMinutes, CfgBelbeNor.TypeTimeFrameMinutes, CfgBelbeNor.TypeTimeFrameMinutes,
            CfgBelbeNor.TypeTimeFrameMinutes, CfgBelbeNor.TypeTimeFrameDays, CfgBelbeNor.TypeTimeFrameWeek, CfgBelbeNor.TypeTimeFrameMonth
        };
        #endregion

        #region Data storage

        /// <summary>
        /// The following fields are typed object but hold strings; each list initializer below
        /// casts them back to string.
        /// </summary>
        public static object TagIsNoErrors = "NoError";
        public static object TypeCategoryDatastorageXml = "Файловое хранилище";
        public static object TypeCategoryDatastorageDb = "Хранилище БД";
       
        #endregion

        #region Import from file

        #region DataSource

        public static object DataSourceAscii = "ASCII";
        /// <summary>
        /// Holds one entry, the ASCII source.
        /// </summary>
        public static List<string> DataSourceList = new List<string>
            {
               (string) DataSourceAscii,   
            };

        #endregion

        #region Formatfile
        public static object FormatFileTxt = "*.txt";
        public static object FormatFileCsv = "*.csv";
        public static object FormatFileQsh = "*.qsh";
        public static object FormatFileXml = "*.xml";

        /// <summary>
        /// Entries are file-dialog masks in the order txt, csv, qsh, xml.
        /// </summary>
        public static List<string> FormatFileList = new List<string>
        {
            (string) FormatFileTxt,
            (string) FormatFileCsv,
            (string) FormatFileQsh,
            (string) FormatFileXml,
        };
        #endregion

        #region Field separator

        public static object FieldSeaparatorComma = ",";
        public static object FieldSeaparatorPeriod = ".";
        /// <summary>
        /// This two-character choice is not used literally: GetSeparatorField turns any choice
        /// containing it into a semicolon.
        /// </summary>
        public static object FieldSeaparatorPeriodAndComma = ",.";
        public static object FieldSeaparatorSpace = " ";
        /// <summary>
        /// Stored as the word Tab rather than a tab character; GetSeparatorField maps it to '\t'.
        /// </summary>
        public static object FieldSeaparatorTab = "Tab";

        public static List<string> FieldSeparatorList = new List<string>
        {
            (string) FieldSeaparatorComma,
            (string) FieldSeaparatorPeriod,
            (string) FieldSeaparatorPeriodAndComma,
            (string) FieldSeaparatorSpace,
            (string) FieldSeaparatorTab,
        };
     
        #endregion 

        #region Direction date

        public static object DirectionDateIncrease = "Возрастание";
        public static object DirectionDateDecrease = "Убывание";

        /// <summary>
        /// Only these two directions are offered; nothing in this class reads the chosen direction.
        /// </summary>
        public static List<string> DirectionDateList = new List<string>
        {
            (string) DirectionDateIncrease,
            (string) DirectionDateDecrease,
        };
        
        #endregion

        #region Decimal separator

        /// <summary>
        /// Choosing this value makes GetSeparatorDecimal return an empty string, which leaves
        /// number text untouched in both RemoveSeparatorDecimal and RepalceSeparatorDecimal.
        /// </summary>
        public static object DecimalSeaparatorNone = "Нет";
        public static object DecimalSeaparatorPeriod = ".";
        public static object DecimaleaparatorComma = ",";
        public static object DecimalSeaparatorSpace = " ";
        public static object DecimalSeaparatorQuote = "'";

        public static List<string> DecimalSeparatorList = new List<string>
        {
            (string)DecimalSeaparatorNone,
            (string)DecimalSeaparatorPeriod,
            (string)DecimaleaparatorComma,
            (string)DecimalSeaparatorSpace,
            (string)DecimalSeaparatorQuote,
        };
        
        #endregion

        #region Date format
        /// <summary>
        /// Patterns use .NET custom format syntax, with separators quoted as literals. Of these,
        /// GetDateAndTime matches only DateFormatYyyyMmDdHhDoublePointMm, and GetDateFromString
        /// matches only DateFormatDdMmYyyy and DateFormatYyyyMmDd exactly.
        /// </summary>
        public static object DateFormatDdSlashMmSlashYyyy = "dd'/'MM'/'yyy";
        public static object DateFormatDdSlashMmSlashYyyyHhDoublePointMm = "dd'/'MM'/'yyy HH':'mm";
        public static object DateFormatDdDashMmDashYyyy = "dd'-'MM'-'yyy";
        public static object DateFormatDdDashMmDashYyyyHhDoublePointMm = "dd'-'MM'-'yyy HH':'mm";
        public static object DateFormatDdMmYyyy = "ddMMyyy";
        public static object DateFormatDdMmYyyyHhDoublePointMm = "ddMMyyy HH':'mm";
        public static object DateFormatDdPointMmPointYyyy = "dd'.'MM'.'yyy";
        public static object DateFormatDdPointMmPointYyyyHdoublePointMm = "dd'.'MM'.'yyy HH':'mm";
        public static object DateFormatYyyySlashMmSlashDd = "yyy'/'MM'/'dd";
        public static object DateFormatYyyySlashMmSlashDdHhDoublePointMm = "yyy'/'MM'/'dd HH':'mm";
        public static object DateFormatYyyyDashMmDashhDd = "yyy'-'MM'-'dd";
        public static object DateFormatYyyyDashMmDashDdHhDoublePointMm = "yyy'-'MM'-'dd HH':'mm";
        public static object DateFormatYyyyMmDd = "yyyymmdd";
        public static object DateFormatYyyyMmDdHhDoublePointMm = "yyyymmdd HH':'mm";
        public static object DateFormatYyyyPointMmPointDd = "yyy'.'MM'.'dd";
        public static object DateFormatYyyyPointMmPointDdHdoublePointMm = "yyy'.'MM'.'dd HH':'mm";

        /// <summary>
        /// The list order differs from the declaration order above: day-first formats come before
        /// year-first ones.
        /// </summary>
        public static List<string> DateFormatList = new List<string>
        {
            (string) DateFormatDdMmYyyy,
            (string) DateFormatDdMmYyyyHhDoublePointMm,
            (string) DateFormatDdPointMmPointYyyy,
            (string) DateFormatDdPointMmPointYyyyHdoublePointMm,
            (string) DateFormatDdSlashMmSlashYyyy,
            (string) DateFormatDdSlashMmSlashYyyyHhDoublePointMm,
            (string) DateFormatDdDashMmDashYyyy,
            (string) DateFormatDdDashMmDashYyyyHhDoublePointMm,
            (string) DateFormatYyyyMmDd,
            (string) DateFormatYyyyMmDdHhDoublePointMm,
            (string) DateFormatYyyyPointMmPointDd,
            (string) DateFormatYyyyPointMmPointDdHdoublePointMm,
            (string) DateFormatYyyySlashMmSlashDd,
            (string) DateFormatYyyySlashMmSlashDdHhDoublePointMm,
            (string) DateFormatYyyyDashMmDashhDd,
            (string) DateFormatYyyyDashMmDashDdHhDoublePointMm,

        };
        #endregion

        #region Time format
        /// <summary>
        /// TimeFormatHhMm and TimeFormatHhDoublePointMm hold the same text, as do the two seconds
        /// variants, so TimeFormatList contains each of those strings twice.
        /// </summary>
        public static object TimeFormatHhMm = "HH':'mm";
        public static object TimeFormatHhMmSs = "HH':'mm':'ss";
        public static object TimeFormatHhDoublePointMm = "HH':'mm";
        public static object TimeFormatHhDoublePointMmDoublePointSs = "HH':'mm':'ss";
        public static object TimeFormatHhPointMm = "HH'.'mm";
        public static object TimeFormatHhPointMmPointSs = "HH'.'mm'.'ss";

        public static List<string> TimeFormatList = new List<string>
        {
            (string) TimeFormatHhDoublePointMm,
            (string) TimeFormatHhDoublePointMmDoublePointSs,
            (string) TimeFormatHhMm,
            (string) TimeFormatHhMmSs,
            (string) TimeFormatHhPointMm,
            (string) TimeFormatHhPointMmPointSs,
        };
        #endregion

        #region Field file

        /// <summary>
        /// One value covers two column tags separated by a comma.
        /// </summary>
        public static object FieldFileDateOrDateWithTime = "<TICKER>,<DATE>";
       
        public static object FieldFileOpen = "<OPEN>";
        public static object FieldFileHigh = "<HIGH>";
        public static object FieldFileLow = "<LOW>";
        public static object FieldFileClose = "<CLOSE>";
        public static object FieldFileTime = "<TIME>";
        public static object FieldFileVolume = "<VOL>";
        public static object FieldFileOpenInterest = "<OPENINT>";
        public static object FieldFileSecutityName = "<NAME>";
        public static object FieldFileOperation = "<OPERATION>";
        /// <summary>
        /// Unlike the other entries, this one is not an angle-bracket column tag.
        /// </summary>
        public static object FieldFileCustomField = "*Пропустить*";
       
        #endregion

        #region Load in history format

        public static object FieldFormatLoadHistoryQuik = "Quik";
        public static object FieldFormatLoadHistoryTelradex = "Telradex";
        public static object FieldFormatLoadHistoryTelradexTick = "Telradex тиковый";
        #endregion

        /// <summary>
        /// Starts empty, and nothing in this class adds to it.
        /// </summary>
        public static List<string> SymbolList = new List<string>();
        
        public static List<string> ClassCodeList = new List<string>();

        #endregion

        #endregion

        #region Signal tick

        /// <summary>
        /// One inner list per group of ticks; starts empty and is shared by every user of the
        /// class.
        /// </summary>
        public static List<List<ITick>> TickList = new List<List<ITick>>();

        #endregion

        #region Methods

        /// <summary>
        /// Converts a field-separator choice into the char used to split a line. "Tab" gives '\t'
        /// and anything containing ",." gives ';'. Any other value gives its first character, so
        /// "," gives ',' and " " gives a space. An empty string throws IndexOutOfRangeException.
        /// </summary>
        public static char GetSeparatorField(object separaotr)
        {
            if (separaotr.ToString() == FieldSeaparatorTab.ToString())
            {
                return '\t';
            }

            if (separaotr.ToString().Contains(FieldSeaparatorPeriodAndComma.ToString()))
            {
                // Any choice containing ",." gives the semicolon that the period-and-comma entry
                // stands for.
                return ';';
            }

            return separaotr.ToString()[0];
        }

        /// <summary>
        /// Maps a decimal-separator choice to the separator text that the two conversion methods
        /// below compare against. "Нет" and the quote choice give an empty string, meaning no
        /// conversion. Most other choices, such as "." or ",", come back as they are.
        /// </summary>
        public static string GetSeparatorDecimal(object separaotr)
        {
            if (separaotr.ToString() == DecimalSeaparatorNone.ToString())
            {
                return "";
            }
            switch (separaotr.ToString())
            {
                case "ъ":
                    return ".";
                case "Ч":
                    return ",";
                case "Б":
                    return "";
                case "╙":
                    return " ";
                case "'":
                    return "";
                default:
                    return separaotr.ToString();
            }
        }

        /// <summary>
        /// Strips the thousands grouping mark that is not the chosen decimal separator. With "."
        /// chosen, "1,234.5" becomes "1234.5"; with "," chosen, "1.234,5" becomes "1234,5". An
        /// empty separator returns the text unchanged. Any non-period separator, including a space,
        /// removes periods.
        /// </summary>
        public static string RemoveSeparatorDecimal(object separator, object item)
        {
            var sep = GetSeparatorDecimal(separator);

            if (String.IsNullOrEmpty(sep))
            {
                return item.ToString();
            }
            if (sep == ".")
            {
                return item.ToString().Replace(",","");
            }
            else
            {
                return item.ToString().Replace(".", "");
            }
        }

        public static string RepalceSeparatorDecimal(object separator, object item)
        {
            var sep = GetSeparatorDecimal(separator);

            if (String.IsNullOrEmpty(sep))
            {
                return item.ToString();
            }
            if (sep == ".")
            {
                return item.ToString().Replace(",", ".");
            }
            else
            {
                return item.ToString().Replace(".", ",");
            }
        }

        public static DateTime GetDateAndTime(object stringDateWithTime, object format)
        {
            // The case labels accept this format with or without quote marks. Any other format
            // falls through to DateTime.Now.
            switch (format.ToString())
            {
                case "yyyymmdd HH:mm":
                case "yyyymmdd HH':'mm":
                    // A string shorter than 13 characters, such as an eight-digit date alone,
                    // yields midnight of that day.
                    if (stringDateWithTime.ToString().Length < 13)
                    {
                         return new DateTime(
                            Convert.ToInt32(stringDateWithTime.ToString().Substring(0, 4)),
                            Convert.ToInt32(stringDateWithTime.ToString().Substring(4, 2)),
                            Convert.ToInt32(stringDateWithTime.ToString().Substring(6, 2)),
                            0,0,0);
                    }

                    // Reads fixed positions: characters 0-3 are the year, 4-5 the month, 6-7 the
                    // day, 9-10 the hour and 11-12 the minute, with character 8 skipped as the
                    // gap. Non-digits in those positions make Convert.ToInt32 throw
                    // FormatException, and out-of-range parts make the DateTime constructor throw.
                    return new DateTime(
                        Convert.ToInt32(stringDateWithTime.ToString().Substring(0, 4)),
                        Convert.ToInt32(stringDateWithTime.ToString().Substring(4, 2)),
                        Convert.ToInt32(stringDateWithTime.ToString().Substring(6, 2)),
                        Convert.ToInt32(stringDateWithTime.ToString().Substring(9, 2)),
                        Convert.ToInt32(stringDateWithTime.ToString().Substring(11, 2)),
                        0);
            }

            return DateTime.Now;
        }

        /// <summary>
        /// Keeps the calendar day of date and takes the hour from characters 0-1 and the minute
        /// from characters 2-3 of timeString, so "0930" gives 09:30. Any other format text returns
        /// DateTime.Now and ignores date.
        /// </summary>
        public static DateTime GetTime(object timeString, object format, DateTime date)
        {
            switch (format.ToString())
            {
                case "HH:mm":
                    return new DateTime(date.Year, date.Month, date.Day,
                                                Convert.ToInt32(timeString.ToString().Substring(0, 2)),
                                                Convert.ToInt32(timeString.ToString().Substring(2, 2)),
                                                0);
            }

            return DateTime.Now; 
        }

        /// <summary>
        /// Builds a candle only from a line already split into exactly eight fields; any other
        /// count returns null. The base time is DateTime.Parse of field 2 plus field 1 minus one
        /// minute, so "1" adds nothing and "60" adds 59 minutes. Fields 3 to 7 become open, high,
        /// low, close and volume after their decimal mark is normalized. If arrayData is not a
        /// string array, item is null and reading Length throws.
        /// </summary>
        public static CandleModel GetRowdata(object arrayData, object data)
        {
            var item = arrayData as string[];

            if (item.Length == 8)
            {
                var rowData = new CandleModel()
                {
                     DateTime  = DateTime.Parse(item[2]).AddMinutes(Convert.ToInt32(item[1]) - 1),
                     OpenBid = Convert.ToDouble(RepalceSeparatorDecimal(data, item[3])),
                     MaxBid = Convert.ToDouble(RepalceSeparatorDecimal(data, item[4])),
                     MinBid = Convert.ToDouble(RepalceSeparatorDecimal(data, item[5])),
                     CloseBid = Convert.ToDouble(RepalceSeparatorDecimal(data, item[6])),
                     Volume = Convert.ToDouble(RepalceSeparatorDecimal(data, item[7]))
                };

                GetDateFromString(data, rowData);

                return rowData;
            }

            return null;
        }

        /// <summary>
        /// Sets the candle's DateTime from DataStringArray, using element 2 as the date and element
        /// 3 as the time. Any object that is not a CandleModel is ignored, and a format with no
        /// matching case leaves DateTime as it was.
        /// </summary>
        public static void GetDateFromString(object data, object format)
        {
            var item = data as CandleModel;

            if (item == null)
            {
                return;
            }

            var dateString = item.DataStringArray[2];
            var timeString = item.DataStringArray[3];

            switch (format.ToString())
            {
                 // Day-first layout: characters 0-1 are the day, 2-3 the month and 4-7 the year;
                 // the time element gives the hour from characters 0-1 and the minute from 2-3.
                 case "ddMMyyy HH:mm":
                    item.DateTime = new DateTime(Convert.ToInt32(dateString.Substring(4, 4)),
                    Convert.ToInt32(dateString.Substring(2, 2)),
                    Convert.ToInt32(dateString.Substring(0, 2)),
                    Convert.ToInt32(timeString.Substring(0, 2)),
                    Convert.ToInt32(timeString.Substring(2, 2)),
                    0);
                    break;
                case "ddMMyyy":
                    item.DateTime = new DateTime(Convert.ToInt32(dateString.Substring(4, 4)),
                    Convert.ToInt32(dateString.Substring(2, 2)),
                    Convert.ToInt32(dateString.Substring(0, 2)), 0, 0, 0);
                    break;

                 // Here hour and minute come from the date element itself, at characters 9-10 and
                 // 11-12, matching the layout that GetDateAndTime reads.
                 case "yyyymmdd HH:mm":
                    item.DateTime = new DateTime(Convert.ToInt32(dateString.Substring(0, 4)),
                    Convert.ToInt32(dateString.Substring(4, 2)),
                    Convert.ToInt32(dateString.Substring(6, 2)),
                    Convert.ToInt32(dateString.Substring(9, 2)),
                    Convert.ToInt32(dateString.Substring(11, 2)),
                    0);
                    break;
                 case "yyyymmdd":
                    item.DateTime = new DateTime(Convert.ToInt32(dateString.Substring(0, 4)),
                    Convert.ToInt32(dateString.Substring(4, 2)),
                    Convert.ToInt32(dateString.Substring(6, 2)),
                    0, 0, 0);
                    break;
            }
        }

        /// <summary>
        /// Replaces only the time of day on an already dated candle. The hour is read from
        /// characters 0-1 and the minute from 3-4 of DataStringArray[3], so "09:30" works with its
        /// colon in place. Non-candles and other format texts are left unchanged.
        /// </summary>
        public static void GetTimeFromString(object data, object format)
        {
            var item = data as CandleModel;

            if (item == null)
            {
                return;
            }

            switch (format.ToString())
            {
                case "HH:mm":
                    item.DateTime = new DateTime(item.DateTime.Year, item.DateTime.Month, item.DateTime.Day,
                                                Convert.ToInt32(item.DataStringArray[3].Substring(0, 2)),
                                                Convert.ToInt32(item.DataStringArray[3].Substring(3, 2)),
                                                0);
                    break;
            }
        }

        /// <summary>
        /// Returns true only for an empty list of rows; data and nameFile are not read.
        /// </summary>
        public static bool CheckCountFieldFile(List<string[]> item, object data, object nameFile)
        {
            if (item.Count == 0)
            {
                return true;
            }

            if (item[0].Length == 8)
            {
                return false;
            }

            return false;
        }
      

        #endregion
    }
}
