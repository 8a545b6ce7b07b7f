/*
 * Decides whether the close orders of a robot's first open trade need to be modified, by
 * recomputing their target prices and comparing them with the orders now recorded on the trade.
 * IsNeedModifyOrders drives the flow: FillOrderPrices fills a scratch TradesOpen with fresh
 * take-profit, stop and trailing prices, and then one Check method, picked by close type, compares
 * old against new. The price helpers share the _param, _robot and _instrument fields for signal
 * data, settings and market data. Some helpers also write state onto the real trade while
 * computing, namely the breakeven flag and the trailing activation and extreme price.
 */
using System;
using Adapter.Config;
using DralaTec.Data;
using DralaTec.Model;
using DralaTec.Model.OrderAndStopOrderModels;
using BelbeNor.BaseClass;
using BelbeNor.Config;

namespace RobotTradeOrders
{
    internal class StopOrderProcessor
    {
        /// <summary>
        /// Current signal parameters: position (Pos), order comment, bar index and prices supplied
        /// by a script. The comparisons and the price helpers read them directly rather than taking
        /// them as arguments.
        /// </summary>
        private InnerClassForTranslateParam _param = new InnerClassForTranslateParam();
        private BaseRobotModel _robot = new BaseRobotModel();
        private FinInfoInstrument _instrument = new FinInfoInstrument();
        /// <summary>
        /// Trade direction passed to GetPriceLimit when the stop's fill price is a market-style
        /// limit.
        /// </summary>
        private string _direction = "";
        /// <summary>
        /// Close type the trade must match before any status or price comparison is made.
        /// </summary>
        private string _typeOrder = "";

        /// <summary>
        /// Returns true only when the first trade has an active close order whose price or quantity
        /// differs from a freshly computed value. Only TradeList[0] is examined, and any trade
        /// whose close order is already being moved is skipped.
        /// </summary>
        private bool IsNeedModifyOrders(BaseRobotModel robot)
        {
            if (robot.TradeList.Count == 0)
            {
                return false;
            }

            var trade = robot.TradeList[0];

            if (trade.CloseTradeModel.MoveOrder || trade.CloseOrderFromStopOrderTradeModel.MoveOrder || trade.CloseOrderFromTrallingProfitTradeModel.MoveOrder)
            {
                return false;
            }

            // The scratch trade receives the computed prices so the recorded orders stay untouched
            // for comparison, but CheckBreakeven and CountTrallingPrice still update flags and
            // extremes on the real trade.
            var newTrade = new TradesOpen();
            FillOrderPrices(robot, trade, newTrade);

            // Runs after FillOrderPrices, so breakeven and trailing state is updated even on a
            // first-initialization deal that then returns false.
            if (trade.IsFirstInitializationDeal)
            {
                return false;
            }

            trade.NewCloseTypeOrder = trade.CloseTypeOrder;
            CheckActiveStatuses(trade);

            var closeType = trade.CloseTypeOrder;

            // Each branch needs the close type to equal both the matching FromForm constant and
            // _typeOrder. Any other combination falls through to false.
            if (closeType == ConfigTermins.TakeProfitLimitOrderFromForm && closeType == _typeOrder)
            {
                return CheckTpOrder(trade.CloseTradeModel, _param.Pos.Pos, newTrade.CloseTradeModel.Price, true, _param.Part);
            }

            if (closeType == ConfigTermins.StopLimitFromForm && closeType == _typeOrder)
            {
                return CheckSlOrder(trade.CloseStopOrderTradeModel, _robot.OrderOpenCloseType.CloseManagmentOrders, _param.Pos.Pos,
                                    newTrade.CloseStopOrderTradeModel.Price, newTrade.CloseStopOrderTradeModel.PriceFilled);
            }

            if (closeType == ConfigTermins.TrallingProfitFromForm && closeType == _typeOrder)
            {
                return CheckTslOrder(trade.CloseTrallingProfitTradeModel, _param.Pos.Pos, newTrade.CloseTrallingProfitTradeModel.PriceActivation);
            }

            if (closeType == ConfigTermins.LinkedOrderFromForm && closeType == _typeOrder)
            {
                return CheckLinkedOrder(trade, _param, newTrade);
            }

            if (closeType == ConfigTermins.StopAndTrallinProfitFromForm && closeType == _typeOrder)
            {
                return CheckTwoStops(trade, newTrade, _param);
            }

            return false;
        }

