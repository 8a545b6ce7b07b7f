/*
 * Reads and writes market history, namely ticks, order-log rows and symbol ids, in a database file
 * that is attached through the connection string. Most methods open their own connection, run
 * Dapper queries and close it before returning. Range readers run one query per symbol database id
 * over an inclusive time window, join the results and sort them in memory by time and then by the
 * per-microsecond counter, so rows of several symbols interleave in one stream. The order-log path
 * shares state between calls. SaveOrdersLogPlaza2ToCsv builds the per-symbol grouping in
 * listOrdersLog, and AddNewOrdersLog(IOrdersLog) later reads that grouping to choose status and
 * direction codes, so the grouping call must come first for those branches to find history. Tick
 * export serializes a tick list to a JSON file for the day and then empties the tick table.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using Adapter.Metadata;
using Adapter.Model;
using Adapter.Plaza2.Model;
using Adapter.Plaza2.Model.CGate.FortsOrdlogRepl;
using Adapter.Stock;
using Dapper;
using BelbeNor.Interface;
using BelbeNor.ModelWpf;
using BelbeNor.Table;
using BelbeNor.Transaq;
using BelbeNor.ViewModel;
using StyleAndControls.Views.Alerts;

namespace BelbeNor.Models
{
    /// <summary>
    /// Holds the storage object used for symbol metadata and table lookups, plus list fields that
    /// the save and grouping methods fill and AddNewOrdersLog(IOrdersLog) reads or resets.
    /// </summary>
    public class LogicDataBaseHistory
    {
        /// <summary>
        /// Supplies the option and class lookups in AddNewSymbolToDb and the list of order-log
        /// tables that AddNewOrdersLog(IOrdersLog) routes rows to.
        /// </summary>
        private Storages _storage;
        private bool er;

        /// <summary>
        /// Reports true whatever the database state is, and any value assigned to it is discarded.
        /// </summary>
        public bool IsExistSql
        {
            get { return true; }
            set { }
        }

        private SqlConnection con;
        /// <summary>
        /// Read by SaveTickToScv(). AddNewOrdersLog(IOrdersLog) replaces it with a new empty list
        /// on every call.
        /// </summary>
        private List<ITick> _ticks;
        private List<SymbolIdSaveToCsv> listTicks;
        /// <summary>
        /// Set to the caller's list in SaveOrdersLogPlaza2ToCsv(list) and replaced by an empty list
        /// in AddNewOrdersLog(IOrdersLog).
        /// </summary>
        private List<IOrdersLog> _listOrdersLog;
        /// <summary>
        /// Per-symbol and per-class grouping built by SaveOrdersLogPlaza2ToCsv(list). It stays null
        /// until that runs, and AddNewOrdersLog treats null, empty and populated as three separate
        /// cases.
        /// </summary>
        private List<SymbolIdSaveToCsv> listOrdersLog;

        /// <summary>
        /// Opens and at once closes a connection with a one-second connect timeout. If the file
        /// cannot be attached or reached, the SqlException escapes the constructor and no instance
        /// is created.
        /// </summary>
        public LogicDataBaseHistory(Storages storage)
        {
            _storage = storage;
            // |DataDirectory| in AttachDbFileName is replaced by ADO.NET with the application
            // domain's data directory, so which file gets attached depends on that setting, not on
            // the current directory.
            using (SqlConnection conSql = new SqlConnection("Data Source=(LocalDB)\\v11.0;Integrated Security=True;AttachDbFileName=\"|DataDirectory|\\DataBaseRobot.mdf\";Connect Timeout=1"))
            {
                conSql.Open();
                conSql.Close();
            }
        }

        /// <summary>
        /// Вывод таблицы в консоль
        /// </summary>
        /// <param name="table">DataTable</param>
        private static void DisplayData(object table)
        {
            // The "as" cast yields null for anything that is not a DataTable, and in that case
            // nothing is printed.
            var tbl = table as DataTable;
            if (tbl != null)
            {
                foreach (DataColumn col in tbl.Columns)
                {
                    // Each header and each value is padded left-aligned to 14 characters so the
                    // columns line up. Longer values are not truncated and push later columns to
                    // the right.
                    Console.Write("{0,-14}", col.ColumnName);
                }

                Console.WriteLine();

                foreach (DataRow row in tbl.Rows)
                {
                    foreach (DataColumn col in tbl.Columns)
                    {
                        // DateTime cells use the short date pattern "d" and decimal cells use the
                        // currency pattern "C", both formatted with the current culture. All other
                        // types print through their default ToString.
                        if (col.DataType.Equals(typeof(DateTime)))
                            Console.Write("{0,-14:d}", row[col]);
                        else if (col.DataType.Equals(typeof(decimal)))
                            Console.Write("{0,-14:C}", row[col]);
                        else
                            Console.Write("{0,-14}", row[col]);
                    }
                    Console.WriteLine();
                }
            }
        }

        /// <summary>
        /// Reachability check that opens and closes a connection with the default connect timeout,
        /// which is longer than the one-second value used elsewhere. A failure throws to the
        /// caller.
        /// </summary>
        internal void OpenDateBase()
        {
            using (SqlConnection conSql = new SqlConnection("Data Source=(LocalDB)\\v11.0;Integrated Security=True;AttachDbFileName=\"|DataDirectory|\\DataBaseRobot.mdf\";"))
            {
                conSql.Open();
                conSql.Close();
            }
        }

        /// <summary>
        /// Пересохранение в БД PL2 OrderLog представления, без сессии и ревизии
        /// </summary>
        private void SetRevAndSessIdForPlaza2OrdersLog()
        {
            // Selects every order-log row in which any of the three reserved columns holds its
            // marker value (1, 2 or 3). The markers that matched are set to 0, and each changed
            // column is written back by replID.
            using (SqlConnection conSql =
                new SqlConnection(
                    "Data Source=(LocalDB)\\v11.0;Integrated Security=True;AttachDbFileName=\"|DataDirectory|\\DataBaseRobot.mdf\";"))
            {
                conSql.Open();
                var dbTrueModelToSetrevAndSessId = conSql.Query<Table14FortsOrdlogOrdersLogModel>("SELECT * FROM " +
                                                                                                  "Table14FortsOrdlogOrdersLogModel " +
                                                                                                  "WHERE (reserved = 1) OR (reserved2 = 2) OR (reserved3 = 3)").AsList();
                foreach (var item in dbTrueModelToSetrevAndSessId)
                {
                    // The flags are captured before the markers are zeroed below, so the later
                    // conditional updates still know which columns were marked on the row as read.
                    bool isReserved2 = item.reserved2 == 2;
                    bool isReserved3 = item.reserved3 == 3;

                    if (item.reserved == 1)
                    {
                        item.reserved = 0;
                    }

                    if (item.reserved2 == 2)
                    {
                        item.reserved2 = 0;
                    }

                    if (item.reserved3 == 3)
                    {
                        item.reserved3 = 0;
                    }

                    // reserved is written for every selected row. If it was not 1 it is written
                    // back with its unchanged value. For example, a row with reserved=0 and
                    // reserved2=2 gets "reserved = 0" here and then "reserved2 = 0" in the next
                    // update.
                    var resultUpdate =
                        conSql.Execute(
                            "UPDATE Table14FortsOrdlogOrdersLogModel SET reserved = @reserved WHERE (replID = @replID)",
                            item);
                    // Only columns that carried their marker get their own UPDATE, so unmarked
                    // reserved2 and reserved3 values are never rewritten.
                    if (isReserved2)
                    {
                        var resultUpdate2 =
                            conSql.Execute(
                                "UPDATE Table14FortsOrdlogOrdersLogModel SET reserved2 = @reserved2 WHERE (replID = @replID)",
                                item);
                    }

                    if (isReserved3)
                    {
                        var resultUpdate3 =
                            conSql.Execute(
                                "UPDATE Table14FortsOrdlogOrdersLogModel SET reserved3 = @reserved3 WHERE (replID = @replID)",
                                item);
                    }
                }


                conSql.Close();
            }
        }

        /// <summary>
        /// Пересохранение (обновление) id у SymbolCategoryPage
        /// </summary>
        private void SetIdForSymbolCategory()
        {
            // Rewrites the Id of category rows in two passes. Root rows are written back keyed by
            // four columns, and then every Child row gets an Id composed from the class code of a
            // matching Root row.
            using (SqlConnection conSql =
                new SqlConnection(
                    "Data Source=(LocalDB)\\v11.0;Integrated Security=True;AttachDbFileName=\"|DataDirectory|\\DataBaseRobot.mdf\";"))
            {
                conSql.Open();
                List<SymbolCategoryPage> listParents =
                    conSql.Query<SymbolCategoryPage>(
                        string.Format("SELECT * FROM SymbolCategoryPage " +
                                      "WHERE parents = 'Root'")).AsList();
                if ((listParents != null) && (listParents.Count != 0))
                {
                    // Root rows are updated with the Id they were read with, so only the matching
                    // by Re_symbol, class_code, parents and Header decides which rows are touched.
                    listParents.ForEach(x => conSql.Execute(
                        "UPDATE SymbolCategoryPage SET Id = @Id WHERE (Re_symbol = @Re_symbol) and (class_code = @class_code) and (parents = @parents) and (Header = @Header)", x));
                }

                List<SymbolCategoryPage> listChildrens =
                    conSql.Query<SymbolCategoryPage>(
                        string.Format("SELECT * FROM SymbolCategoryPage " +
                                      "WHERE parents='Child'")).AsList();
                if ((listChildrens != null) && (listChildrens.Count != 0))
                {
                    // The count comes from the first read, but on each pass the i-th row is taken
                    // from a fresh read of the Child rows. The loop therefore depends on that read
                    // returning the same rows in the same order each time.
                    for (int i = 0; i <= listChildrens.Count - 1; i++)
                    {
                        List<SymbolCategoryPage> listChildrenList =
                            conSql.Query<SymbolCategoryPage>(
                                string.Format("SELECT * FROM SymbolCategoryPage " +
                                              "WHERE parents='Child'")).AsList();

                        var selectChild = listChildrenList[i];
                        List<SymbolCategoryPage> listParentsList =
                            conSql.Query<SymbolCategoryPage>(
                                string.Format("SELECT * FROM SymbolCategoryPage " +
                                              "WHERE parents='Root'")).AsList();
                        foreach (var parent in listParentsList)
                        {
                            // A Root matches when the child's Header contains the Root's
                            // Re_symbol, and later matches overwrite earlier ones, so the last
                            // matching Root wins. For example, Root class_code "A" and child
                            // class_code "B" with Re_symbol "C1" give "A.B.C1". Without a match,
                            // the child's Id is written back unchanged.
                            if (selectChild.Header.Contains(parent.Re_symbol))
                            {
                                selectChild.Id =
                                    $"{parent.class_code}.{selectChild.class_code}.{selectChild.Re_symbol}";
                            }
                        }

                        conSql.Execute(
                            "UPDATE SymbolCategoryPage SET Id = @Id WHERE (Re_symbol = @Re_symbol) and (class_code = @class_code) and (parents = @parents) and (Header = @Header)",
                            selectChild);
                    }
                }

                conSql.Close();
            }
        }

        private void SetLastNumberAllTrades()
        {
        }

        /// <summary>
        /// Loads every stored tick row for this SecId and returns the count plus one. For example,
        /// 41 stored ticks give 42 and an empty table gives 1. Full rows are fetched only to be
        /// counted.
        /// </summary>
        private long GetLastNumberAllTrades(int id)
        {
            using (SqlConnection conSql =
                new SqlConnection(
                    "Data Source=(LocalDB)\\v11.0;Integrated Security=True;AttachDbFileName=\"|DataDirectory|\\DataBaseRobot.mdf\";"))
            {
                conSql.Open();

                var lastStrForUpdate =
                    conSql.Query<TickMOEXModel>("SELECT * FROM TickMOEXModel WHERE SecId = @SecId", new { SecId = id }).AsList();

                conSql.Close();
                return lastStrForUpdate.Count + 1;
            }
        }

        /// <summary>
        /// Use to add new symbol from other parts programs 
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public int AddNewSymbolToDb(SymbolIdStoragesDbModel model)
        {
            // Returns model.DbId after trying three sources in order: the symbol table by Symbol
            // and ClassCode, then the option data, then the class data. When none of them supplies
            // an id, the return value is whatever DbId the caller passed in. The model argument is
            // modified in place, and no row is inserted in this method.
            using (SqlConnection conSql =
                new SqlConnection(
                    "Data Source=(LocalDB)\\v11.0;Integrated Security=True;AttachDbFileName=\"|DataDirectory|\\DataBaseRobot.mdf\";"))
            {
                conSql.Open();
                SymbolIdStoragesDbModel modelSymbol = conSql.QueryFirstOrDefault<SymbolIdStoragesDbModel>(
                    "SELECT * FROM SymbolIdStoragesDbModel where (Symbol = @Symbol) and (ClassCode = @ClassCode)",
                    new { Symbol = model.Symbol, ClassCode = model.ClassCode });
                // When the row exists, its DbId is copied here and again, together with the
                // decimals, in the final else branch.
                if (modelSymbol != null)
                    model.DbId = modelSymbol.DbId;

                conSql.Close();

                if (modelSymbol == null)
                {
                    // The symbol is not in the table, so an option lookup by symbol is tried. A
                    // null result sends control to the class-level data held by storage.
                    Symbol os = Transaq.GetTransaqSecurityOption(model.Symbol, false);
                    if (os == null)
                    {
                        FortsClass fortsClass = _storage.GetClassOptions(model.ClassCode);

                        // Only classes that storage knows and that are flagged IsOptions
                        // contribute values. DbId is parsed from the class record's string field
                        // with int.Parse, which throws FormatException on non-numeric text.
                        if ((fortsClass != null) && fortsClass.IsOptions)
                        {
                            if (_storage.IsExistClassOption(model.ClassCode))
                            {
                                FortsClass fortsClass2 = _storage.ReadFortsClassesInfo(model.ClassCode);
                                if (fortsClass2 == null)
                                {
                                    modelSymbol = null;
                                }
                                else
                                {
                                    model.DbId = int.Parse(fortsClass2.DbId);
                                    model.DecimalsDeferentForClass = fortsClass2.LastNum;
                                }
                            }
                            else
                            {
                                modelSymbol = null;
                            }
                        }
                        else
                        {
                            modelSymbol = null;
                        }

                    }
                    else
                    {
                        if (os != null)
                        {

                            // Decimals are derived from the length of the minimum step's digit
                            // string minus two. For example, MinStepIB 1000 gives "1000", length
                            // 4, so 2, and MinStepIB 5 gives -1.
                            if (_storage.IsExistOption(os.SecName))
                            {
                                FortsOption fortsOption = _storage.ReadOptionForSecOption(os.SecName);
                                int minStep = fortsOption.MinStepIB;
                                model.DecimalsDeferentForClass = minStep.ToString().Length - 2;
                            }
                            else
                            {
                                modelSymbol = null;
                            }
                        }

                    }
                }
                else
                {
                    // The found row's DbId and decimal count overwrite the values on the caller's
                    // model.
                    model.DbId = modelSymbol.DbId;
                    model.DecimalsDeferentForClass = modelSymbol.DecimalsDeferentForClass;
                }

                return model.DbId;
            }
        }

        /// <summary>
        /// Получение возможныого символа из базы по полям Symbol и ClassCode
        /// </summary>
        /// <param name="symbol">Symbol</param>
        /// <param name="board">ClassCode</param>
        private SymbolIdStoragesDbModel GetSymbol(string symbol, string board)
        {
            // Returns the first row matching both Symbol and ClassCode, or null when none exists.
            SymbolIdStoragesDbModel symbolIdDb = null;
            using (SqlConnection conSql =
                new SqlConnection(
                    "Data Source=(LocalDB)\\v11.0;Integrated Security=True;AttachDbFileName=\"|DataDirectory|\\DataBaseRobot.mdf\";"))
            {
                conSql.Open();
                symbolIdDb =
                    conSql.QueryFirstOrDefault<SymbolIdStoragesDbModel>(
                        "SELECT * FROM SymbolIdStoragesDbModel where (Symbol = @Symbol) and (ClassCode = @ClassCode)",
                        new { Symbol = symbol, ClassCode = board });
                conSql.Close();
            }

            return symbolIdDb;
        }

        /// <summary>
        /// Получение возможныого символа из базы по полям SecId
        /// </summary>
        /// <param name="secId">DbId</param>
        private SymbolIdStoragesDbModel GetSymbol(int secId)
        {
            // Returns the first row whose DbId equals secId, or null when none exists.
            SymbolIdStoragesDbModel symbolIdDb = null;
            using (SqlConnection conSql =
                new SqlConnection(
                    "Data Source=(LocalDB)\\v11.0;Integrated Security=True;AttachDbFileName=\"|DataDirectory|\\DataBaseRobot.mdf\";"))
            {
                conSql.Open();
                symbolIdDb =
                    conSql.QueryFirstOrDefault<SymbolIdStoragesDbModel>(
                        "SELECT * FROM SymbolIdStoragesDbModel where (DbId = @DbId)", new { DbId = secId });
                conSql.Close();
            }

            return symbolIdDb;
        }

        /// <summary>
        /// Returns null when the symbol and board pair is not registered. Otherwise it returns
        /// every tick for that DbId in the order the server yields them, because the query has no
        /// ORDER BY.
        /// </summary>
        public List<ITick> GetTicks(string symbol, string board)
        {
            SymbolIdStoragesDbModel symbolIdDb = GetSymbol(symbol, board);

            if (symbolIdDb != null)
            {
                using (SqlConnection conSql =
                    new SqlConnection(
                        "Data Source=(LocalDB)\\v11.0;Integrated Security=True;AttachDbFileName=\"|DataDirectory|\\DataBaseRobot.mdf\";"))
                {
                    conSql.Open();
                    var ticksForSelectedSecId =
                        conSql.Query<TickMOEXModel>("SELECT * FROM TickMOEXModel WHERE SecId = @SecId", new { SecId = symbolIdDb.DbId })
                            .AsList();
                    conSql.Close();
                    // The TickMOEXModel array is assigned to ITick[] through array covariance,
                    // which compiles only because TickMOEXModel implements ITick.
                    ITick[] ticksResult = ticksForSelectedSecId.ToArray();
                    return ticksResult.ToList();
                }
            }

            return null;
        }

        /// <summary>
        /// Deletes every row of the tick table with no filter. Both SaveTickToScv overloads call it
        /// after writing their JSON file.
        /// </summary>
        public void DeleteTickFromDb()
        {
            using (SqlConnection conSql =
                new SqlConnection(
                    "Data Source=(LocalDB)\\v11.0;Integrated Security=True;AttachDbFileName=\"|DataDirectory|\\DataBaseRobot.mdf\";"))
            {
                conSql.Open();
                conSql.Execute("delete from TickMOEXModel");

                conSql.Close();
            }
        }

        public void AddNewOrdersLog(List<Table14FortsOrdlogOrdersLogModel> orderLog)
        {
            using (SqlConnection conSql =
                new SqlConnection(
                    "Data Source=(LocalDB)\\v11.0;Integrated Security=True;AttachDbFileName=\"|DataDirectory|\\DataBaseRobot.mdf\";"))
            {
                conSql.Open();
                conSql.Execute(
                    @"INSERT INTO Table14FortsOrdlogOrdersLogModel (Time, Time_mcs, SessId, OrderNo, Id_Ord, Moment, Date_start, Fill, Dir, Status, Amount, Amount_rest, Price, Type, Literal, Name_CFI, Info, Subconto, Market, Flags, Id_Deal_Multileg, Moment_Multileg, CODE_VCB, Oi, Deal_Price, Iceberg_Validity_Type, Tst, Kind, Deal_Type, Disclose_Amount, Auto_Cover, Moment_MP, Auto_Reject, SENDER_CODE, AUTOREJECT_REASON, IS_OVER_MAX_LIMIT, OPTION_PRICE, LAST_FIXING_DATE, ID_FAIRLY_PRICE, MAX_NOMINAL_AMOUNT, FORS_CODE, COMPANY_CODE_ENG, SENDER_CODE_ENG, USER_ID, ID_COMBO, sys_time, local_time, reserved, reserved2, reserved3, SecurityIdExpDate, SecId, NumPerMicroSec) VALUES (@Time, @Time_mcs, @SessId, @OrderNo, @Id_Ord, @Moment, @Date_start, @Fill, @Dir, @Status, @Amount, @Amount_rest, @Price, @Type, @Literal, @Name_CFI, @Info, @Subconto, @Market, @Flags, @Id_Deal_Multileg, @Moment_Multileg, @CODE_VCB, @Oi, @Deal_Price, @Iceberg_Validity_Type, @Tst, @Kind, @Deal_Type, @Disclose_Amount, @Auto_Cover, @Moment_MP, @Auto_Reject, @SENDER_CODE, @AUTOREJECT_REASON, @IS_OVER_MAX_LIMIT, @OPTION_PRICE, @LAST_FIXING_DATE, @ID_FAIRLY_PRICE, @MAX_NOMINAL_AMOUNT, @FORS_CODE, @COMPANY_CODE_ENG, @SENDER_CODE_ENG, @USER_ID, @ID_COMBO, @sys_time, @local_time, @reserved, @reserved2, @reserved3, @SecurityIdExpDate, @SecId, @NumPerMicroSec)",
                    orderLog);
                conSql.Close();
            }
        }

        /// <summary>
        /// Gets from Plaza2 db in range
        /// </summary>
        /// <param name="startTime">start date in Time clock MSK</param>
        /// <param name="endTime">end data in Time clock MSK</param>
        /// <param name="listSymbolModelDb">List data base symbols</param>
        /// <returns>Orders log by period from Plaza2 data base</returns>
        public List<Table14FortsOrdlogOrdersLogModel> GetOrdersLogFromDb(long index, double startTime, double endTime,
            List<SymbolIdStoragesDbModel> listSymbolModelDb)
        {
            // Runs one query per symbol over the inclusive sys_time window and concatenates the
            // results. For example, symbol A with rows at sys_time 10 and 30 and symbol B with a
            // row at 20 come back in the order 10(A), 20(B), 30(A).
            List<Table14FortsOrdlogOrdersLogModel> list = new List<Table14FortsOrdlogOrdersLogModel>();

            using (SqlConnection conSql =
                new SqlConnection(
                    "Data Source=(LocalDB)\\v11.0;Integrated Security=True;AttachDbFileName=\"|DataDirectory|\\DataBaseRobot.mdf\";"))
            {
                conSql.Open();
                // An empty symbol list yields an empty result without querying anything, and a
                // null list throws on enumeration.
                foreach (var symbolIdDb in listSymbolModelDb)
                {
                    var orderLogForSelectedSecidAndOrderNo681 =
                        conSql.Query<Table14FortsOrdlogOrdersLogModel>(
                            "SELECT * FROM Table14FortsOrdlogOrdersLogModel WHERE (SecId = @SecId AND @StartTime <= sys_time AND sys_time <= @EndTime) ORDER BY sys_time, local_time, NumPerMicroSec",
                            new { SecId = symbolIdDb.DbId, StartTime = startTime, EndTime = endTime }).AsList();
                    list.AddRange(orderLogForSelectedSecidAndOrderNo681);
                }

                conSql.Close();

                // The in-memory sort uses only sys_time and NumPerMicroSec. OrderBy is stable, so
                // ties keep their concatenated order, which is the order of listSymbolModelDb and,
                // within one symbol, the SQL order that also includes local_time.
                var listOrder = list.OrderBy(x => x.sys_time).ThenBy(x => x.NumPerMicroSec).AsList();

                return listOrder;
            }
        }

        /// <summary>
        /// Gets from Plaza2 db in range
        /// </summary>
        /// <param name="startTime">start date in Time clock MSK</param>
        /// <param name="endTime">end data in Time clock MSK</param>
        /// <param name="listSymbolModelDb">List data base symbols</param>
        /// <returns>Ticks by period from Plaza2 data base</returns>
        public List<ITick> GetTicksFromDbForTest(long index, double startTime, double endTime,
            List<SymbolIdStoragesDbModel> listSymbolModelDb)
        {
            // Same pattern as GetOrdersLogFromDb, applied to the tick table's [Time] column with a
            // one-second connect timeout. The brackets quote the column name in the SQL.
            List<TickMOEXModel> list = new List<TickMOEXModel>();

            using (SqlConnection conSql =
                new SqlConnection(
                    "Data Source=(LocalDB)\\v11.0;Integrated Security=True;AttachDbFileName=\"|DataDirectory|\\DataBaseRobot.mdf\";Connect Timeout=1"))
            {
                conSql.Open();
                foreach (var symbolIdDb in listSymbolModelDb)
                {
                    var ticksForSelectedSecId =
                        conSql.Query<TickMOEXModel>(
                                "SELECT * FROM TickMOEXModel WHERE (SecId = @SecId AND @StartTime <= [Time] AND [Time] <= @EndTime) ORDER BY Time, NumPerMicroSec",
                                new { SecId = symbolIdDb.DbId, StartTime = startTime, EndTime = endTime })
                            .AsList();
                    list.AddRange(ticksForSelectedSecId);
                }

                conSql.Close();
                // The sort is stable, and ToList<ITick> upcasts each TickMOEXModel so callers
                // receive ITick.
                TickMOEXModel[] result = list.OrderBy(x => x.Time).ThenBy(x => x.NumPerMicroSec).ToArray();
                return result.ToList<ITick>();
            }
        }

        /// <summary>
        /// Gets models count from Plaza2 db in range
        /// </summary>
        /// <param name="startTime">start date in Time clock MSK</param>
        /// <param name="endTime">end data in Time clock MSK</param>
        /// <param name="listSymbolModelDb">List data base symbols</param>
        /// <returns>Ticks count by period from Plaza2 data base</returns>
        public int GetOrdersLogCountFromDb(double startTime, double endTime,
            List<SymbolIdStoragesDbModel> listSymbolModelDb)
        {
            // Uses the same inclusive window and SecId filter as GetOrdersLogFromDb, so for the
            // same arguments the sum equals that method's row count. For example, per-symbol
            // counts of 10, 0 and 5 give 15. LINQ's int Sum is checked and throws
            // OverflowException if the total exceeds int.MaxValue.
            using (SqlConnection conSql =
                new SqlConnection(
                    "Data Source=(LocalDB)\\v11.0;Integrated Security=True;AttachDbFileName=\"|DataDirectory|\\DataBaseRobot.mdf\";"))
            {
                conSql.Open();
                var orderLogForSelectedSecIdCount =
                    listSymbolModelDb.Sum(symbolIdDb => conSql.ExecuteScalar<int>(
                        "SELECT COUNT(*) FROM Table14FortsOrdlogOrdersLogModel WHERE (SecId = @SecId AND @StartTime <= sys_time AND sys_time <= @EndTime)",
                        new { SecId = symbolIdDb.DbId, StartTime = startTime, EndTime = endTime }));

                conSql.Close();
                return orderLogForSelectedSecIdCount;
            }
        }

        /// <summary>
        /// Gets models count from Plaza2 db in range
        /// </summary>
        /// <param name="startTime">start date in Time clock MSK</param>
        /// <param name="endTime">end data in Time clock MSK</param>
        /// <param name="listSymbolModelDb">List data base symbols</param>
        /// <returns>Ticks count by period from Plaza2 data base</returns>
        public int GetTicksCountFromDb(double startTime, double endTime,
            List<SymbolIdStoragesDbModel> listSymbolModelDb)
        {
            // Same counting as GetOrdersLogCountFromDb, applied to the tick table. Per-symbol
            // counts are collected in a list and summed after the connection closes.
            List<int> list = new List<int>();

            using (SqlConnection conSql =
                new SqlConnection(
                    "Data Source=(LocalDB)\\v11.0;Integrated Security=True;AttachDbFileName=\"|DataDirectory|\\DataBaseRobot.mdf\";Connect Timeout=1"))
            {
                conSql.Open();
                foreach (var symbolIdDb in listSymbolModelDb)
                {
                    var orderLogForSelectedSecIdCount =
                        conSql.ExecuteScalar<int>(
                            "SELECT COUNT(*) FROM TickMOEXModel WHERE (SecId = @SecId AND @StartTime <= [Time] AND [Time] <= @EndTime)",
                            new { SecId = symbolIdDb.DbId, StartTime = startTime, EndTime = endTime });
                    list.Add(orderLogForSelectedSecIdCount);
                }

                conSql.Close();
                int result = list.ToArray().Sum();
                return result;
            }
        }

        /// <summary>
        /// Gets all models from Plaza2 db
        /// </summary>
        /// <param name="index">index</param>
        /// <returns>OrdersLog from Plaza2 data base</returns>
        public List<IOrdersLog> GetOrdersLogFromTestOrPreTradeEmul(int index)
        {
            // Loads the whole order-log table regardless of index, sorts it by sys_time and then
            // NumPerMicroSec, and casts each row to IOrdersLog one by one.
            List<Table14FortsOrdlogOrdersLogModel> list = new List<Table14FortsOrdlogOrdersLogModel>();

            using (SqlConnection conSql =
                new SqlConnection(
                    "Data Source=(LocalDB)\\v11.0;Integrated Security=True;AttachDbFileName=\"|DataDirectory|\\DataBaseRobot.mdf\";Connect Timeout=1"))
            {
                conSql.Open();

                var orderLogForSelectedSecidAndOrderNo681 =
                    conSql.Query<Table14FortsOrdlogOrdersLogModel>(
                        $"SELECT * FROM Table14FortsOrdlogOrdersLogModel ORDER BY sys_time, local_time, NumPerMicroSec")
                            .AsList();
                list.AddRange(orderLogForSelectedSecidAndOrderNo681);

                conSql.Close();

                var listOrders = list.OrderBy(x => x.sys_time).ThenBy(x => x.NumPerMicroSec).ToList();
                List<IOrdersLog> listOrder = new List<IOrdersLog>();
                foreach (var item in listOrders)
                {
                    listOrder.Add((IOrdersLog)item);
                }

                return listOrder;
            }
        }

        /// <summary>
        /// Create DataBase DataBaseRobot.mdf
        /// </summary>
        private void CreateDateBaseMdf()
        {
            // Copies the database file from a path relative to the current directory into a fixed
            // temp folder, creating the folder when it is missing and replacing any existing copy.
            // File.Copy throws if the source file is absent.
            string dbName = "DataBaseRobot.mdf";

            if (Directory.Exists(@"C:\Temp"))
            {
                if (System.IO.File.Exists(@"C:\Temp\" + dbName))
                    System.IO.File.Delete(@"C:\Temp\" + dbName);
                System.IO.File.Copy(@"..\Debug\DataBase\DataBaseRobot.mdf", @"C:\Temp\" + dbName, true);
            }
            else
            {
                Directory.CreateDirectory(@"C:\Temp");
                System.IO.File.Copy(@"..\Debug\DataBase\DataBaseRobot.mdf", @"C:\Temp\" + dbName, true);
            }
        }

        /// <summary>
        /// Maps a tick onto a Ticks row: price and volume come from the bid side, time is converted
        /// for the database, and BuySell is fixed to "S". NoSystem, DealNo and NumPerMicroSec are
        /// not set and so take the Ticks defaults.
        /// </summary>
        public void AddNewTick(ITick tick)
        {
            using (SqlConnection conSql =
                new SqlConnection(
                    "Data Source=(LocalDB)\\v11.0;Integrated Security=True;AttachDbFileName=\"|DataDirectory|\\DataBaseRobot.mdf\";"))
            {
                conSql.Open();

                Ticks tickOutput = new Ticks()
                {
                    Symbol = tick.Symbol.SecurityDescription.Name,
                    Classcode = tick.Symbol.SecurityDescription.Class,
                    Price = tick.PriceBid,
                    Quantity = tick.VolumeBid,
                    Time = ConvertStructTicks.ConvertTimeToDataBaseModel(tick.Time),
                    BuySell = "S"
                };

                conSql.Execute(
                    @"INSERT INTO Ticks (Symbol,ClassCode, Price, Quantity, NoSystem, Time, BuySell, DealNo, NumPerMicroSec) VALUES (@Symbol, @Classcode, @Price, @Quantity,@NoSystem, @Time, @BuySell, @DealNo, @NumPerMicroSec)",
                    tickOutput);
                conSql.Close();
            }
        }

        /// <summary>
        /// Export is skipped when today falls inside one of three fixed calendar windows on a given
        /// weekday. DayOfWeek casts to 0 for Sunday through 6 for Saturday, so "&gt;= 6" matches
        /// Saturday only and "== 0" matches Sunday only.
        /// </summary>
        public void SaveTickToScv()
        {
            var date = DateTime.Now;
            if ((date.Date >= new DateTime(2016, 03, 15) &&
                 date.Date <= new DateTime(2016, 12, 15)) &&
                ((int)date.Date.DayOfWeek >= 6))
            {
            }
            else
            {
                if ((date.Date >= new DateTime(2015, 03, 15) &&
                     date.Date <= new DateTime(2015, 09, 15)) &&
                    ((int)date.Date.DayOfWeek >= 6))
                {
                }
                else
                {
                    if ((date.Date >= new DateTime(2014, 3, 14) &&
                         date.Date <= new DateTime(2014, 09, 16)) &&
                        ((int)date.Date.DayOfWeek == 0))
                    {
                    }
                    else
                    {
                        // A null _ticks counts as 0, and export needs more than one tick, so a
                        // single tick is neither written nor removed from the database.
                        int tickReal = _ticks != null ? _ticks.Count : 0;
                        if (tickReal > 1)
                        {
                            Rootobject rootobject = new Rootobject
                            {
                                code = 0,
                                data = new Datum
                                {
                                    columns = new Columns { },
                                    data = _ticks
                                }
                            };
                            var json =
                                Newtonsoft.Json.JsonConvert.SerializeObject(rootobject,
                                    Newtonsoft.Json.Formatting.Indented);

                            // The file name is built as {day}_{month}{year}.json, with month and
                            // year written without a separator.
                            int d = DateTime.Now.Day;
                            int s = DateTime.Now.Year;
                            int m = DateTime.Now.Month;
                            string pathsFile =
                                Path.Combine(Environment.CurrentDirectory,
                                    $"TicksRepository\\tickMOEXDataBaseOnlyOne");
                            if (!Directory.Exists(pathsFile))
                            {
                                Directory.CreateDirectory(pathsFile);
                            }
                            string path =
                                Path.Combine(Environment.CurrentDirectory,
                                    $"TicksRepository\\tickMOEXDataBaseOnlyOne\\{d}_{m}{s}.json");
                            // Any existing file for the same name is deleted first, so
                            // AppendAllText writes a fresh file rather than appending a second
                            // JSON document to an earlier one.
                            if (File.Exists(path))
                            {
                                File.Delete(path);
                            }

                            File.AppendAllText(path, json);
                            // The tick table is emptied only after the file has been written. If
                            // writing throws, the rows stay in the database.
                            DeleteTickFromDb();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same date checks and export as SaveTickToScv(), but it serializes the given list, which
        /// must not be null because Count is read directly. The file name carries a leading "1"
        /// before the day.
        /// </summary>
        public void SaveTickToScv(List<ITick> ticks)
        {
            var date = DateTime.Now;
            if ((date.Date >= new DateTime(2016, 03, 15) &&
                 date.Date <= new DateTime(2016, 12, 15)) &&
                ((int)date.Date.DayOfWeek >= 6))
            {
            }
            else
            {
                if ((date.Date >= new DateTime(2015, 03, 15) &&
                     date.Date <= new DateTime(2015, 09, 15)) &&
                    ((int)date.Date.DayOfWeek >= 6))
                {
                }
                else
                {
                    if ((date.Date >= new DateTime(2014, 3, 14) &&
                         date.Date <= new DateTime(2014, 09, 16)) &&
                        ((int)date.Date.DayOfWeek == 0))
                    {
                    }
                    else
                    {
                        if (ticks.Count > 1)
                        {
                            Rootobject rootobject = new Rootobject
                            {
                                code = 0,
                                data = new Datum
                                {
                                    columns = new Columns { },
                                    data = ticks
                                }
                            };
                            var json =
                                Newtonsoft.Json.JsonConvert.SerializeObject(rootobject,
                                    Newtonsoft.Json.Formatting.Indented);

                            int d = DateTime.Now.Day;
                            int s = DateTime.Now.Year;
                            int m = DateTime.Now.Month;
                            string pathsFile =
                                Path.Combine(Environment.CurrentDirectory,
                                    $"TicksRepository\\tickMOEXDataBaseOnlyOne");
                            if (!Directory.Exists(pathsFile))
                            {
                                Directory.CreateDirectory(pathsFile);
                            }
                            string path =
                                Path.Combine(Environment.CurrentDirectory,
                                    $"TicksRepository\\tickMOEXDataBaseOnlyOne\\1{d}_{m}{s}.json");
                            if (File.Exists(path))
                            {
                                File.Delete(path);
                            }

                            File.AppendAllText(path, json);
                            DeleteTickFromDb();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Converts one order into an OrdersLog model, derives status and direction codes from the
        /// listOrdersLog grouping and a clamped time difference, and then routes the order to its
        /// grid table and to TradesManager. The connection created here is only disposed and no
        /// query runs.
        /// </summary>
        public void AddNewOrdersLog(IOrdersLog orderLog)
        {
            List<SymbolIdSaveToCsv> listTicksBy = new List<SymbolIdSaveToCsv>();
            List<SymbolIdSaveToCsv> listOrdersLogBy = new List<SymbolIdSaveToCsv>();
            // Both lists are reset on every call, so a later SaveTickToScv() sees no ticks and
            // writes nothing.
            _ticks = new List<ITick>();
            _listOrdersLog = new List<IOrdersLog>();

            using (SqlConnection conSql =
                new SqlConnection(
                    "Data Source=(LocalDB)\\v11.0;Integrated Security=True;AttachDbFileName=\"|DataDirectory|\\DataBaseRobot.mdf\";Connect Timeout=1"))
            {
                var model = new OrdersLog();
                // Names longer than 24 characters are cut to 23 by Remove(23), while a name of
                // exactly 24 is kept whole. For example, 30 characters become 23. Class codes
                // longer than 11 characters are cut to 11.
                if (orderLog.Symbol.SecurityDescription.Name.Length > 24)
                {
                    model.Symbol = orderLog.Symbol.SecurityDescription.Name.Remove(23);
                }
                else
                {
                    model.Symbol = orderLog.Symbol.SecurityDescription.Name;
                }
                model.ClassCode = orderLog.Symbol.SecurityDescription.Class.Length > 11
                    ? orderLog.Symbol.SecurityDescription.Class.Remove(11)
                    : orderLog.Symbol.SecurityDescription.Class;
                // For the character '0', the status is 4 when no grouping exists, 5 when the
                // grouping is empty and 6 when a group matches the symbol and class. With no match
                // the model keeps its default. Any other character is stored as its character
                // code, so '1' becomes 49.
                if (orderLog.StatusOrder == '0')
                {
                    if (listOrdersLog == null)
                    {
                        model.StatusOrder = 4;
                    }
                    else
                    {
                        if (listOrdersLog.Count == 0)
                        {
                            model.StatusOrder = 5;
                        }
                        else
                        {
                            bool isClose = listOrdersLog.Any(x => Equals(x.Symbol, orderLog.Symbol.SecurityDescription.Name) && Equals(x.ClassCode, orderLog.Symbol.SecurityDescription.Class));

                            if (isClose)
                            {
                                model.StatusOrder = 6;
                            }
                        }
                    }
                }
                else
                {
                    model.StatusOrder = (int)orderLog.StatusOrder;
                }

                model.SecId = orderLog.Symbol.SecurityId.DbId;
                model.Id_Ord = orderLog.OrderNo;
                model.OrderNo = orderLog.OrderNo;
                model.Price = (double)orderLog.Price;

                //1) Ask 2) Bid 3) Купленные вне спреда 4) Проданные вне спреда 5) Купленные в спреде или по рынку 6) Проданные в спреде или по рынку
                // SELL и BUY - цена заявки д.б. больше/меньше максимума/мин. спроса.
                if (orderLog.Dir == int.MinValue)
                {
                    if ((listOrdersLog == null) || (listOrdersLog.Count == 0))
                    {
                        orderLog.Dir = 3;
                    }
                    else
                    {
                        bool existOrder =
                            listOrdersLog.Any(
                                x => x.ordersLogList != null && x.ordersLogList.Any(o => o != null && o.Symbol.SecurityId.DbId == orderLog.Symbol.SecurityId.DbId));
                        if (existOrder == false)
                        {
                            orderLog.Dir = 3;
                        }
                        else
                        {
                            List<IOrdersLog> listO =
                                listOrdersLog.Where(x => x.ordersLogList != null).SelectMany(x => x.ordersLogList)
                                    .Where(o => o != null && o.Symbol.SecurityId.DbId == orderLog.Symbol.SecurityId.DbId).ToList();
                            // listO is non-empty here because existOrder was true, so Max and Min
                            // cannot throw for an empty sequence. For example, with history prices
                            // 100 and 105, a buy at 106 sets Dir 1 and a sell at 99 sets Dir 2.
                            decimal maxOrdersPrice = listO.Max(x => x.Price);
                            decimal minOrdersPrice = listO.Min(x => x.Price);
                            if (orderLog.Action == OrderAction.Buy)
                            {
                                if (orderLog.Price > maxOrdersPrice)
                                {
                                    orderLog.Dir = 1;
                                }
                                else
                                {
                                    orderLog.Dir = 5;
                                }
                            }
                            else
                            {
                                if (orderLog.Price < minOrdersPrice)
                                {
                                    orderLog.Dir = 2;
                                }
                                else
                                {
                                    orderLog.Dir = 6;
                                }
                            }
                        }
                    }

                    // model.Dir is overwritten with 5 for a buy or 6 for any other action, so the
                    // value computed above survives only on orderLog.
                    model.Dir = (int)orderLog.Dir;
                    if (orderLog.Action == OrderAction.Buy)
                    {
                        model.Dir = 5;
                    }
                    else
                    {
                        model.Dir = 6;
                    }
                }
                else
                {
                    model.Dir = (int)orderLog.Dir;
                }

                model.Amount = (int)orderLog.VisibleQuantity;
                model.Amount_rest = (int)orderLog.Quantity;
                model.Deal_Price = (double)orderLog.Price;
                model.Deal_Type = 5;
                model.Fill = orderLog.Fills;

                // LastTime is the local time converted by ConvertStructTicks and then turned into
                // a long through ToInt64.
                model.LastTime =
                    ConvertStructTicks.ConvertTimeFromDataBaseModelToMOEXOLD(orderLog.LocalTime.Time).ToInt64();

                model.Market = 2;
                model.Flags = 44;
                model.Time = ConvertStructTicks.ConvertTimeMOEXIntToDataBaseModelDateTime(orderLog.Time);
                model.LocalTime = ConvertStructTicks.ConvertTimeMOEXIntToDataBaseModelDateTime(orderLog.LocalTime.Time);
                // Income is the difference between Time and LocalTime divided by 1000. For
                // example, 5,000,000 and 4,900,000 give 100, which is kept. A raw difference of
                // 200,000 gives 200, which lies outside ±125, is printed to debug output and
                // replaced by 0.
                decimal time = ((Decimal)orderLog.Time.Time) / 1000;
                decimal localTime = ((Decimal)orderLog.LocalTime.Time) / 1000;
                model.Income = time - localTime;

                if ((model.Income < -125) || (model.Income > 125))
                {
                    Debug.Print(model.Income.ToString());
                    model.Income = 0;
                }

                InitialiseTables.InitTableOrdersLog(null, model.Symbol, model.ClassCode);

                // When storage holds no table whose Id equals SecId, only the symbol is registered
                // with the table factory, and this order is not added to any grid. Otherwise the
                // original orderLog, not the model, goes to that table.
                if (!_storage.ListTablesOrderLog.Any(x => x.Id == model.SecId))
                {
                    TheFactoryTable.Instance.AddSymbolToList(model.Symbol);
                }
                else
                {
                    var ordersLogTable = _storage.ListTablesOrderLog.FirstOrDefault(x => x.Id == model.SecId);
                    ordersLogTable.AddModelToDataGrid(orderLog);
                }
                // TradesManager receives the built model only when LocalTime is set.
                if (model.LocalTime != null)
                {
                    TradesManager.Instance.UpdateOrderLog(model);
                }
            }
        }

        public void SaveOrdersLogPlaza2ToCsv()
        {
            DataTable datatable = new DataTable();
        }

        /// <summary>
        /// Replaces listOrdersLog with a fresh grouping of the given orders by symbol name and
        /// class, then inserts each group into the order-log table. This grouping is what later
        /// AddNewOrdersLog calls read. The rows go to the database, and no file is written here.
        /// </summary>
        public void SaveOrdersLogPlaza2ToCsv(List<IOrdersLog> orderLog)
        {
            _listOrdersLog = orderLog;
            listOrdersLog = new List<SymbolIdSaveToCsv>();

            foreach (var order in _listOrdersLog)
            {
                // Each order triggers a linear search through the groups built so far, comparing
                // the stored object fields through ToString against the order's name and class.
                SymbolIdSaveToCsv symbolIdSaveToCsv = listOrdersLog.Where(x => (x.Symbol.ToString() == order.Symbol.SecurityDescription.Name)
                                                                           && (x.ClassCode.ToString() == order.Symbol.SecurityDescription.Class)).Select(x => x).FirstOrDefault();
                if (symbolIdSaveToCsv == null)
                {
                    symbolIdSaveToCsv = new SymbolIdSaveToCsv();
                    symbolIdSaveToCsv.Symbol = order.Symbol.SecurityDescription.Name;
                    symbolIdSaveToCsv.ClassCode = order.Symbol.SecurityDescription.Class;
                    symbolIdSaveToCsv.ordersLogList = new List<IOrdersLog>();
                    listOrdersLog.Add(symbolIdSaveToCsv);
                }

                symbolIdSaveToCsv.ordersLogList.Add(order);
            }

            foreach (var symbol in listOrdersLog)
            {
                // Column names must equal the @parameter names in the INSERT below, because each
                // row becomes a DynamicParameters built from a name-to-value map.
                DataTable datatable = new DataTable();

                datatable.Columns.Add("Symbol", typeof(string));
                datatable.Columns.Add("ClassCode", typeof(string));
                datatable.Columns.Add("Time", typeof(long));
                datatable.Columns.Add("Time_mcs", typeof(DateTime));
                datatable.Columns.Add("SessId", typeof(string));
                datatable.Columns.Add("OrderNo", typeof(int));
                datatable.Columns.Add("Id_Ord", typeof(int));
                datatable.Columns.Add("Moment", typeof(long));
                datatable.Columns.Add("Date_start", typeof(long));
                datatable.Columns.Add("Fill", typeof(int));
                datatable.Columns.Add("Dir", typeof(int));
                datatable.Columns.Add("Status", typeof(int));
                datatable.Columns.Add("Amount", typeof(int));
                datatable.Columns.Add("Amount_rest", typeof(int));
                datatable.Columns.Add("Price", typeof(decimal));
                datatable.Columns.Add("Type", typeof(int));
                datatable.Columns.Add("Info", typeof(string));
                datatable.Columns.Add("Subconto", typeof(byte[]));
                datatable.Columns.Add("Market", typeof(int));
                datatable.Columns.Add("Flags", typeof(long));
                datatable.Columns.Add("Id_Deal_Multileg", typeof(long));
                datatable.Columns.Add("Moment_Multileg", typeof(long));
                datatable.Columns.Add("CODE_VCB", typeof(string));
                datatable.Columns.Add("Oi", typeof(long));
                datatable.Columns.Add("Deal_Price", typeof(decimal));
                datatable.Columns.Add("Iceberg_Validity_Type", typeof(int));
                datatable.Columns.Add("Tst", typeof(int));
                datatable.Columns.Add("Kind", typeof(int));
                datatable.Columns.Add("Deal_Type", typeof(int));
                datatable.Columns.Add("Disclose_Amount", typeof(long));
                datatable.Columns.Add("Auto_Cover", typeof(string));
                datatable.Columns.Add("Moment_MP", typeof(long));
                datatable.Columns.Add("Auto_Reject", typeof(string));
                datatable.Columns.Add("SENDER_CODE", typeof(string));
                datatable.Columns.Add("AUTOREJECT_REASON", typeof(string));
                datatable.Columns.Add("IS_OVER_MAX_LIMIT", typeof(int));
                datatable.Columns.Add("OPTION_PRICE", typeof(decimal));
                datatable.Columns.Add("LAST_FIXING_DATE", typeof(long));
                datatable.Columns.Add("ID_FAIRLY_PRICE", typeof(int));
                datatable.Columns.Add("MAX_NOMINAL_AMOUNT", typeof(decimal));
                datatable.Columns.Add("FORS_CODE", typeof(string));
                datatable.Columns.Add("COMPANY_CODE_ENG", typeof(string));
                datatable.Columns.Add("SENDER_CODE_ENG", typeof(string));
                datatable.Columns.Add("USER_ID", typeof(int));
                datatable.Columns.Add("ID_COMBO", typeof(long));
                datatable.Columns.Add("sys_time", typeof(long));
                datatable.Columns.Add("local_time", typeof(long));
                datatable.Columns.Add("SecurityIdExpDate", typeof(long));
                datatable.Columns.Add("SecId", typeof(int));
                datatable.Columns.Add("NumPerMicroSec", typeof(int));

                // Null entries in a group are skipped and produce no row.
                foreach (var rowData in symbol.ordersLogList)
                {
                    if (rowData == null)
                    {
                        continue;
                    }

                    var symbolSelect = rowData.Symbol;
                    var secId = symbolSelect.SecurityId;

                    string sym = symbolSelect.SecurityDescription.Name;
                    string cc = symbolSelect.SecurityDescription.Class;
                    // DataRowCollection.Add assigns values by position, so this argument order
                    // must match the order in which the columns were added. The symbol is cut to
                    // its first 24 characters here, while AddNewOrdersLog keeps 23. OrderNo and
                    // NumPerMicroSec are written as 0, and sys_time and local_time hold the Ticks
                    // of the midnight of their dates.
                    datatable.Rows.Add(sym.Length > 24 ? sym.Substring(0, 24) : sym, cc, rowData.Time.Time,
                        ConvertStructTicks.ConvertTimeTableOrdersLogToDataBaseModel(rowData.Time.Time),
                        rowData.Sess_Id, 0, rowData.Id_Ord, rowData.LocalTime.Time,
                        rowData.Date_start, rowData.Fills, rowData.Dir, rowData.StatusOrder, rowData.VisibleQuantity,
                        rowData.Quantity, rowData.Price, rowData.Type, rowData.Info,
                        rowData.Subconto, rowData.Market, rowData.Flags, rowData.Id_Deal_Multileg,
                        rowData.Moment_Multileg, rowData.CODE_VCB, rowData.Oi, rowData.Deal_Price,
                        rowData.Iceberg_Validity_Type, rowData.Tst, rowData.Kind, rowData.Deal_Type,
                        rowData.Disclose_Amount, rowData.Auto_Cover, rowData.Moment_MP, rowData.Auto_Reject,
                        rowData.Sender_Code, rowData.Autoreject_Reason, rowData.Is_Over_Max_Limit,
                        rowData.Option_Price, rowData.Last_Fixing_Date, rowData.Id_Fairly_Price,
                        rowData.Max_Nominal_Amount, rowData.Fors_Code, rowData.Company_Code_ENG,
                        rowData.Sender_Code_ENG, rowData.User_Id, rowData.Id_Combo,
                        rowData.Time.Date.Date.Ticks, rowData.LocalTime.Date.Date.Ticks, rowData.SecurityIdExpDate,
                        rowData.Symbol.SecurityId.DbId, 0);
                }

                using (SqlConnection conSql =
                    new SqlConnection(
                        "Data Source=(LocalDB)\\v11.0;Integrated Security=True;AttachDbFileName=\"|DataDirectory|\\DataBaseRobot.mdf\";Connect Timeout=1"))
                {
                    conSql.Open();

                    // DBNull cells are turned into null before binding. Dapper runs the INSERT
                    // once per parameter set, so a group of n rows means n statements on this
                    // connection.
                    conSql.Execute(
                        @"INSERT INTO Table14FortsOrdlogOrdersLogModel (Symbol, ClassCode, Time, Time_mcs, SessId, OrderNo, Id_Ord, Moment, Date_start, Fill, Dir, Status, Amount, Amount_rest, Price, Type,  Info, Subconto, Market, Flags, Id_Deal_Multileg, Moment_Multileg, CODE_VCB, Oi, Deal_Price, Iceberg_Validity_Type, Tst, Kind, Deal_Type, Disclose_Amount, Auto_Cover, Moment_MP, Auto_Reject, SENDER_CODE, AUTOREJECT_REASON, IS_OVER_MAX_LIMIT, OPTION_PRICE, LAST_FIXING_DATE, ID_FAIRLY_PRICE, MAX_NOMINAL_AMOUNT, FORS_CODE, COMPANY_CODE_ENG, SENDER_CODE_ENG, USER_ID, ID_COMBO, sys_time, local_time, SecurityIdExpDate, SecId, NumPerMicroSec) VALUES (@Symbol, @ClassCode, @Time, @Time_mcs, @SessId, @OrderNo, @Id_Ord, @Moment, @Date_start, @Fill, @Dir, @Status, @Amount, @Amount_rest, @Price, @Type,  @Info, @Subconto, @Market, @Flags, @Id_Deal_Multileg, @Moment_Multileg, @CODE_VCB, @Oi, @Deal_Price, @Iceberg_Validity_Type, @Tst, @Kind, @Deal_Type, @Disclose_Amount, @Auto_Cover, @Moment_MP, @Auto_Reject, @SENDER_CODE, @AUTOREJECT_REASON, @IS_OVER_MAX_LIMIT, @OPTION_PRICE, @LAST_FIXING_DATE, @ID_FAIRLY_PRICE, @MAX_NOMINAL_AMOUNT, @FORS_CODE,  @COMPANY_CODE_ENG, @SENDER_CODE_ENG, @USER_ID, @ID_COMBO, @sys_time, @local_time, @SecurityIdExpDate, @SecId, @NumPerMicroSec)",
                        datatable.Rows.Cast<DataRow>().Select(r => new DynamicParameters(datatable.Columns.Cast<DataColumn>().ToDictionary(c => c.ColumnName, c => r.IsNull(c) ? null : r[c]))).ToList());
                    conSql.Close();
                }
            }
        }

        /// <summary>
        /// Grouping bucket for one symbol and class pair. Symbol and ClassCode are stored as object
        /// and compared with ToString in SaveOrdersLogPlaza2ToCsv and with object Equals in
        /// AddNewOrdersLog.
        /// </summary>
        internal class SymbolIdSaveToCsv
        {
            public object Symbol;
            public object ClassCode;
            public List<IOrdersLog> ordersLogList;
            public List<ITick> ticksList;
            public object SymbolModel;

            /// <summary>
            /// Leaves every field null, so callers must assign ordersLogList before adding orders,
            /// as SaveOrdersLogPlaza2ToCsv does.
            /// </summary>
            internal SymbolIdSaveToCsv()
            {
            }
        }
    }
}
