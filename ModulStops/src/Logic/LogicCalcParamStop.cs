/*
 * Модуль для выставление стопов и обработки стоп заявок.
 * Калькуляция параметров стопа и цены закрытия.
 * Проверка стоп ордера на соответствие условию сигналу обновить стоп.
 */

using System;

namespace ModulStops.Logic
{
    using DralaTec.Model;
    using DralaTec.Model.OrderAndStopOrderModels;
    using DralaTec.Data;
    using BelbeNor.BaseClass;
    using BelbeNor.Config;

    /// <summary>
    /// Works out and checks the prices of a trade's closing orders, which are a take-profit limit
    /// order, a stop order and a trailing-profit order, from the robot's stop settings, the
    /// instrument's quotes and candles, and the trade's entry. CalcPriceStopOrders is the public
    /// entry point: it stores the robot model, instrument and parameter object in fields and then
    /// writes the computed prices into the trade. The price helpers read those fields, so they must
    /// be set first. The stop and trailing helpers also keep state on the trade: a breakeven flag
    /// on the stop model, and an active flag and running extreme on the trailing model. These carry
    /// from one call to the next. TestTradeListOnSignal recomputes the same prices into a scratch
    /// trade and compares them with the live close orders to decide whether they need updating.
    /// </summary>
    internal class LogicCalcParamStop
    {
        #region field

        /// <summary>
        /// Bar, position, comment and script-supplied prices for the current calculation. It is
        /// replaced on each CalcPriceStopOrders call and read by almost every helper.
        /// </summary>
        private InnerClassForTranslateParam _inn;
        /// <summary>
        /// Robot settings. Some helpers read this field and others take a brm argument; both are
        /// the same object when reached through CalcPriceStopOrders.
        /// </summary>
        private BaseRobotModel _brm;
        /// <summary>
        /// Instrument data used for scaling prices, MinStep, PointCost, LotSize, price limits, last
        /// price and candle series.
        /// </summary>
        private FinInfoInstrument _finInfo;
        /// <summary>
        /// Direction passed to GetmarketPrice when the stop's fill price is taken from the market
        /// limits. It starts as an empty string.
        /// </summary>
        private string _oper;
        /// <summary>
        /// Close order type that a trade must already have for TestTradeListOnSignal to compare its
        /// orders. It starts as an empty string.
        /// </summary>
        private string _typeOrder;

        #endregion

        #region private method

        /// <summary>
        /// Функция проверки ордера если он есть и есть информация о стоп ордере, на сигнал об изменении
        /// </summary>
        /// <param name="brm">Настройки стопов</param>
        /// <returns></returns>
        private bool TestTradeListOnSignal(BaseRobotModel brm)
        {
            // Only the first trade in the list is examined; an empty list means nothing to update.
            if (brm.TradeList.Count == 0) return false;

            // Any close order that is already being moved blocks a new change, so the check stops
            // here.
            TradesOpen tradeItem = brm.TradeList[0];

            if (tradeItem.CloseTradeModel.MoveOrder
                || tradeItem.CloseOrderFromStopOrderTradeModel.MoveOrder
                || tradeItem.CloseOrderFromTrallingProfitTradeModel.MoveOrder)
                return false;

            // The fresh prices go into a scratch trade so the live close orders keep their current
            // prices for the comparison below. GetStopPrice and GetTrallingProftiPrice still
            // update the breakeven and trailing state on tradeItem itself.
            TradesOpen nullTradeOpen = new TradesOpen();
            // The prices are computed before the first-initialization check, so that state is
            // advanced even when the method then returns false.
            GetPriceStopOrdersFromForm(brm, tradeItem, nullTradeOpen);

            if (tradeItem.IsFirstInitializationDeal) return false;

            // NewCloseTypeOrder is reset to the current type before the status probe, so a trade
            // reaching this point never keeps a stale pending type.
            tradeItem.NewCloseTypeOrder = tradeItem.CloseTypeOrder;
            ChangeTypeOrderOrStopOrderFromForm(tradeItem);

            // The dispatch below is keyed on the form variants of the close types, whereas
            // GetPriceStopOrdersFromForm chooses what to compute from the plain variants in the
            // robot settings.
            if (tradeItem.CloseTypeOrder != _typeOrder) return false;

            // Take-profit is checked as a close order (isClose true), so quantity is judged by
            // partial fill rather than against the position size.
            if (tradeItem.CloseTypeOrder == Adapter.Config.ConfigTermins.TakeProfitLimitOrderFromForm)
                return ChangePriceOrQuantityOrder(tradeItem.CloseTradeModel, _inn.Pos.Pos, nullTradeOpen.CloseTradeModel.Price, true, _inn.Part);
            // The stop check receives the new trigger price and the new fill price;
            // ChangePriceOrQuantityStop compares only the trigger price and the quantity.
            if (tradeItem.CloseTypeOrder == Adapter.Config.ConfigTermins.StopLimitFromForm)
                return ChangePriceOrQuantityStop(tradeItem.CloseStopOrderTradeModel, _brm.OrderOpenCloseType.CloseManagmentOrders, _inn.Pos.Pos, nullTradeOpen.CloseStopOrderTradeModel.Price, nullTradeOpen.CloseStopOrderTradeModel.PriceFilled);
            // For trailing, the activation price is what gets compared, not the trailing order
            // price.
            if (tradeItem.CloseTypeOrder == Adapter.Config.ConfigTermins.TrallingProfitFromForm)
                return ChangePriceOrQuantityTralling(tradeItem.CloseTrallingProfitTradeModel, _inn.Pos.Pos, nullTradeOpen.CloseTrallingProfitTradeModel.PriceActivation);
            if (tradeItem.CloseTypeOrder == Adapter.Config.ConfigTermins.LinkedOrderFromForm)
                return ChangePriceOrQuantityLinkedOrder(tradeItem, _inn, nullTradeOpen);
            if (tradeItem.CloseTypeOrder == Adapter.Config.ConfigTermins.StopAndTrallinProfitFromForm)
                return ChangePriceOrQuantityStopAndTrallingProfit(tradeItem, nullTradeOpen, _inn);

            // A close type with no matching branch never signals a change.
            return false;
        }