        /// <summary>
        /// Returns at once unless the trade's close type equals _typeOrder. Otherwise it compares
        /// the Status of the model that belongs to the close type with Active: the stop model for
        /// linked, stop and stop-plus-trailing types, the trailing model for trailing types, and
        /// the limit model for take-profit types.
        /// </summary>
        private void CheckActiveStatuses(TradesOpen trade)
        {
            if (trade.CloseTypeOrder != _typeOrder)
            {
                return;
            }

            var closeType = trade.CloseTypeOrder;
            bool isActive;

            if (closeType == ConfigTermins.LinkedOrder || closeType == ConfigTermins.LinkedOrderFromForm
                || closeType == ConfigTermins.StopLimit || closeType == ConfigTermins.StopLimitFromForm
                || closeType == ConfigTermins.StopAndTrallinProfit || closeType == ConfigTermins.StopAndTrallinProfitFromForm)
            {
                isActive = trade.CloseStopOrderTradeModel.Status == ConfigTermins.Active;
            }

            if (closeType == ConfigTermins.TrallingProfit || closeType == ConfigTermins.TrallingProfitFromForm)
            {
                isActive = trade.CloseTrallingProfitTradeModel.Status == ConfigTermins.Active;
            }

            if (closeType == ConfigTermins.TakeProfitLimitOrder || closeType == ConfigTermins.TakeProfitLimitOrderFromForm)
            {
                isActive = trade.CloseTradeModel.Status == ConfigTermins.Active;
            }
        }

        /// <summary>
        /// True when the trade is open in the given operation for the current signal and symbol,
        /// and it already carries close orders tagged with _param.Comment in the opposite operation
        /// that are not cancelled.
        /// </summary>
        private bool HasActiveCloseOrders(TradesOpen trade, string operation)
        {
            var pos = _param.Pos;

            // Gate: at least one of the three opening models (limit, stop, trailing) must match
            // the signal name, symbol and operation.
            if (!(pos.EntryNameSignal == trade.OpenTradeModel.Tag && pos.Symbol == trade.OpenTradeModel.Seccode && trade.OpenTradeModel.Operation == operation)
                && !(pos.EntryNameSignal == trade.OpenStopOrderTradeModel.Tag && trade.OpenStopOrderTradeModel.Operation == operation && pos.Symbol == trade.OpenStopOrderTradeModel.Seccode)
                && !(pos.EntryNameSignal == trade.OpenTrallingProfitTradeModel.Tag && trade.OpenTrallingProfitTradeModel.Operation == operation && pos.Symbol == trade.OpenTrallingProfitTradeModel.Seccode))
            {
                return false;
            }

            // A linked close needs both the limit and the stop leg to qualify. Every other type
            // needs any single qualifying leg, checked in the order limit, stop, trailing.
            if (trade.CloseTypeOrder == ConfigTermins.LinkedOrder)
            {
                return _param.Comment == trade.CloseTradeModel.Tag
                       && pos.Symbol == trade.CloseTradeModel.Seccode
                       && trade.CloseTradeModel.Operation != operation
                       && !trade.CloseStopOrderTradeModel.DontOrderInTerminal
                       && trade.CloseTradeModel.Status != ConfigTermins.Cancel
                       && _param.Comment == trade.CloseStopOrderTradeModel.Tag
                       && trade.CloseStopOrderTradeModel.Operation != operation
                       && pos.Symbol == trade.CloseStopOrderTradeModel.Seccode
                       && !trade.CloseStopOrderTradeModel.DontOrderInTerminal
                       && trade.CloseStopOrderTradeModel.Status != ConfigTermins.Cancel;
            }

            if (_param.Comment == trade.CloseTradeModel.Tag
                && pos.Symbol == trade.CloseTradeModel.Seccode
                && trade.CloseTradeModel.Operation != operation
                && trade.CloseTradeModel.Status != ConfigTermins.Cancel)
            {
                return true;
            }

            if (_param.Comment == trade.CloseStopOrderTradeModel.Tag
                && trade.CloseStopOrderTradeModel.Operation != operation
                && pos.Symbol == trade.CloseStopOrderTradeModel.Seccode
                && !trade.CloseStopOrderTradeModel.DontOrderInTerminal
                && trade.CloseStopOrderTradeModel.Status != ConfigTermins.Cancel)
            {
                return true;
            }

            return _param.Comment == trade.CloseTrallingProfitTradeModel.Tag
                   && trade.CloseTrallingProfitTradeModel.Operation != operation
                   && pos.Symbol == trade.CloseTrallingProfitTradeModel.Seccode
                   && !trade.CloseStopOrderTradeModel.DontOrderInTerminal
                   && trade.CloseTrallingProfitTradeModel.Status != ConfigTermins.Cancel;
        }

        /// <summary>
        /// True when the incoming signal is one of the four close commands, compared against the
        /// enum names as strings. Every Check method returns false in that case, so no modification
        /// is requested while a close command is handled.
        /// </summary>
        private bool IsCloseCommand()
        {
            var command = _param.NameSignalOrCommand;

            return command == DralaTec.Config.Cfg.EnumTypeCommand.STOPLOSS.ToString()
                   || command == DralaTec.Config.Cfg.EnumTypeCommand.TRALLINGSTOP.ToString()
                   || command == DralaTec.Config.Cfg.EnumTypeCommand.TAKEPROFIT.ToString()
                   || command == DralaTec.Config.Cfg.EnumTypeCommand.TRALLINGPROFIT.ToString();
        }

