/*
 * Keeps one instrument's position for one client moving toward a target by sending limit orders.
 * Each Execute call first runs CreateTable, which copies new orders and deals for this security
 * and client from the shared tables. It then runs SyhcPos, which takes the broker's balance as the
 * position once that balance and the deal count have stayed unchanged over several timed checks.
 * From then on, new deals adjust that position by their quantity. A buy or sell of at most MaxQty
 * is placed toward TargetPostion, and filled or cancelled entries are removed from TradeList. A
 * fill starts a pause of SendOrderTimeout seconds before the next order.
 */
using Adapter.Config;
using ModulEldaTro.Config;
using DralaTec;
using DralaTec.Model;
using DralaTec.Model.Interfaces;
using DralaTec.Model.OrderAndStopOrderModels;
using BelbeNor.Config;
using BelbeNor.Table;
using System;
using System.Collections.Generic;

namespace ModulEldaTro.Logic
{
    public class LogicSetResetPosition : ModulScriptModel
    {
        public ParamOptimization SizeLot;
        public ParamOptimization IsFirstGlass;
        public ParamOptimization UpRange;
        public ParamOptimization DownRange;
        public ParamOptimization MaxQty;
        public ParamOptimization TargetPostion;
        public ParamOptimization SendOrderTimeout;
        /// <summary>
        /// Once true, the position is taken as known and SyhcPos does nothing until CreateTable
        /// clears it after the tables are reloaded.
        /// </summary>
        private bool _isChekSynch = false;
        /// <summary>
        /// Counts the observations in a row with an unchanged balance and deal count, and also sets
        /// how many seconds past _dateTimeSynch the next check must wait.
        /// </summary>
        private int _countCheck = 0;
        /// <summary>
        /// Number of MyTableDeals entries already counted in _lastSynchPos; Execute applies only
        /// the deals past this index.
        /// </summary>
        private int _countDeals;
        private DateTime _dateTimeSynch;
        private double _lastSynchPos;
        private double _curPos;
        private DateTime _timeOutTransaction;
        private int _lastIndexOrder;
        private int _lastIndexDeal;


        /// <summary>
        /// Эмуляция позиции по инструменту
        /// </summary>
        private void SyhcPos()
        {
            // Checks are spaced out: with start T, the counts 1, 2, 3 and 4 are reached only after
            // T, T+1 s, T+2 s and T+3 s of server time.
            if (!(this._dateTimeSynch.AddSeconds(this._countCheck) < this.Service.ServerTime))
                return;
            if (this._isChekSynch)
                return;
            // The stable period begins at the first check after a reset, so the delays above are
            // measured from that moment.
            if (this._countCheck == 0)
                this._dateTimeSynch = this.Service.ServerTime;
            double posFin = 0;
            //Позиция по фьючерсам
            if (this.Tables.PositionFutures != null)
            {
                // Any change in the futures balance or in the deal count sets the counter back to
                // zero and makes the new values the baseline.
                this._countCheck++;
                if (Math.Abs(this._lastSynchPos - this.Tables.PositionFutures.Balance) > CfgBelbeNor.MyEpsilon
                    || this._countDeals != this.MyTableDeals.Count)
                {
                    this._countCheck = 0;
                    this._lastSynchPos = this.Tables.PositionFutures.Balance;
                    this._countDeals = this.MyTableDeals.Count;
                }
            }
            //Позиция по акциям; без строки позиции по фьючерсам и акциям позиция - 0
            if (this.Tables.PositionShares != null || this.Tables.PositionFutures == null)
            {
                // This block also runs when neither position row exists, so it then checks against
                // a position of zero; when both rows exist, one call adds two to the counter.
                this._countCheck++;
                // When SizeLot is false the share balance is divided by LotSize to give lots; for
                // example, 300 shares with a lot of 100 give 3.
                if (this.SizeLot.ValueBool)
                    posFin = this.Tables.PositionShares?.Balance ?? 0;
                else
                    posFin = (this.Tables.PositionShares?.Balance ?? 0) / this.FinInfo.Security.LotSize;
                if (Math.Abs(this._lastSynchPos - posFin) > CfgBelbeNor.MyEpsilon
                    || this._countDeals != this.MyTableDeals.Count)
                {
                    this._countCheck = 0;
                    this._lastSynchPos = posFin;
                    this._countDeals = this.MyTableDeals.Count;
                }
            }
            // At least four unchanged observations in a row are needed before syncing, unless the
            // robot type is debug, which syncs on the first call that gets this far.
            if (this._countCheck <= 3 && RobotModel.TypeRobot != CfgBelbeNor.TypeRobotDebug)
                return;
            this._isChekSynch = true;
            if (RobotModel.TypeRobot != CfgBelbeNor.TypeRobotDebug)
                this.AddLogRobot(CfgModulEldaTro.NameSumMenuSetResetPostion + " ClientCode: " + RobotModel.ClientCode +
                                 " LastSynchPos: " + this._lastSynchPos + " Pos: " + posFin +
                                 " CountDeals: " + this._countDeals);
        }