        /// <summary>
        /// Проверка статусов заявок закрытия в зависимости от типа закрывающего ордера
        /// </summary>
        private void ChangeTypeOrderOrStopOrderFromForm(TradesOpen item)
        {
            var typeOrder = item.CloseTypeOrder;
            // Nothing to probe when the trade's close type already equals _typeOrder.
            if (typeOrder == _typeOrder) return;

            bool stopActive;
            bool trallingActive;
            bool orderActive;

            // Linked, stop-limit and stop-and-trailing types, plain or from the form, all take
            // their state from the stop model.
            if (typeOrder == Adapter.Config.ConfigTermins.LinkedOrder
                || typeOrder == Adapter.Config.ConfigTermins.LinkedOrderFromForm
                || typeOrder == Adapter.Config.ConfigTermins.StopLimit
                || typeOrder == Adapter.Config.ConfigTermins.StopLimitFromForm
                || typeOrder == Adapter.Config.ConfigTermins.StopAndTrallinProfit
                || typeOrder == Adapter.Config.ConfigTermins.StopAndTrallinProfitFromForm)
                stopActive = item.CloseStopOrderTradeModel.Status == Adapter.Config.ConfigTermins.Active;

            // Trailing types take their state from the trailing model, and take-profit types from
            // the limit order model.
            if (typeOrder == Adapter.Config.ConfigTermins.TrallingProfit
                || typeOrder == Adapter.Config.ConfigTermins.TrallingProfitFromForm)
                trallingActive = item.CloseTrallingProfitTradeModel.Status == Adapter.Config.ConfigTermins.Active;

            if (typeOrder == Adapter.Config.ConfigTermins.TakeProfitLimitOrder
                || typeOrder == Adapter.Config.ConfigTermins.TakeProfitLimitOrderFromForm)
                orderActive = item.CloseTradeModel.Status == Adapter.Config.ConfigTermins.Active;
        }

        /// <summary>
        /// Проверка открытых ордеров на наличие необходимых условий команде от стратегии
        /// </summary>
        /// <param name="item">Ордер</param>
        /// <param name="oper">Направление закрытия</param>
        /// <returns></returns>
        private bool CheckTradeListOrders(TradesOpen item, string oper)
        {
            // The position's signal name and symbol are the keys that link the trade to the
            // strategy command.
            var pos = _inn.Pos;

            // The open side matches if any one of the open order, open stop or open trailing order
            // carries the signal name as its tag, has the symbol, and goes in direction oper.
            if (!((pos.EntryNameSignal == item.OpenTradeModel.Tag
                   && pos.Symbol == item.OpenTradeModel.Seccode
                   && item.OpenTradeModel.Operation == oper)
                  || (pos.EntryNameSignal == item.OpenStopOrderTradeModel.Tag
                   && item.OpenStopOrderTradeModel.Operation == oper
                   && pos.Symbol == item.OpenStopOrderTradeModel.Seccode)
                  || (pos.EntryNameSignal == item.OpenTrallingProfitTradeModel.Tag
                   && item.OpenTrallingProfitTradeModel.Operation == oper
                   && pos.Symbol == item.OpenTrallingProfitTradeModel.Seccode)))
                return false;

            // Close-side orders are identified by _inn.Comment as tag and by an operation opposite
            // to oper.
            var order = item.CloseTradeModel;
            var stop = item.CloseStopOrderTradeModel;
            var tralling = item.CloseTrallingProfitTradeModel;

            // A linked close needs both the limit order and the stop to match and neither to be
            // cancelled; one live leg is not enough.
            if (item.CloseTypeOrder == Adapter.Config.ConfigTermins.LinkedOrder)
            {
                return _inn.Comment == order.Tag
                    && pos.Symbol == order.Seccode
                    && order.Operation != oper
                    && !stop.DontOrderInTerminal
                    && order.Status != Adapter.Config.ConfigTermins.Cancel
                    && stop.Status != Adapter.Config.ConfigTermins.Cancel
                    && _inn.Comment == stop.Tag
                    && stop.Operation != oper
                    && pos.Symbol == stop.Seccode;
            }

            // For other close types, the first close model that matches and is not cancelled
            // returns true, checked in the order limit order, stop, trailing.
            if (_inn.Comment == order.Tag
                && pos.Symbol == order.Seccode
                && order.Operation != oper
                && order.Status != Adapter.Config.ConfigTermins.Cancel)
                return true;

            if (_inn.Comment == stop.Tag
                && stop.Operation != oper
                && pos.Symbol == stop.Seccode
                && !stop.DontOrderInTerminal
                && stop.Status != Adapter.Config.ConfigTermins.Cancel)
                return true;

            return _inn.Comment == tralling.Tag
                && tralling.Operation != oper
                && pos.Symbol == tralling.Seccode
                && !stop.DontOrderInTerminal
                && tralling.Status != Adapter.Config.ConfigTermins.Cancel;
        }

        /// <summary>
        /// Установка цены ордера и объема
        /// </summary>
        /// <param name="item">Ордер</param>
        /// <param name="newLot">Новый лот</param>
        /// <param name="price">новая цена</param>
        /// <param name="isClose">Закрытие ордера</param>
        /// <param name="isPart">Частичное исполнение</param>
        /// <returns></returns>
        private bool ChangePriceOrQuantityOrder(IOrderTrade item, double newLot, double price, bool isClose, bool isPart)
        {
            // A close order must be active to be compared; a performed one is filled and has
            // nothing left to change. Open orders skip this gate.
            if (item.Status != Adapter.Config.ConfigTermins.Active
                && isClose)
                return false;

            // These set-price commands make all the ChangePriceOrQuantity checks report no change.
            var command = _inn.NameSignalOrCommand;
            if (command == DralaTec.Config.Cfg.EnumTypeCommand.SetPriceAndQuantityLimit.ToString()
                || command == DralaTec.Config.Cfg.EnumTypeCommand.SetPriceAndQuantityLimitClose.ToString()
                || command == DralaTec.Config.Cfg.EnumTypeCommand.SetPrice.ToString()
                || command == DralaTec.Config.Cfg.EnumTypeCommand.SetPriceClose.ToString())
                return false;

            // A price of 0 or below means no new price was calculated, so only a positive price
            // that differs by more than MyEpsilon counts. For example 101.5 against 101.0 returns
            // true.
            if (Math.Abs(price - item.Price) > CfgBelbeNor.MyEpsilon && price > 0)
                return true;

            // Lot size is compared only for open orders. A close order instead checks for partial
            // fill, which is a gap between Quantity and Balance.
            if (Math.Abs(newLot - item.Quantity) > CfgBelbeNor.MyEpsilon && !isClose)
                return true;

            // For example, a close order with Quantity 10 and Balance 4 returns true here; with
            // Balance 10 it returns false.
            return isClose && Math.Abs(item.Quantity - item.Balance) > CfgBelbeNor.MyEpsilon;
        }

