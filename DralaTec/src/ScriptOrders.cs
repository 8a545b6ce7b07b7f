using System;
using System.Collections.Generic;
using System.Linq;
using BelbeNor.Config;
using DralaTec.Config;
using DralaTec.Data;
using DralaTec.Model;
using DralaTec.Model.Interfaces;
using DralaTec.Model.OrderAndStopOrderModels;
using DralaTec.Model.Statistics;

namespace DralaTec
{
    /// <summary>
    /// Торговые команды скрипта. Каждая команда записывается в таблицы робота (позиция, сделка
    /// TradesOpen с заявкой) и передается хосту робота через BaseEventScript.OnSomething в виде
    /// InnerClassForTranslateParam, где NameSignalOrCommand - имя команды Cfg.EnumTypeCommand.
    /// Терминал исполняет команду и заполняет статусы, цены и номера заявок.
    /// </summary>
    public partial class Script
    {
        /// <summary>
        /// Робот, от имени которого отправляются команды
        /// </summary>
        internal virtual BaseRobotModel OrderRobot => brm;

        DateTime ServerTime => Service?.ServerTime ?? DateTime.Now;

        /// <summary>
        /// Скрипт создан (робот запущен): заявки, прочитанные при запуске из сохраненного файла, отправлены раньше
        /// </summary>
        readonly DateTime _created = DateTime.Now;

        /// <summary>
        /// Живой робот и тест на истории повторяют сигнал на каждом тике (баре), заявки работают до снятия
        /// </summary>
        bool IsRepeating => Service?.IsRealAction == true || OrderRobot?.Status == RobotStates.Testing;

        /// <summary>
        /// Передать команду хосту робота
        /// </summary>
        internal void SendCommand(InnerClassForTranslateParam inn)
        {
            var robot = OrderRobot;
            robot?.EventBaseScript?.Raise_OnSomething(inn, robot);
        }

        InnerClassForTranslateParam CreateCommand(Cfg.EnumTypeCommand command, int bar, string comment, AddInfoToOrder add)
        {
            var robot = OrderRobot;
            return new InnerClassForTranslateParam
            {
                NameSignalOrCommand = command.ToString(),
                Bar = bar,
                Comment = comment,
                Info = add?.Info,
                IsHistorical = add?.IsHistorical ?? false,
                IsAlwaysCloseHistorical = add?.IsAlwaysClose ?? false,
                IsAlwaysOpenHistorical = add?.IsAlwaysOpen ?? false,
                IgnoreGapForOpenLimit = add?.IgnoreGapForOpenLimit ?? false,
                Account = add?.Account ?? robot?.Account,
                ClientCode = add?.ClientCode ?? robot?.ClientCode,
                IsUseInnerTimeWork = IsUseInnerTimeWork,
                IsUseInnerRisk = IsUseInnerRisk,
                IsUseInnerStop = IsUseInnerStop,
            };
        }

        static OrderTradeModel CreateOrder(string seccode, string classCode, string operation, double lot, double price, int bar, string comment, DateTime time)
        {
            return new OrderTradeModel
            {
                Seccode = seccode,
                ClassCode = classCode,
                Operation = operation,
                Quantity = lot,
                Balance = lot,
                Price = price,
                SignalPrice = price,
                Bar = bar,
                Tag = comment,
                Status = CfgBelbeNor.Unknown,
                Date = time,
                SignalDate = time,
                DateLocal = DateTime.Now,
            };
        }

        static StopOrderTradeModel CreateStopOrder(string seccode, string classCode, string operation, double lot, double price, int bar, string comment, DateTime time)
        {
            return new StopOrderTradeModel
            {
                Seccode = seccode,
                ClassCode = classCode,
                Operation = operation,
                Quantity = lot,
                Balance = lot,
                Price = price,
                SignalPrice = price,
                Bar = bar,
                Tag = comment,
                Status = CfgBelbeNor.Unknown,
                Date = time,
                SignalDate = time,
                DateLocal = DateTime.Now,
            };
        }

