using BelbeNor;
using BelbeNor.Config;
using BelbeNor.Models.Orders;
using BelbeNor.Table;
using System.Runtime.CompilerServices;
using DralaTec.Model.Interfaces;
using DralaTec.Model;
using DralaTec.Config;
using System;

namespace DralaTec {
    /// <summary>
    /// Trading scripts call these order commands. Each overload repeats the same parameter
    /// meanings, so a change to one variant usually needs matching changes in the others.
    /// </summary>
    public class ModulScriptModel : Script
    {
        #region Private Field
        BaseRobotModel ar;
        InnerClassForTranslateParam _innerClass;
        #endregion

        #region Property
        /// <summary>
        /// The robot model is held as a plain auto-property with no checks, so any caller can
        /// replace it or set it to null at any time.
        /// </summary>
        public BaseRobotModel RobotModel
        {
            get;
            set;
        }

        /// <summary>
        /// Команды модуля отправляются от имени его робота
        /// </summary>
        internal override BaseRobotModel OrderRobot => RobotModel ?? base.OrderRobot;
        #endregion

        #region Private function


        /// <summary>
        /// NoInlining stops the JIT from merging this method into its callers, so it always runs as
        /// its own call frame. Every public command here carries the same attribute, so keep it on
        /// new commands too.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SendSignalModel()
        {
        }
        #endregion

        #region Class Simple Order

        /// <summary>
        /// This is the order data a command fills in and passes to SendOrder. Every numeric field
        /// defaults to zero, so any price or offset a caller does not set is sent as 0, not as
        /// "unset".
        /// </summary>
        public class SimpleOrderModel
        {
            /// <summary>
            /// The direction defaults to buy. An order built without setting IsBuy is sent as a
            /// purchase, so sell-side callers must set it to false explicitly.
            /// </summary>
            public bool IsBuy { get; set; } = true;
            /// <summary>
            /// The quantity defaults to 0. A caller that forgets to set it builds an order for no
            /// lots. It is a double, so fractional lot counts can be stored here.
            /// </summary>
            public double Qty { get; set; } = 0;
            /// <summary>
            /// This is the instrument code of the order. It has no default and stays null until the
            /// caller assigns it.
            /// </summary>
            public string Symbol { get; set; }
            
            /// <summary>
            /// The class code stays null unless set, so it must be filled in alongside Symbol for
            /// the order to name a market.
            /// </summary>
            public string ClassCode { get; set; }
            /// <summary>
            /// The trading account stays null unless set. The command overloads that take no
            /// account parameter give no value for it here.
            /// </summary>
            public string Account { get; set; }
            /// <summary>
            /// The client code stays null unless set. Like Account, it is passed through by the
            /// overloads that accept a clientCode argument.
            /// </summary>
            public string ClientCode { get; set; }
            /// <summary>
            /// The order type has no initializer, so it holds the enum's default value until set.
            /// Set it on every order, so the meaning of the price fields below is not left to that
            /// default.
            /// </summary>
            public CfgBelbeNor.EnumTypeOrders TypeOrders { get; set; }
            /// <summary>
            /// This is the limit price. The zero default is what market-style orders leave in
            /// place.
            /// </summary>
            public double OrderPrice { get; set; } = 0;
            /// <summary>
            /// This is the trigger price for stop-type orders. It stays 0 for plain market and
            /// limit orders.
            /// </summary>
            public double StopPrice { get; set; } = 0;
            /// <summary>
            /// This is the price used once the stop triggers. Like the other prices, it defaults to
            /// 0 when not set.
            /// </summary>
            public double StopFilled { get; set; } = 0;
            /// <summary>
            /// This is the price at which trailing starts. A value of 0 is simply the default and
            /// is not treated as a separate setting by this class.
            /// </summary>
            public double TrallingPriceActivation { get; set; } = 0;
            /// <summary>
            /// This is the trailing offset. Whether it is read as a percent or an absolute amount
            /// depends on IsPercentTrallingOtstup.
            /// </summary>
            public double TrallingOtstup { get; set; } = 0;
            /// <summary>
            /// This is the trailing spread. Its unit is chosen by IsPercentTrallingSpred.
            /// </summary>
            public double TrallingSpred { get; set; } = 0;
            /// <summary>
            /// This defaults to true, so a trailing offset is taken as a percent unless the caller
            /// switches it off. For example, an offset of 1 means 1 percent, not 1 price unit.
            /// </summary>
            public bool IsPercentTrallingOtstup { get; set; } = true;
            /// <summary>
            /// This defaults to true in the same way, so the trailing spread is a percent unless
            /// this is set to false.
            /// </summary>
            public bool IsPercentTrallingSpred { get; set; } = true;
            /// <summary>
            /// This is free-form user data carried with the order. It stays null unless the caller
            /// sets it.
            /// </summary>
            public string UserParam { get; set; }
            /// <summary>
            /// These are the extra settings for orders routed through IB TWS. The field stays null
            /// for orders that do not use them.
            /// </summary>
            public IbTwsParamSetting IbTwsOrder { get; set; }
        }