        /// <summary>
        /// With checkBalance set, only an Active order qualifies, and a quantity change is detected
        /// as a partial fill (Quantity differs from Balance). Without it, Performed orders also
        /// qualify, and a change of the position size triggers. A new price of 0 never counts as a
        /// price change, e.g. order Price 101.5 and new price 102 gives true, new price 0 does not.
        /// </summary>
        private bool CheckTpOrder(IOrderTrade order, double position, double price, bool checkBalance, bool isPart)
        {
            if (order.Status != ConfigTermins.Active && (checkBalance || order.Status != ConfigTermins.Performed))
            {
                return false;
            }

            if (IsCloseCommand())
            {
                return false;
            }

            if (Math.Abs(price - order.Price) > CfgBelbeNor.MyEpsilon && price > 0d)
            {
                return true;
            }

            if (Math.Abs(position - order.Quantity) > CfgBelbeNor.MyEpsilon && !checkBalance)
            {
                return true;
            }

            return checkBalance && Math.Abs(order.Quantity - order.Balance) > CfgBelbeNor.MyEpsilon;
        }

        /// <summary>
        /// Only an Active stop qualifies. It needs modifying when the new positive stop price
        /// differs by more than MyEpsilon, or when the position differs from the order quantity.
        /// </summary>
        private bool CheckSlOrder(IStopOrderTrade order, ManagmentOrders managment, double position, double price, double priceFilled)
        {
            if (order.Status != ConfigTermins.Active)
            {
                return false;
            }

            if (IsCloseCommand())
            {
                return false;
            }

            if (Math.Abs(price - order.Price) > CfgBelbeNor.MyEpsilon && price > 0d)
            {
                return true;
            }

            return Math.Abs(position - order.Quantity) > CfgBelbeNor.MyEpsilon;
        }

        /// <summary>
        /// A changed positive activation price or a changed quantity only requests modification if
        /// the trailing order is Active. A null status means no trailing order exists yet.
        /// </summary>
        private bool CheckTslOrder(ITrallingProfitTrade order, double position, double priceActivation)
        {
            if (order.Status == null)
            {
                return false;
            }

            if (IsCloseCommand())
            {
                return false;
            }

            if ((Math.Abs(priceActivation - order.PriceActivation) > CfgBelbeNor.MyEpsilon && priceActivation > 0d)
                || Math.Abs(position - order.Quantity) > CfgBelbeNor.MyEpsilon)
            {
                return order.Status == ConfigTermins.Active;
            }

            return false;
        }

        /// <summary>
        /// Both legs must have a status. The executed amount (Quantity minus Balance) is compared
        /// exactly with the position, e.g. Quantity 10, Balance 4 and position 6 match. Price
        /// changes are checked next, limit leg first and then the stop's trigger and fill prices,
        /// each only for an Active leg.
        /// </summary>
        private bool CheckLinkedOrder(TradesOpen trade, InnerClassForTranslateParam param, TradesOpen newTrade)
        {
            if (trade.CloseTradeModel.Status == null || trade.CloseStopOrderTradeModel.Status == null)
            {
                return false;
            }

            var position = param.Pos.Pos;

            if (trade.CloseTradeModel.Status == ConfigTermins.Active
                && trade.CloseTradeModel.Quantity - trade.CloseTradeModel.Balance != position)
            {
                return true;
            }

            if (trade.CloseStopOrderTradeModel.Status == ConfigTermins.Active
                && trade.CloseStopOrderTradeModel.Quantity - trade.CloseStopOrderTradeModel.Balance != position)
            {
                return true;
            }

            if (trade.CloseTradeModel.Status == ConfigTermins.Active
                && Math.Abs(trade.CloseTradeModel.Price - newTrade.CloseTradeModel.Price) > CfgBelbeNor.MyEpsilon)
            {
                return true;
            }

            if (trade.CloseStopOrderTradeModel.Status != ConfigTermins.Active)
            {
                return false;
            }

            return Math.Abs(trade.CloseStopOrderTradeModel.Price - newTrade.CloseStopOrderTradeModel.Price) > CfgBelbeNor.MyEpsilon
                   || Math.Abs(trade.CloseStopOrderTradeModel.PriceFilled - newTrade.CloseStopOrderTradeModel.PriceFilled) > CfgBelbeNor.MyEpsilon;
        }

        /// <summary>
        /// Only the stop model's status gates the result. When it is Active, a filled-amount
        /// mismatch or any change in stop price, stop fill price or trailing activation price
        /// requests modification.
        /// </summary>
        private bool CheckTwoStops(TradesOpen trade, TradesOpen newTrade, InnerClassForTranslateParam param)
        {
            if (trade.CloseStopOrderTradeModel.Status == null)
            {
                return false;
            }

            if (trade.CloseStopOrderTradeModel.Status == ConfigTermins.Active
                && trade.CloseStopOrderTradeModel.Quantity - trade.CloseStopOrderTradeModel.Balance != param.Pos.Pos)
            {
                return true;
            }

            if (trade.CloseStopOrderTradeModel.Status != ConfigTermins.Active)
            {
                return false;
            }

            return Math.Abs(trade.CloseStopOrderTradeModel.Price - newTrade.CloseStopOrderTradeModel.Price) > CfgBelbeNor.MyEpsilon
                   || Math.Abs(trade.CloseStopOrderTradeModel.PriceFilled - newTrade.CloseStopOrderTradeModel.PriceFilled) > CfgBelbeNor.MyEpsilon
                   || Math.Abs(trade.CloseTrallingProfitTradeModel.PriceActivation - newTrade.CloseTrallingProfitTradeModel.PriceActivation) > CfgBelbeNor.MyEpsilon;
        }