        /// <summary>
        /// Сделка робота, к которой относится позиция
        /// </summary>
        TradesOpen GetTrade(IPosition pos)
        {
            return OrderRobot?.TradeList.FirstOrDefault(t => t.PositionTrade == pos);
        }

        /// <summary>
        /// Цена закрытия бара инструмента (для команд AtClose)
        /// </summary>
        static double GetClosePrice(IFinInfoInstrument symbol, int bar)
        {
            var candles = symbol?.Candles?.Candles;
            if (candles == null || candles.Count == 0)
                return 0;
            return candles[Math.Max(0, Math.Min(bar, candles.Count - 1))].Close;
        }

        /// <summary>
        /// Открытие позиции: новая позиция и сделка с заявкой на открытие в таблицах робота
        /// </summary>
        internal IPosition OpenPosition(Cfg.EnumTypeCommand command, IFinInfoInstrument symbol, int bar, bool isLong,
            CfgBelbeNor.EnumTypeOrders typeOrder, double price, double lot, string comment, AddInfoToOrder add,
            string clientCode = null, string account = null, bool isPart = false)
        {
            var robot = OrderRobot;
            // Живой робот повторяет сигнал на каждом тике: пока сделка с этим сигналом входа держится, заявка не повторяется;
            // работающая лимитная заявка входа, которой сигнал дает другую цену, снимается, и выставляется новая
            var held = IsRepeating && !string.IsNullOrEmpty(comment) ? robot?.TradeList.FirstOrDefault(t => IsHeld(t, comment, symbol?.Seccode, account ?? add?.Account ?? robot.Account, bar)) : null;
            var entry = held?.OpenTradeModel;
            if (held != null && (typeOrder != CfgBelbeNor.EnumTypeOrders.Limit || entry?.Status != CfgBelbeNor.Active || Math.Abs(entry.SignalPrice - price) < CfgBelbeNor.MyEpsilon))
                return held.PositionTrade;
            if (held != null)
                KillPositionOrder(Cfg.EnumTypeCommand.KillOrderOpen, held.PositionTrade, bar, comment, true, false);
            // isPart: заявка только на объем, которого не хватает открытым позициям этого сигнала до lot
            if (isPart && IsRepeating && !string.IsNullOrEmpty(comment))
            {
                var open = OpenPositions(symbol).Where(p => p.EntryNameSignal == comment).ToList();
                lot -= open.Sum(p => Math.Abs(p.Pos));
                if (open.Count > 0 && lot <= CfgBelbeNor.MyEpsilon)
                    return open[0];
            }
            var inn = CreateCommand(command, bar, comment, add);
            inn.ClientCode = clientCode ?? inn.ClientCode;
            inn.Account = account ?? inn.Account;
            inn.Symbol = symbol?.Seccode;
            inn.ClassCode = symbol?.ClassCode;
            inn.Lot = lot;
            inn.Part = isPart;
            inn.TypeOrders = typeOrder;
            inn.Direction = isLong ? CfgBelbeNor.DirectionLong : CfgBelbeNor.DirectionShort;
            inn.Operation = isLong ? CfgBelbeNor.Buy : CfgBelbeNor.Sell;
            inn.OrderPrice = typeOrder == CfgBelbeNor.EnumTypeOrders.Stop ? 0 : price;
            inn.SingalOrderPrice = price;
            inn.StopOrderPrice = typeOrder == CfgBelbeNor.EnumTypeOrders.Stop ? price : 0;

            var time = ServerTime;
            var pos = new Position
            {
                Symbol = inn.Symbol,
                ClassCode = inn.ClassCode,
                Account = inn.Account,
                ClientCode = inn.ClientCode,
                IsLong = isLong,
                IsShort = !isLong,
                IsReal = true,
                Info = inn.Info,
                EntryBar = bar,
                EntryTime = time,
                EntryTimeLocal = DateTime.Now,
                EntryNameSignal = comment,
                EntryIsActive = true,
                // текущая цена заявки входа; цены исполнения заполняет терминал
                Statistic = new StatisticDeals { Symbol = inn.Symbol, ClassCode = inn.ClassCode, IsLong = isLong, Quantity = lot, SignalEnter = comment, SignalPriceEnter = price, PriceEnterCurrent = price },
            };
            inn.Pos = pos;

            var trade = new TradesOpen
            {
                Symbol = inn.Symbol,
                ClassCode = inn.ClassCode,
                Account = inn.Account,
                ClientCode = inn.ClientCode,
                Operation = inn.Operation,
                SignalOpen = comment,
                OpenTypeOrder = typeOrder.ToString(),
                IsPart = isPart,
                IsFirstInitializationDeal = false,
                FinInfo = symbol as FinInfoInstrument,
                PositionTrade = pos,
            };
            if (typeOrder == CfgBelbeNor.EnumTypeOrders.Stop)
                trade.OpenStopOrderTradeModel = CreateStopOrder(inn.Symbol, inn.ClassCode, inn.Operation, lot, price, bar, comment, time);
            else
                trade.OpenTradeModel = CreateOrder(inn.Symbol, inn.ClassCode, inn.Operation, lot, inn.OrderPrice, bar, comment, time);

            if (robot != null)
            {
                robot.FinInfoBaseInstruments.Positions.Add(pos);
                robot.TradeList.Add(trade);
            }
            SendCommand(inn);
            SetMarketPosition();
            robot?.Raise_AddTradesOpen(robot.TradeList);
            return pos;
        }