        /// <summary>
        /// Смена параметров стопа
        /// </summary>
        /// <param name="item">Стоп ордер</param>
        /// <param name="manOrders">Класс настроек стопов</param>
        /// <param name="newLot">Новый лот</param>
        /// <param name="price">Новая цена</param>
        /// <param name="newPriceFilled">Новая цена исполнения</param>
        /// <returns></returns>
        private bool ChangePriceOrQuantityStop(IStopOrderTrade item, ManagmentOrders manOrders, double newLot, double price, double newPriceFilled)
        {
            // Only an active stop is compared. Any other status, including null, returns false.
            if (item.Status != Adapter.Config.ConfigTermins.Active)
                return false;

            // The ManagmentOrders argument takes no part in the result.
            var command = _inn.NameSignalOrCommand;
            if (command == DralaTec.Config.Cfg.EnumTypeCommand.SetPriceAndQuantityLimit.ToString()
                || command == DralaTec.Config.Cfg.EnumTypeCommand.SetPriceAndQuantityLimitClose.ToString()
                || command == DralaTec.Config.Cfg.EnumTypeCommand.SetPrice.ToString()
                || command == DralaTec.Config.Cfg.EnumTypeCommand.SetPriceClose.ToString())
                return false;

            // A non-positive new trigger price is ignored; the quantity comparison below still
            // applies.
            if (Math.Abs(price - item.Price) > CfgBelbeNor.MyEpsilon && price > 0)
                return true;

            // For example, position 5 against a stop Quantity of 3 returns true.
            return Math.Abs(newLot - item.Quantity) > CfgBelbeNor.MyEpsilon;
        }

        /// <summary>
        /// Проверка и установка данных изменения лота и цены
        /// </summary>
        /// <param name="item">Итем трейлинг-заявки</param>
        /// <param name="newLot">Новый лот</param>
        /// <param name="price">Новая цена</param>
        private bool ChangePriceOrQuantityTralling(ITrallingProfitTrade item, double newLot, double price)
        {
            // A trailing order with no status has not been placed, so there is nothing to compare.
            if (item.Status == null)
                return false;

            var command = _inn.NameSignalOrCommand;
            if (command == DralaTec.Config.Cfg.EnumTypeCommand.SetPriceAndQuantityLimit.ToString()
                || command == DralaTec.Config.Cfg.EnumTypeCommand.SetPriceAndQuantityLimitClose.ToString()
                || command == DralaTec.Config.Cfg.EnumTypeCommand.SetPrice.ToString()
                || command == DralaTec.Config.Cfg.EnumTypeCommand.SetPriceClose.ToString())
                return false;

            // A difference in activation price or lot counts only while the trailing order is
            // active; otherwise the result is false.
            if ((Math.Abs(price - item.PriceActivation) > CfgBelbeNor.MyEpsilon && price > 0)
                || Math.Abs(newLot - item.Quantity) > CfgBelbeNor.MyEpsilon)
                return item.Status == Adapter.Config.ConfigTermins.Active;

            return false;
        }

        /// <summary>
        /// Проверка и установка данных изменения лота и цены
        /// </summary>
        /// <param name="item">Заявка</param>
        /// <param name="inn">params</param>
        /// <param name="newTrade"></param>
        private bool ChangePriceOrQuantityLinkedOrder(TradesOpen item, InnerClassForTranslateParam inn, TradesOpen newTrade)
        {
            // Leg states are checked in this order: partial fill of the limit order, partial fill
            // of the stop, limit price, and then stop prices.
            var order = item.CloseTradeModel;
            var stop = item.CloseStopOrderTradeModel;

            // Both legs must carry a status; if either is null the linked pair is not compared.
            if (order.Status == null || stop.Status == null)
                return false;

            // The filled amount (Quantity minus Balance) is compared exactly with the position
            // size, without MyEpsilon. For example, Quantity 10, Balance 7 and position 3 give no
            // difference.
            if (order.Status == Adapter.Config.ConfigTermins.Active
                && order.Quantity - order.Balance != inn.Pos.Pos)
                return true;

            if (stop.Status == Adapter.Config.ConfigTermins.Active
                && stop.Quantity - stop.Balance != inn.Pos.Pos)
                return true;

            if (order.Status == Adapter.Config.ConfigTermins.Active
                && Math.Abs(order.Price - newTrade.CloseTradeModel.Price) > CfgBelbeNor.MyEpsilon)
                return true;

            // The stop price checks apply only to an active stop; an inactive stop ends the check
            // with false.
            if (stop.Status != Adapter.Config.ConfigTermins.Active)
                return false;

            // Either the trigger price or the fill price of the stop moving by more than MyEpsilon
            // is reason to update.
            return Math.Abs(stop.Price - newTrade.CloseStopOrderTradeModel.Price) > CfgBelbeNor.MyEpsilon
                || Math.Abs(stop.PriceFilled - newTrade.CloseStopOrderTradeModel.PriceFilled) > CfgBelbeNor.MyEpsilon;
        }