        /// <summary>
        /// Writes into newTrade when one is given, otherwise into the trade itself. Each price
        /// group is reset to 0 first, so groups that the robot's TypeStopLimit does not use stay 0,
        /// and a 0 price is ignored by the Check methods.
        /// </summary>
        private void FillOrderPrices(BaseRobotModel robot, TradesOpen trade, TradesOpen newTrade)
        {
            var target = newTrade ?? trade;
            var typeStopLimit = robot.StopOrdersForRobot.TypeStopLimit;

            target.CloseTradeModel.Price = 0d;

            // TypeStopLimit is compared with the plain constants here, while IsNeedModifyOrders
            // dispatches on the FromForm variants.
            if (typeStopLimit == ConfigTermins.TakeProfitLimitOrder || typeStopLimit == ConfigTermins.LinkedOrder)
            {
                target.CloseTradeModel.Price = CountLimitPrice(robot, trade, _param);
                target.CloseTradeModel.SignalPrice = target.CloseTradeModel.Price;
            }

            target.CloseStopOrderTradeModel.Price = 0d;

            if (typeStopLimit == ConfigTermins.StopLimit || typeStopLimit == ConfigTermins.LinkedOrder || typeStopLimit == ConfigTermins.StopAndTrallinProfit)
            {
                var priceFilled = 0d;
                target.CloseStopOrderTradeModel.Price = CountStopPrice(robot, trade, _param, ref priceFilled);
                target.CloseStopOrderTradeModel.SignalPrice = target.CloseStopOrderTradeModel.Price;
                target.CloseStopOrderTradeModel.PriceFilled = priceFilled;
            }

            target.CloseTrallingProfitTradeModel.PriceActivation = 0d;
            target.CloseTrallingProfitTradeModel.Price = 0d;
            target.CloseTrallingProfitTradeModel.PriceFilled = 0d;

            if (typeStopLimit == ConfigTermins.StopAndTrallinProfit || typeStopLimit == ConfigTermins.TrallingProfit)
            {
                target.CloseTrallingProfitTradeModel.PriceActivation = CountTrallingActivationPrice(robot, trade, _param);
                // CountTrallingPrice and CountTrallingFilledPrice read the trade's own trailing
                // model, not target, so they use the trade's stored activation and close prices.
                target.CloseTrallingProfitTradeModel.Price = CountTrallingPrice(trade);
                target.CloseTrallingProfitTradeModel.PriceFilled = CountTrallingFilledPrice(trade);
            }
        }

        /// <summary>
        /// Shifts startPrice by a signed offset given as a percent of the price or as a count of
        /// MinStep points. For example, 200 with -2 percent gives 196, and 200 with 10 points at
        /// MinStep 0.01 gives 200.1. An unrecognised offsetType returns 0, and a positive Qoutation
        /// switches both modes to CalculateRoundedPrice.
        /// </summary>
        public double CalculateStopPrice(double startPrice, double offset, string offsetType, FinInfoInstrument instrument)
        {
            var price = 0d;

            if (offsetType == ConfigTermins.StopsTypePricePercent)
            {
                price = ConfigTermins.GetValueScale(instrument, startPrice + startPrice / 100d * offset);

                if (instrument.Qoutation > 0)
                {
                    // The offset is passed as a price amount here. CalculateRoundedPrice turns it
                    // into whole units by multiplying by Qoutation.
                    price = CalculateRoundedPrice(instrument, startPrice, startPrice / 100d * offset, true);
                }
            }

            if (offsetType == ConfigTermins.StopsTypePricePoint)
            {
                price = ConfigTermins.GetValueScale(instrument, startPrice + offset * instrument.Security.MinStep);

                if (instrument.Qoutation > 0)
                {
                    price = CalculateRoundedPrice(instrument, startPrice, offset, false);
                }
            }

            return price;
        }

