using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Adapter.Config;
using Adapter.Model;
using BelbeNor.Config;
using BelbeNor.Table;
using BelbeNor.Table.TableClass;
using BelbeNor.Terminals;
using DralaTec.Data;
using DralaTec.Model;
using DralaTec.Model.OrderAndStopOrderModels;
using StorageSys.Native;
using Command = DralaTec.Config.Cfg.EnumTypeCommand;

namespace Adapter
{
    /// <summary>
    /// Общее коннекторов криптобирж: их подключения (QuikItem с биржей в TypeTerminal, адресом API в
    /// Path и парами ключей: Account - публичный, ClientCode - секретный) и заявки роботов, как у QUIK:
    /// заявка уходит через TransactionOrder коннектора, заявки, сделки и позиция возвращаются в
    /// таблицы робота.
    /// </summary>
    public abstract partial class AbstractTerminal
    {
        /// <summary>
        /// Опрос биржи в фоне раз в секунду, пока опрос не отменен (подключение, снова поданное до конца
        /// прохода, его продолжает): обновление (котировки, счета), затем таблицы коннектора меняются;
        /// ошибка опроса останавливает его
        /// </summary>
        protected void PollExchange(System.ComponentModel.BackgroundWorker worker, Action refresh, Action<Exception> error)
        {
            while (!worker.CancellationPending || IsConnect)
            {
                try
                {
                    refresh();
                    ChangeTables();
                }
                catch (Exception ex)
                {
                    error(ex);
                    return;
                }
                System.Threading.Thread.Sleep(1000);
            }
        }

        #region Подключения криптобиржи

        /// <summary>
        /// Файл подключений криптобиржи в папке настроек программы (задает AllTerminals)
        /// </summary>
        public string PathExchangeSettings { get; set; }

        protected void SaveExchangeSettings()
        {
            if (PathExchangeSettings != null)
                Files.Serializer.Save(PathExchangeSettings, ListTerminalInfo.OfType<QuikItem>().ToList());
        }

        protected void LoadExchangeSettings()
        {
            if (PathExchangeSettings == null || !File.Exists(PathExchangeSettings)) return;
            foreach (var item in Files.Serializer.Load<List<QuikItem>>(PathExchangeSettings))
                if (!ListTerminalInfo.Any(i => i.Name == item.Name && i.Path == item.Path))
                    ListTerminalInfo.Add(item);
        }

        protected void AddExchangeSetting(ITerminalInfo setting)
        {
            if (!ListTerminalInfo.Contains(setting))
                ListTerminalInfo.Add(setting);
        }

        /// <summary>
        /// Адрес API из настроек подключения, иначе адрес биржи
        /// </summary>
        protected string ExchangeUrl(string url)
        {
            return (ListTerminalInfo.Select(t => t.Path).FirstOrDefault(p => !string.IsNullOrEmpty(p)) ?? url).TrimEnd('/');
        }

        /// <summary>
        /// Пары ключей подключений: Account - публичный ключ, ClientCode - секретный
        /// </summary>
        protected List<AccountsPair> KeyPairs => ListTerminalInfo.Where(t => t.AccountsPairs != null).SelectMany(t => t.AccountsPairs).ToList();

        #endregion

        #region Таблицы криптобиржи

        /// <summary>
        /// Строка заменяет строку с тем же ключом
        /// </summary>
        protected static bool SetRow<T>(List<T> table, T item, Func<T, bool> sameKey)
        {
            lock (table)
            {
                var index = table.FindIndex(row => sameKey(row));
                if (index < 0) table.Add(item);
                else table[index] = item;
                return index < 0;
            }
        }

        protected static List<T> Rows<T>(List<T> table)
        {
            lock (table) return table.ToList();
        }

        /// <summary>
        /// Заявки счета по ответу биржи: строки активных заявок получают их остаток; заявка пары из
        /// запроса (symbols), которой среди активных больше нет, исполнена (по ее сделкам) или снята.
        /// Заявки, выставленные после запроса (requested), ответ еще не знает.
        /// </summary>
        protected static void SetAccountOrders(List<IOrders> table, string account, List<Orders> active, List<IDeals> deals,
            DateTime requested, List<string> symbols)
        {
            lock (table)
            {
                foreach (var order in active)
                {
                    var row = table.OfType<Orders>().FirstOrDefault(o => o.Number == order.Number);
                    if (row == null)
                        table.Add(order);
                    else
                        row.Balance = order.Balance;
                }
                foreach (var row in table.OfType<Orders>().Where(o => o.Account == account && o.Status == ConfigTermins.Active &&
                                                                      o.Time < requested && symbols.Contains(o.Symbol)))
                {
                    if (active.Any(o => o.Number == row.Number)) continue;
                    row.Balance = row.Quantity - deals.Where(d => d.Order == row.Number).Sum(d => d.Quantity);
                    row.Status = row.Balance <= 0 ? ConfigTermins.Performed : ConfigTermins.Cancel;
                }
            }
        }