        /// <summary>
        /// Проверка и установка данных изменения лота и цены для связанного стоп и трейлинга
        /// </summary>
        /// <param name="item">Итем трейд</param>
        /// <param name="newTrade">Итем потенциального обновленного трейда</param>
        /// <param name="inn">Вспомогательная модель</param>
        private bool ChangePriceOrQuantityStopAndTrallingProfit(TradesOpen item, TradesOpen newTrade, InnerClassForTranslateParam inn)
        {
            var stop = item.CloseStopOrderTradeModel;

            // The pair is judged through its stop, which must be active; an inactive or missing
            // stop returns false whatever the trailing state.
            if (stop.Status == null || stop.Status != Adapter.Config.ConfigTermins.Active)
                return false;

            // The filled part of the stop is compared exactly with the position size.
            if (stop.Quantity - stop.Balance != inn.Pos.Pos)
                return true;

            // A change in stop trigger price, stop fill price or trailing activation price counts;
            // the trailing order's own price is not compared.
            return Math.Abs(stop.Price - newTrade.CloseStopOrderTradeModel.Price) > CfgBelbeNor.MyEpsilon
                || Math.Abs(stop.PriceFilled - newTrade.CloseStopOrderTradeModel.PriceFilled) > CfgBelbeNor.MyEpsilon
                || Math.Abs(item.CloseTrallingProfitTradeModel.PriceActivation - newTrade.CloseTrallingProfitTradeModel.PriceActivation) > CfgBelbeNor.MyEpsilon;
        }

        /// <summary>
        /// Расчет цен лимитной заявки, стопа и трейлинга по настройкам робота
        /// </summary>
        /// <param name="brmModel">Настройки робота для выставления сделок</param>
        /// <param name="item">Трейд</param>
        /// <param name="nullTradeOpen">Трейд для записи расчитанных цен, если не задан - цены пишутся в item</param>
        private void GetPriceStopOrdersFromForm(BaseRobotModel brmModel, TradesOpen item, TradesOpen nullTradeOpen)
        {
            // With a null scratch trade the prices are written into item itself, which is the path
            // taken by CalcPriceStopOrders.
            var target = nullTradeOpen ?? item;
            // The settings' plain type chooses which prices are computed; every other section is
            // left at 0.
            var typeStopLimit = brmModel.StopOrdersForRobot.TypeStopLimit;

            // Each price is zeroed first, so a type that does not use it leaves 0 rather than a
            // stale value.
            target.CloseTradeModel.Price = 0;
            if (typeStopLimit == Adapter.Config.ConfigTermins.TakeProfitLimitOrder
                || typeStopLimit == Adapter.Config.ConfigTermins.LinkedOrder)
            {
                // SignalPrice mirrors the computed price.
                target.CloseTradeModel.Price = GetProfitLimitPrice(brmModel, item, _inn);
                target.CloseTradeModel.SignalPrice = target.CloseTradeModel.Price;
            }

            target.CloseStopOrderTradeModel.Price = 0;
            if (typeStopLimit == Adapter.Config.ConfigTermins.StopLimit
                || typeStopLimit == Adapter.Config.ConfigTermins.LinkedOrder
                || typeStopLimit == Adapter.Config.ConfigTermins.StopAndTrallinProfit)
            {
                // GetStopPrice returns the trigger price and passes the fill price out through
                // priceFilled.
                double priceFilled = 0;
                target.CloseStopOrderTradeModel.Price = GetStopPrice(brmModel, item, _inn, ref priceFilled);
                target.CloseStopOrderTradeModel.SignalPrice = target.CloseStopOrderTradeModel.Price;
                target.CloseStopOrderTradeModel.PriceFilled = priceFilled;
            }

            // The three trailing values are zeroed together and then computed in a fixed order:
            // activation, then trailing price, then fill price.
            target.CloseTrallingProfitTradeModel.PriceActivation = 0;
            target.CloseTrallingProfitTradeModel.Price = 0;
            target.CloseTrallingProfitTradeModel.PriceFilled = 0;
            if (typeStopLimit == Adapter.Config.ConfigTermins.StopAndTrallinProfit
                || typeStopLimit == Adapter.Config.ConfigTermins.TrallingProfit)
            {
                // GetTrallingProftiPrice and GetPriceFilledTrallingStop read item's trailing
                // model, not target's. On the CalcPriceStopOrders path they therefore see the
                // activation price and trailing price just written. With a separate scratch trade
                // they see the values already stored on item.
                target.CloseTrallingProfitTradeModel.PriceActivation = GetTrallingprofitPriceActivation(brmModel, item, _inn);
                target.CloseTrallingProfitTradeModel.Price = GetTrallingProftiPrice(item);
                target.CloseTrallingProfitTradeModel.PriceFilled = GetPriceFilledTrallingStop(item);
            }
        }

        /// <summary>
        /// Получить значение в процентах или пунктах
        /// </summary>
        /// <param name="price"></param>
        /// <param name="valueChange">Значение для к-рого расчитываем</param>
        /// <param name="pointOrPercent">Процент или пункт?</param>
        /// <param name="finIfno">Набор данных по инструменту</param>
        /// <returns>Расчет в процентах или пунктах</returns>
        public double GetValuePointOrPercent(double price, double valueChange, string pointOrPercent, FinInfoInstrument finIfno)
        {
            // An unknown type string makes the method return 0.
            double point = 0;

            if (pointOrPercent == CfgBelbeNor.StopsTypePricePercent)
            {
                // Percent shifts price by valueChange percent of itself; for example price 200
                // with valueChange 5 gives 200 + 2 × 5 = 210, which is then passed through
                // GetValueScale.
                var n = price + ((price / 100) * valueChange);
                point = Adapter.Config.ConfigTermins.GetValueScale(finIfno, n);
            }
            else if (pointOrPercent == CfgBelbeNor.StopsTypePricePoint)
            {
                // Points count instrument steps; for example price 100, valueChange -20 and
                // MinStep 0.5 give 100 - 10 = 90 before GetValueScale. The sign of valueChange
                // sets the direction.
                point = Adapter.Config.ConfigTermins.GetValueScale(finIfno, price + valueChange * finIfno.Security.MinStep);
            }

            return point;
        }