        /// <summary>
        /// Treats the two decimal digits of price as a count of units, each worth divider /
        /// 10^digits, adds the offset in the same units, and re-encodes the result. For example,
        /// with Qoutation 4, price 100.02 and offset 1, total = 100 + 2*0.25 + 0.25 = 100.75, which
        /// comes back as 100 + 75/25/100 = 100.03.
        /// </summary>
        public double CalculateRoundedPrice(FinInfoInstrument instrument, double price, double offset, bool isPercent)
        {
            // Without a Qoutation the offset is simply a number of MinStep steps.
            if (instrument.Qoutation <= 0)
            {
                return price + offset * instrument.Security.MinStep;
            }

            int divider = 3125;
            int digits = 5;

            if (instrument.Qoutation == 4)
            {
                divider = 25;
                digits = 2;
            }

            if (instrument.Qoutation == 8)
            {
                divider = 125;
                digits = 3;
            }

            if (isPercent)
            {
                offset = Math.Round(offset * instrument.Qoutation, 0);
            }

            var whole = Math.Truncate(price);
            // Only two fractional digits of the input are kept, so any finer part of price is
            // rounded away.
            var fraction = Math.Round(price - whole, 2) * Math.Pow(10d, 2d);
            var total = whole + fraction * divider / Math.Pow(10d, digits) + offset * divider / Math.Pow(10d, digits);

            whole = Math.Truncate(total);
            fraction = Math.Round(total - whole, digits) * Math.Pow(10d, digits);

            return whole + fraction / divider / Math.Pow(10d, 2d);
        }

        /// <summary>
        /// Chooses the base price for offsets. Each later rule overrides the earlier ones: the open
        /// signal price, then the signal price of the order opened from a stop or from trailing if
        /// positive, then the average deal price in Middle mode (except test robots), then the open
        /// order's own price in Trade mode if positive.
        /// </summary>
        private double CountMiddlePrice(TradesOpen trade, string typePriceStartCalculation)
        {
            var price = trade.OpenTradeModel.SignalPrice;

            if (trade.OpenOrderFromStopOrderTradeModel.SignalPrice > 0d)
            {
                price = trade.OpenOrderFromStopOrderTradeModel.SignalPrice;
            }

            if (trade.OpenOrderFromTrallingProfitTradeModel.SignalPrice > 0d)
            {
                price = trade.OpenOrderFromTrallingProfitTradeModel.SignalPrice;
            }

            if (typePriceStartCalculation == ConfigTermins.StopsTypePriceStrartCalculationMiddle && _robot.TypeRobot != ConfigTermins.TypeRobotTest)
            {
                price = CountAverageDealPrice(trade);
            }

            if (typePriceStartCalculation == ConfigTermins.StopsTypePriceStrartCalculationTrade && trade.OpenTradeModel.Price > 0d)
            {
                price = trade.OpenTradeModel.Price;
            }

            return price;
        }

        /// <summary>
        /// Volume-weighted deal price, e.g. 2 lots at 100 and 1 at 103 give 306 / 3 = 102. With no
        /// deals it evaluates 0/0, which is NaN for doubles.
        /// </summary>
        private double CountAverageDealPrice(TradesOpen trade)
        {
            var quantity = 0d;
            var price = 0d;

            foreach (var item in trade.Deals)
            {
                price += item.PriceDeal * item.QuantityDeal;
                quantity += item.QuantityDeal;
            }

            return price / Math.Round(quantity, CfgBelbeNor.RoundTo);
        }

        /// <summary>
        /// A trade counts as a buy if any of its three opening models is Buy. Everything else is
        /// handled as a sell.
        /// </summary>
        private bool CheckBuySell(TradesOpen trade)
        {
            return trade.OpenTradeModel.Operation == ConfigTermins.Buy
                   || trade.OpenStopOrderTradeModel.Operation == ConfigTermins.Buy
                   || trade.OpenTrallingProfitTradeModel.Operation == ConfigTermins.Buy;
        }

        /// <summary>
        /// Returns the stop trigger price and passes the fill price out through priceFilled.
        /// CheckBreakeven runs first, so a breakeven reached on this call already moves the stop.
        /// </summary>
        private double CountStopPrice(BaseRobotModel robot, TradesOpen trade, InnerClassForTranslateParam param, ref double priceFilled)
        {
            double stopPrice = 0d;
            int direction;
            var stops = robot.StopOrdersForRobot;

            CheckBreakeven(robot, trade, param);
            var isBuy = CheckBuySell(trade);
            var startPrice = CountMiddlePrice(trade, stops.SlTypePriceStrartCalculation);

            // Once breakeven is active, the stop sits SlBreakevenOtstup points on the profit side
            // of the start price: above it for a buy, below it for a sell.
            if (trade.CloseStopOrderTradeModel.IsBreakevenActive)
            {
                direction = isBuy ? 1 : -1;
                stopPrice = ConfigTermins.GetValueScale(_instrument, CalculateStopPrice(startPrice, direction * stops.SlBreakevenOtstup, ConfigTermins.StopsTypePricePoint, _instrument));
            }
            else
            {
                direction = isBuy ? -1 : 1;

                // The calculation modes are compared one after another. If none matches, or the
                // script price is not positive, the stop price stays 0.
                if (stops.SlTypeCalculation == ConfigTermins.TypeCalculationTrader)
                {
                    stopPrice = ConfigTermins.GetValueScale(_instrument, CalculateStopPrice(startPrice, direction * stops.SlOtstup, stops.SlOtstupType, _instrument));
                }

                if (stops.SlTypeCalculation == ConfigTermins.TypeCalculationFixSumm)
                {
                    // Fixed-money offset: the money amount per unit of open quantity, converted to
                    // price. For example, 500 over 5 units gives 100; with PointCost 10 and
                    // MinStep 0.01 that is floor(10) * 0.01 = 0.1, so a buy started at 250 stops
                    // at 249.9. An open quantity of 0 divides by zero and gives infinity.
                    var moneyOffset = stops.SlOtstupFromEnterMoney / Math.Abs(GetOpenQuantity(trade));
                    moneyOffset = _instrument.Security.PointCost > 0d
                        ? Math.Floor(moneyOffset / _instrument.Security.PointCost) * _instrument.Security.MinStep
                        : moneyOffset / _instrument.Security.LotSize;
                    stopPrice = ConfigTermins.GetValueScale(_instrument, startPrice + direction * moneyOffset);
                }

                if (stops.SlTypeCalculation == ConfigTermins.TypeCalculationFromFromScript && param.StopOrderPrice > 0d)
                {
                    stopPrice = ConfigTermins.GetValueScale(_instrument, param.StopOrderPrice);
                }
            }

            // The fill price is always placed further in the loss direction than the trigger
            // price, below it for a buy.
            direction = isBuy ? -1 : 1;

            if (stops.SlSperdIsMarketOrder)
            {
                priceFilled = GetPriceLimit(robot, _direction, _instrument.Seccode, _instrument.ClassCode, true);
            }
            else
            {
                priceFilled = ConfigTermins.GetValueScale(_instrument, CalculateStopPrice(stopPrice, direction * stops.SlSpred, stops.SlSpredType, _instrument));
            }

            return stopPrice;
        }