        /// <summary>
        /// Приватные данные счета (пары ключей): остатки по валютам, затем активные заявки и сделки
        /// пар, в которых у счета есть заявки (активные - раньше сделок: исполненная после запроса
        /// заявка остается активной до следующего опроса)
        /// </summary>
        protected static void PollAccount(AccountsPair pair, string exchange, List<IPositionShares> positions, List<IOrders> orders,
            List<IDeals> deals, Func<List<SecPosition>> balances, Func<List<string>, List<Orders>> active, Func<List<string>, List<Deal>> trades)
        {
            // Биржа счета (как NameSymbol его остатков): каталог кошельков берет ее из TypeClass
            pair.TypeClass = exchange;
            foreach (var row in balances() ?? new List<SecPosition>())
                SetRow(positions, row, p => p.Account == row.Account && p.Symbol == row.Symbol);
            var requested = DateTime.Now;
            var symbols = Rows(orders).Where(o => o.Account == pair.Account).Select(o => o.Symbol).Distinct().ToList();
            var activeOrders = active(symbols);
            var newDeals = activeOrders == null ? null : trades(symbols);
            if (newDeals == null) return;
            foreach (var deal in newDeals)
                SetRow(deals, deal, d => d.NumberTrade == deal.NumberTrade);
            SetAccountOrders(orders, pair.Account, activeOrders, Rows(deals), requested, symbols);
        }

        /// <summary>
        /// Новая заявка (post) или снятие заявки (cancel) на бирже; возвращает номер заявки, а если
        /// биржа ее не приняла - null, и ответ биржи (error) уходит в сообщения коннектора
        /// </summary>
        protected string PlaceOrder(ParamOfTransactionModel param, List<IOrders> orders, string exchange, Func<string> post,
            Func<bool> cancel, Func<string> error)
        {
            if (param.TypeOrder == ConfigTermins.TypeRequestForTransactionKillOrder)
            {
                var row = Rows(orders).OfType<Orders>().FirstOrDefault(o => o.Number == param.OrderNumberForKill);
                if (row != null)
                {
                    param.Symbol = param.Symbol ?? row.Symbol;
                    param.Operation = row.Operation == ConfigTermins.Buy ? 'B' : 'S';
                }
                if (!cancel())
                {
                    TerminalMessage(this, new MessageEventArgs { Message = exchange + " " + error() });
                    return null;
                }
                if (row != null)
                    lock (orders) row.Status = ConfigTermins.Cancel;
                return param.OrderNumberForKill;
            }

            var number = post();
            if (number == null)
            {
                TerminalMessage(this, new MessageEventArgs { Message = exchange + " " + error() });
                return null;
            }
            SetRow(orders, NewOrderRow(number, param, exchange), o => o.Number == number);
            return number;
        }

        /// <summary>
        /// Выставленная заявка в таблице заявок коннектора
        /// </summary>
        protected static Orders NewOrderRow(string number, ParamOfTransactionModel param, string classCode)
        {
            return new Orders
            {
                Number = number, Account = param.Account, ClientCode = param.ClientCode, ClassCode = classCode, Symbol = param.Symbol,
                Operation = param.Operation.ToString(), Price = param.Price, Quantity = param.Quantity, Balance = param.Quantity,
                Status = ConfigTermins.Active, Time = DateTime.Now, Comment = param.Comment
            };
        }

        #endregion

        #region Заявки роботов