        /// <summary>
        /// Функция получения цены на основании входных данных
        /// </summary>
        /// <param name="trade">Трейд или ордер</param>
        /// <param name="type">Тип начальной цены для расчета, может быть: с цены трейда, для которого выставляется или средней цены из трейда</param>
        /// <returns>Цена</returns>
        private double GetPrcieForCalculation(TradesOpen trade, string type)
        {
            // Later assignments override earlier ones. The open order's signal price is the base,
            // replaced by a positive signal price from the stop-triggered fill and then by one
            // from the trailing-triggered fill.
            double price = trade.OpenTradeModel.SignalPrice;
            #region Try to Get Price
            if (trade.OpenOrderFromStopOrderTradeModel.SignalPrice > 0)
                price = trade.OpenOrderFromStopOrderTradeModel.SignalPrice;
            if (trade.OpenOrderFromTrallingProfitTradeModel.SignalPrice > 0)
                price = trade.OpenOrderFromTrallingProfitTradeModel.SignalPrice;

            // The average of the deals is used only outside test robots; a test robot keeps the
            // signal price.
            if (type == Adapter.Config.ConfigTermins.StopsTypePriceStrartCalculationMiddle
                && _brm.TypeRobot != Adapter.Config.ConfigTermins.TypeRobotTest)
                price = GetMiddlePrice(trade);

            // The open order's own price wins over all the above when that mode is chosen and the
            // price is positive.
            if (type == Adapter.Config.ConfigTermins.StopsTypePriceStrartCalculationTrade
                && trade.OpenTradeModel.Price > 0)
                price = trade.OpenTradeModel.Price;
            #endregion
            return price;
        }

        /// <summary>
        /// Получить среднюю цену открытия. Рассчитывается из сделок.
        /// </summary>
        /// <param name="trade">Трейд</param>
        private double GetMiddlePrice(TradesOpen trade)
        {
            // Volume-weighted average; for example deals of 2 at 100 and 3 at 105 give (200 + 315)
            // / 5 = 103. The total quantity is rounded to RoundTo decimals before dividing.
            double priceLot = 0;
            double allQuantity = 0;
            foreach (var item in trade.Deals)
            {
                priceLot += item.PriceDeal * item.QuantityDeal;
                allQuantity += item.QuantityDeal;
            }
            return priceLot / Math.Round(allQuantity, CfgBelbeNor.RoundTo);
        }

