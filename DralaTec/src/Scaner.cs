/*
 * Shared plumbing for a scanner. The virtual hooks have empty bodies, and the non-virtual helpers
 * fill the parameter, table-column and chart lists of a BaseScanerModel. The class then reconciles
 * those lists with saved settings and decides which table rows are visible. Candle data is
 * requested by raising OnSomething with a parameter object and then reading the instrument's
 * CollectionCandles. Logging and alerts go through a ServicePropertiesModel together with the
 * strategy description, so Service and DesParamStratetgy must be assigned first. Bsm must be set,
 * with the ScanerTable entries a helper indexes, before any table or parameter helper runs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BelbeNor;
using BelbeNor.Config;
using DralaTec.Logic;
using DralaTec.ScanerModel;
using DralaTec.Model.Interfaces;
using DralaTec.Model;
using BelbeNor.Table;

namespace DralaTec
{
    /// <summary>
    /// Its virtual methods do nothing here. The non-virtual helpers only read and append to the
    /// lists reached through Bsm, and they report duplicate or missing names through AddLogScaner
    /// instead of throwing.
    /// </summary>
    public class Scaner
    {
        #region delegate

        /// <summary>
        /// Add line in Service log
        /// </summary>
        /// <param name="mess">text line</param>
        public void AddLogScaner(string mess)
        {
            // Every "Scaner: ..." message in this class comes through here, tagged with the
            // current _desParamStratetgy. _service is dereferenced without a check, so Service
            // must be assigned before anything logs, including the catch blocks in
            // Raise_OnSomething and in the settings loaders.
            _service.AddLogScaner(mess, _desParamStratetgy);
        }

        /// <summary>
        /// Show alert message complete All strategies of All Instruments
        /// </summary>
        /// <param name="mess">text of alert</param>
        public void SendAlert(string mess)
        {
            // Uses the same _service and strategy description as AddLogScaner, so the same
            // precondition on Service applies.
            _service.SendAlert(mess, _desParamStratetgy);
        }

        #endregion

        #region supported code

        #region variable

        /// <summary>
        /// Backing field for Service and the only route to the log and alert sink; the Service
        /// setter replaces it wholesale.
        /// </summary>
        private ServicePropertiesModel _service;

        /// <summary>
        /// Information about Active Instrument!!!
        /// </summary>
        public ObservableCollection<IFinInfoInstrument> FinInfoList;

        /// <summary>
        /// Первый инструмент сканера, тип торгуемых инструментов и тип таймфрейма его свечей
        /// </summary>
        public string Instrument => FinInfoList != null && FinInfoList.Count > 0 ? FinInfoList[0].Seccode : null;

        public string TypeTorg { get; set; }

        public string TypePeriod { get; set; }

        /// <summary>
        /// Strategy description shared by several paths: logging (passed with every message), the
        /// four row-visibility thresholds, SetScanerSetting's saved column and chart layouts, and
        /// the board code in candle requests. Those paths dereference it, so it must be assigned
        /// before they run.
        /// </summary>
        private DescriptionParamStratetgiesModel _desParamStratetgy;

        /// <summary>
        /// for use user. Get description Parametrs Strategy
        /// </summary>
        public DescriptionParamStratetgiesModel DesParamStratetgy
        {
            get { return _desParamStratetgy; }
            // A new object here takes effect on the next log call, visibility pass or settings
            // load. Rows already marked visible or hidden are not re-evaluated by the assignment
            // itself.
            set { _desParamStratetgy = value; }
        }

        private List<IOrdersLog> _ordersLogPlaza2;

        public List<IOrdersLog> OrdersLogPlaza2
        {
            get { return _ordersLogPlaza2; }
            set { _ordersLogPlaza2 = value; }
        }

        private int _stratIndexOrdersLog;

        public int StratIndexOrdersLog
        {
            get { return _stratIndexOrdersLog; }
            set { _stratIndexOrdersLog = value; }
        }

        private int _endIndexOrdersLog;

        public int EndIndexOrdersLog
        {
            get { return _endIndexOrdersLog; }
            set { _endIndexOrdersLog = value; }
        }

        public List<IFinInfoInstrument> ScanerParamVisibleList;

        public event Something OnSomething;
        /// <summary>
        /// Within this class the event is raised by GetCandleSeries through Raise_OnSomething. The
        /// delegate returns void, so any result has to come back through objects the handler can
        /// reach, such as the IFinInfoInstrument.
        /// </summary>
        public delegate void Something(InnerClassForTranslateParam request);

        public void Raise_OnSomething(InnerClassForTranslateParam request)
        {
            // Copying the event into a local before the null check means a handler removed on
            // another thread between the check and the call cannot cause a null invocation.
            Something handler = OnSomething;
            {
                // With no subscribers the request is dropped silently: no log line is written, and
                // GetCandleSeries falls through to whatever CollectionCandles already holds.
                if (handler != null)
                {
                    try
                    {
                        // A multicast delegate runs its handlers in subscription order. If one
                        // throws, the handlers after it do not run for this request.
                        handler(request);
                    }
                    catch (Exception error)
                    {

                        // Only the exception message is logged and the exception is swallowed, so
                        // the caller carries on as if the raise had succeeded; the stack trace is
                        // not kept.
                        AddLogScaner("Scaner: " + error.Message);
                    }

                }
            }
        }

        public BelbeNor.BaseClass.ICandlesSeries GetCandleSeries(IFinInfoInstrument finInfo, int interval, EnumTypeTimeFrame type)
        {
            // Builds one request from the board code in _desParamStratetgy, the interval argument,
            // the time frame turned into text by GetTypeTimeFrame and three values read from
            // finInfo, then hands it to the subscribers synchronously. The remaining initializer
            // values are constants sent unchanged on every call. A null finInfo or
            // _desParamStratetgy throws here, before the raise, rather than being logged.
            Raise_OnSomething(
                new InnerClassForTranslateParam()
                {
                    B = _desParamStratetgy.CodeOfBoard,
                    C = finInfo.Mfc,
                    E = 4,
                    I = interval,
                    J = GetTypeTimeFrame(type),
                    ToGetValueRab = true,
                    F = finInfo.StratMFC,
                    T = finInfo.Tf,
                });
            // The result is read from finInfo after the raise returns, so it shows either data a
            // handler stored in CollectionCandles during the raise or what was there before. Both
            // branches amount to returning CollectionCandles itself, null included.
            if (finInfo.CollectionCandles != null)
                return finInfo.CollectionCandles;
            else
                return null;
        }

        private string GetTypeTimeFrame(EnumTypeTimeFrame typeTimeFrameCompress)
        {
            // Maps each enum member to the text carried in the request; for example,
            // TypeTimeFrameMinutes becomes "Minutes" and TypeTimeFrameTicks becomes "Ticks".
            switch (typeTimeFrameCompress)
            {
                case EnumTypeTimeFrame.TypeTimeFrameTicks:
                    return "Ticks";
                case EnumTypeTimeFrame.TypeTimeFrameSeconds:
                    return "Seconds";
                case EnumTypeTimeFrame.TypeTimeFrameMinutes:
                    return "Minutes";
                case EnumTypeTimeFrame.TypeTimeFrameDays:
                    // Days, Week and Month all produce this same text, so a receiver cannot tell
                    // the three apart from this field alone.
                    return "CompresDays";
                case EnumTypeTimeFrame.TypeTimeFrameWeek:
                    return "CompresDays";
                case EnumTypeTimeFrame.TypeTimeFrameMonth:
                    return "CompresDays";
                default:
                    // Reached only when an integer outside the six named members is cast to
                    // EnumTypeTimeFrame.
                    return "";
            }
        }

        /// <summary>
        /// Nested inside Scaner, so outside callers write Scaner.EnumTypeTimeFrame. The members use
        /// default numbering from zero, so reordering them changes the integer behind each name for
        /// any value stored or cast as a number.
        /// </summary>
        public enum EnumTypeTimeFrame
        {
            TypeTimeFrameTicks,
            TypeTimeFrameSeconds,
            TypeTimeFrameMinutes,
            TypeTimeFrameDays,
            TypeTimeFrameWeek,
            TypeTimeFrameMonth
        };

        #endregion

        #region Service Parameters

        /// <summary>
        /// Must be assigned before any logging or alerting. Assigning a different model redirects
        /// all later log lines and alerts from this scanner.
        /// </summary>
        public ServicePropertiesModel Service
        {
            get { return _service; }
            set { _service = value; }
        }

        #endregion

        #region event sorting
        public void SetVisibleRowIndex(IFinInfoInstrument fin)
        {
            // Walks every entry of the first table's row list and sets Visible by comparing each
            // row's Row number with ScanerVisibleInstrumentsInTable100. fin.TableScanerRow itself
            // must not be null, because Count is read before any entry.
            for (int i = 0; i < fin.TableScanerRow.Count; i++)
            {
                // Null slots are skipped and left as they are; only existing rows are changed.
                if (fin.TableScanerRow[i] != null)
                {
                    // The comparison is inclusive. With a threshold of 10, a row whose Row is 10
                    // is shown and one whose Row is 11 is hidden; a threshold of 0 hides every row
                    // numbered 1 or above.
                    if (fin.TableScanerRow[i].Row <= _desParamStratetgy.ScanerVisibleInstrumentsInTable100)
                    {
                        fin.TableScanerRow[i].Visible = true;
                    }
                    else
                    {
                        fin.TableScanerRow[i].Visible = false;
                    }
                }
            }
        }

        public void SetVisibleRowIndex2(IFinInfoInstrument fin)
        {
            // Same pass as SetVisibleRowIndex, but over TableScanerRow2 and its own threshold, so
            // each table's visible count is decided independently of the others.
            for (int i = 0; i < fin.TableScanerRow2.Count; i++)
            {
                if (fin.TableScanerRow2[i] != null)
                {
                    // ScanerVisibleInstrumentsInTable200 governs the second table only; a Row
                    // equal to it is still shown.
                    if (fin.TableScanerRow2[i].Row <= _desParamStratetgy.ScanerVisibleInstrumentsInTable200)
                    {
                        fin.TableScanerRow2[i].Visible = true;
                    }
                    else
                    {
                        fin.TableScanerRow2[i].Visible = false;
                    }
                }
            }
        }

        public void SetVisibleRowIndex3(IFinInfoInstrument fin)
        {
            // Third-table pass over TableScanerRow3, skipping null entries like the other passes.
            for (int i = 0; i < fin.TableScanerRow3.Count; i++)
            {
                if (fin.TableScanerRow3[i] != null)
                {
                    // Compared with <= against ScanerVisibleInstrumentsInTable300. For example, a
                    // threshold of 5 shows rows numbered up to 5 and hides row 6.
                    if (fin.TableScanerRow3[i].Row <= _desParamStratetgy.ScanerVisibleInstrumentsInTable300)
                    {
                        fin.TableScanerRow3[i].Visible = true;
                    }
                    else
                    {
                        fin.TableScanerRow3[i].Visible = false;
                    }
                }
            }
        }

        public void SetVisibleRowIndex4(IFinInfoInstrument fin)
        {
            // Fourth and last visibility pass. No method in this class sets Visible on rows of
            // tables five to eight after GetNewRow5 to GetNewRow8 create them hidden.
            for (int i = 0; i < fin.TableScanerRow4.Count; i++)
            {
                if (fin.TableScanerRow4[i] != null)
                {
                    // ScanerVisibleInstrumentsInTable400 is the cut-off; rows numbered above it
                    // are hidden.
                    if (fin.TableScanerRow4[i].Row <= _desParamStratetgy.ScanerVisibleInstrumentsInTable400)
                    {
                        fin.TableScanerRow4[i].Visible = true;
                    }
                    else
                    {
                        fin.TableScanerRow4[i].Visible = false;
                    }
                }
            }
        }
        #endregion

        #region settings of Scaner Staretegy

        /// <summary>
        /// load settings user before start
        /// </summary>
        internal void SetScanerSetting()
        {
            // Pairs ScanerTable[0] to [3] with List100LineLoad to List400LineLoad to restore saved
            // column visibility. Only columns already added can be matched, so this must run after
            // the tables' columns exist. ScanerTable is indexed directly, so when it is not null
            // it must hold at least four entries, or the check for the first missing index throws.
            if (Bsm.ScanerTable != null && Bsm.ScanerTable[0] != null && Bsm.ScanerTable[0].ColumnForRowTableScaner != null)
                ColumnsSettingsLineLoad(Bsm.ScanerTable[0].ColumnForRowTableScaner, _desParamStratetgy.List100LineLoad);

            // Second table pairs with List200LineLoad. Each table is guarded separately, so a null
            // entry here skips only this table.
            if (Bsm.ScanerTable != null && Bsm.ScanerTable[1] != null && Bsm.ScanerTable[1].ColumnForRowTableScaner != null)
                ColumnsSettingsLineLoad(Bsm.ScanerTable[1].ColumnForRowTableScaner, _desParamStratetgy.List200LineLoad);
            // Third table pairs with List300LineLoad. A null saved list is not checked here: once
            // there is a live column to compare, it throws inside ColumnsSettingsLineLoad and is
            // logged there.
            if (Bsm.ScanerTable != null && Bsm.ScanerTable[2] != null && Bsm.ScanerTable[2].ColumnForRowTableScaner != null)
                ColumnsSettingsLineLoad(Bsm.ScanerTable[2].ColumnForRowTableScaner, _desParamStratetgy.List300LineLoad);
            // Fourth table pairs with List400LineLoad. Tables beyond the fourth receive no saved
            // visibility from this method.
            if (Bsm.ScanerTable != null && Bsm.ScanerTable[3] != null && Bsm.ScanerTable[3].ColumnForRowTableScaner != null)
                ColumnsSettingsLineLoad(Bsm.ScanerTable[3].ColumnForRowTableScaner, _desParamStratetgy.List400LineLoad);

            // Charts are matched by position. The first entry of ScanerColChart, meaning the chart
            // added first by any AddChart method, receives Chart1LineLoad, the second receives
            // Chart2LineLoad, and so on. Unlike the tables, Count is checked, so a short list just
            // skips the remaining layouts.
            if (Bsm.ScanerColChart != null && Bsm.ScanerColChart.Count > 0)
                ChartSettingsLineLoad(Bsm.ScanerColChart[0].ChartSettings, _desParamStratetgy.Chart1LineLoad);
            // Second chart in list order takes Chart2LineLoad.
            if (Bsm.ScanerColChart != null && Bsm.ScanerColChart.Count > 1)
                ChartSettingsLineLoad(Bsm.ScanerColChart[1].ChartSettings, _desParamStratetgy.Chart2LineLoad);
            // Third chart in list order takes Chart3LineLoad.
            if (Bsm.ScanerColChart != null && Bsm.ScanerColChart.Count > 2)
                ChartSettingsLineLoad(Bsm.ScanerColChart[2].ChartSettings, _desParamStratetgy.Chart3LineLoad);
            // Fourth chart in list order takes Chart4LineLoad. A fifth chart, if added, gets no
            // saved layout.
            if (Bsm.ScanerColChart != null && Bsm.ScanerColChart.Count > 3)
                ChartSettingsLineLoad(Bsm.ScanerColChart[3].ChartSettings, _desParamStratetgy.Chart4LineLoad);
        }

        /// <summary>
        /// Copies ShowColum from the saved columns onto the live columns with the same Name. Saved
        /// names with no live match, and columns added after this runs, are left alone. If saved
        /// names repeat, the last one in LoadScanerColumn wins, because the inner loop keeps
        /// overwriting.
        /// </summary>
        private void ColumnsSettingsLineLoad(List<ScanerParamModel> BaseScanerColumn, List<ScanerParamModel> LoadScanerColumn)
        {
            try
            {
                // The nested scan costs live count times saved count comparisons; for example, 20
                // live and 20 saved columns mean 400 name checks.
                for (int y = 0; y < BaseScanerColumn.Count; y++)
                {
                    for (int i = 0; i < LoadScanerColumn.Count; i++)
                    {
                        // Plain case-sensitive string equality, so a renamed column no longer
                        // picks up its saved visibility.
                        if (BaseScanerColumn[y].Name == LoadScanerColumn[i].Name)
                        {
                            // Only visibility is restored; the live column's Value, Type and
                            // position stay as they were added.
                            BaseScanerColumn[y].ShowColum = LoadScanerColumn[i].ShowColum;
                        }
                    }
                }
            }
            catch (Exception error)
            {
                // Any exception, such as a null saved list, stops the copy partway. Columns
                // already visited keep their restored value, and the rest keep the visibility they
                // were added with.
                AddLogScaner("Scaner: " + error.Message);
            }
        }

        /// <summary>
        /// Works on the chart's own ChartSettings collection and changes its items in place.
        /// </summary>
        private void ChartSettingsLineLoad(ObservableCollection<ChartLineSettingScanerModel> ChartSettings, ScanerColChartModel ScanerChart)
        {
            try
            {
                // This loop walks the saved lines and copies visibility and color into the chart's
                // settings with the same Name; note the arguments run the other way round from
                // ColumnsSettingsLineLoad, so the first argument is the one modified.
                for (int y = 0; y < ScanerChart.ColChartLine.Count; y++)
                {
                    // Every live setting is compared with each saved line. Live duplicates are all
                    // updated, and the last saved line with a given Name decides the final values.
                    for (int i = 0; i < ChartSettings.Count; i++)
                    {
                        if (ScanerChart.ColChartLine[y].Name == ChartSettings[i].Name)
                        {
                            // Visibility and Color are copied together; a saved line never changes
                            // Name or any other property of the live setting.
                            ChartSettings[i].ShowColum = ScanerChart.ColChartLine[y].ShowColum;
                            ChartSettings[i].Color = ScanerChart.ColChartLine[y].Color;
                        }
                    }
                }
            }
            catch (Exception error)
            {
                // Logged and swallowed like the column loader. A null ColChartLine or
                // ChartSettings ends the copy for this chart only, since each chart is loaded by
                // its own call.
                AddLogScaner("Scaner: " + error.Message);
            }

        }
        #endregion

        #region The code is common for all scanners

        #region load baseScaner

        /// <summary>
        /// Holds the model whose ScanerColumn, ScanerTable and ScanerColChart lists every Add,
        /// GetIndex, GetNewRow and SetName method here reads. None of those methods checks _bsm
        /// itself for null.
        /// </summary>
        ScanerModel.BaseScanerModel _bsm;

        /// <summary>
        /// Internal, so only code in the same assembly can swap the model. After a swap, every
        /// helper works on the new model's lists, and entries added to the previous one are no
        /// longer reached.
        /// </summary>
        internal ScanerModel.BaseScanerModel Bsm
        {
            get { return _bsm; }
            set { _bsm = value; }
        }


        /// <summary>
        /// Basic function of launching of a strategy on candles 
        /// </summary>
        public virtual void Execute() { }

        /// <summary>
        /// Base body does nothing; as with Execute, any work here comes from an override.
        /// </summary>
        public virtual void GetAttributeScaner()
        { }


        /// <summary>
        /// Base body does nothing; the AddScanerParam overloads below are the helpers that fill
        /// Bsm.ScanerColumn.
        /// </summary>
        public virtual void SetScanerParams()
        { }

        /// <summary>
        /// Добавить параметр
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <param name="visible"></param>
        public void AddScanerParam(string name, double value, bool visible)
        {

            // Adds a double-typed entry to Bsm.ScanerColumn unless one with the same Name exists.
            // The check is a linear Find, so adding n distinct parameters costs about n(n-1)/2
            // comparisons; for ten parameters that is 45.
            bool add = true;
            if (Bsm.ScanerColumn != null)
            {
                // Find returns the first match or null. String == compares ordinally and
                // case-sensitively, so "Vol" and "vol" count as different parameters.
                ScanerParamModel spm = Bsm.ScanerColumn.Find(x => x.Name == name);
                if (spm != null)
                    add = false;
            }
            // One message covers two cases: a duplicate name and a null ScanerColumn list. In
            // both, nothing is added. For a duplicate, the existing entry keeps its original value
            // and visibility.
            if (Bsm.ScanerColumn != null && add)
                Bsm.ScanerColumn.Add(
                    new ScanerParamModel
                    {
                        Name = name,
                        Value = value,
                        ShowColum = visible,
                        Type = CfgBelbeNor.EnumScanerParamType.Double
                    });
            else
                AddLogScaner("Scaner: Exists param scaner BsmLp");

        }

        /// <summary>
        ///  Добавить параметр
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <param name="visible"></param>
        public void AddScanerParam(string name, int value, bool visible)
        {
            // Integer variant. The value lands in the same Value field as the double overload, and
            // only the Int type tag tells the two apart.
            bool add = true;
            if (Bsm.ScanerColumn != null)
            {
                ScanerParamModel spm = Bsm.ScanerColumn.Find(x => x.Name == name);

                if (spm != null)
                    add = false;
            }


            // Rejections here log "Exists param scaner Bsm", while the double overload logs
            // "BsmLp". The two texts show which overload refused a name.
            if (Bsm.ScanerColumn != null && add)
                Bsm.ScanerColumn.Add(
                    new ScanerParamModel
                    {
                        Name = name,
                        Value = value,
                        ShowColum = visible,
                        Type = CfgBelbeNor.EnumScanerParamType.Int
                    });
            else
                AddLogScaner("Scaner: Exists param scaner Bsm");

        }

        /// <summary>
        /// Добавить параметр
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <param name="visible"></param>
        public void AddScanerParam(string name, bool value, bool visible)
        {
            // Boolean variant. It stores into ValueBool and leaves Value at its default, so a
            // reader has to switch on Type to know which field holds the data.
            bool add = true;
            if (Bsm.ScanerColumn != null)
            {
                ScanerParamModel spm = Bsm.ScanerColumn.Find(x => x.Name == name);

                if (spm != null)
                    add = false;
            }


            if (Bsm.ScanerColumn != null && add)
                Bsm.ScanerColumn.Add(
                    new ScanerParamModel
                    {
                        Name = name,
                        ValueBool = value,
                        ShowColum = visible,
                        Type = CfgBelbeNor.EnumScanerParamType.Bool
                    });
            else
                AddLogScaner("Scaner: Exists param scaner Bsm");

        }

        /// <summary>
        ///  Добавить параметр
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <param name="visible"></param>
        public void AddScanerParam(string name, string value, bool visible)
        {
            // String variant stored in ValueString. Only the name is checked for duplicates; the
            // value is stored as given.
            bool add = true;
            if (Bsm.ScanerColumn != null)
            {
                ScanerParamModel spm = Bsm.ScanerColumn.Find(x => x.Name == name);

                if (spm != null)
                    add = false;
            }

            if (Bsm.ScanerColumn != null && add)
                Bsm.ScanerColumn.Add(
                    new ScanerParamModel
                    {
                        Name = name,
                        ValueString = value,
                        ShowColum = visible,
                        Type = CfgBelbeNor.EnumScanerParamType.String
                    });
            else
                AddLogScaner("Scaner: Exists param scaner Bsm");

        }



        /// <summary>
        /// Получить индекс параметра по имени
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public int GetIndexScanerParam(string name)
        {
            // Returns the position of the first parameter with this name in Bsm.ScanerColumn, or
            // -1. For example, with parameters A, B and C, a lookup of "B" returns 1. A null list
            // returns -1 without a log line, and a missing name returns -1 with one, so callers
            // must test for -1 before indexing.
            int rez = -1;

            if (Bsm.ScanerColumn != null)
            {
                ScanerParamModel spm = Bsm.ScanerColumn.Find(x => x.Name == name);

                // IndexOf on the object just found gives its position. The Add helpers only
                // append, so an index returned earlier stays valid as more parameters are added.
                if (spm != null)
                    rez = Bsm.ScanerColumn.IndexOf(spm);
                else
                {
                    AddLogScaner("Scaner: Not exists param scaner Bsm");
                }
            }

            return rez;
        }

        #endregion

        /// <summary>
        /// The AddScanerColumnForTable overloads are the helpers that fill ScanerTable[0]'s column
        /// list.
        /// </summary>
        public virtual void SetColumnScanerTable()
        {
            //тут инитить колонки
        }


        /// <summary>
        /// Template Строка таблицы сканера
        /// </summary>
        /// <param name="finInfo"></param>
        /// <returns></returns>
        public RowTableScaner GetNewRow(IFinInfoInstrument finInfo)
        {
            // Creates a hidden row for the first table carrying the instrument's Mfc and Sec
            // codes. It returns null when ScanerTable[0] has no column list, so callers must
            // handle a null row. Row is not set and the row is not added to any collection here;
            // visibility is decided later by SetVisibleRowIndex.
            RowTableScaner rez = null;
            if (Bsm.ScanerTable[0].ColumnForRowTableScaner != null)
            {

                rez = new RowTableScaner
                {
                    SpecialRobotFortsCode = finInfo.Mfc,
                    SpecialRobotSeccode = finInfo.Sec,
                    Visible = false
                };
            }
            return rez;
        }

        /// <summary>
        /// Добавить колонку
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <param name="visible"></param>
        public void AddScanerColumnForTable(string name, double value, bool visible)
        {
            // Adds a double column to the first table unless the Name is already taken. The
            // message is the same whether the name exists or the list is null. ScanerTable[0] must
            // exist, or the indexer throws before any check.
            bool add = true;
            if (Bsm.ScanerTable[0].ColumnForRowTableScaner != null)
            {
                ScanerParamModel spm = Bsm.ScanerTable[0].ColumnForRowTableScaner.Find(x => x.Name == name);

                if (spm != null)
                    add = false;
            }

            if (Bsm.ScanerTable[0].ColumnForRowTableScaner != null && add)
                Bsm.ScanerTable[0].ColumnForRowTableScaner.Add(
                    new ScanerParamModel
                    {
                        Name = name,
                        Value = value,
                        ShowColum = visible,
                        Type = CfgBelbeNor.EnumScanerParamType.Double
                    });
            else
                AddLogScaner("Scaner: Exists param scaner BsmLp");

        }

        /// <summary>
        /// Добавить колонку
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <param name="visible"></param>
        public void AddScanerColumnForTable(string name, int value, bool visible)
        {
            // Int column for the first table, stored in Value like a double and told apart only by
            // the Int type tag.
            bool add = true;
            if (Bsm.ScanerTable[0].ColumnForRowTableScaner != null)
            {
                ScanerParamModel spm = Bsm.ScanerTable[0].ColumnForRowTableScaner.Find(x => x.Name == name);

                if (spm != null)
                    add = false;
            }


            if (Bsm.ScanerTable[0].ColumnForRowTableScaner != null && add)
                Bsm.ScanerTable[0].ColumnForRowTableScaner.Add(
                    new ScanerParamModel
                    {
                        Name = name,
                        Value = value,
                        ShowColum = visible,
                        Type = CfgBelbeNor.EnumScanerParamType.Int
                    });
            else
                AddLogScaner("Scaner: Exists param scaner Bsm");

        }


        /// <summary>
        /// Добавить колонку
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <param name="visible"></param>
        public void AddScanerColumnForTable(string name, bool value, bool visible)
        {
            // Bool column for the first table, stored in ValueBool. A rejected name leaves the
            // existing column's value and visibility unchanged.
            bool add = true;
            if (Bsm.ScanerTable[0].ColumnForRowTableScaner != null)
            {
                ScanerParamModel spm = Bsm.ScanerTable[0].ColumnForRowTableScaner.Find(x => x.Name == name);

                if (spm != null)
                    add = false;
            }


            if (Bsm.ScanerTable[0].ColumnForRowTableScaner != null && add)
                Bsm.ScanerTable[0].ColumnForRowTableScaner.Add(
                    new ScanerParamModel
                    {
                        Name = name,
                        ValueBool = value,
                        ShowColum = visible,
                        Type = CfgBelbeNor.EnumScanerParamType.Bool
                    });
            else
                AddLogScaner("Scaner: Exists param scaner Bsm");

        }


        /// <summary>
        /// Добавить колонку
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <param name="visible"></param>
        public void AddScanerColumnForTable(string name, string value, bool visible)
        {
            // String column for the first table, stored in ValueString. The visible argument
            // becomes the initial ShowColum, which SetScanerSetting may later overwrite from
            // List100LineLoad.
            bool add = true;
            if (Bsm.ScanerTable[0].ColumnForRowTableScaner != null)
            {
                ScanerParamModel spm = Bsm.ScanerTable[0].ColumnForRowTableScaner.Find(x => x.Name == name);

                if (spm != null)
                    add = false;
            }


            if (Bsm.ScanerTable[0].ColumnForRowTableScaner != null && add)
                Bsm.ScanerTable[0].ColumnForRowTableScaner.Add(
                    new ScanerParamModel
                    {
                        Name = name,
                        ValueString = value,
                        ShowColum = visible,
                        Type = CfgBelbeNor.EnumScanerParamType.String
                    });
            else
                AddLogScaner("Scaner: Exists param scaner Bsm");

        }

        /// <summary>
        /// Получить индекс Колонки по имени
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public int GetIndexScanerTable(string name)
        {
            // Position of the named column in the first table, or -1. For example, with columns
            // Price, Vol and Delta, asking for "Delta" returns 2. This index counts within the
            // table's column list, while GetIndexScanerParam counts within Bsm.ScanerColumn, so
            // the two are not interchangeable.
            int rez = -1;

            if (Bsm.ScanerTable[0].ColumnForRowTableScaner != null)
            {
                ScanerParamModel spm = Bsm.ScanerTable[0].ColumnForRowTableScaner.Find(x => x.Name == name);

                if (spm != null)
                    rez = Bsm.ScanerTable[0].ColumnForRowTableScaner.IndexOf(spm);
                else
                {
                    AddLogScaner("Scaner: Not exists param scaner Bsm");
                }
            }

            return rez;
        }

        /// <summary>
        /// Set Name panel in Scaner Window
        /// </summary>
        /// <param name="name"></param>
        public void SetNamePanel(string name)
        {
            // Overwrites the first table's panel name with no checks; ScanerTable[0] must exist.
            Bsm.ScanerTable[0].NamePanel = name;
        }

        /// <summary>
        /// Set mode "Common" of Table in Scaner Window
        /// </summary>
        /// <param name="isCommon"></param>
        public void SetCommonPanel(bool isCommon)
        {
            // IsCommon is set only for the first table; this class has no matching setter for
            // tables two to eight.
            Bsm.ScanerTable[0].IsCommon = isCommon;
        }
        #region Panel2

        //Panel2
        public virtual void SetColumnScanerTable2()
        {
            //тут инитить колонки
        }


        /// <summary>
        /// Template Строка таблицы сканера
        /// </summary>
        /// <param name="finInfo"></param>
        /// <returns></returns>
        public RowTableScaner GetNewRow2(IFinInfoInstrument finInfo)
        {
            // Same as GetNewRow, but gated on ScanerTable[1]'s column list. The row carries only
            // the two instrument codes and stays hidden until SetVisibleRowIndex2 runs.
            RowTableScaner rez = null;
            if (Bsm.ScanerTable[1].ColumnForRowTableScaner != null)
            {
                rez = new RowTableScaner
                {
                    SpecialRobotFortsCode = finInfo.Mfc,
                    SpecialRobotSeccode = finInfo.Sec,
                    Visible = false
                };
            }
            return rez;
        }

        /// <summary>
        /// Добавить колонку
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <param name="visible"></param>
        public void AddScanerColumnForTable2(string name, double value, bool visible)
        {
            // Double column for table two, stored in ScanerTable[1]. Names only need to be unique
            // within this table, so the same name may also exist in the first table.
            bool add = true;
            if (Bsm.ScanerTable[1].ColumnForRowTableScaner != null)
            {
                ScanerParamModel spm = Bsm.ScanerTable[1].ColumnForRowTableScaner.Find(x => x.Name == name);

                if (spm != null)
                    add = false;
            }

            if (Bsm.ScanerTable[1].ColumnForRowTableScaner != null && add)
                Bsm.ScanerTable[1].ColumnForRowTableScaner.Add(
                    new ScanerParamModel
                    {
                        Name = name,
                        Value = value,
                        ShowColum = visible,
                        Type = CfgBelbeNor.EnumScanerParamType.Double
                    });
            else
                AddLogScaner("Scaner: Exists param scaner Panel2");

        }

        /// <summary>
        /// Добавить колонку
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <param name="visible"></param>
        public void AddScanerColumnForTable2(string name, int value, bool visible)
        {
            // Int column for table two, stored in Value with Type Int. A rejection is logged as
            // "Exists param scaner Panel2".
            bool add = true;
            if (Bsm.ScanerTable[1].ColumnForRowTableScaner != null)
            {
                ScanerParamModel spm = Bsm.ScanerTable[1].ColumnForRowTableScaner.Find(x => x.Name == name);

                if (spm != null)
                    add = false;
            }


            if (Bsm.ScanerTable[1].ColumnForRowTableScaner != null && add)
                Bsm.ScanerTable[1].ColumnForRowTableScaner.Add(
                    new ScanerParamModel
                    {
                        Name = name,
                        Value = value,
                        ShowColum = visible,
                        Type = CfgBelbeNor.EnumScanerParamType.Int
                    });
            else
                AddLogScaner("Scaner: Exists param scaner Panel2");


        }






        /// <summary>
        /// Добавить колонку
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <param name="visible"></param>
        public void AddScanerColumnForTable2(string name, bool value, bool visible)
        {
            // Bool column for table two, stored in ValueBool. A duplicate name is logged and never
            // replaces the existing column.
            bool add = true;
            if (Bsm.ScanerTable[1].ColumnForRowTableScaner != null)
            {
                ScanerParamModel spm = Bsm.ScanerTable[1].ColumnForRowTableScaner.Find(x => x.Name == name);

                if (spm != null)
                    add = false;
            }


            if (Bsm.ScanerTable[1].ColumnForRowTableScaner != null && add)
                Bsm.ScanerTable[1].ColumnForRowTableScaner.Add(
                    new ScanerParamModel
                    {
                        Name = name,
                        ValueBool = value,
                        ShowColum = visible,
                        Type = CfgBelbeNor.EnumScanerParamType.Bool
                    });
            else
                AddLogScaner("Scaner: Exists param scaner Panel2");

        }


        /// <summary>
        /// Добавить колонку
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <param name="visible"></param>
        public void AddScanerColumnForTable2(string name, string value, bool visible)
        {
            // String column for table two. Its initial ShowColum can be overwritten by
            // List200LineLoad if SetScanerSetting runs after it.
            bool add = true;
            if (Bsm.ScanerTable[1].ColumnForRowTableScaner != null)
            {
                ScanerParamModel spm = Bsm.ScanerTable[1].ColumnForRowTableScaner.Find(x => x.Name == name);

                if (spm != null)
                    add = false;
            }


            if (Bsm.ScanerTable[1].ColumnForRowTableScaner != null && add)
                Bsm.ScanerTable[1].ColumnForRowTableScaner.Add(
                    new ScanerParamModel
                    {
                        Name = name,
                        ValueString = value,
                        ShowColum = visible,
                        Type = CfgBelbeNor.EnumScanerParamType.String
                    });
            else
                AddLogScaner("Scaner: Exists param scaner Panel2");



        }

        /// <summary>
        /// Получить индекс Колонки по имени
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public int GetIndexScanerTable2(string name)
        {
            // Looks up a column in table two. The -1 result and the log line follow the same rules
            // as GetIndexScanerTable, with "Panel2" in the message.
            int rez = -1;

            if (Bsm.ScanerTable[1].ColumnForRowTableScaner != null)
            {
                ScanerParamModel spm = Bsm.ScanerTable[1].ColumnForRowTableScaner.Find(x => x.Name == name);

                if (spm != null)
                    rez = Bsm.ScanerTable[1].ColumnForRowTableScaner.IndexOf(spm);
                else
                {
                    AddLogScaner("Scaner: Not exists param scaner Panel2");
                }
            }

            return rez;

        }
        /// <summary>
        /// Set Name panel2 in Scaner Window
        /// </summary>
        /// <param name="name"></param>
        public void SetNamePanel2(string name)
        {
            // Sets the second table's panel name; ScanerTable[1] must exist.
            Bsm.ScanerTable[1].NamePanel = name;
        }




        #endregion

        #region Panel3
        //Panel3
        public virtual void SetColumnScanerTable3()
        {
            //тут инитить колонки
        }


        /// <summary>
        /// Template Строка таблицы сканера
        /// </summary>
        /// <param name="finInfo"></param>
        /// <returns></returns>
        public RowTableScaner GetNewRow3(IFinInfoInstrument finInfo)
        {
            // Row template for ScanerTable[2]. It returns null when that table has no column list,
            // and SetVisibleRowIndex3 decides the row's visibility later.
            RowTableScaner rez = null;
            if (Bsm.ScanerTable[2].ColumnForRowTableScaner != null)
            {
                rez = new RowTableScaner
                {
                    SpecialRobotFortsCode = finInfo.Mfc,
                    SpecialRobotSeccode = finInfo.Sec,
                    Visible = false
                };

            }
            return rez;
        }

        /// <summary>
        /// Добавить колонку
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <param name="visible"></param>
        public void AddScanerColumnForTable3(string name, double value, bool visible)
        {
            // Double column for table three. Like every Add helper it appends, so a column's
            // position equals the number of distinct columns added before it; for example, the
            // fourth distinct name gets index 3.
            bool add = true;
            if (Bsm.ScanerTable[2].ColumnForRowTableScaner != null)
            {
                ScanerParamModel spm = Bsm.ScanerTable[2].ColumnForRowTableScaner.Find(x => x.Name == name);

                if (spm != null)
                    add = false;
            }

            if (Bsm.ScanerTable[2].ColumnForRowTableScaner != null && add)
                Bsm.ScanerTable[2].ColumnForRowTableScaner.Add(
                    new ScanerParamModel
                    {
                        Name = name,
                        Value = value,
                        ShowColum = visible,
                        Type = CfgBelbeNor.EnumScanerParamType.Double
                    });
            else
                AddLogScaner("Scaner: Exists param scaner Panel3");

        }

        /// <summary>
        /// Добавить колонку
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <param name="visible"></param>
        public void AddScanerColumnForTable3(string name, int value, bool visible)
        {
            // Int column for table three, sharing the Value field with doubles.
            bool add = true;
            if (Bsm.ScanerTable[2].ColumnForRowTableScaner != null)
            {
                ScanerParamModel spm = Bsm.ScanerTable[2].ColumnForRowTableScaner.Find(x => x.Name == name);

                if (spm != null)
                    add = false;
            }


            if (Bsm.ScanerTable[2].ColumnForRowTableScaner != null && add)
                Bsm.ScanerTable[2].ColumnForRowTableScaner.Add(
                    new ScanerParamModel
                    {
                        Name = name,
                        Value = value,
                        ShowColum = visible,
                        Type = CfgBelbeNor.EnumScanerParamType.Int
                    });
            else
                AddLogScaner("Scaner: Exists param scaner Panel3");


        }



        /// <summary>
        /// Добавить колонку
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <param name="visible"></param>
        public void AddScanerColumnForTable3(string name, bool value, bool visible)
        {
            // Bool column for table three, stored in ValueBool; duplicates are logged with
            // "Panel3".
            bool add = true;
            if (Bsm.ScanerTable[2].ColumnForRowTableScaner != null)
            {
                ScanerParamModel spm = Bsm.ScanerTable[2].ColumnForRowTableScaner.Find(x => x.Name == name);

                if (spm != null)
                    add = false;
            }


            if (Bsm.ScanerTable[2].ColumnForRowTableScaner != null && add)
                Bsm.ScanerTable[2].ColumnForRowTableScaner.Add(
                    new ScanerParamModel
                    {
                        Name = name,
                        ValueBool = value,
                        ShowColum = visible,
                        Type = CfgBelbeNor.EnumScanerParamType.Bool
                    });
            else
                AddLogScaner("Scaner: Exists param scaner Panel3");

        }


        /// <summary>
        /// Добавить колонку
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <param name="visible"></param>
        public void AddScanerColumnForTable3(string name, string value, bool visible)
        {
            // String column for table three. List300LineLoad can override its visibility
            // afterwards.
            bool add = true;
            if (Bsm.ScanerTable[2].ColumnForRowTableScaner != null)
            {
                ScanerParamModel spm = Bsm.ScanerTable[2].ColumnForRowTableScaner.Find(x => x.Name == name);

                if (spm != null)
                    add = false;
            }


            if (Bsm.ScanerTable[2].ColumnForRowTableScaner != null && add)
                Bsm.ScanerTable[2].ColumnForRowTableScaner.Add(
                    new ScanerParamModel
                    {
                        Name = name,
                        ValueString = value,
                        ShowColum = visible,
                        Type = CfgBelbeNor.EnumScanerParamType.String
                    });
            else
                AddLogScaner("Scaner: Exists param scaner Panel3");



        }

        /// <summary>
        /// Получить индекс Колонки по имени
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public int GetIndexScanerTable3(string name)
        {
            // Index lookup in table three. It returns -1 when the name is absent, or when the
            // column list is null; in the null case no line is logged.
            int rez = -1;

            if (Bsm.ScanerTable[2].ColumnForRowTableScaner != null)
            {
                ScanerParamModel spm = Bsm.ScanerTable[2].ColumnForRowTableScaner.Find(x => x.Name == name);

                if (spm != null)
                    rez = Bsm.ScanerTable[2].ColumnForRowTableScaner.IndexOf(spm);
                else
                {
                    AddLogScaner("Scaner: Not exists param scaner Panel3");
                }
            }

            return rez;

        }



        /// <summary>
        /// Sets the third table's panel name; ScanerTable[2] must exist.
        /// </summary>
        public void SetNamePanel3(string name)
        {
            Bsm.ScanerTable[2].NamePanel = name;
        }

        #endregion

        #region Panel4
        //Panel4
        public virtual void SetColumnScanerTable4()
        {
            //тут инитить колонки
        }


        /// <summary>
        /// Template Строка таблицы сканера
        /// </summary>
        /// <param name="finInfo"></param>
        /// <returns></returns>
        public RowTableScaner GetNewRow4(IFinInfoInstrument finInfo)
        {
            // Row template for ScanerTable[3], the last table handled by both SetScanerSetting and
            // a SetVisibleRowIndex pass.
            RowTableScaner rez = null;
            if (Bsm.ScanerTable[3].ColumnForRowTableScaner != null)
            {
                rez = new RowTableScaner
                {
                    SpecialRobotFortsCode = finInfo.Mfc,
                    SpecialRobotSeccode = finInfo.Sec,
                    Visible = false
                };

            }
            return rez;
        }

        /// <summary>
        /// Добавить колонку
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <param name="visible"></param>
        public void AddScanerColumnForTable4(string name, double value, bool visible)
        {
            // Double column for table four. A duplicate logs "Exists param scaner Panel4" and
            // keeps the first entry.
            bool add = true;
            if (Bsm.ScanerTable[3].ColumnForRowTableScaner != null)
            {
                ScanerParamModel spm = Bsm.ScanerTable[3].ColumnForRowTableScaner.Find(x => x.Name == name);

                if (spm != null)
                    add = false;
            }

            if (Bsm.ScanerTable[3].ColumnForRowTableScaner != null && add)
                Bsm.ScanerTable[3].ColumnForRowTableScaner.Add(
                    new ScanerParamModel
                    {
                        Name = name,
                        Value = value,
                        ShowColum = visible,
                        Type = CfgBelbeNor.EnumScanerParamType.Double
                    });
            else
                AddLogScaner("Scaner: Exists param scaner Panel4");

        }

        /// <summary>
        /// Добавить колонку
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <param name="visible"></param>
        public void AddScanerColumnForTable4(string name, int value, bool visible)
        {
            // Int column for table four, stored in Value and tagged Int.
            bool add = true;
            if (Bsm.ScanerTable[3].ColumnForRowTableScaner != null)
            {
                ScanerParamModel spm = Bsm.ScanerTable[3].ColumnForRowTableScaner.Find(x => x.Name == name);

                if (spm != null)
                    add = false;
            }


            if (Bsm.ScanerTable[3].ColumnForRowTableScaner != null && add)
                Bsm.ScanerTable[3].ColumnForRowTableScaner.Add(
                    new ScanerParamModel
                    {
                        Name = name,
                        Value = value,
                        ShowColum = visible,
                        Type = CfgBelbeNor.EnumScanerParamType.Int
                    });
            else
                AddLogScaner("Scaner: Exists param scaner Panel4");


        }



        /// <summary>
        /// Добавить колонку
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <param name="visible"></param>
        public void AddScanerColumnForTable4(string name, bool value, bool visible)
        {
            // Bool column for table four, stored in ValueBool.
            bool add = true;
            if (Bsm.ScanerTable[3].ColumnForRowTableScaner != null)
            {
                ScanerParamModel spm = Bsm.ScanerTable[3].ColumnForRowTableScaner.Find(x => x.Name == name);

                if (spm != null)
                    add = false;
            }


            if (Bsm.ScanerTable[3].ColumnForRowTableScaner != null && add)
                Bsm.ScanerTable[3].ColumnForRowTableScaner.Add(
                    new ScanerParamModel
                    {
                        Name = name,
                        ValueBool = value,
                        ShowColum = visible,
                        Type = CfgBelbeNor.EnumScanerParamType.Bool
                    });
            else
                AddLogScaner("Scaner: Exists param scaner Panel4");

        }


        /// <summary>
        /// Добавить колонку
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <param name="visible"></param>
        public void AddScanerColumnForTable4(string name, string value, bool visible)
        {
            // String column for table four. List400LineLoad may change its visibility later.
            bool add = true;
            if (Bsm.ScanerTable[3].ColumnForRowTableScaner != null)
            {
                ScanerParamModel spm = Bsm.ScanerTable[3].ColumnForRowTableScaner.Find(x => x.Name == name);

                if (spm != null)
                    add = false;
            }


            if (Bsm.ScanerTable[3].ColumnForRowTableScaner != null && add)
                Bsm.ScanerTable[3].ColumnForRowTableScaner.Add(
                    new ScanerParamModel
                    {
                        Name = name,
                        ValueString = value,
                        ShowColum = visible,
                        Type = CfgBelbeNor.EnumScanerParamType.String
                    });
            else
                AddLogScaner("Scaner: Exists param scaner Panel4");



        }

        /// <summary>
        /// Получить индекс Колонки по имени
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public int GetIndexScanerTable4(string name)
        {
            // Index lookup in table four; callers must check for -1 before using the result as an
            // index.
            int rez = -1;

            if (Bsm.ScanerTable[3].ColumnForRowTableScaner != null)
            {
                ScanerParamModel spm = Bsm.ScanerTable[3].ColumnForRowTableScaner.Find(x => x.Name == name);

                if (spm != null)
                    rez = Bsm.ScanerTable[3].ColumnForRowTableScaner.IndexOf(spm);
                else
                {
                    AddLogScaner("Scaner: Not exists param scaner Panel4");
                }
            }

            return rez;

        }



        /// <summary>
        /// Sets the fourth table's panel name; ScanerTable[3] must exist.
        /// </summary>
        public void SetNamePanel4(string name)
        {
            Bsm.ScanerTable[3].NamePanel = name;
        }

        #endregion

        #region Panel5
        //Panel5
        public virtual void SetColumnScanerTable5()
        {
            //тут инитить колонки
        }


        /// <summary>
        /// Template Строка таблицы сканера
        /// </summary>
        /// <param name="finInfo"></param>
        /// <returns></returns>
        public RowTableScaner GetNewRow5(IFinInfoInstrument finInfo)
        {
            // Row template for ScanerTable[4]. Rows of tables five to eight start hidden, and no
            // method in this class sets them visible.
            RowTableScaner rez = null;
            if (Bsm.ScanerTable[4].ColumnForRowTableScaner != null)
            {
                rez = new RowTableScaner
                {
                    SpecialRobotFortsCode = finInfo.Mfc,
                    SpecialRobotSeccode = finInfo.Sec,
                    Visible = false
                };

            }
            return rez;
        }

        /// <summary>
        /// Добавить колонку
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <param name="visible"></param>
        public void AddScanerColumnForTable5(string name, double value, bool visible)
        {
            // Double column for table five. SetScanerSetting restores no saved visibility for this
            // table, so ShowColum keeps the visible argument unless something outside this class
            // changes it.
            bool add = true;
            if (Bsm.ScanerTable[4].ColumnForRowTableScaner != null)
            {
                ScanerParamModel spm = Bsm.ScanerTable[4].ColumnForRowTableScaner.Find(x => x.Name == name);

                if (spm != null)
                    add = false;
            }

            if (Bsm.ScanerTable[4].ColumnForRowTableScaner != null && add)
                Bsm.ScanerTable[4].ColumnForRowTableScaner.Add(
                    new ScanerParamModel
                    {
                        Name = name,
                        Value = value,
                        ShowColum = visible,
                        Type = CfgBelbeNor.EnumScanerParamType.Double
                    });
            else
                AddLogScaner("Scaner: Exists param scaner Panel5");

        }

        /// <summary>
        /// Добавить колонку
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <param name="visible"></param>
        public void AddScanerColumnForTable5(string name, int value, bool visible)
        {
            // Int column for table five, sharing Value with doubles and marked by Type Int.
            bool add = true;
            if (Bsm.ScanerTable[4].ColumnForRowTableScaner != null)
            {
                ScanerParamModel spm = Bsm.ScanerTable[4].ColumnForRowTableScaner.Find(x => x.Name == name);

                if (spm != null)
                    add = false;
            }


            if (Bsm.ScanerTable[4].ColumnForRowTableScaner != null && add)
                Bsm.ScanerTable[4].ColumnForRowTableScaner.Add(
                    new ScanerParamModel
                    {
                        Name = name,
                        Value = value,
                        ShowColum = visible,
                        Type = CfgBelbeNor.EnumScanerParamType.Int
                    });
            else
                AddLogScaner("Scaner: Exists param scaner Panel5");


        }



        /// <summary>
        /// Добавить колонку
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <param name="visible"></param>
        public void AddScanerColumnForTable5(string name, bool value, bool visible)
        {
            // Bool column for table five, stored in ValueBool; rejections log "Panel5".
            bool add = true;
            if (Bsm.ScanerTable[4].ColumnForRowTableScaner != null)
            {
                ScanerParamModel spm = Bsm.ScanerTable[4].ColumnForRowTableScaner.Find(x => x.Name == name);

                if (spm != null)
                    add = false;
            }


            if (Bsm.ScanerTable[4].ColumnForRowTableScaner != null && add)
                Bsm.ScanerTable[4].ColumnForRowTableScaner.Add(
                    new ScanerParamModel
                    {
                        Name = name,
                        ValueBool = value,
                        ShowColum = visible,
                        Type = CfgBelbeNor.EnumScanerParamType.Bool
                    });
            else
                AddLogScaner("Scaner: Exists param scaner Panel5");

        }


        /// <summary>
        /// Добавить колонку
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <param name="visible"></param>
        public void AddScanerColumnForTable5(string name, string value, bool visible)
        {
            // String column for table five, stored in ValueString.
            bool add = true;
            if (Bsm.ScanerTable[4].ColumnForRowTableScaner != null)
            {
                ScanerParamModel spm = Bsm.ScanerTable[4].ColumnForRowTableScaner.Find(x => x.Name == name);

                if (spm != null)
                    add = false;
            }


            if (Bsm.ScanerTable[4].ColumnForRowTableScaner != null && add)
                Bsm.ScanerTable[4].ColumnForRowTableScaner.Add(
                    new ScanerParamModel
                    {
                        Name = name,
                        ValueString = value,
                        ShowColum = visible,
                        Type = CfgBelbeNor.EnumScanerParamType.String
                    });
            else
                AddLogScaner("Scaner: Exists param scaner Panel5");



        }

        /// <summary>
        /// Получить индекс Колонки по имени
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public int GetIndexScanerTable5(string name)
        {
            // Index lookup in table five. A missing name logs "Not exists param scaner Panel5" and
            // returns -1.
            int rez = -1;

            if (Bsm.ScanerTable[4].ColumnForRowTableScaner != null)
            {
                ScanerParamModel spm = Bsm.ScanerTable[4].ColumnForRowTableScaner.Find(x => x.Name == name);

                if (spm != null)
                    rez = Bsm.ScanerTable[4].ColumnForRowTableScaner.IndexOf(spm);
                else
                {
                    AddLogScaner("Scaner: Not exists param scaner Panel5");
                }
            }

            return rez;

        }



        /// <summary>
        /// Sets the fifth table's panel name; ScanerTable[4] must exist, or the indexer throws.
        /// </summary>
        public void SetNamePanel5(string name)
        {
            Bsm.ScanerTable[4].NamePanel = name;
        }

        #endregion


        #region Panel6
        //Panel6
        public virtual void SetColumnScanerTable6()
        {
            //тут инитить колонки
        }


        /// <summary>
        /// Template Строка таблицы сканера
        /// </summary>
        /// <param name="finInfo"></param>
        /// <returns></returns>
        public RowTableScaner GetNewRow6(IFinInfoInstrument finInfo)
        {
            // Row template for ScanerTable[5]. It returns null when that table has no column list,
            // so the caller must check before storing the row.
            RowTableScaner rez = null;
            if (Bsm.ScanerTable[5].ColumnForRowTableScaner != null)
            {
                rez = new RowTableScaner
                {
                    SpecialRobotFortsCode = finInfo.Mfc,
                    SpecialRobotSeccode = finInfo.Sec,
                    Visible = false
                };

            }
            return rez;
        }

        /// <summary>
        /// Добавить колонку
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <param name="visible"></param>
        public void AddScanerColumnForTable6(string name, double value, bool visible)
        {
            // Double column for table six. ScanerTable must already hold at least six entries for
            // this indexer to succeed.
            bool add = true;
            if (Bsm.ScanerTable[5].ColumnForRowTableScaner != null)
            {
                ScanerParamModel spm = Bsm.ScanerTable[5].ColumnForRowTableScaner.Find(x => x.Name == name);

                if (spm != null)
                    add = false;
            }

            if (Bsm.ScanerTable[5].ColumnForRowTableScaner != null && add)
                Bsm.ScanerTable[5].ColumnForRowTableScaner.Add(
                    new ScanerParamModel
                    {
                        Name = name,
                        Value = value,
                        ShowColum = visible,
                        Type = CfgBelbeNor.EnumScanerParamType.Double
                    });
            else
                AddLogScaner("Scaner: Exists param scaner Panel6");

        }

        /// <summary>
        /// Добавить колонку
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <param name="visible"></param>
        public void AddScanerColumnForTable6(string name, int value, bool visible)
        {
            // Int column for table six, stored in Value with Type Int.
            bool add = true;
            if (Bsm.ScanerTable[5].ColumnForRowTableScaner != null)
            {
                ScanerParamModel spm = Bsm.ScanerTable[5].ColumnForRowTableScaner.Find(x => x.Name == name);

                if (spm != null)
                    add = false;
            }


            if (Bsm.ScanerTable[5].ColumnForRowTableScaner != null && add)
                Bsm.ScanerTable[5].ColumnForRowTableScaner.Add(
                    new ScanerParamModel
                    {
                        Name = name,
                        Value = value,
                        ShowColum = visible,
                        Type = CfgBelbeNor.EnumScanerParamType.Int
                    });
            else
                AddLogScaner("Scaner: Exists param scaner Panel6");


        }



        /// <summary>
        /// Добавить колонку
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <param name="visible"></param>
        public void AddScanerColumnForTable6(string name, bool value, bool visible)
        {
            // Bool column for table six, stored in ValueBool. A duplicate name keeps the first
            // column.
            bool add = true;
            if (Bsm.ScanerTable[5].ColumnForRowTableScaner != null)
            {
                ScanerParamModel spm = Bsm.ScanerTable[5].ColumnForRowTableScaner.Find(x => x.Name == name);

                if (spm != null)
                    add = false;
            }


            if (Bsm.ScanerTable[5].ColumnForRowTableScaner != null && add)
                Bsm.ScanerTable[5].ColumnForRowTableScaner.Add(
                    new ScanerParamModel
                    {
                        Name = name,
                        ValueBool = value,
                        ShowColum = visible,
                        Type = CfgBelbeNor.EnumScanerParamType.Bool
                    });
            else
                AddLogScaner("Scaner: Exists param scaner Panel6");

        }


        /// <summary>
        /// Добавить колонку
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <param name="visible"></param>
        public void AddScanerColumnForTable6(string name, string value, bool visible)
        {
            // String column for table six; the visible argument stays as ShowColum, since no saved
            // layout is applied to this table here.
            bool add = true;
            if (Bsm.ScanerTable[5].ColumnForRowTableScaner != null)
            {
                ScanerParamModel spm = Bsm.ScanerTable[5].ColumnForRowTableScaner.Find(x => x.Name == name);

                if (spm != null)
                    add = false;
            }


            if (Bsm.ScanerTable[5].ColumnForRowTableScaner != null && add)
                Bsm.ScanerTable[5].ColumnForRowTableScaner.Add(
                    new ScanerParamModel
                    {
                        Name = name,
                        ValueString = value,
                        ShowColum = visible,
                        Type = CfgBelbeNor.EnumScanerParamType.String
                    });
            else
                AddLogScaner("Scaner: Exists param scaner Panel6");



        }

        /// <summary>
        /// Получить индекс Колонки по имени
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public int GetIndexScanerTable6(string name)
        {
            // Index lookup in table six. The result counts within this table's column list only.
            int rez = -1;

            if (Bsm.ScanerTable[5].ColumnForRowTableScaner != null)
            {
                ScanerParamModel spm = Bsm.ScanerTable[5].ColumnForRowTableScaner.Find(x => x.Name == name);

                if (spm != null)
                    rez = Bsm.ScanerTable[5].ColumnForRowTableScaner.IndexOf(spm);
                else
                {
                    AddLogScaner("Scaner: Not exists param scaner Panel6");
                }
            }

            return rez;

        }



        /// <summary>
        /// Sets the sixth table's panel name; ScanerTable[5] must exist.
        /// </summary>
        public void SetNamePanel6(string name)
        {
            Bsm.ScanerTable[5].NamePanel = name;
        }

        #endregion


        #region Panel7
        //Panel7
        public virtual void SetColumnScanerTable7()
        {
            //тут инитить колонки
        }


        /// <summary>
        /// Template Строка таблицы сканера
        /// </summary>
        /// <param name="finInfo"></param>
        /// <returns></returns>
        public RowTableScaner GetNewRow7(IFinInfoInstrument finInfo)
        {
            // Row template for ScanerTable[6], carrying only the instrument's Mfc and Sec codes
            // and starting hidden.
            RowTableScaner rez = null;
            if (Bsm.ScanerTable[6].ColumnForRowTableScaner != null)
            {
                rez = new RowTableScaner
                {
                    SpecialRobotFortsCode = finInfo.Mfc,
                    SpecialRobotSeccode = finInfo.Sec,
                    Visible = false
                };

            }
            return rez;
        }

        /// <summary>
        /// Добавить колонку
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <param name="visible"></param>
        public void AddScanerColumnForTable7(string name, double value, bool visible)
        {
            // Double column for table seven. ScanerTable must hold at least seven entries.
            bool add = true;
            if (Bsm.ScanerTable[6].ColumnForRowTableScaner != null)
            {
                ScanerParamModel spm = Bsm.ScanerTable[6].ColumnForRowTableScaner.Find(x => x.Name == name);

                if (spm != null)
                    add = false;
            }

            if (Bsm.ScanerTable[6].ColumnForRowTableScaner != null && add)
                Bsm.ScanerTable[6].ColumnForRowTableScaner.Add(
                    new ScanerParamModel
                    {
                        Name = name,
                        Value = value,
                        ShowColum = visible,
                        Type = CfgBelbeNor.EnumScanerParamType.Double
                    });
            else
                AddLogScaner("Scaner: Exists param scaner Panel7");

        }

        /// <summary>
        /// Добавить колонку
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <param name="visible"></param>
        public void AddScanerColumnForTable7(string name, int value, bool visible)
        {
            // Int column for table seven, stored in Value.
            bool add = true;
            if (Bsm.ScanerTable[6].ColumnForRowTableScaner != null)
            {
                ScanerParamModel spm = Bsm.ScanerTable[6].ColumnForRowTableScaner.Find(x => x.Name == name);

                if (spm != null)
                    add = false;
            }


            if (Bsm.ScanerTable[6].ColumnForRowTableScaner != null && add)
                Bsm.ScanerTable[6].ColumnForRowTableScaner.Add(
                    new ScanerParamModel
                    {
                        Name = name,
                        Value = value,
                        ShowColum = visible,
                        Type = CfgBelbeNor.EnumScanerParamType.Int
                    });
            else
                AddLogScaner("Scaner: Exists param scaner Panel7");


        }



        /// <summary>
        /// Добавить колонку
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <param name="visible"></param>
        public void AddScanerColumnForTable7(string name, bool value, bool visible)
        {
            // Bool column for table seven, stored in ValueBool. A rejection logs "Exists param
            // scaner Panel7".
            bool add = true;
            if (Bsm.ScanerTable[6].ColumnForRowTableScaner != null)
            {
                ScanerParamModel spm = Bsm.ScanerTable[6].ColumnForRowTableScaner.Find(x => x.Name == name);

                if (spm != null)
                    add = false;
            }


            if (Bsm.ScanerTable[6].ColumnForRowTableScaner != null && add)
                Bsm.ScanerTable[6].ColumnForRowTableScaner.Add(
                    new ScanerParamModel
                    {
                        Name = name,
                        ValueBool = value,
                        ShowColum = visible,
                        Type = CfgBelbeNor.EnumScanerParamType.Bool
                    });
            else
                AddLogScaner("Scaner: Exists param scaner Panel7");

        }


        /// <summary>
        /// Добавить колонку
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <param name="visible"></param>
        public void AddScanerColumnForTable7(string name, string value, bool visible)
        {
            // String column for table seven, stored in ValueString.
            bool add = true;
            if (Bsm.ScanerTable[6].ColumnForRowTableScaner != null)
            {
                ScanerParamModel spm = Bsm.ScanerTable[6].ColumnForRowTableScaner.Find(x => x.Name == name);

                if (spm != null)
                    add = false;
            }


            if (Bsm.ScanerTable[6].ColumnForRowTableScaner != null && add)
                Bsm.ScanerTable[6].ColumnForRowTableScaner.Add(
                    new ScanerParamModel
                    {
                        Name = name,
                        ValueString = value,
                        ShowColum = visible,
                        Type = CfgBelbeNor.EnumScanerParamType.String
                    });
            else
                AddLogScaner("Scaner: Exists param scaner Panel7");



        }

        /// <summary>
        /// Получить индекс Колонки по имени
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public int GetIndexScanerTable7(string name)
        {
            // Index lookup in table seven, returning -1 when the name is absent.
            int rez = -1;

            if (Bsm.ScanerTable[6].ColumnForRowTableScaner != null)
            {
                ScanerParamModel spm = Bsm.ScanerTable[6].ColumnForRowTableScaner.Find(x => x.Name == name);

                if (spm != null)
                    rez = Bsm.ScanerTable[6].ColumnForRowTableScaner.IndexOf(spm);
                else
                {
                    AddLogScaner("Scaner: Not exists param scaner Panel7");
                }
            }

            return rez;

        }



        /// <summary>
        /// Sets the seventh table's panel name; ScanerTable[6] must exist.
        /// </summary>
        public void SetNamePanel7(string name)
        {
            Bsm.ScanerTable[6].NamePanel = name;
        }

        #endregion


        #region Panel8
        //Panel8
        public virtual void SetColumnScanerTable8()
        {
            //тут инитить колонки
        }


        /// <summary>
        /// Template Строка таблицы сканера
        /// </summary>
        /// <param name="finInfo"></param>
        /// <returns></returns>
        public RowTableScaner GetNewRow8(IFinInfoInstrument finInfo)
        {
            // Row template for ScanerTable[7], the highest table index any helper in this class
            // touches.
            RowTableScaner rez = null;
            if (Bsm.ScanerTable[7].ColumnForRowTableScaner != null)
            {
                rez = new RowTableScaner
                {
                    SpecialRobotFortsCode = finInfo.Mfc,
                    SpecialRobotSeccode = finInfo.Sec,
                    Visible = false
                };

            }
            return rez;
        }

        /// <summary>
        /// Добавить колонку
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <param name="visible"></param>
        public void AddScanerColumnForTable8(string name, double value, bool visible)
        {
            // Double column for table eight. ScanerTable must hold at least eight entries for this
            // indexer.
            bool add = true;
            if (Bsm.ScanerTable[7].ColumnForRowTableScaner != null)
            {
                ScanerParamModel spm = Bsm.ScanerTable[7].ColumnForRowTableScaner.Find(x => x.Name == name);

                if (spm != null)
                    add = false;
            }

            if (Bsm.ScanerTable[7].ColumnForRowTableScaner != null && add)
                Bsm.ScanerTable[7].ColumnForRowTableScaner.Add(
                    new ScanerParamModel
                    {
                        Name = name,
                        Value = value,
                        ShowColum = visible,
                        Type = CfgBelbeNor.EnumScanerParamType.Double
                    });
            else
                AddLogScaner("Scaner: Exists param scaner Panel8");

        }

        /// <summary>
        /// Добавить колонку
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <param name="visible"></param>
        public void AddScanerColumnForTable8(string name, int value, bool visible)
        {
            // Int column for table eight, stored in Value and tagged Int.
            bool add = true;
            if (Bsm.ScanerTable[7].ColumnForRowTableScaner != null)
            {
                ScanerParamModel spm = Bsm.ScanerTable[7].ColumnForRowTableScaner.Find(x => x.Name == name);

                if (spm != null)
                    add = false;
            }


            if (Bsm.ScanerTable[7].ColumnForRowTableScaner != null && add)
                Bsm.ScanerTable[7].ColumnForRowTableScaner.Add(
                    new ScanerParamModel
                    {
                        Name = name,
                        Value = value,
                        ShowColum = visible,
                        Type = CfgBelbeNor.EnumScanerParamType.Int
                    });
            else
                AddLogScaner("Scaner: Exists param scaner Panel8");


        }



        /// <summary>
        /// Добавить колонку
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <param name="visible"></param>
        public void AddScanerColumnForTable8(string name, bool value, bool visible)
        {
            // Bool column for table eight, stored in ValueBool.
            bool add = true;
            if (Bsm.ScanerTable[7].ColumnForRowTableScaner != null)
            {
                ScanerParamModel spm = Bsm.ScanerTable[7].ColumnForRowTableScaner.Find(x => x.Name == name);

                if (spm != null)
                    add = false;
            }


            if (Bsm.ScanerTable[7].ColumnForRowTableScaner != null && add)
                Bsm.ScanerTable[7].ColumnForRowTableScaner.Add(
                    new ScanerParamModel
                    {
                        Name = name,
                        ValueBool = value,
                        ShowColum = visible,
                        Type = CfgBelbeNor.EnumScanerParamType.Bool
                    });
            else
                AddLogScaner("Scaner: Exists param scaner Panel8");

        }


        /// <summary>
        /// Добавить колонку
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <param name="visible"></param>
        public void AddScanerColumnForTable8(string name, string value, bool visible)
        {
            // String column for table eight. Duplicates log "Exists param scaner Panel8" and are
            // not added.
            bool add = true;
            if (Bsm.ScanerTable[7].ColumnForRowTableScaner != null)
            {
                ScanerParamModel spm = Bsm.ScanerTable[7].ColumnForRowTableScaner.Find(x => x.Name == name);

                if (spm != null)
                    add = false;
            }


            if (Bsm.ScanerTable[7].ColumnForRowTableScaner != null && add)
                Bsm.ScanerTable[7].ColumnForRowTableScaner.Add(
                    new ScanerParamModel
                    {
                        Name = name,
                        ValueString = value,
                        ShowColum = visible,
                        Type = CfgBelbeNor.EnumScanerParamType.String
                    });
            else
                AddLogScaner("Scaner: Exists param scaner Panel8");



        }

        /// <summary>
        /// Получить индекс Колонки по имени
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public int GetIndexScanerTable8(string name)
        {
            // Index lookup in table eight. A null column list yields -1 silently, and a missing
            // name yields -1 with a log line.
            int rez = -1;

            if (Bsm.ScanerTable[7].ColumnForRowTableScaner != null)
            {
                ScanerParamModel spm = Bsm.ScanerTable[7].ColumnForRowTableScaner.Find(x => x.Name == name);

                if (spm != null)
                    rez = Bsm.ScanerTable[7].ColumnForRowTableScaner.IndexOf(spm);
                else
                {
                    AddLogScaner("Scaner: Not exists param scaner Panel8");
                }
            }

            return rez;

        }



        /// <summary>
        /// Sets the eighth table's panel name; ScanerTable[7] must exist.
        /// </summary>
        public void SetNamePanel8(string name)
        {
            Bsm.ScanerTable[7].NamePanel = name;
        }

        #endregion

        #region Charts
        #region Charts1
        /// <summary>
        /// Base body does nothing. Charts are registered through AddChart1 to AddChart4, and all
        /// four append to the same Bsm.ScanerColChart list.
        /// </summary>
        public virtual void SetScanerCahrt1()
        {
        }


        /// <summary>
        /// Appends colChart to Bsm.ScanerColChart. The chart's position in that list, not the
        /// method's number, decides which saved layout SetScanerSetting applies. For example,
        /// calling AddChart2 before AddChart1 gives the chart added by AddChart2 the Chart1LineLoad
        /// layout.
        /// </summary>
        public void AddChart1(ScanerColChartModel colChart, string nameChartPanel)
        {
            // A null chart is logged and not added, so any later chart moves up one position and
            // receives the previous layout slot.
            if (colChart != null)
            {
                // With a null ScanerColChart the chart is dropped with no log line, unlike the
                // null-chart case.
                if (Bsm.ScanerColChart != null)
                    Bsm.ScanerColChart.Add(colChart);
            }
            else
            {
                AddLogScaner("Scaner: Line == NULL Charts");
            }
        }

        #endregion

        #region Charts2
        /// <summary>
        /// Base body does nothing, like SetScanerCahrt1.
        /// </summary>
        public virtual void SetScanerCahrt2()
        {
        }


        /// <summary>
        /// Same body as AddChart1. Adding the same chart object twice puts it in the list twice,
        /// taking two layout positions.
        /// </summary>
        public void AddChart2(ScanerColChartModel colChart, string nameChartPanel)
        {
            if (colChart != null)
            {
                if (Bsm.ScanerColChart != null)
                    Bsm.ScanerColChart.Add(colChart);
            }
            else
            {
                AddLogScaner("Scaner: Line == NULL Charts");
            }
        }

        #endregion

        #region Charts3
        /// <summary>
        /// Base body does nothing, like the other chart hooks.
        /// </summary>
        public virtual void SetScanerCahrt3()
        {
        }


        /// <summary>
        /// Same body as AddChart1; the chart goes to the end of ScanerColChart, whatever the
        /// method's number.
        /// </summary>
        public void AddChart3(ScanerColChartModel colChart, string nameChartPanel)
        {
            if (colChart != null)
            {
                if (Bsm.ScanerColChart != null)
                    Bsm.ScanerColChart.Add(colChart);
            }
            else
            {
                AddLogScaner("Scaner: Line == NULL Charts");
            }
        }

        #endregion

        #region Charts4
        /// <summary>
        /// Base body does nothing, like the other chart hooks.
        /// </summary>
        public virtual void SetScanerCahrt4()
        {
        }


        /// <summary>
        /// Same body as AddChart1. Only the first four positions in ScanerColChart receive a saved
        /// layout from SetScanerSetting.
        /// </summary>
        public void AddChart4(ScanerColChartModel colChart, string nameChartPanel)
        {
            if (colChart != null)
            {
                if (Bsm.ScanerColChart != null)
                    Bsm.ScanerColChart.Add(colChart);
            }
            else
            {
                AddLogScaner("Scaner: Line == NULL Charts");
            }
        }

        #endregion

        #region Update Chart

        public void UpdateChart()
        {
        }
        #endregion

        #endregion

        #endregion
        #endregion
    }
}