        /// <summary>
        /// Gives a price limit for a market-style order. It is nonzero only for the ClasscodeSpbfut
        /// class: the instrument's MaxPrice for a buy and MinPrice otherwise. Every other class
        /// code, ClassCodeSpbopt included, and every non-market order returns 0. The price always
        /// comes from _instrument, not from seccode.
        /// </summary>
        public double GetPriceLimit(BaseRobotModel robot, string direction, string seccode, string classCode, bool isMarketOrder)
        {
            double price = 0d;

            if (!isMarketOrder)
            {
                return price;
            }

            if (classCode == ConfigTermins.ClasscodeSpbfut)
            {
                price = direction == ConfigTermins.Buy ? _instrument.Security.MaxPrice : _instrument.Security.MinPrice;
            }

            if (classCode != ConfigTermins.ClasscodeSpbfut && classCode != ConfigTermins.ClassCodeSpbopt)
            {
                price = 0d;
            }

            return price;
        }

        /// <summary>
        /// Turns breakeven on, once, when the price has moved SlBreakeven in the trade's favour
        /// from the start price. A zero SlBreakeven clears the flag, and a negative one leaves it
        /// as it is.
        /// </summary>
        private void CheckBreakeven(BaseRobotModel robot, TradesOpen trade, InnerClassForTranslateParam param)
        {
            var stops = robot.StopOrdersForRobot;
            var startPrice = CountMiddlePrice(trade, stops.SlTypePriceStrartCalculation);
            var isBuy = CheckBuySell(trade);

            if (stops.SlBreakeven > 0d && !trade.CloseStopOrderTradeModel.IsBreakevenActive)
            {
                // Bar 0 compares the live last price. A positive bar compares that candle's high
                // (buy) or low (sell), indexed by param.Bar.
                if (param.Bar == 0)
                {
                    if (isBuy && _instrument.Security.LastPrice >= CalculateStopPrice(startPrice, stops.SlBreakeven, stops.SlBreakevenType, _instrument))
                    {
                        trade.CloseStopOrderTradeModel.IsBreakevenActive = true;
                    }

                    if (!isBuy && _instrument.Security.LastPrice <= CalculateStopPrice(startPrice, -stops.SlBreakeven, stops.SlBreakevenType, _instrument))
                    {
                        trade.CloseStopOrderTradeModel.IsBreakevenActive = true;
                    }
                }

                if (param.Bar > 0)
                {
                    var candles = (ICandlesSeries)_instrument.Candles;

                    if (isBuy && candles.HighSeries[param.Bar] >= CalculateStopPrice(startPrice, stops.SlBreakeven, stops.SlBreakevenType, _instrument))
                    {
                        trade.CloseStopOrderTradeModel.IsBreakevenActive = true;
                    }

                    if (!isBuy && candles.LowSeries[param.Bar] <= CalculateStopPrice(startPrice, -stops.SlBreakeven, stops.SlBreakevenType, _instrument))
                    {
                        trade.CloseStopOrderTradeModel.IsBreakevenActive = true;
                    }
                }

                return;
            }

            if (Math.Abs(stops.SlBreakeven) < CfgBelbeNor.MyEpsilon)
            {
                trade.CloseStopOrderTradeModel.IsBreakevenActive = false;
            }
        }