        /// <summary>
        /// Закрытие позиции: заявка (стоп-заявка, трейлинг) на закрытие в сделке позиции
        /// </summary>
        internal void ClosePosition(Cfg.EnumTypeCommand command, IPosition pos, int bar, CfgBelbeNor.EnumTypeOrders typeOrder,
            double price, double lot, string comment, AddInfoToOrder add, string clientCode = null, string account = null,
            bool isPart = false, InnerClassForTranslateParam tralling = null, double stopFilled = 0)
        {
            if (pos == null)
                return;
            var robot = OrderRobot;
            var trade = GetTrade(pos);
            if (lot <= 0)
                lot = Math.Abs(pos.Pos) > CfgBelbeNor.MyEpsilon ? Math.Abs(pos.Pos) : trade?.OpenTradeModel?.Quantity > 0 ? trade.OpenTradeModel.Quantity : trade?.OpenStopOrderTradeModel?.Quantity ?? 0;
            // Живой робот: тот же выход по той же цене на тот же объем уже выставлен
            if (IsRepeating && trade != null && tralling == null
                && (typeOrder == CfgBelbeNor.EnumTypeOrders.Stop
                    ? IsSent(trade.CloseStopOrderTradeModel?.Quantity, trade.CloseStopOrderTradeModel?.Kill, trade.CloseStopOrderTradeModel?.Status, trade.CloseStopOrderTradeModel?.SignalPrice, price, lot,
                        IsRefusedInBar(trade.CloseStopOrderTradeModel?.Bar, trade.CloseStopOrderTradeModel?.DateLocal, bar))
                    : IsSent(trade.CloseTradeModel?.Quantity, trade.CloseTradeModel?.Kill, trade.CloseTradeModel?.Status, trade.CloseTradeModel?.SignalPrice, price, lot,
                        IsRefusedInBar(trade.CloseTradeModel?.Bar, trade.CloseTradeModel?.DateLocal, bar))))
                return;
            // работающая заявка выхода (лимитная или стоп), которую заменяет новая (с новой ценой сигнала или рыночная), снимается до новой, как заявка входа
            var isStop = typeOrder == CfgBelbeNor.EnumTypeOrders.Stop;
            if (IsRepeating && tralling == null && (isStop ? trade?.CloseStopOrderTradeModel?.Status == CfgBelbeNor.Active && trade.CloseStopOrderTradeModel.Kill != true : trade?.CloseTradeModel?.Status == CfgBelbeNor.Active && trade.CloseTradeModel.Kill != true))
                KillPositionOrder(isStop ? Cfg.EnumTypeCommand.KillStopOrderClose : Cfg.EnumTypeCommand.KillOrderClose, pos, bar, comment, false, isStop);

            var inn = tralling ?? CreateCommand(command, bar, comment, add);
            inn.NameSignalOrCommand = command.ToString();
            inn.ClientCode = clientCode ?? pos.ClientCode ?? inn.ClientCode;
            inn.Account = account ?? pos.Account ?? inn.Account;
            inn.Symbol = pos.Symbol;
            inn.ClassCode = pos.ClassCode;
            inn.Pos = pos;
            inn.Lot = lot;
            inn.Part = isPart;
            inn.TypeOrders = typeOrder;
            inn.Direction = pos.IsLong ? CfgBelbeNor.DirectionShort : CfgBelbeNor.DirectionLong;
            inn.Operation = pos.IsLong ? CfgBelbeNor.Sell : CfgBelbeNor.Buy;
            inn.OrderPrice = typeOrder == CfgBelbeNor.EnumTypeOrders.Stop ? 0 : price;
            inn.SingalOrderPrice = price;
            inn.StopOrderPrice = typeOrder == CfgBelbeNor.EnumTypeOrders.Stop ? price : 0;
            inn.StopFilled = stopFilled;

            var time = ServerTime;
            if (trade != null)
            {
                trade.SignalClose = comment;
                if (tralling != null)
                    trade.CloseTrallingProfitTradeModel = new TrallingProfitTradeModel
                    {
                        Seccode = inn.Symbol,
                        ClassCode = inn.ClassCode,
                        Operation = inn.Operation,
                        Quantity = lot,
                        PriceActivation = tralling.TrallingProfitPriceActivation,
                        Bar = bar,
                        Tag = comment,
                        Date = time,
                    };
                else if (typeOrder == CfgBelbeNor.EnumTypeOrders.Stop)
                    trade.CloseStopOrderTradeModel = CreateStopOrder(inn.Symbol, inn.ClassCode, inn.Operation, lot, price, bar, comment, time);
                else
                {
                    trade.CloseTypeOrder = typeOrder.ToString();
                    trade.CloseTradeModel = CreateOrder(inn.Symbol, inn.ClassCode, inn.Operation, lot, inn.OrderPrice, bar, comment, time);
                }
            }
            if (pos is Position position)
            {
                position.ExitIsActive = true;
                position.ExitBar = bar;
                position.ExitNameSignal = comment;
            }
            if (pos.Statistic is StatisticDeals statistic)
            {
                statistic.SignalExit = comment;
                statistic.PriceExitCurrent = price;
            }
            SendCommand(inn);
            SetMarketPosition();
            robot?.Raise_AddTradesOpen(robot.TradeList);
        }