        #endregion
        #region Касательно скриптов

        /// <summary>
        /// Выставить заявку на покупку
        /// </summary>
        /// <param name="bar">№ бара, на котором выставлена заявка</param>
        /// <param name="lot">Количество лотов в заявке</param>
        /// <param name="comment">Комментарий сделки</param>
        /// <param name="clientCode">Код клиента</param> 
        /// <param name="account">Торговый счет</param>
        /// <param name="symbol">Инструмент, интервал которого используется для определения времени</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void BuyAtMarket(int bar, double lot, string comment, string clientCode, string account, IFinInfoInstrument symbol)
        {
            OpenPosition(Cfg.EnumTypeCommand.BuyAtMarket, symbol, bar, true, CfgBelbeNor.EnumTypeOrders.Market, 0, lot, comment, null, clientCode, account);
        }

        /// <summary>
        /// Выставить заявку на продажу
        /// </summary>
        /// <param name="bar">№ бара, на котором выставлена заявка</param>
        /// <param name="lot">Количество лотов в заявке</param>
        /// <param name="comment">Комментарий сделки</param>
        /// <param name="clientCode">Код клиента</param>
        /// <param name="account">Торговый счет</param>
        /// <param name="symbol">Инструмент, интервал которого используется для определения времени</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShortAtMarket(int bar, double lot, string comment, string clientCode, string account, IFinInfoInstrument symbol)
        {
            OpenPosition(Cfg.EnumTypeCommand.ShortAtMarket, symbol, bar, false, CfgBelbeNor.EnumTypeOrders.Market, 0, lot, comment, null, clientCode, account);
        }

        /// <summary>
        /// Выставить заявку на покупку  
        /// </summary>
        /// <param name="bar">№ бара, на котором выставлена заявка</param>
        /// <param name="price">Цена заявки</param>
        /// <param name="lot">Количество лотов в заявке</param>
        /// <param name="comment">Комментарий сделки</param>
        /// <param name="clientCode">Код клиента</param>
        /// <param name="account">Торговый счет</param>
        /// <param name="symbol">Инструмент, интервал которого используется для определения времени</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void BuyAtLimit(int bar, double price, double lot, string comment, string clientCode, string account, IFinInfoInstrument symbol)
        {
            OpenPosition(Cfg.EnumTypeCommand.BuyAtLimit, symbol, bar, true, CfgBelbeNor.EnumTypeOrders.Limit, price, lot, comment, null, clientCode, account);
        }

        /// <summary>
        /// Выставить заявку на продажу
        /// </summary>
        /// <param name="bar">№ бара, на котором выставлена заявка</param>
        /// <param name="price">Цена заявки</param>
        /// <param name="lot">Количество лотов в заявке</param>
        /// <param name="comment">Комментарий сделки</param>
        /// <param name="clientCode">Код клиента</param>
        /// <param name="account">Торговый счет</param>
        /// <param name="symbol">Инструмент, интервал которого используется для определения времени</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShortAtLimit(int bar, double price, double lot, string comment, string clientCode, string account, IFinInfoInstrument symbol)
        {
            OpenPosition(Cfg.EnumTypeCommand.ShortAtLimit, symbol, bar, false, CfgBelbeNor.EnumTypeOrders.Limit, price, lot, comment, null, clientCode, account);
        }

        /// <summary>
        /// Выставить заявку на закрытие позиции
        /// </summary>
        /// <param name="bar">№ бара, на котором выставлена заявка</param>
        /// <param name="pos">Позиция</param>
        /// <param name="lot">Количество лотов в заявке</param>
        /// <param name="comment">Комментарий сделки</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CoverAtMarket(int bar, IPosition pos, double lot, string comment)
        {
            ClosePosition(Cfg.EnumTypeCommand.CoverAtMarket, pos, bar, CfgBelbeNor.EnumTypeOrders.Market, 0, lot, comment, null);
        }