        /// <summary>
        /// Главный метод
        /// </summary>
        public override void Execute()
        {
            // The tables must be refreshed first, because SyhcPos and the deal loop both read
            // MyTableDeals.Count.
            this.CreateTable();
            this.SyhcPos();
            //Позиция еще не синхронизирована
            if (!this._isChekSynch)
                return;
            //Учет новых сделок
            for (var f = this._countDeals; f < this.MyTableDeals.Count; f++)
            {
                if (this.MyTableDeals[f].Operation == CfgBelbeNor.Buy)
                    this._lastSynchPos += this.MyTableDeals[f].Quantity;
                else
                    this._lastSynchPos -= this.MyTableDeals[f].Quantity;
                if (RobotModel.TypeRobot != CfgBelbeNor.TypeRobotDebug)
                    this.AddLogRobot(CfgModulEldaTro.NameSumMenuSetResetPostion + " ClientCode: " + RobotModel.ClientCode +
                                     " LastSynchPos: " + this._lastSynchPos + " Deal: " + f);
                this._countDeals++;
            }
            this._curPos = this._lastSynchPos;
            this.ParamDebug("Позиция верна", this._curPos, -1);
            // The distance to the target; with a target of 10 and a position of 3 it is 7, so a
            // buy is needed.
            var var = TargetPostion.Value - this._curPos;
            // Positive while the pause after a fill is still running; the default DateTime is far
            // in the past, so there is no pause at the start.
            var deltaWeekend = (this._timeOutTransaction - DateTime.Now).TotalSeconds;
            // With IsFirstGlass set, the method returns here, so no orders are sent and TradeList
            // is not cleaned.
            if (this.IsFirstGlass.ValueBool)
                return;
            var maxCol = 0.0;
            // Order size is the smaller of the distance and MaxQty: a distance of 15 with MaxQty
            // 10 gives 10.
            if (Math.Abs(var) < this.MaxQty.Value)
                maxCol = Math.Abs(var);
            else
                maxCol = this.MaxQty.Value;
            //Таймаут после исполнения заявки истек
            if (deltaWeekend < 1e-9)
            {
                //Позиция меньше целевой - покупаем
                if (var > 1e-10)
                {
                    // The first ShortPos entry is cancelled before any buy, so a buy is sent only
                    // on a later call once ShortPos is empty.
                    if (this.ShortPos.Count > 0)
                        this.KillOrderOpen(0, this.ShortPos[0], "Kill");
                    else
                        this.BuyAtLimit(0, this.DownRange.Value, maxCol, "Buy", null);
                }
                //Позиция больше целевой - продаем
                if (var < -1e-10)
                {
                    // Works the same way as the buy side: any LongPos entry is cancelled before a
                    // short is placed.
                    if (this.LongPos.Count > 0)
                        this.KillOrderOpen(0, this.LongPos[0], "Kill");
                    else
                        this.ShortAtLimit(0, this.UpRange.Value, maxCol, "Short", null);
                }
            }
            //Удаление исполненных и снятых заявок
            for (var index = this.RobotModel.TradeList.Count - 1; index >= 0; index--)
            {
                var tradesOpen = this.RobotModel.TradeList[index];
                // Balance is the unfilled rest of the placed order
                var isFilled = tradesOpen.OpenTradeModel.Number != null && Math.Abs(tradesOpen.OpenTradeModel.Balance) <
                               CfgBelbeNor.MyEpsilon;
                // The entry is kept unless it is filled, cancelled, or still active while the
                // position already equals the target.
                if (!isFilled && tradesOpen.StatusOpen != ConfigTermins.Cancel
                    && (!(Math.Abs(var) < 1e-10) || tradesOpen.StatusOpen != ConfigTermins.Active))
                    continue;
                if (isFilled)
                    this._timeOutTransaction = DateTime.Now.AddSeconds(this.SendOrderTimeout.ValueInt);
                this.RobotModel.TradeList.RemoveAt(index);
                // Listeners receive the updated list after each removal.
                this.RobotModel.Raise_AddTradesOpen(this.RobotModel.TradeList);
            }
        }

        /// <summary>
        /// Получение сделок
        /// </summary>
        public List<IDeals> MyTableDeals { get; set; }
        /// <summary>
        /// Получение заявок
        /// </summary>
        public List<IOrders> MyTableOrders { get; set; }