        /// <summary>
        /// Take-profit limit price, offset toward profit (above the start price for a buy, below it
        /// for a sell). It uses the same three calculation modes as the stop, and stays 0 if none
        /// applies.
        /// </summary>
        private double CountLimitPrice(BaseRobotModel robot, TradesOpen trade, InnerClassForTranslateParam param)
        {
            double limitPrice = 0d;
            var stops = robot.StopOrdersForRobot;
            int direction = CheckBuySell(trade) ? 1 : -1;
            var startPrice = CountMiddlePrice(trade, stops.LimitTypePriceStrartCalculation);

            if (stops.LimitTypeCalculation == ConfigTermins.TypeCalculationTrader)
            {
                limitPrice = ConfigTermins.GetValueScale(_instrument, CalculateStopPrice(startPrice, direction * stops.LimitPrice, stops.LimitPriceType, _instrument));
            }

            if (stops.LimitTypeCalculation == ConfigTermins.TypeCalculationFixSumm)
            {
                var moneyOffset = stops.LimitFromEnterMoney / Math.Abs(GetOpenQuantity(trade));
                moneyOffset = _instrument.Security.PointCost > 0d
                    ? Math.Floor(moneyOffset / _instrument.Security.PointCost) * _instrument.Security.MinStep
                    : moneyOffset / _instrument.Security.LotSize;
                limitPrice = ConfigTermins.GetValueScale(_instrument, startPrice + direction * moneyOffset);
            }

            if (stops.LimitTypeCalculation == ConfigTermins.TypeCalculationFromFromScript && param.OrderPrice > 0d)
            {
                limitPrice = ConfigTermins.GetValueScale(_instrument, param.OrderPrice);
            }

            return limitPrice;
        }

        /// <summary>
        /// Open quantity used by the fixed-money modes: the first part order's Qty if the list has
        /// any entries, else CountQuantityForMiddlePriceOpen if positive, else 0. Any exception
        /// while reading these is swallowed and also yields 0.
        /// </summary>
        private double GetOpenQuantity(TradesOpen trade)
        {
            try
            {
                if (trade.OpenPartOrderTradeModel.Count > CfgBelbeNor.MyEpsilon)
                {
                    return Math.Round(trade.OpenPartOrderTradeModel[0].Qty, CfgBelbeNor.RoundTo);
                }

                if (trade.CountQuantityForMiddlePriceOpen > CfgBelbeNor.MyEpsilon)
                {
                    return Math.Round(trade.CountQuantityForMiddlePriceOpen, CfgBelbeNor.RoundTo);
                }
            }
            catch
            {
            }

            return 0d;
        }

        /// <summary>
        /// Trailing activation price. With immediate activation or a first-initialization deal (not
        /// a test robot), it is derived from the current state instead of the settings.
        /// </summary>
        private double CountTrallingActivationPrice(BaseRobotModel robot, TradesOpen trade, InnerClassForTranslateParam param)
        {
            var isBuy = CheckBuySell(trade);
            double activationPrice = 0d;
            double startPrice = 0d;
            int direction = isBuy ? 1 : -1;

            // Settings in this method are read from _robot, except TpTypeCalculation, which comes
            // from the robot argument.
            if ((_robot.StopOrdersForRobot.TpIsActivationTpAtOnce || trade.IsFirstInitializationDeal) && _robot.TypeRobot != ConfigTermins.TypeRobotTest)
            {
                int offsetPoints = 99;

                if (trade.CloseTrallingProfitTradeModel.Status != null)
                {
                    // With an existing trailing order, the start is shifted forward by
                    // offsetPoints steps and then shifted back by the same amount, so the old
                    // activation price returns. For example, a buy with activation 150 and MinStep
                    // 0.5 gives 199.5, then 150.
                    startPrice = trade.CloseTrallingProfitTradeModel.PriceActivation + direction * offsetPoints * _instrument.Security.MinStep;
                }
                else
                {
                    startPrice = _instrument.Security.LastPrice;
                }

                activationPrice = ConfigTermins.GetValueScale(_instrument, CalculateStopPrice(startPrice, -direction * offsetPoints, ConfigTermins.StopsTypePricePoint, _instrument));

                // When the instrument has both price limits, they replace the computed value:
                // MinPrice for a buy and MaxPrice for a sell.
                if (_instrument.Security.MinPrice > 0d && _instrument.Security.MaxPrice > 0d)
                {
                    activationPrice = direction > 0 ? _instrument.Security.MinPrice : _instrument.Security.MaxPrice;
                }

                return activationPrice;
            }

            startPrice = CountMiddlePrice(trade, _robot.StopOrdersForRobot.TpTypePriceStrartCalculation);

            if (robot.StopOrdersForRobot.TpTypeCalculation == ConfigTermins.TypeCalculationTrader)
            {
                activationPrice = ConfigTermins.GetValueScale(_instrument, CalculateStopPrice(startPrice, direction * _robot.StopOrdersForRobot.TpActivationPrice,
                                                                                              _robot.StopOrdersForRobot.TpActivationPriceType, _instrument));
            }

            if (robot.StopOrdersForRobot.TpTypeCalculation == ConfigTermins.TypeCalculationFixSumm)
            {
                var moneyOffset = robot.StopOrdersForRobot.TpActivationFromEnterMoney / Math.Abs(GetOpenQuantity(trade));
                moneyOffset = _instrument.Security.PointCost > 0d
                    ? Math.Floor(moneyOffset / _instrument.Security.PointCost) * _instrument.Security.MinStep
                    : moneyOffset / _instrument.Security.LotSize;
                activationPrice = ConfigTermins.GetValueScale(_instrument, startPrice + direction * moneyOffset);
            }

            if (robot.StopOrdersForRobot.TpTypeCalculation == ConfigTermins.TypeCalculationFromFromScript && param.TrallingProfitPriceActivation > 0d)
            {
                activationPrice = ConfigTermins.GetValueScale(_instrument, param.TrallingProfitPriceActivation);
            }

            return activationPrice;
        }