        /// <summary>
        /// Выставить заявку на покупку
        /// </summary>
        /// <param name="bar">№ бара, на котором выставлена заявка</param>
        /// <param name="lot">Количество лотов в заявке</param>
        /// <param name="comment">Комментарий сделки</param>
        /// <param name="clientCode">Код клиента</param>
        /// <param name="account">Торговый счет</param>
        /// <param name="symbol">Инструмент, интервал которого используется для определения времени</param>
        /// <param name="isPart">Флаг разрешения выставления заявок необходимого объема, если рыночный объем меньше</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void BuyAtMarket(int bar, double lot, string comment, string clientCode, string account, IFinInfoInstrument symbol, bool isPart)
        {
            OpenPosition(Cfg.EnumTypeCommand.BuyAtMarket, symbol, bar, true, CfgBelbeNor.EnumTypeOrders.Market, 0, lot, comment, null, clientCode, account, isPart);
        }

        /// <summary>
        /// Выставить заявку на покупку
        /// </summary>
        /// <param name="bar">№ бара, на котором выставлена заявка</param>
        /// <param name="price">Цена заявки</param>
        /// <param name="lot">Количество лотов в заявке</param>
        /// <param name="comment">Комментарий сделки</param>
        /// <param name="clientCode">Код клиента</param>
        /// <param name="account">Торговый счет</param>
        /// <param name="symbol">Инструмент, интервал которого используется для определения времени</param>
        /// <param name="isPart">Флаг разрешения выставления заявок необходимого объема, если рыночный объем меньше</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void BuyAtLimit(int bar, double price, double lot, string comment, string clientCode, string account, IFinInfoInstrument symbol, bool isPart)
        {
            OpenPosition(Cfg.EnumTypeCommand.BuyAtLimit, symbol, bar, true, CfgBelbeNor.EnumTypeOrders.Limit, price, lot, comment, null, clientCode, account, isPart);
        }

        /// <summary>
        /// Выставить заявку на закрытие позиции (продажа)
        /// </summary>
        /// <param name="bar">№ бара, на котором выставлена заявка</param>
        /// <param name="pos">Позиция</param>
        /// <param name="comment">Комментарий сделки</param>
        /// <param name="lot">Количество лотов в заявке</param>
        /// <param name="isPart">Флаг разрешения выставления заявок необходимого объема, если рыночный объем меньше</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SellAtMarket(int bar, IPosition pos, string comment, double lot, bool isPart)
        {
            ClosePosition(Cfg.EnumTypeCommand.SellAtMarket, pos, bar, CfgBelbeNor.EnumTypeOrders.Market, 0, lot, comment, null, isPart: isPart);
        }

        /// <summary>
        /// Выставить заявку на закрытие позиции (продажа)
        /// </summary>
        /// <param name="bar">№ бара, на котором выставлена заявка</param>
        /// <param name="pos">Позиция</param>
        /// <param name="comment">Комментарий сделки</param>
        /// <param name="lot">Количество лотов в заявке</param>
        /// <param name="clientCode">Код клиента</param>
        /// <param name="account">Торговый счет</param>
        /// <param name="isPart">Флаг разрешения выставления заявок необходимого объема, если рыночный объем меньше</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SellAtMarket(int bar, IPosition pos, string comment, double lot, string clientCode, string account, bool isPart)
        {
            ClosePosition(Cfg.EnumTypeCommand.SellAtMarket, pos, bar, CfgBelbeNor.EnumTypeOrders.Market, 0, lot, comment, null, clientCode, account, isPart);
        }


        /// <summary>
        /// Выставить заявку на закрытие позиции (продажа), если цена ниже указанной
        /// </summary>
        /// <param name="bar">№ бара, на котором выставлена заявка</param>
        /// <param name="pos">Позиция</param>
        /// <param name="price">Цена заявки</param>
        /// <param name="comment">Комментарий сделки</param>
        /// <param name="lot">Количество лотов в заявке</param>
        /// <param name="isPart">Флаг разрешения выставления заявок необходимого объема, если рыночный объем меньше</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SellAtProfit(int bar, IPosition pos, double price, string comment, double lot, bool isPart)
        {
            ClosePosition(Cfg.EnumTypeCommand.SellAtProfit, pos, bar, CfgBelbeNor.EnumTypeOrders.Limit, price, lot, comment, null, isPart: isPart);
        }