        /// <summary>
        /// Команда скрипта робота: снятие заявки его сделки или новая заявка (рыночная - по цене
        /// котировки); заявка сделки робота получает номер заявки на бирже
        /// </summary>
        protected void SendRobotOrder(BaseRobotModel brm, InnerClassForTranslateParam inn)
        {
            var command = inn.NameSignalOrCommand ?? "";
            var trade = inn.Pos == null ? null : brm.TradeList.FirstOrDefault(t => t.PositionTrade == inn.Pos);
            var kill = command == Command.KillOrder.ToString() ? inn.Order?.Number
                : command == Command.KillOrderOpen.ToString() ? trade?.OpenTradeModel?.Number
                : command == Command.KillOrderClose.ToString() ? trade?.CloseTradeModel?.Number : null;
            if (kill != null)
            {
                TransactionOrder(new ParamOfTransactionModel
                {
                    TypeOrder = ConfigTermins.TypeRequestForTransactionKillOrder, OrderNumberForKill = kill,
                    Account = inn.Account ?? brm.Account, ClientCode = inn.ClientCode ?? brm.ClientCode, Bot = brm
                }, trade);
                return;
            }
            // снятие без номера (стоп-заявки биржа не принимает) не уходит новой заявкой
            if (command.StartsWith("Kill"))
                return;

            var isOpen = command.StartsWith("Buy") || command.StartsWith("Short");
            if (inn.TypeOrders == CfgBelbeNor.EnumTypeOrders.Stop || inn.TypeOrders == CfgBelbeNor.EnumTypeOrders.StopMarket)
            {
                // биржа не принимает стоп-заявок: стоп-заявка робота не уходит заявкой по нулевой цене и не подменяет заявку выхода
                TerminalMessage(this, new MessageEventArgs { Message = "Стоп-заявка не поддерживается биржей " + inn.Symbol });
                var stop = trade == null ? null : isOpen ? trade.OpenStopOrderTradeModel : trade.CloseStopOrderTradeModel;
                if (stop != null) stop.Status = ConfigTermins.Cancel;
                if (stop != null && isOpen) trade.StatusOpen = stop.Status;
                return;
            }
            var order = trade == null ? null : isOpen ? trade.OpenTradeModel : trade.CloseTradeModel;
            var isBuy = inn.Operation == ConfigTermins.Buy;
            var isMarket = inn.TypeOrders == CfgBelbeNor.EnumTypeOrders.Market;
            var security = GetSecurity(inn.Symbol, null);
            var number = TransactionOrder(new ParamOfTransactionModel
            {
                TypeOrder = ConfigTermins.TypeRequestForTransactionOrder,
                IsMarketOrder = isMarket ? ConfigTermins.Market : ConfigTermins.Limit,
                Account = inn.Account ?? brm.Account,
                ClientCode = inn.ClientCode ?? brm.ClientCode,
                Symbol = inn.Symbol,
                ClassCode = inn.ClassCode,
                Operation = isBuy ? 'B' : 'S',
                Price = isMarket && security != null ? (isBuy ? security.Offer : security.Bid) : inn.OrderPrice,
                Quantity = inn.Lot,
                Comment = inn.IdSimpleOrder ?? inn.Comment,
                Bot = brm
            }, trade);
            if (order == null) return;
            order.Number = number;
            order.Status = number == null ? ConfigTermins.Cancel : ConfigTermins.Active;
        }

        /// <summary>
        /// Номер, статус и остаток заявок сделок робота из таблицы заявок коннектора
        /// </summary>
        protected static void SetRobotOrders(BaseRobotModel brm, List<IOrders> orders)
        {
            foreach (var trade in brm.TradeList)
            {
                foreach (var model in new[] { trade.OpenTradeModel, trade.CloseTradeModel })
                {
                    var order = model?.Number == null ? null : orders.FirstOrDefault(o => o.Number == model.Number);
                    if (order == null) continue;
                    model.Status = order.Status;
                    model.Balance = order.Balance;
                }
                if (trade.OpenTradeModel?.Status != null)
                {
                    trade.OpenNubmer = trade.OpenTradeModel.Number;
                    trade.StatusOpen = trade.OpenTradeModel.Status;
                    trade.OpenQty = trade.OpenTradeModel.Quantity;
                    trade.OpenBalance = trade.OpenTradeModel.Balance;
                }
                if (trade.CloseTradeModel?.Status != null)
                {
                    trade.CloseNubmer = trade.CloseTradeModel.Number;
                    trade.StatusClose = trade.CloseTradeModel.Status;
                    trade.CloseQty = trade.CloseTradeModel.Quantity;
                    trade.CloseBalance = trade.CloseTradeModel.Balance;
                }
            }
        }

        /// <summary>
        /// Сделки заявок робота в его сделках, средние цены входа и выхода
        /// </summary>
        protected static void SetRobotDeals(BaseRobotModel brm, List<IDeals> deals)
        {
            foreach (var trade in brm.TradeList)
            {
                SetRobotDeals(trade, trade.OpenTradeModel, ConfigTermins.OpenPos, deals);
                SetRobotDeals(trade, trade.CloseTradeModel, ConfigTermins.ClosePos, deals);
                SetTradePrices(trade);
            }
        }

        private static void SetRobotDeals(TradesOpen trade, OrderTradeModel model, string direction, List<IDeals> deals)
        {
            if (model?.Number == null) return;
            foreach (var deal in deals.Where(d => d.Order == model.Number && trade.Deals.All(t => t.NumberDeal != d.NumberTrade)).ToList())
            {
                var item = new DealsOpenClose
                {
                    Direction = direction, NumberDeal = deal.NumberTrade, DateDeal = deal.DateTrade, NumberOrderDeal = deal.Order,
                    SeccodeDeal = deal.Symbol, OperationDeal = deal.Operation, PriceDeal = deal.Price, QuantityDeal = deal.Quantity,
                    VolumeDeal = deal.Volume, CommentDeal = deal.Comment
                };
                trade.Deals.Add(item);
                trade.DealsForRowDetails.Add(item);
            }
        }

        #endregion
    }
}