        /// <summary>
        /// Computes the trailing close price and updates the trade's trailing model in place:
        /// IsAcitve once the activation price is reached, and PriceMinMax as the best price seen
        /// since then.
        /// </summary>
        private double CountTrallingPrice(TradesOpen trade)
        {
            var tralling = trade.CloseTrallingProfitTradeModel;
            var stops = _robot.StopOrdersForRobot;
            var isBuy = CheckBuySell(trade);
            int direction = isBuy ? 1 : -1;
            var bar = _param.Bar;
            double price;

            if (!tralling.IsAcitve)
            {
                // Immediate activation starts tracking from the start price. Otherwise tracking
                // starts from the activation price once it is touched.
                if (stops.TpIsActivationTpAtOnce)
                {
                    tralling.IsAcitve = true;
                    tralling.PriceMinMax = CountMiddlePrice(trade, stops.TpTypePriceStrartCalculation);
                }

                if (bar == 0)
                {
                    if (isBuy && _instrument.Security.LastPrice >= tralling.PriceActivation)
                    {
                        tralling.IsAcitve = true;
                    }

                    if (!isBuy && _instrument.Security.LastPrice <= tralling.PriceActivation)
                    {
                        tralling.IsAcitve = true;
                    }
                }

                if (bar > 0)
                {
                    var candles = (ICandlesSeries)_instrument.Candles;

                    if (isBuy && candles.HighSeries[bar] >= tralling.PriceActivation)
                    {
                        tralling.IsAcitve = true;
                    }

                    if (!isBuy && candles.LowSeries[bar] <= tralling.PriceActivation)
                    {
                        tralling.IsAcitve = true;
                    }
                }

                if (tralling.IsAcitve && !stops.TpIsActivationTpAtOnce)
                {
                    tralling.PriceMinMax = tralling.PriceActivation;
                }
            }

            if (tralling.IsAcitve)
            {
                // PriceMinMax only moves in the trade's favour: up for a buy, down for a sell.
                // Live prices update it on equality as well, while candles need a strict new
                // extreme.
                if (bar == 0)
                {
                    if (isBuy && _instrument.Security.LastPrice >= tralling.PriceMinMax)
                    {
                        tralling.PriceMinMax = _instrument.Security.LastPrice;
                    }

                    if (!isBuy && _instrument.Security.LastPrice <= tralling.PriceMinMax)
                    {
                        tralling.PriceMinMax = _instrument.Security.LastPrice;
                    }
                }

                if (bar > 0)
                {
                    var candles = (ICandlesSeries)_instrument.Candles;

                    if (isBuy && candles.HighSeries[bar] > tralling.PriceMinMax)
                    {
                        tralling.PriceMinMax = candles.HighSeries[bar];
                    }

                    if (!isBuy && candles.LowSeries[bar] < tralling.PriceMinMax)
                    {
                        tralling.PriceMinMax = candles.LowSeries[bar];
                    }
                }
            }

            // Close price is the extreme minus TpOtstupFromMinMax for a buy, e.g. an extreme of
            // 120 with a 2-point offset at MinStep 0.5 gives 119. Before activation, the offset is
            // applied to the activation price instead.
            if (tralling.IsAcitve)
            {
                price = ConfigTermins.GetValueScale(_instrument, CalculateStopPrice(tralling.PriceMinMax, -direction * stops.TpOtstupFromMinMax, stops.TpOtstupFromMinMaxType, _instrument));
            }
            else
            {
                price = ConfigTermins.GetValueScale(_instrument, CalculateStopPrice(tralling.PriceActivation, -direction * stops.TpOtstupFromMinMax, stops.TpOtstupFromMinMaxType, _instrument));
            }

            return price;
        }

        /// <summary>
        /// Fill price for the trailing close: the trade's stored trailing Price, moved TpSpred
        /// further against the position (lower for a buy).
        /// </summary>
        private double CountTrallingFilledPrice(TradesOpen trade)
        {
            int direction = CheckBuySell(trade) ? -1 : 1;

            return ConfigTermins.GetValueScale(_instrument, CalculateStopPrice(trade.CloseTrallingProfitTradeModel.Price, direction * _robot.StopOrdersForRobot.TpSpred,
                                                                               _robot.StopOrdersForRobot.TpSpredType, _instrument));
        }
    }
}