        /// <summary>
        /// Выставить заявку на закрытие позиции (продажа), если цена ниже указанной
        /// </summary>
        /// <param name="bar">№ бара, на котором выставлена заявка</param>
        /// <param name="pos">Позиция</param>
        /// <param name="price">Цена заявки</param>
        /// <param name="comment">Комментарий сделки</param>
        /// <param name="lot">Количество лотов в заявке</param>
        /// <param name="clientCode">Код клиента</param>
        /// <param name="account">Торговый счет</param>
        /// <param name="isPart">Флаг разрешения выставления заявок необходимого объема, если рыночный объем меньше</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SellAtProfit(int bar, IPosition pos, double price, string comment, double lot, string clientCode, string account, bool isPart)
        {
            ClosePosition(Cfg.EnumTypeCommand.SellAtProfit, pos, bar, CfgBelbeNor.EnumTypeOrders.Limit, price, lot, comment, null, clientCode, account, isPart);
        }


        /// <summary>
        /// Выставить заявку на продажу
        /// </summary>
        /// <param name="bar">№ бара, на котором выставлена заявка</param>
        /// <param name="lot">Количество лотов в заявке</param>
        /// <param name="comment">Комментарий сделки</param>
        /// <param name="clientCode">Код клиента</param>
        /// <param name="account">Торговый счет</param>
        /// <param name="symbol">Инструмент, интервал которого используется для определения времени</param>
        /// <param name="isPart">Флаг разрешения выставления заявок необходимого объема, если рыночный объем меньше</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShortAtMarket(int bar, double lot, string comment, string clientCode, string account, IFinInfoInstrument symbol, bool isPart)
        {
            OpenPosition(Cfg.EnumTypeCommand.ShortAtMarket, symbol, bar, false, CfgBelbeNor.EnumTypeOrders.Market, 0, lot, comment, null, clientCode, account, isPart);
        }


        /// <summary>
        /// Выставить заявку на продажу
        /// </summary>
        /// <param name="bar">№ бара, на котором выставлена заявка</param>
        /// <param name="price">Цена заявки</param>
        /// <param name="lot">Количество лотов в заявке</param>
        /// <param name="comment">Комментарий сделки</param>
        /// <param name="clientCode">Код клиента</param>
        /// <param name="account">Торговый счет</param>
        /// <param name="symbol">Инструмент, интервал которого используется для определения времени</param>
        /// <param name="isPart">Флаг разрешения выставления заявок необходимого объема, если рыночный объем меньше</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShortAtLimit(int bar, double price, double lot, string comment, string clientCode, string account, IFinInfoInstrument symbol, bool isPart)
        {
            OpenPosition(Cfg.EnumTypeCommand.ShortAtLimit, symbol, bar, false, CfgBelbeNor.EnumTypeOrders.Limit, price, lot, comment, null, clientCode, account, isPart);
        }
        /// <summary>
        /// Выставить заявку на закрытие позиции (покупка)
        /// </summary>
        /// <param name="bar">№ бара, на котором выставлена заявка</param>
        /// <param name="pos">Позиция</param>
        /// <param name="comment">Комментарий сделки</param>
        /// <param name="lot">Количество лотов в заявке</param>
        /// <param name="isPart">Флаг разрешения выставления заявок необходимого объема, если рыночный объем меньше</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CoverAtMarket(int bar, IPosition pos, string comment, double lot, bool isPart)
        {
            ClosePosition(Cfg.EnumTypeCommand.CoverAtMarket, pos, bar, CfgBelbeNor.EnumTypeOrders.Market, 0, lot, comment, null, isPart: isPart);
        }

        /// <summary>
        /// Выставить заявку на закрытие позиции (покупка)
        /// </summary>
        /// <param name="bar">№ бара, на котором выставлена заявка</param>
        /// <param name="pos">Позиция</param>
        /// <param name="comment">Комментарий сделки</param>
        /// <param name="lot">Количество лотов в заявке</param>
        /// <param name="clientCode">Код клиента</param>
        /// <param name="account">Торговый счет</param>
        /// <param name="isPart">Флаг разрешения выставления заявок необходимого объема, если рыночный объем меньше</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CoverAtMarket(int bar, IPosition pos, string comment, double lot, string clientCode, string account, bool isPart)
        {
            ClosePosition(Cfg.EnumTypeCommand.CoverAtMarket, pos, bar, CfgBelbeNor.EnumTypeOrders.Market, 0, lot, comment, null, clientCode, account, isPart);
        }