        /// <summary>
        /// Создание таблиц
        /// </summary>
        private void CreateTable()
        {
            // The lists are created lazily, so the properties are never null once Execute has run.
            if (this.MyTableOrders == null)
                this.MyTableOrders = new List<IOrders>();
            if (this.MyTableDeals == null)
                this.MyTableDeals = new List<IDeals>();
            //Таблицы перезагружены - начинаем заново
            if (this.Service.IsPretradeEmulation
                || this._lastIndexOrder > this.RobotModel.TableDataForModul.Orders.Count
                || this._lastIndexDeal > this.RobotModel.TableDataForModul.Deals.Count)
            {
                this.MyTableOrders = new List<IOrders>();
                this.MyTableDeals = new List<IDeals>();
                this._lastIndexOrder = 0;
                this._lastIndexDeal = 0;
                this._isChekSynch = false;
                this._lastSynchPos = 0;
                this._countCheck = 0;
                // The index values in this log are the ones just reset to zero.
                if (RobotModel.TypeRobot != CfgBelbeNor.TypeRobotDebug)
                    this.AddLogRobot(CfgModulEldaTro.NameSumMenuSetResetPostion + " ClientCode: " + RobotModel.ClientCode +
                                     " IsPretradeEmulation: " + this.Service.IsPretradeEmulation +
                                     " Index: " + this._lastIndexOrder + " Count: " + this.RobotModel.TableDataForModul.Orders.Count +
                                     " Index: " + this._lastIndexDeal + " Count: " + this.RobotModel.TableDataForModul.Deals.Count);
            }
            //Таблица заявок
            for (var f = this._lastIndexOrder; f < this.RobotModel.TableDataForModul.Orders.Count; f++)
            {
                // Only rows for this security and this client are kept, but the read index moves
                // past every row so that none is read twice.
                if (this.FinInfo.Seccode == this.RobotModel.TableDataForModul.Orders[f].Symbol
                    && this.RobotModel.TableDataForModul.Orders[f].ClientCode == this.RobotModel.ClientCode)
                    this.MyTableOrders.Add(this.RobotModel.TableDataForModul.Orders[f]);
                this._lastIndexOrder = f + 1;
            }
            //Таблица сделок
            for (var i = this._lastIndexDeal; i < this.RobotModel.TableDataForModul.Deals.Count; i++)
            {
                if (this.FinInfo.Seccode == this.RobotModel.TableDataForModul.Deals[i].Symbol
                    && this.RobotModel.TableDataForModul.Deals[i].ClientCode == this.RobotModel.ClientCode)
                    this.MyTableDeals.Add(this.RobotModel.TableDataForModul.Deals[i]);
                this._lastIndexDeal = i + 1;
            }
        }


        /// <summary>
        /// Установка дефолтных параметров
        /// </summary>
        public override void SetSettingDefault()
        {
            // These defaults set trading in both directions, position size taken from the script,
            // and real limit orders for opening.
            DefaultParamModel.IsNotCalculationScript = true;
            DefaultParamModel.TypeTorg = CfgBelbeNor.TypeTorgLongAndShort;
            // Режим входа в позицию
            DefaultParamModel.PosSize.IsFromScript = true;
            // Торговать заявками
            DefaultParamModel.OrderOpenCloseType.OpenManagmentOrders.IsPhysicalOrder = true;
            // Тип заявки
            DefaultParamModel.OrderOpenCloseType.OpenManagmentOrders.OrderType = CfgBelbeNor.OrderLimit;
        }
        


        /// <summary>
        /// Создание параметров
        /// </summary>
        public LogicSetResetPosition()
        {
            // Both flags default to false, so the module starts with share balances in lots and
            // with order placement turned on.
            this.SizeLot = new ParamOptimization(false, ModulEldaTro.Config.FilterParam.SizeLot, "SizeLot", "");
            this.IsFirstGlass = new ParamOptimization(false, ModulEldaTro.Config.FilterParam.IsFirstGlass, "", "");
            // All the numeric parameters are built with the same leading values (10, 1, 10, 100);
            // they differ only in their filter key.
            this.DownRange = new ParamOptimization(10, 1,
                10, 100, ModulEldaTro.Config.FilterParam.SetDownRange, "", "");
            this.SendOrderTimeout = new ParamOptimization(10, 1, 10, 100, ModulEldaTro.Config.FilterParam.SendOrderTimeout, "", "");
            this.TargetPostion = new ParamOptimization(10, 1, 10, 100,
                ModulEldaTro.Config.FilterParam.SetTargetRange, "", "");
            this.UpRange = new ParamOptimization(10, 1, 10, 100, 
                ModulEldaTro.Config.FilterParam.SetUpRange, "", "");
            this.MaxQty = new ParamOptimization(10, 1,
                10, 100,
                ModulEldaTro.Config.FilterParam.SetMaxQty, "", "");
        }
    }
}