        /// <summary>
        /// Снятие заявки позиции: заявка помечается снятой, команда уходит терминалу
        /// </summary>
        internal void KillPositionOrder(Cfg.EnumTypeCommand command, IPosition pos, int bar, string comment, bool isOpen, bool isStop)
        {
            if (pos == null)
                return;
            var trade = GetTrade(pos);
            if (trade != null)
            {
                var time = ServerTime;
                if (isStop)
                {
                    var stop = isOpen ? trade.OpenStopOrderTradeModel : trade.CloseStopOrderTradeModel;
                    if (stop != null)
                    {
                        stop.Kill = true;
                        stop.KillDate = time;
                        stop.KillComment = comment;
                    }
                }
                else
                {
                    var order = isOpen ? trade.OpenTradeModel : trade.CloseTradeModel;
                    if (order != null)
                    {
                        order.Kill = true;
                        order.KillDate = time;
                        order.KillComment = comment;
                    }
                }
            }
            var inn = CreateCommand(command, bar, comment, null);
            inn.Pos = pos;
            inn.Symbol = pos.Symbol;
            inn.ClassCode = pos.ClassCode;
            inn.ClientCode = pos.ClientCode ?? inn.ClientCode;
            inn.Account = pos.Account ?? inn.Account;
            SendCommand(inn);
            SetMarketPosition();
            var robot = OrderRobot;
            robot?.Raise_AddTradesOpen(robot.TradeList);
        }