        /// <summary>
        /// Выставить заявку на закрытие позиции (покупка), если цена выше указанной
        /// </summary>
        /// <param name="bar">№ бара, на котором выставлена заявка</param>
        /// <param name="pos">Позиция</param>
        /// <param name="price">Цена заявки</param>
        /// <param name="comment">Комментарий сделки</param>
        /// <param name="lot">Количество лотов в заявке</param>
        /// <param name="isPart">Флаг разрешения выставления заявок необходимого объема, если рыночный объем меньше</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CoverAtProfit(int bar, IPosition pos, double price, string comment, double lot, bool isPart)
        {
            ClosePosition(Cfg.EnumTypeCommand.CoverAtProfit, pos, bar, CfgBelbeNor.EnumTypeOrders.Limit, price, lot, comment, null, isPart: isPart);
        }

        /// <summary>
        /// Выставить заявку на закрытие позиции (покупка), если цена выше указанной
        /// </summary>
        /// <param name="bar">№ бара, на котором выставлена заявка</param>
        /// <param name="pos">Позиция</param>
        /// <param name="price">Цена заявки</param>
        /// <param name="comment">Комментарий сделки</param>
        /// <param name="lot">Количество лотов в заявке</param>
        /// <param name="clientCode">Код клиента</param>
        /// <param name="account">Торговый счет</param>
        /// <param name="isPart">Флаг разрешения выставления заявок необходимого объема, если рыночный объем меньше</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CoverAtProfit(int bar, IPosition pos, double price, string comment, double lot, string clientCode, string account, bool isPart)
        {
            ClosePosition(Cfg.EnumTypeCommand.CoverAtProfit, pos, bar, CfgBelbeNor.EnumTypeOrders.Limit, price, lot, comment, null, clientCode, account, isPart);
        }

        /// <summary>
        /// Функция отправки заявок
        /// </summary>
        /// <param name="order">заявка</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string SendOrder(SimpleOrderModel order)
        {
            var robot = RobotModel;
            var inn = new InnerClassForTranslateParam
            {
                NameSignalOrCommand = Cfg.EnumTypeCommand.SendOrder.ToString(),
                IdSimpleOrder = Guid.NewGuid().ToString(),
                Symbol = order.Symbol,
                ClassCode = order.ClassCode,
                Account = order.Account ?? robot?.Account,
                ClientCode = order.ClientCode ?? robot?.ClientCode,
                Lot = order.Qty,
                Direction = order.IsBuy ? CfgBelbeNor.DirectionLong : CfgBelbeNor.DirectionShort,
                Operation = order.IsBuy ? CfgBelbeNor.Buy : CfgBelbeNor.Sell,
                TypeOrders = order.TypeOrders,
                OrderPrice = order.OrderPrice,
                SingalOrderPrice = order.OrderPrice,
                StopOrderPrice = order.StopPrice,
                StopFilled = order.StopFilled,
                TrallingProfitPriceActivation = order.TrallingPriceActivation,
                TrallingProfitOtstupFromMinMax = order.TrallingOtstup,
                TrallingProfitIsPercentsFromMinMax = order.IsPercentTrallingOtstup,
                TrallingProfitSpred = order.TrallingSpred,
                TrallingProfitIsPercentsSpred = order.IsPercentTrallingSpred,
                Comment = order.UserParam,
                IbTwsOrder = order.IbTwsOrder,
                Bar = IndexBar,
            };
            SendCommand(inn);
            return inn.IdSimpleOrder;
        }

        /// <summary>
        /// Функция отправки сигнала "уничтожения" по StopOrder'у
        /// </summary>
        /// <param name="stopOrder">stopOrder</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void KillStopOrder(IStop stopOrder)
        {
            var robot = RobotModel;
            SendCommand(new InnerClassForTranslateParam
            {
                NameSignalOrCommand = Cfg.EnumTypeCommand.KillStopOrder.ToString(),
                StopOrder = stopOrder,
                Account = robot?.Account,
                ClientCode = robot?.ClientCode,
                Bar = IndexBar,
            });
        }

        /// <summary>
        /// Функция отправки сигнала "уничтожения" по Orders
        /// </summary>
        /// <param name="order">Orders</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void KillOrder(IOrders order)
        {
            var robot = RobotModel;
            SendCommand(new InnerClassForTranslateParam
            {
                NameSignalOrCommand = Cfg.EnumTypeCommand.KillOrder.ToString(),
                Order = order,
                Account = robot?.Account,
                ClientCode = robot?.ClientCode,
                Bar = IndexBar,
            });
        }


        #endregion
    }


}