        /// <summary>
        /// Определяет в какой позиции трейд
        /// </summary>
        /// <param name="trade">Трейд для/на котором рассчитывается стоп</param>
        /// <returns></returns>
        private bool GetpositionTrade(TradesOpen trade)
        {
            // Returns true (long) if any of the three open models is a buy; any other case,
            // including a short or no operation, counts as short.
            if (trade.OpenTradeModel.Operation == Adapter.Config.ConfigTermins.Buy
                || trade.OpenStopOrderTradeModel.Operation == Adapter.Config.ConfigTermins.Buy
                || trade.OpenTrallingProfitTradeModel.Operation == Adapter.Config.ConfigTermins.Buy)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Получение цены для выставление стоп ордера
        /// </summary>
        /// <param name="brm">Настройки робота для выставления сделок</param>
        /// <param name="trade">Трейд или ордер</param>
        /// <param name="inn">Предварительно расчитанные данные для стоп или закрытия</param>
        /// <param name="priceFilled">Цена фики</param>
        /// <returns></returns>
        private double GetStopPrice(BaseRobotModel brm, TradesOpen trade, InnerClassForTranslateParam inn, ref double priceFilled)
        {
            double priceToStopOrder = 0;
            // type is the sign of a price offset: +1 moves up and -1 moves down.
            var type = 0;
            var stops = brm.StopOrdersForRobot;
            #region Data and type of params
            // The breakeven flag is updated first, because the branch below depends on it.
            RemoveStopBreakeven(brm, trade, inn);
            var typePosition = GetpositionTrade(trade);
            var price = GetPrcieForCalculation(trade, stops.SlTypePriceStrartCalculation);

            double valueChange;
            #endregion

            // With breakeven active, the stop moves to the entry price shifted by
            // SlBreakevenOtstup points in the profit direction, above entry for a long and below
            // for a short.
            if (trade.CloseStopOrderTradeModel.IsBreakevenActive)
            {
                type = typePosition ? 1 : -1;
                priceToStopOrder = Adapter.Config.ConfigTermins.GetValueScale(_finInfo, GetValuePointOrPercent(price, type * stops.SlBreakevenOtstup, CfgBelbeNor.StopsTypePricePoint, _finInfo));
            }
            else
            {
                // A normal stop sits on the loss side: below entry for a long and above for a
                // short.
                type = typePosition ? -1 : 1;

                if (stops.SlTypeCalculation == Adapter.Config.ConfigTermins.TypeCalculationTrader)
                {
                    // For example, a long with entry 100, SlOtstup 2 in percent gives 100 - 2 = 98
                    // before scaling.
                    priceToStopOrder = Adapter.Config.ConfigTermins.GetValueScale(_finInfo, GetValuePointOrPercent(price, type * stops.SlOtstup, stops.SlOtstupType, _finInfo));
                }
                else if (stops.SlTypeCalculation == Adapter.Config.ConfigTermins.TypeCalculationFixSumm)
                {
                    // A money amount spread over the volume gives the allowed loss per unit. For
                    // example 1000 over 10 lots gives 100. With PointCost 2 and MinStep 0.5 this
                    // becomes floor(100 / 2) × 0.5 = 25, so a long at 300 gets a stop at 275.
                    valueChange = stops.SlOtstupFromEnterMoney / Math.Abs(GetFullQty(trade));
                    if (_finInfo.Security.PointCost > 0)
                        valueChange = Math.Floor(valueChange / _finInfo.Security.PointCost) * _finInfo.Security.MinStep;
                    else
                        valueChange = valueChange / _finInfo.Security.LotSize;
                    priceToStopOrder = Adapter.Config.ConfigTermins.GetValueScale(_finInfo, price + type * valueChange);
                }
                else if (stops.SlTypeCalculation == Adapter.Config.ConfigTermins.TypeCalculationFromFromScript)
                {
                    // The script price is used only when positive; otherwise the stop price stays
                    // 0.
                    if (inn.StopOrderPrice > 0)
                        priceToStopOrder = Adapter.Config.ConfigTermins.GetValueScale(_finInfo, inn.StopOrderPrice);
                }
            }

            // The fill price is offset from the stop on the loss side: below the trigger for a
            // long and above it for a short.
            type = typePosition ? -1 : 1;

            // In market mode the fill price comes from the instrument's price limit instead of a
            // spread. For classes other than SPBFUT this yields 0.
            if (stops.SlSperdIsMarketOrder)
                priceFilled = GetmarketPrice(brm, _oper, _finInfo.Seccode, _finInfo.ClassCode, true);
            else
                priceFilled = Adapter.Config.ConfigTermins.GetValueScale(_finInfo, GetValuePointOrPercent(priceToStopOrder, type * stops.SlSpred, stops.SlSpredType, _finInfo));

            // priceFilled is set on every path, even when the stop price stays 0, in which case
            // the spread is applied to 0.
            return priceToStopOrder;
        }

        /// <summary>
        /// Получить цену маркета в зависимости от расчитанного направления
        /// </summary>
        /// <param name="brm">Модель робота в которой описаны данные для входа и выхода из рынка</param>
        /// <param name="oper">Заявленное направление для закрытия</param>
        /// <param name="symbol">Код бумаги</param>
        /// <param name="classcode">Класс бумаги</param>
        /// <param name="isMarket">Выставлять рыночное</param>
        /// <returns></returns>
        public double GetmarketPrice(BaseRobotModel brm, string oper, string symbol, string classcode, bool isMarket)
        {
            double priceFilled = 0;
            FinInfoInstrument fi = _finInfo;
            // Market pricing applies only to SPBFUT: a buy is filled at the upper limit MaxPrice
            // and anything else at MinPrice.
            if (isMarket && classcode == Adapter.Config.ConfigTermins.ClasscodeSpbfut)
            {
                if (oper == Adapter.Config.ConfigTermins.Buy)
                    priceFilled = fi.Security.MaxPrice;
                else
                    priceFilled = fi.Security.MinPrice;
            }
            // Any other class code, or isMarket false, returns 0.
            return priceFilled;
        }

        /// <summary>
        /// Перевод стопа в безубыток при достижении ценой заданного уровня
        /// </summary>
        /// <param name="brm">Модель робота в которой описаны данные для входа и выхода из рынка</param>
        /// <param name="trade">Трейд или ордер на которые выставляем стоп-заявку</param>
        /// <param name="inn">расчетная цена входа</param>
        private void RemoveStopBreakeven(BaseRobotModel brm, TradesOpen trade, InnerClassForTranslateParam inn)
        {
            var stops = brm.StopOrdersForRobot;
            var stop = trade.CloseStopOrderTradeModel;

            double price = GetPrcieForCalculation(trade, stops.SlTypePriceStrartCalculation);
            bool typePosition = GetpositionTrade(trade);

            // Once breakeven is active it stays active, and a non-positive setting skips the
            // check. A setting of zero within MyEpsilon also clears the flag, while a negative one
            // leaves it as it was.
            if (stops.SlBreakeven <= 0 || stop.IsBreakevenActive)
            {
                if (Math.Abs(stops.SlBreakeven) < CfgBelbeNor.MyEpsilon)
                    stop.IsBreakevenActive = false;
                return;
            }

            // Bar 0 means live mode, where the last traded price is compared. For example, a long
            // with entry 100, SlBreakeven 10 points and MinStep 0.1 has a threshold of 101, so a
            // last price of 101.2 activates breakeven.
            if (inn.Bar == 0)
            {
                if (typePosition
                    ? _finInfo.Security.LastPrice >= GetValuePointOrPercent(price, stops.SlBreakeven, stops.SlBreakevenType, _finInfo)
                    : _finInfo.Security.LastPrice <= GetValuePointOrPercent(price, -stops.SlBreakeven, stops.SlBreakevenType, _finInfo))
                    stop.IsBreakevenActive = true;
            }

            // A positive bar checks that candle's high for a long or its low for a short against
            // the same threshold. A negative bar changes nothing.
            if (inn.Bar > 0)
            {
                if (typePosition
                    ? _finInfo.Candles.HighSeries[inn.Bar] >= GetValuePointOrPercent(price, stops.SlBreakeven, stops.SlBreakevenType, _finInfo)
                    : _finInfo.Candles.LowSeries[inn.Bar] <= GetValuePointOrPercent(price, -stops.SlBreakeven, stops.SlBreakevenType, _finInfo))
                    stop.IsBreakevenActive = true;
            }
        }

        /// <summary>
        /// Получить цену лимитной заявки тейк-профита
        /// </summary>
        /// <param name="brm">Модель робота в которой описаны данные для входа и выхода из рынка</param>
        /// <param name="trade">Трейд или ордер на которые выставляем заявку</param>
        /// <param name="inn">Вспомогательная модель</param>
        /// <returns></returns>
        private double GetProfitLimitPrice(BaseRobotModel brm, TradesOpen trade, InnerClassForTranslateParam inn)
        {
            #region Var
            double priceToStopOrder = 0;
            var typePosition = GetpositionTrade(trade);
            // Take-profit lies on the profit side: +1 puts it above entry for a long and -1 below
            // entry for a short.
            var type = typePosition ? 1 : -1;
            var stops = brm.StopOrdersForRobot;
            double valueChange;
            double price;
            #endregion

            #region Profit Limit Order
            #region data

            price = GetPrcieForCalculation(trade, stops.LimitTypePriceStrartCalculation);
            #endregion

            #region Calculation value for change
            if (stops.LimitTypeCalculation == Adapter.Config.ConfigTermins.TypeCalculationTrader)
            {
                // For example, a long with entry 100, LimitPrice 30 points and MinStep 0.1 gives
                // 103 before scaling.
                priceToStopOrder = Adapter.Config.ConfigTermins.GetValueScale(_finInfo, GetValuePointOrPercent(price, type * stops.LimitPrice, stops.LimitPriceType, _finInfo));
            }
            else if (stops.LimitTypeCalculation == Adapter.Config.ConfigTermins.TypeCalculationFixSumm)
            {
                // Same money-to-price conversion as the stop: amount per unit of volume, then
                // whole points times MinStep when PointCost is set, otherwise divided by LotSize.
                valueChange = stops.LimitFromEnterMoney / Math.Abs(GetFullQty(trade));
                if (_finInfo.Security.PointCost > 0)
                    valueChange = Math.Floor(valueChange / _finInfo.Security.PointCost) * _finInfo.Security.MinStep;
                else
                    valueChange = valueChange / _finInfo.Security.LotSize;
                priceToStopOrder = Adapter.Config.ConfigTermins.GetValueScale(_finInfo, price + type * valueChange);
            }
            else if (stops.LimitTypeCalculation == Adapter.Config.ConfigTermins.TypeCalculationFromFromScript)
            {
                // A non-positive script price leaves the take-profit at 0.
                if (inn.OrderPrice > 0)
                    priceToStopOrder = Adapter.Config.ConfigTermins.GetValueScale(_finInfo, inn.OrderPrice);
            }
            #endregion
            #endregion

            return priceToStopOrder;
        }

        /// <summary>
        /// Взять готовый лот сделки
        /// </summary>
        /// <param name="trade">Трейд или ордер</param>
        /// <returns>Вернет готовый объем</returns>
        private double GetFullQty(TradesOpen trade)
        {
            try
            {
                // The first part order's quantity takes priority over the volume counted for the
                // average open price. Both are rounded to RoundTo decimals.
                if (trade.OpenPartOrderTradeModel.Count > CfgBelbeNor.MyEpsilon)
                    return Math.Round(trade.OpenPartOrderTradeModel[0].Qty, CfgBelbeNor.RoundTo);

                if (trade.CountQuantityForMiddlePriceOpen > CfgBelbeNor.MyEpsilon)
                    return Math.Round(trade.CountQuantityForMiddlePriceOpen, CfgBelbeNor.RoundTo);
            }
            catch
            {
            }
            // With neither source available, or on any exception, the volume is 0.
            return 0;
        }

        /// <summary>
        /// Получить цену для активации трейлинга
        /// </summary>
        /// <param name="brm">Настройки робота для выставления сделок</param>
        /// <param name="trade">Трейд или ордер</param>
        /// <param name="inn">Предварительно расчитанные данные для стоп трейлнга</param>
        /// <returns></returns>
        private double GetTrallingprofitPriceActivation(BaseRobotModel brm, TradesOpen trade, InnerClassForTranslateParam inn)
        {
            double priceToStopOrder = 0;
            var price = 0.0;
            var typePosition = GetpositionTrade(trade);
            // The activation price lies on the profit side of entry: above for a long and below
            // for a short.
            int type = typePosition ? 1 : -1;
            double valueChange = 0;

            // With immediate activation, or on a trade's first initialization outside test robots,
            // the activation price is pushed 99 steps to the side the price has already passed.
            if ((_brm.StopOrdersForRobot.TpIsActivationTpAtOnce || trade.IsFirstInitializationDeal)
                && _brm.TypeRobot != Adapter.Config.ConfigTermins.TypeRobotTest)
            {
                //активация сразу: цена активации выносится за пределы текущего рынка
                int steps = 99;
                // An already placed trailing order keeps its current activation price: adding 99
                // steps here and subtracting 99 points below cancel out. A new order starts from
                // the last price; for example, a long at 100 with MinStep 0.01 gets 99.01.
                if (trade.CloseTrallingProfitTradeModel.Status != null)
                    price = trade.CloseTrallingProfitTradeModel.PriceActivation + type * steps * _finInfo.Security.MinStep;
                else
                    price = _finInfo.Security.LastPrice;

                priceToStopOrder = Adapter.Config.ConfigTermins.GetValueScale(_finInfo, GetValuePointOrPercent(price, -type * steps, CfgBelbeNor.StopsTypePricePoint, _finInfo));

                // When both exchange price limits are known they replace the above: a long takes
                // MinPrice and a short MaxPrice, so the condition is met at once.
                if (_finInfo.Security.MinPrice > 0 && _finInfo.Security.MaxPrice > 0)
                    priceToStopOrder = type > 0 ? _finInfo.Security.MinPrice : _finInfo.Security.MaxPrice;

                return priceToStopOrder;
            }

            //на основе выставления позиции покупки или продажи
            //покупка - сработает по цене >= расчитанной, 
            //продажа - сработает по цене <= расчитанной

            price = GetPrcieForCalculation(trade, _brm.StopOrdersForRobot.TpTypePriceStrartCalculation);

            #region Calculation value for change
            // This branch chooser is read from the brm argument, while the values come from the
            // _brm field.
            if (brm.StopOrdersForRobot.TpTypeCalculation == Adapter.Config.ConfigTermins.TypeCalculationTrader)
            {
                priceToStopOrder = Adapter.Config.ConfigTermins.GetValueScale(_finInfo, GetValuePointOrPercent(price, type * _brm.StopOrdersForRobot.TpActivationPrice, _brm.StopOrdersForRobot.TpActivationPriceType, _finInfo));
            }
            else if (brm.StopOrdersForRobot.TpTypeCalculation == Adapter.Config.ConfigTermins.TypeCalculationFixSumm)
            {
                // The money amount is turned into a price distance as for the stop and
                // take-profit. A zero PointCost falls back to dividing by LotSize.
                valueChange = brm.StopOrdersForRobot.TpActivationFromEnterMoney / Math.Abs(GetFullQty(trade));
                if (_finInfo.Security.PointCost > 0)
                    valueChange = Math.Floor(valueChange / _finInfo.Security.PointCost) * _finInfo.Security.MinStep;
                else
                    valueChange = valueChange / _finInfo.Security.LotSize;
                priceToStopOrder = Adapter.Config.ConfigTermins.GetValueScale(_finInfo, price + type * valueChange);
            }
            else if (brm.StopOrdersForRobot.TpTypeCalculation == Adapter.Config.ConfigTermins.TypeCalculationFromFromScript)
            {
                // A non-positive script activation price leaves the result at 0.
                if (inn.TrallingProfitPriceActivation > 0)
                    priceToStopOrder = Adapter.Config.ConfigTermins.GetValueScale(_finInfo, inn.TrallingProfitPriceActivation);
            }
            #endregion

            return priceToStopOrder;
        }

        /// <summary>
        /// Получить цену для трейлинга
        /// </summary>
        /// <param name="trade">Трейд или ордер</param>
        /// <returns></returns>
        private double GetTrallingProftiPrice(TradesOpen trade)
        {
            var typePosition = GetpositionTrade(trade);
            var type = typePosition ? 1 : -1;
            double priceOrder = 0;
            var stops = _brm.StopOrdersForRobot;
            var tralling = trade.CloseTrallingProfitTradeModel;

            // Activation is checked only while inactive. The active flag and the extreme
            // PriceMinMax persist on the trade's trailing model across calls.
            if (!tralling.IsAcitve)
            {
                if (stops.TpIsActivationTpAtOnce)
                {
                    // Immediate activation seeds the extreme from the entry price chosen by
                    // TpTypePriceStrartCalculation.
                    tralling.IsAcitve = true;
                    tralling.PriceMinMax = GetPrcieForCalculation(trade, stops.TpTypePriceStrartCalculation);
                }

                //на основе выставления позиции покупки или продажи 
                //покупка - сработает по цене >= расчитанной, 
                //продажа - сработает по цене <= расчитанной
                if (_inn.Bar == 0)
                {
                    // In live mode (bar 0) the last price reaching the activation level activates
                    // trailing: at or above it for a long, at or below for a short.
                    if (typePosition
                        ? _finInfo.Security.LastPrice >= tralling.PriceActivation
                        : _finInfo.Security.LastPrice <= tralling.PriceActivation)
                        tralling.IsAcitve = true;
                }

                // On a bar, that candle's high for a long or low for a short is compared with the
                // activation price.
                if (_inn.Bar > 0)
                {
                    if (typePosition
                        ? _finInfo.Candles.HighSeries[_inn.Bar] >= tralling.PriceActivation
                        : _finInfo.Candles.LowSeries[_inn.Bar] <= tralling.PriceActivation)
                        tralling.IsAcitve = true;
                }

                // When activation came from the price touching the level, the extreme starts at
                // the activation price itself.
                if (tralling.IsAcitve && !stops.TpIsActivationTpAtOnce)
                    tralling.PriceMinMax = tralling.PriceActivation;
            }

            if (tralling.IsAcitve)
            {
                // The extreme follows the price only in the profit direction. In live mode an
                // equal price also updates it, while candle values must strictly exceed it.
                if (_inn.Bar == 0)
                {
                    if (typePosition
                        ? _finInfo.Security.LastPrice >= tralling.PriceMinMax
                        : _finInfo.Security.LastPrice <= tralling.PriceMinMax)
                        tralling.PriceMinMax = _finInfo.Security.LastPrice;
                }

                if (_inn.Bar > 0)
                {
                    if (typePosition)
                    {
                        if (_finInfo.Candles.HighSeries[_inn.Bar] > tralling.PriceMinMax)
                            tralling.PriceMinMax = _finInfo.Candles.HighSeries[_inn.Bar];
                    }
                    else if (_finInfo.Candles.LowSeries[_inn.Bar] < tralling.PriceMinMax)
                        tralling.PriceMinMax = _finInfo.Candles.LowSeries[_inn.Bar];
                }
            }

            // The trailing price lies TpOtstupFromMinMax behind the extreme: below it for a long
            // and above it for a short. For example, a long with an extreme of 120, an offset of 2
            // points and MinStep 0.5 gives 119. Before activation the offset is applied to the
            // activation price instead.
            if (tralling.IsAcitve)
                priceOrder = Adapter.Config.ConfigTermins.GetValueScale(_finInfo, GetValuePointOrPercent(tralling.PriceMinMax, -type * stops.TpOtstupFromMinMax, stops.TpOtstupFromMinMaxType, _finInfo));
            else
                priceOrder = Adapter.Config.ConfigTermins.GetValueScale(_finInfo, GetValuePointOrPercent(tralling.PriceActivation, -type * stops.TpOtstupFromMinMax, stops.TpOtstupFromMinMaxType, _finInfo));

            return priceOrder;
        }

        /// <summary>
        /// Получить значение цены, по которой трейлинг-заявка будет проверять
        /// котировки перед выставлением связанной заявки по тоговой системе
        /// </summary>
        /// <param name="trade">Трейд</param>
        /// <returns></returns>
        private double GetPriceFilledTrallingStop(TradesOpen trade)
        {
            // The fill price is TpSpred beyond the stored trailing price on the loss side (below
            // for a long). It reads the trailing model's Price, so it must run after
            // GetTrallingProftiPrice has written that price.
            var typePosition = GetpositionTrade(trade);
            var type = typePosition ? -1 : 1;
            return Adapter.Config.ConfigTermins.GetValueScale(_finInfo, GetValuePointOrPercent(trade.CloseTrallingProfitTradeModel.Price, type * _brm.StopOrdersForRobot.TpSpred, _brm.StopOrdersForRobot.TpSpredType, _finInfo));
        }
        #endregion

        #region public method
        /// <summary>
        /// Расчет цен лимитной заявки, стопа и трейлинга сделки по настройкам стопов робота (цены пишутся в сделку)
        /// </summary>
        /// <param name="brm">Настройки робота для выставления сделок</param>
        /// <param name="trade">Трейд</param>
        /// <param name="finInfo">Инструмент</param>
        /// <param name="inn">Бар и позиция, для которых считаются цены</param>
        public void CalcPriceStopOrders(BaseRobotModel brm, TradesOpen trade, FinInfoInstrument finInfo, InnerClassForTranslateParam inn)
        {
            // The fields are set before any price is computed, because the helpers read _brm,
            // _finInfo and _inn rather than taking them as arguments.
            _brm = brm;
            _finInfo = finInfo;
            _inn = inn;
            // A null scratch trade makes GetPriceStopOrdersFromForm write the prices straight into
            // trade.
            GetPriceStopOrdersFromForm(brm, trade, null);
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Конструктор
        /// </summary>
        public LogicCalcParamStop()
        {
            // Defaults give every field an object before the first CalcPriceStopOrders call; _oper
            // and _typeOrder start as empty strings.
            this._inn = new InnerClassForTranslateParam();
            this._finInfo = new FinInfoInstrument();
            this._oper = "";
            this._typeOrder = "";
            _brm = new BaseRobotModel();
        }
        #endregion
    }
}