        /// <summary>
        /// Сделка открыта сигналом comment на инструменте seccode (и счете account, если он у сделки есть) и держится:
        /// ее заявка входа еще работает, а сделка уровня без позиции - пока не закрыта и не удаляется
        /// </summary>
        bool IsHeld(TradesOpen t, string comment, string seccode, string account, int bar)
        {
            // снятая заявка входа сигнал не держит
            if (t.SignalOpen != comment && t.OpenTradeModel?.Tag != comment && t.OpenStopOrderTradeModel?.Tag != comment || t.OpenTradeModel?.Kill == true)
                return false;
            if (!string.Equals(t.Symbol, seccode, StringComparison.OrdinalIgnoreCase) || t.Account != null && t.Account != account)
                return false;
            // отклоненная заявка входа (снята без сделок) держит сигнал только до следующего бара
            if (t.Deals.Count == 0 && (t.OpenTradeModel?.Status ?? t.OpenStopOrderTradeModel?.Status) == CfgBelbeNor.Cancel)
                return t.OpenTradeModel?.Status != null ? IsRefusedInBar(t.OpenTradeModel.Bar, t.OpenTradeModel.DateLocal, bar) : IsRefusedInBar(t.OpenStopOrderTradeModel.Bar, t.OpenStopOrderTradeModel.DateLocal, bar);
            var p = t.PositionTrade;
            if (p == null)
                return !t.IsDelTradeOpen && t.StatusClose != CfgBelbeNor.Performed;
            return p.EntryIsActive;
        }

        /// <summary>
        /// Заявка выхода выставлена по этой цене на этот объем и не снята (или отклонена в этом баре: refused)
        /// </summary>
        static bool IsSent(double? qty, bool? kill, string status, double? signalPrice, double price, double lot, bool refused)
        {
            return qty > 0 && Math.Abs(qty.Value - lot) < CfgBelbeNor.MyEpsilon && kill != true && (status != CfgBelbeNor.Cancel || refused) && Math.Abs((signalPrice ?? 0) - price) < CfgBelbeNor.MyEpsilon;
        }

        /// <summary>
        /// Снятая заявка отправлена этим скриптом на баре bar, и это текущий бар его свечей: живой робот, как тест на истории,
        /// где скрипт идет раз за бар, не повторяет отклоненный сигнал в том же баре и повторяет на следующем.
        /// У модуля без свечей баров нет (бар всегда 0): его сигнал повторяется при каждом запуске
        /// </summary>
        bool IsRefusedInBar(int? orderBar, DateTime? sent, int bar)
        {
            return orderBar == bar && sent >= _created && IndexBar <= bar && bar < Candles?.Count;
        }

        /// <summary>
        /// Открытые позиции робота (вход исполняется или исполнен, выход не исполнен)
        /// </summary>
        IEnumerable<IPosition> OpenPositions(IFinInfoInstrument symbol)
        {
            var positions = OrderRobot?.FinInfoBaseInstruments.Positions ?? new List<IPosition>();
            return positions.Where(p => (symbol == null || p.Symbol == symbol.Seccode)
                                        && (p.EntryIsActive || p.EntryPrice > 0)
                                        && !(p.ExitPrice > 0 && !p.ExitIsActive));
        }
    }

    /// <summary>
    /// Коды рядов по виду таймфрейма
    /// </summary>
    public static class SECCODE_TIMEFRAME
    {
        public static readonly string V3_TICK = Cfg.TypeTimeFrameTicks;
        public static readonly string V4_SECOND = Cfg.TypeTimeFrameSeconds;
        public static readonly string V5_MINUTE = Cfg.TypeTimeFrameMinutes;
        public static readonly string V7_DAY = Cfg.TypeTimeFrameDays;
        public static readonly string V8_WEEK = Cfg.TypeTimeFrameWeek;
        public static readonly string V9_MONTH = Cfg.TypeTimeFrameMonth;
    }
}
