/*
 * Holds shared string keys for storage types, test periods, stop-optimisation parameter names,
 * speed options and portfolio-test data sources. It also has two text helpers. One formats a
 * DateTime as date and time text. The other builds a line naming the argument followed by the
 * method names on the current call stack.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO.Ports;
using System.Linq;
using System.Management;
using System.Runtime.CompilerServices;
using System.Text;

namespace ModulSolution.Config
{
    public static class ConfigModulSol
    {
        public static string TypeDataStorageXml = "Xml";
        public static string TypeDataStorageTxt = "Txt";
        public static string TypeDataStorageTicksAndOrdersLog = "TicksAndOrdersLog";


        public static string TypeTestPeriodBars = "Bars";
        public static string TypeTestPeriodDay = "Day";
        public static string TypeTestPeriodWeek = "Week";
        public static string TypeTestPeriodMonth = "Month";
        public static string TypeTestPeriodQuarter = "Quarter";
        public static string TypeTestPeriodYear = "Year";
        /// <summary>
        /// Holds every test-period key except TypeTestPeriodBars, so anything iterating this list
        /// never offers the bar-based period.
        /// </summary>
        public static List<string> TypeTestPeriodList = new List<string>
        {
            TypeTestPeriodDay,
            TypeTestPeriodWeek,
            TypeTestPeriodMonth,
            TypeTestPeriodQuarter,
            TypeTestPeriodYear
        };



        public static string stopsNameOptimSlOtstup = "SlOtstup";
        public static string stopsNameOptimSlBreakeven = "SlBreakeven";
        public static string stopsNameOptimSlBreakevenOtstup = "SlBreakevenOtstup";
        public static string stopsNameOptimSlTrallinActivation = "SlTrallinActivation";
        public static string stopsNameOptimSlTrallingStep = "SlTrallingStep";
        public static string stopsNameOptimSlTrallingTral = "SlTrallingTral";
        public static string stopsNameOptimProfitOtstup = "ProfitOtstup";
        public static string stopsNameOptimTpOtstup = "TpOtstup";
        public static string stopsNameOptimTpActivation = "TpActivation";
        public static string stopsNameOptimAdd = "Add";


        public static string TypeSpeedChange1000 = "1000";
        public static string TypeSpeedChange500 = "500";
        public static string TypeSpeedChange250 = "250";
        public static string TypeSpeedChange100 = "100";


        /// <summary>
        /// Holds the four speed keys as strings, ordered from the largest number to the smallest.
        /// </summary>
        public static List<string> TypeSpeedChage = new List<string>
        {
            TypeSpeedChange1000,
            TypeSpeedChange500,
            TypeSpeedChange250,
            TypeSpeedChange100
        };




        public static string TypeDataSourceForPortfelTestDbOnlyTicks = "OnlyTicks";
        public static string TypeDataSourceForPortfelTestDb = "Database";
        public static string TypeDataSourceForPortfelTestStoragesAndSource = "Tics";
        /// <summary>
        /// Lists TypeDataSourceForPortfelTestStoragesAndSource first, ahead of its declaration
        /// order among the three data-source keys.
        /// </summary>
        public static List<string> TypeDataSourceForPortfelTestList = new List<string>()
        {
            TypeDataSourceForPortfelTestStoragesAndSource,
            TypeDataSourceForPortfelTestDbOnlyTicks,
            TypeDataSourceForPortfelTestDb
        };

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ConvertDateToString(DateTime date)
        {
            StringBuilder sb = new StringBuilder();
            // Each component is appended without zero padding, and two spaces separate the date
            // from the time. Single-digit months, days, hours, minutes and seconds therefore take
            // one character, and these strings do not sort lexically in time order.
            sb.Append(date.Year.ToString() + "-" + date.Month.ToString() + "-" + date.Day.ToString() +
                      "  " + date.Hour.ToString() + ":" + date.Minute.ToString() +
                      ":" + date.Second.ToString());
            return sb.ToString();
        }

        /// <summary>
        /// NoInlining keeps this method as frame 0 of the stack trace it builds, which is why the
        /// loop starts at index 1. The result lists only the callers, nearest first, each followed
        /// by " :: ", and ends with CRLF.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static StringBuilder ReadFromFile(object stratetgy)
        {
            StackTrace trace = new StackTrace();
            StringBuilder sb = new StringBuilder();
            // String concatenation turns the argument into text, and a null argument yields
            // nothing between the two runs of three spaces.
            sb.Append("   " + stratetgy + "   ");
            for (int i = 1; i < trace.GetFrames().Count(); i++)
            {
                sb.Append(trace.GetFrame(i).GetMethod().Name);
                sb.Append(" :: ");
            }
            sb.Append("\r\n");
            return sb;
        }
    }
}
