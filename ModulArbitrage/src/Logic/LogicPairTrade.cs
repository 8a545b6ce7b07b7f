/*
 * Trades one instrument with resting limit orders against one or more instruments traded near the
 * market, keeping the market legs sized to the limit leg's filled volume. Each Execute run calls
 * InitPostions first. It builds the legs from parallel settings lists when needed, refreshes their
 * securities and positions, and works out how much each market leg must open or close. SetPrice
 * then derives the limit entry and exit prices from the book, and SetValueVol sums the weighted
 * open result into CurrentSpred and the log text. Execute then places or moves the limit entry,
 * sends market entries, manages the limit exit and sends market exits. The leg lists, prices,
 * thresholds and the two delay flags are fields, so they carry over from one run to the next.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ModulArbitrage.Config;
using DralaTec;
using BelbeNor.Config;

// ReSharper disable once CheckNamespace

namespace ModulArbitrage.Logic
{
    /// <summary>
    /// Парная торговля: лимитный инструмент и инструменты, исполняемые по рынку
    /// </summary>
    public class LogicPairTrade : ModulScriptModel
    {  
        #region Настройки
        /// <summary>
        /// Settings of the limit leg. MarketLim becomes its ModelPos.ClassCode, SymbolLim is looked
        /// up by security code alone, and QtyLim is its lot count and the base of every market-leg
        /// ratio.
        /// </summary>
        public DralaTec.Model.ParamOptimization MarketLim;
        public DralaTec.Model.ParamOptimization ClassCodeLim;
        public DralaTec.Model.ParamOptimization SymbolLim;
        public DralaTec.Model.ParamOptimization DirectionLim;
        public DralaTec.Model.ParamOptimization QtyLim;
        /// <summary>
        /// Client code and account passed with every market-leg order, entries and exits alike. The
        /// limit leg's orders are sent without them.
        /// </summary>
        public DralaTec.Model.ParamOptimization ClientCodeMarket;
        public DralaTec.Model.ParamOptimization AccountMarket;
        public DralaTec.Model.ParamOptimization MarketList;
        /// <summary>
        /// The market legs come from parallel lists read at the same index. ClassCodeList sets how
        /// many legs there are, so SymbolList, DirectionList, QtyList and SlippageList need at
        /// least as many entries, or the build throws and the run ends in Execute's catch.
        /// </summary>
        public DralaTec.Model.ParamOptimization ClassCodeList;
        public DralaTec.Model.ParamOptimization SymbolList;
        public DralaTec.Model.ParamOptimization DirectionList;
        public DralaTec.Model.ParamOptimization QtyList;
        /// <summary>
        /// Per-leg slippage in price steps. It moves a market entry price past the opposite quote.
        /// For exits, zero selects a market order and any other value a limit order that many steps
        /// through the quote.
        /// </summary>
        public DralaTec.Model.ParamOptimization SlippageList;
        public DralaTec.Model.ParamOptimization Restart;

        /// <summary>
        /// Conditions are name/value pairs: entry i of a condition list goes with entry i of its
        /// value list, which is read both as double and as int.
        /// </summary>
        public DralaTec.Model.ParamOptimization ConditionLimOpenList;
        public DralaTec.Model.ParamOptimization ValueLimOpenList;
        public DralaTec.Model.ParamOptimization ConditionLimCloseList;
        public DralaTec.Model.ParamOptimization ValueLimCloseList;

        /// <summary>
        /// Цена для заявки на открытие
        /// </summary>
        private double FirstPrice;

        /// <summary>
        /// Цена для заявки на закрытие
        /// </summary>
        private double SecondPrice;

        /// <summary>
        /// Время появления сигнала на открытие
        /// </summary>
        private DateTime OrderNeedTime;

        /// <summary>
        /// Ожидается выставление заявки на открытие
        /// </summary>
        private bool IsBuyOrder;

        /// <summary>
        /// Время появления сигнала на закрытие
        /// </summary>
        private DateTime BuyOrderTime;

        /// <summary>
        /// Ожидается выставление заявки на закрытие
        /// </summary>
        private bool IsSellOrder;

        /// <summary>
        /// Текущий результат по позициям
        /// </summary>
        private double CurrentSpred;

        /// <summary>
        /// Условия открытия
        /// </summary>
        private int OpenConditionKoef;
        /// <summary>
        /// Entry thresholds. The entry price is taken from the first book level where the running
        /// volume exceeds OpenMinVol, or from a level holding at least OpenMaxVol when that is
        /// above zero. OpenDeviation moves the price that many steps, and WaitForSignalOpen is the
        /// delay in seconds before a resting entry is moved.
        /// </summary>
        private int OpenMinVol;
        private int OpenMaxVol;
        private int OpenDeviation;
        private int WaitForSignalOpen;

        /// <summary>
        /// Условия закрытия
        /// </summary>
        private int CloseMinVol;
        /// <summary>
        /// Exit counterparts of the entry thresholds. Like all the condition fields, they are zero
        /// unless a matching condition is present, and zero turns the related check or delay off.
        /// </summary>
        private int CloseMaxVol;
        private int CloseDeviation;
        private int WaitForSignalClose;

        /// <summary>
        /// Порог профита
        /// </summary>
        private double ProfitTresholdValue;

        /// <summary>
        /// Порог минимального профита
        /// </summary>
        private double MinProfitTresholdValue;

        /// <summary>
        /// Список с лимитным инструментом
        /// </summary>
        private List<ModelPos> pos;

        /// <summary>
        /// Список с инструментами, исполняемыми по рынку
        /// </summary>
        private List<ModelPos> posClose;

        /// <summary>
        /// Строка для рабочего лога
        /// </summary>
        private string Debugstr;

        /// <summary>
        /// Creates each setting with a caption from the resource table, and creates empty leg
        /// lists. An empty pos makes the first InitPostions build the legs whatever Restart holds.
        /// </summary>
        public LogicPairTrade()
        {
            // Параметры оптимизации
            MarketLim = new DralaTec.Model.ParamOptimization("", "", StringLookup.ResourceStrings.GetString(6914), "", "");
            ClassCodeLim = new DralaTec.Model.ParamOptimization("", "", StringLookup.ResourceStrings.GetString(3882), "", "");
            SymbolLim = new DralaTec.Model.ParamOptimization("", "", StringLookup.ResourceStrings.GetString(3910), "", "");
            DirectionLim = new DralaTec.Model.ParamOptimization("", "", StringLookup.ResourceStrings.GetString(3668), "", "");
            QtyLim = new DralaTec.Model.ParamOptimization(1.0, 0, 0, 0, StringLookup.ResourceStrings.GetString(6934), "", "");
            ClientCodeMarket = new DralaTec.Model.ParamOptimization("", "", StringLookup.ResourceStrings.GetString(3400), "", "");
            AccountMarket = new DralaTec.Model.ParamOptimization("", "", StringLookup.ResourceStrings.GetString(3436), "", "");
            MarketList = new DralaTec.Model.ParamOptimization("", "", StringLookup.ResourceStrings.GetString(7684), "", "");
            ClassCodeList = new DralaTec.Model.ParamOptimization("", "", StringLookup.ResourceStrings.GetString(5810), "", "");
            SymbolList = new DralaTec.Model.ParamOptimization("", "", StringLookup.ResourceStrings.GetString(3700), "", "");
            DirectionList = new DralaTec.Model.ParamOptimization("", "", StringLookup.ResourceStrings.GetString(3740), "", "");
            QtyList = new DralaTec.Model.ParamOptimization("", "", StringLookup.ResourceStrings.GetString(7712), "", "");
            SlippageList = new DralaTec.Model.ParamOptimization("", "", StringLookup.ResourceStrings.GetString(7742), "", "");
            Restart = new DralaTec.Model.ParamOptimization(true, "", StringLookup.ResourceStrings.GetString(3932), "");
            ConditionLimOpenList = new DralaTec.Model.ParamOptimization("", "", StringLookup.ResourceStrings.GetString(7024), "", "");
            ValueLimOpenList = new DralaTec.Model.ParamOptimization("", "", StringLookup.ResourceStrings.GetString(7068), "", "");
            ConditionLimCloseList = new DralaTec.Model.ParamOptimization("", "", StringLookup.ResourceStrings.GetString(7110), "", "");
            ValueLimCloseList = new DralaTec.Model.ParamOptimization("", "", StringLookup.ResourceStrings.GetString(7154), "", "");
            pos = new List<ModelPos>();
            posClose = new List<ModelPos>();
            Debugstr = "";
        }
        #endregion
        #region Robot
        /// <summary>
        /// Из строки получаем инструмент
        /// </summary>
        /// <param name="str">Код бумаги</param>
        /// <returns></returns>
        private DralaTec.Model.Interfaces.IFinInfoInstrument GetFinInfoInstrumentFromString(string str)
        {
            BelbeNor.Table.ISecurity security = null;

            // Scans from the last row back, so with repeated codes the latest row wins; the class
            // code is not compared.
            for (var i = AllTables.Securuties.Count - 1; i >= 0; i--)
            {
                if (AllTables.Securuties[i].Seccode != str) continue;
                security = AllTables.Securuties[i];
                break;
            }

            // An unknown code yields an instrument with no Security. Access to its prices fails
            // inside Execute's catch until InitPostions finds it at a later run.
            var ret = new DralaTec.Data.FinInfoInstrument();
            // Seccode and ClassCode come from the found row, not from the setting string.
            if (security != null)
            {
                ret.Security = security;
                ret.Seccode = security.Seccode;
                ret.ClassCode = security.ClassCode;
            }
            return ret;
        }
        #endregion
        #region Algo
        /// <summary>
        /// Инициализация настроек и позиций
        /// </summary>
        private void InitPostions()
        {
            // Restart is saved cleared; a logic read back at start has no lists yet and builds them too,
            // and an instrument the terminal did not know yet is looked up again at the next run
            if (Restart.ValueBool || pos.Count == 0 || pos.Concat(posClose).Any(p => p.FinInfo.Security == null))
            {
                // Every threshold is reset first, so a condition removed from the lists falls back
                // to zero, which the later checks treat as off.
                OpenConditionKoef = 0;
                OpenMinVol = 0;
                OpenMaxVol = 0;
                OpenDeviation = 0;
                WaitForSignalOpen = 0;
                CloseMinVol = 0;
                CloseMaxVol = 0;
                CloseDeviation = 0;
                WaitForSignalClose = 0;
                ProfitTresholdValue = 0;
                MinProfitTresholdValue = 0;

                // Conditions apply in list order, so a repeated condition name overwrites the
                // earlier value.
                for (int i = 0; i < ConditionLimOpenList.ListString.Count(); i++)
                {
                    SetParametrsOpen(ConditionLimOpenList.ListString[i], ValueLimOpenList.ListDouble[i], ValueLimOpenList.ListInt[i]);
                }

                for (int i = 0; i < ConditionLimCloseList.ListString.Count(); i++)
                {
                    SetParametrsClose(ConditionLimCloseList.ListString[i], ValueLimCloseList.ListDouble[i], ValueLimCloseList.ListInt[i]);
                }

                // Clearing the flag makes this full rebuild run once. The rebuild starts again
                // when the setting is turned back on.
                Restart.ValueBool = false;

                // The lists are replaced, so ratios and targets from the previous build are
                // dropped with them.
                pos = new List<ModelPos>();
                posClose = new List<ModelPos>();

                var secLim = GetFinInfoInstrumentFromString(SymbolLim.ValueString) as DralaTec.Data.FinInfoInstrument;
                var positLim = GetPositon(secLim);
                // The limit leg is the single entry of pos and always sits at pos[0]. Its Slippage
                // is OpenDeviation as read in this build.
                pos.Add(new ModelPos
                {
                    ClassCode = MarketLim.ValueString,
                    Symbol = SymbolLim.ValueString,
                    Dir = DirectionLim.ValueString,
                    Qty = QtyLim.ValueInt,
                    Slippage = OpenDeviation,
                    Pos = positLim,
                    FinInfo = secLim
                });

                for (var i = 0; i < ClassCodeList.ListString.Count; i++)
                {
                    // A symbol unknown to the terminal still yields a leg, with no Security; the
                    // check at the top of this method rebuilds again on a later run.
                    var sec = GetFinInfoInstrumentFromString(SymbolList.ListString[i]) as DralaTec.Data.FinInfoInstrument;
                    var posit = GetPositon(sec);
                    var pm = new ModelPos
                    {
                        ClassCode = ClassCodeList.ListString[i],
                        Symbol = SymbolList.ListString[i],
                        Dir = DirectionList.ListString[i],
                        Qty = QtyList.ListDouble[i],
                        Slippage = SlippageList.ListInt[i],
                        Pos = posit,
                        FinInfo = sec
                    };

                    posClose.Add(pm);
                }

                // Рыночные ноги - связанные инструменты робота: терминал подписывает их котировки
                if (RobotModel != null)
                {
                    RobotModel.FinInfoBaseInstruments.ColFinInfoFromScript = new System.Collections.ObjectModel.ObservableCollection<DralaTec.Data.FinInfoInstrument>(posClose.Select(p => p.FinInfo));
                    RobotModel.IsSubscibeQuote = false;
                }

                pos[0].KoefvolOpenMarket = 1.0;

                foreach (var model in posClose)
                {
                    // A leg's ratio is its quantity per limit lot: QtyLim 2 with a leg Qty 1 gives
                    // 0.5. A leg needing fewer lots than the limit leg sets pos[0]'s ratio to the
                    // rounded inverse (0.5 gives 2), which SetValueVol uses to weight the limit
                    // result. A leg Qty 3 gives 1.5 and leaves pos[0] at 1.0. QtyLim is above zero
                    // here, because Execute stops the robot before this call otherwise.
                    model.KoefvolOpenMarket = model.Qty * 1.0 / pos[0].Qty;
                    if (pos[0].KoefvolOpenMarket > model.KoefvolOpenMarket)
                    {
                        pos[0].KoefvolOpenMarket = Convert.ToInt32(1.0 / model.KoefvolOpenMarket);
                    }
                }
            }

            // Guard before pos[0] is read below.
            if (pos.Count == 0)
                return;

            // Each leg takes the current row of its instrument, as a terminal (QUIK) may put a new
            // row in place of the old one at each quote.
            foreach (var model in pos.Concat(posClose))
                model.FinInfo.Security = GetFinInfoInstrumentFromString(model.Symbol).Security;

            // Positions are read again on every run, so the targets below follow fills made since
            // the last run.
            pos[0].Pos = GetPositon(pos[0].FinInfo);
            var itemLim = pos[0];

            foreach (var model in posClose)
            {
                model.Pos = GetPositon(model.FinInfo);

                if (itemLim.Pos.Count > 0 && itemLim.Pos[0].Pos > 0)
                {
                    // While the limit leg holds lots, each market leg is sized to them: 2 filled
                    // lots at ratio 1.5 give Math.Ceiling(3.0) = 3. When the limit leg is flat,
                    // the leg's own open quantity is taken instead.
                    model.CurOpenPosMarket = (int)Math.Ceiling(itemLim.Pos[0].Pos * model.KoefvolOpenMarket);
                }
                else if (model.Pos.Count > 0)
                {
                    model.CurOpenPosMarket = model.Pos[0].Pos;
                }
                else
                {
                    model.CurOpenPosMarket = 0;
                }

                if (model.CurOpenPosMarket > 0)
                {
                    // With a limit position record, the close amount is what the leg holds above
                    // the size matched to the limit fill: a matched leg gives 0, and holding 3
                    // against a flat limit leg gives 3 - 0 = 3. Without a limit record, the leg's
                    // Qty is used. When CurOpenPosMarket is not above zero, this value keeps
                    // whatever the previous run left, and the check below zeroes it only for a leg
                    // with no position record.
                    var closeQty = model.Qty;
                    if (itemLim.Pos.Count > 0)
                    {
                        closeQty = model.CurOpenPosMarket - (int)Math.Ceiling(itemLim.Pos[0].Pos * model.KoefvolOpenMarket);
                    }
                    model.CurClosePosMarket = closeQty;
                }

                if (model.Pos.Count == 0)
                {
                    model.CurClosePosMarket = 0;
                }
            }
        }

        /// <summary>
        /// Задание параметров открытия
        /// </summary>
        private void SetParametrsOpen(string Condition, double value, int valueInt)
        {
            // Names are compared exactly with the module's condition constants. Several ifs can
            // match the same name, and an unknown name changes nothing.
            if (Condition == CfgModulArbitrage.ConditionPairTradeIngnorVol)
            {
                OpenMinVol = valueInt;
            }
            if (Condition == CfgModulArbitrage.ConditionPairTradeFrequencyCheckPriceSecond)
            {
                WaitForSignalOpen = valueInt;
            }
            if (Condition == CfgModulArbitrage.ConditionPairTradeDevation)
            {
                OpenDeviation = valueInt;
            }
            if (Condition == CfgModulArbitrage.ConditionPairTradeMinSpred)
            {
                OpenConditionKoef = valueInt;
            }
            if (Condition == CfgModulArbitrage.ConditionPairTradeMaxVol)
            {
                OpenMaxVol = valueInt;
            }

        }
        /// <summary>
        /// Задание параметров закрытия
        /// </summary>
        private void SetParametrsClose(string Condition, double value, int valueInt)
        {
            // The two profit thresholds take the double value, because they are compared with
            // CurrentSpred. Volume, deviation and delay take the int value.
            if (Condition == CfgModulArbitrage.ConditionPairTradeMinProfit)
            {
                MinProfitTresholdValue = value;
            }
            if (Condition == CfgModulArbitrage.ConditionPairTradeMaxVol)
            {
                CloseMaxVol = valueInt;
            }
            if (Condition == CfgModulArbitrage.ConditionPairTradeDevation)
            {
                CloseDeviation = valueInt;
            }
            if (Condition == CfgModulArbitrage.ConditionPairTradeProfit)
            {
                ProfitTresholdValue = value;
            }
            if (Condition == CfgModulArbitrage.ConditionPairTradeFrequencyCheckPriceSecond)
            {
                WaitForSignalClose = valueInt;
            }
            if (Condition == CfgModulArbitrage.ConditionPairTradeIngnorVol)
            {
                CloseMinVol = valueInt;
            }
        }

        /// <summary>
        /// Расчет цен открытия и закрытия по стакану
        /// </summary>
        private void SetPrice()
        {
            if (pos.Count > 0)
            {
                var item = pos[0];
                // Security must already be the refreshed row set in InitPostions; a leg whose code
                // is unknown has none, and reading its prices throws into Execute's catch.
                var security = item.FinInfo.Security;

                if (item.Dir == CfgBelbeNor.DirectionLong)
                {
                    // Default long prices: bid plus OpenDeviation steps to enter, offer minus
                    // CloseDeviation steps to exit. Bid 100.00, step 0.01 and deviation 2 give an
                    // entry at 100.02.
                    FirstPrice = security.Bid + OpenDeviation * security.MinStep;
                    SecondPrice = security.Offer - CloseDeviation * security.MinStep;

                    if (item.Pos.Count > 0)
                    {
                        var statistic = item.Pos[0].Statistic;

                        // If the best bid already equals the leg's current entry price, the entry
                        // stays there instead of stepping past its own order. The same holds for
                        // the exit against the offer.
                        if (Math.Abs(security.Bid - statistic.PriceEnterCurrent) < CfgBelbeNor.MyEpsilon)
                            FirstPrice = security.Bid;

                        if (Math.Abs(security.Offer - statistic.PriceExitCurrent) < CfgBelbeNor.MyEpsilon)
                            SecondPrice = security.Offer;

                        double volOpen = 0;
                        double volClose = 0;

                        // Walks the buy levels from the first entry, summing volume. With
                        // OpenMinVol 10 and levels of 4 and 8, the first gives 0 + 4, which does
                        // not exceed 10. The second gives 4 + 8 = 12, so its price plus
                        // OpenDeviation steps becomes FirstPrice.
                        for (var i = 0; i < FinInfo.QuotationsBuy.Count; i++)
                        {
                            var quote = FinInfo.QuotationsBuy[i];
                            if (Math.Abs(statistic.PriceEnterCurrent - quote.Price) < 1.0E-06)
                                volOpen -= QtyLim.ValueInt;

                            if (volOpen + quote.BuyQty > OpenMinVol || (OpenMaxVol > 0 && OpenMaxVol <= quote.BuyQty))
                            {
                                FirstPrice = quote.Price + OpenDeviation * security.MinStep;
                                // At the leg's own level the price is kept as is, without the
                                // deviation, so the resting order is not moved away from it.
                                if (Math.Abs(statistic.PriceEnterCurrent - quote.Price) < 1.0E-06)
                                    FirstPrice = quote.Price;
                                break;
                            }
                            volOpen += quote.BuyQty;
                        }

                        // Sell levels are walked from the last entry back, with the same volume
                        // rules for the exit price.
                        for (var i = FinInfo.QuotationsSell.Count - 1; i >= 0; i--)
                        {
                            var quote = FinInfo.QuotationsSell[i];
                            if (Math.Abs(statistic.PriceExitCurrent - quote.Price) < 1.0E-06)
                                volClose -= QtyLim.ValueInt;

                            if (volClose + quote.SellQty > CloseMinVol || (CloseMaxVol > 0 && CloseMaxVol <= quote.SellQty))
                            {
                                SecondPrice = quote.Price - CloseDeviation * security.MinStep;
                                if (Math.Abs(statistic.PriceExitCurrent - quote.Price) < 1.0E-06)
                                    SecondPrice = quote.Price;
                                break;
                            }
                            volClose += quote.SellQty;
                        }
                    }
                }

                if (item.Dir == CfgBelbeNor.DirectionShort)
                {
                    // Short prices mirror the long case: offer minus steps to enter, bid plus
                    // steps to exit.
                    FirstPrice = security.Offer - OpenDeviation * security.MinStep;
                    SecondPrice = security.Bid + CloseDeviation * security.MinStep;

                    if (item.Pos.Count > 0)
                    {
                        var statistic = item.Pos[0].Statistic;

                        if (Math.Abs(security.Offer - statistic.PriceEnterCurrent) < CfgBelbeNor.MyEpsilon)
                            FirstPrice = security.Offer;

                        if (Math.Abs(security.Bid - statistic.PriceExitCurrent) < CfgBelbeNor.MyEpsilon)
                            SecondPrice = security.Bid;

                        double volClose = 0;
                        double volOpen = 0;

                        // For a short, the exit walks the buy levels and the entry walks the sell
                        // levels from the last entry back.
                        for (var i = 0; i < FinInfo.QuotationsBuy.Count; i++)
                        {
                            var quote = FinInfo.QuotationsBuy[i];
                            if (Math.Abs(statistic.PriceExitCurrent - quote.Price) < 1.0E-06)
                                volClose -= QtyLim.ValueInt;

                            if (volClose + quote.BuyQty > CloseMinVol || (CloseMaxVol > 0 && CloseMaxVol <= quote.BuyQty))
                            {
                                SecondPrice = quote.Price + CloseDeviation * security.MinStep;
                                if (Math.Abs(statistic.PriceExitCurrent - quote.Price) < 1.0E-06)
                                    SecondPrice = quote.Price;
                                break;
                            }
                            volClose += quote.BuyQty;
                        }

                        for (var i = FinInfo.QuotationsSell.Count - 1; i >= 0; i--)
                        {
                            var quote = FinInfo.QuotationsSell[i];
                            if (Math.Abs(statistic.PriceEnterCurrent - quote.Price) < 1.0E-06)
                                volOpen -= QtyLim.ValueInt;

                            if (volOpen + quote.SellQty > OpenMinVol || (OpenMaxVol > 0 && OpenMaxVol <= quote.SellQty))
                            {
                                FirstPrice = quote.Price - OpenDeviation * security.MinStep;
                                if (Math.Abs(statistic.PriceEnterCurrent - quote.Price) < 1.0E-06)
                                    FirstPrice = quote.Price;
                                break;
                            }
                            volOpen += quote.SellQty;
                        }
                    }
                }
            }

            // Both prices are logged on every run. With no legs they keep the previous run's
            // values.
            ParamDebug(StringLookup.ResourceStrings.GetString(9034), FirstPrice);
            ParamDebug(StringLookup.ResourceStrings.GetString(9064), SecondPrice);
        }

        /// <summary>
        /// Есть ли позиции по рыночным инструментам
        /// </summary>
        private bool IsAnyMarketPosition()
        {
            // True when any market leg has a position record, even one with zero quantity. Execute
            // then blocks a fresh limit entry.
            return posClose.Any(item => item.Pos.Count > 0);
        }
        #endregion
        #region Execute

        /// <summary>
        /// Основной алгоритм
        /// </summary>
        public override void Execute()
        {
            try
            {
                // Nothing is sent during pretrade emulation.
                if (Service.IsPretradeEmulation) 
                    return;

                // A limit quantity of zero or less would divide by zero in the ratio build, so the
                // robot stops instead.
                if (QtyLim.ValueInt <= 0)
                {
                    AddLogRobot(StringLookup.ResourceStrings.GetString(9094));
                    RobotStop("");
                    return;
                }

                // The order matters. SetPrice needs the securities and positions refreshed by
                // InitPostions, and SetValueVol values the limit leg at the SecondPrice just
                // computed.
                InitPostions();
                SetPrice();
                SetValueVol();

                //Заявка на открытие позиции по лимитному инструменту
                if (FirstPrice > CfgBelbeNor.MyEpsilon)
                {
                    foreach (var instPos in pos)
                    {
                        var security = instPos.FinInfo.Security;

                        // A fresh entry is placed only when the limit leg and every market leg are
                        // flat; after that, the branches below only re-price it.
                        if (instPos.Pos.Count == 0 && !IsAnyMarketPosition())
                        {
                            // The spread gate uses the robot's own FinInfo step: OpenConditionKoef
                            // 5 and step 0.01 need FirstPrice and SecondPrice at least 0.05 apart.
                            // A zero coefficient lets any spread through.
                            var minSpred = OpenConditionKoef * FinInfo.Security.MinStep;
                            if (Math.Abs(FirstPrice - SecondPrice) >= minSpred || minSpred <= 0)
                            {
                                // A zero bid or offer means no quote yet, so no order is placed on
                                // an empty side.
                                if (instPos.Dir == CfgBelbeNor.DirectionLong && security.Bid > 0)
                                {
                                    BuyAtLimit(instPos.FinInfo, 0, FirstPrice, instPos.Qty,
                                        StringLookup.ResourceStrings.GetString(8408), null);
                                }
                                if (instPos.Dir == CfgBelbeNor.DirectionShort && security.Offer > 0)
                                {
                                    ShortAtLimit(instPos.FinInfo, 0, FirstPrice, instPos.Qty,
                                        StringLookup.ResourceStrings.GetString(8408), null);
                                }
                            }
                            // Skips the re-pricing branches in the same run, so a freshly sent
                            // order is not moved at once.
                            continue;
                        }

                        if (instPos.Dir == CfgBelbeNor.DirectionLong && security.Bid > 0 && instPos.Pos.Count > 0 && instPos.Pos[0].Pos < instPos.Qty)
                        {
                            // A resting entry order is moved only when its price differs from the
                            // newly computed FirstPrice. A filled entry is not sent again.
                            if (Math.Abs(FirstPrice - instPos.Pos[0].Statistic.PriceEnterCurrent) > CfgBelbeNor.MyEpsilon)
                            {
                                // IsBuyOrder and OrderNeedTime form a delay. The first run that
                                // sees a price change records the time, and the order is moved
                                // once WaitForSignalOpen seconds have passed, or at once for a
                                // debug robot.
                                if (!IsBuyOrder)
                                {
                                    IsBuyOrder = true;
                                    OrderNeedTime = DateTime.Now;
                                }
                                if (OrderNeedTime.AddSeconds(WaitForSignalOpen) <= DateTime.Now ||
                                    RobotModel.TypeRobot == Adapter.Config.ConfigTermins.TypeRobotDebug)
                                {
                                    // Only the unfilled rest is requested: Qty 5 with 2 filled
                                    // sends 3.
                                    BuyAtLimit(instPos.FinInfo, 0, FirstPrice, instPos.Qty - instPos.Pos[0].Pos,
                                        StringLookup.ResourceStrings.GetString(8408), null);
                                    IsBuyOrder = false;
                                }
                            }
                            else
                            {
                                // A matching price clears the flag, so a later change starts a new
                                // delay.
                                IsBuyOrder = false;
                            }
                        }

                        if (instPos.Dir == CfgBelbeNor.DirectionShort && security.Offer > 0 && instPos.Pos.Count > 0 && instPos.Pos[0].Pos < instPos.Qty)
                        {
                            if (Math.Abs(FirstPrice - instPos.Pos[0].Statistic.PriceEnterCurrent) > CfgBelbeNor.MyEpsilon)
                            {
                                // Shares IsBuyOrder and OrderNeedTime with the long branch; the
                                // single limit leg has one direction, so only one branch runs.
                                if (!IsBuyOrder)
                                {
                                    IsBuyOrder = true;
                                    OrderNeedTime = DateTime.Now;
                                }
                                if (OrderNeedTime.AddSeconds(WaitForSignalOpen) <= DateTime.Now ||
                                    RobotModel.TypeRobot == Adapter.Config.ConfigTermins.TypeRobotDebug)
                                {
                                    // As for a long entry, only the part not yet filled is
                                    // re-requested.
                                    ShortAtLimit(instPos.FinInfo, 0, FirstPrice, instPos.Qty - instPos.Pos[0].Pos,
                                        StringLookup.ResourceStrings.GetString(8408), null);
                                    IsBuyOrder = false;
                                }
                            }
                            else
                            {
                                IsBuyOrder = false;
                            }
                        }
                    }
                }

                //Открытие позиций по рыночным инструментам
                foreach (var instPos in posClose)
                {
                    // A market leg is entered only while InitPostions left it a positive target.
                    if (!(instPos.CurOpenPosMarket > 0)) continue;

                    var security = instPos.FinInfo.Security;

                    if (instPos.Dir == CfgBelbeNor.DirectionLong)
                    {
                        // Long entry crosses the offer by the slippage: offer 250.0, slippage 3
                        // and step 0.5 give 251.5. The price is capped at MaxPrice when the
                        // exchange reports one.
                        var price = security.Offer + instPos.Slippage * security.MinStep;
                        if (security.MaxPrice > CfgBelbeNor.MyEpsilon && price > security.MaxPrice)
                            price = security.MaxPrice;

                        BuyAtLimit(0, price, instPos.CurOpenPosMarket, StringLookup.ResourceStrings.GetString(8464),
                            ClientCodeMarket.ValueString, AccountMarket.ValueString, instPos.FinInfo, true);
                    }

                    if (instPos.Dir == CfgBelbeNor.DirectionShort)
                    {
                        // Short entry goes below the bid by the slippage and is floored at
                        // MinPrice when that is known.
                        var price = security.Bid - instPos.Slippage * security.MinStep;
                        if (security.MinPrice > CfgBelbeNor.MyEpsilon && price < security.MinPrice)
                            price = security.MinPrice;

                        ShortAtLimit(0, price, instPos.CurOpenPosMarket, StringLookup.ResourceStrings.GetString(8464),
                            ClientCodeMarket.ValueString, AccountMarket.ValueString, instPos.FinInfo, true);
                    }
                }

                //Заявка на закрытие позиции по лимитному инструменту
                if (SecondPrice > CfgBelbeNor.MyEpsilon)
                {
                    foreach (var instPos in pos)
                    {
                        // Exit handling needs an open limit position, with a record and a nonzero
                        // quantity.
                        if (instPos.Pos.Count <= 0) continue;
                        if (instPos.Pos[0].Pos == 0) continue;

                        var statistic = instPos.Pos[0].Statistic;

                        // With a minimum profit set, any exit order is withdrawn while the
                        // weighted result is not above it. For example, a threshold of 50 and a
                        // result of 40 kill the order, and it comes back once the result passes
                        // 50.
                        if (MinProfitTresholdValue > 0 && !(CurrentSpred > MinProfitTresholdValue))
                        {
                            KillOrderClose(0, instPos.Pos[0], "");
                            continue;
                        }

                        // With a profit target set, no exit order is started below it. An exit
                        // that already rests (PriceExitCurrent above zero) keeps being managed
                        // even if the result falls back.
                        if (ProfitTresholdValue > 0 && CurrentSpred < ProfitTresholdValue && statistic.PriceExitCurrent <= 0)
                            continue;

                        if (instPos.Dir == CfgBelbeNor.DirectionLong)
                        {
                            // Same delay scheme as the entry, using IsSellOrder, BuyOrderTime and
                            // WaitForSignalClose.
                            if (Math.Abs(SecondPrice - statistic.PriceExitCurrent) > CfgBelbeNor.MyEpsilon)
                            {
                                if (!IsSellOrder)
                                {
                                    IsSellOrder = true;
                                    BuyOrderTime = DateTime.Now;
                                }
                                if (BuyOrderTime.AddSeconds(WaitForSignalClose) <= DateTime.Now ||
                                    RobotModel.TypeRobot == Adapter.Config.ConfigTermins.TypeRobotDebug)
                                {
                                    SellAtProfit(0, instPos.Pos[0], SecondPrice, StringLookup.ResourceStrings.GetString(8490), null);
                                    IsSellOrder = false;
                                }
                            }
                            else
                            {
                                IsSellOrder = false;
                                // At an unchanged price the exit is requested again at its current
                                // price, so it stays in place.
                                SellAtProfit(0, instPos.Pos[0], statistic.PriceExitCurrent, StringLookup.ResourceStrings.GetString(8490), null);
                            }
                        }

                        if (instPos.Dir == CfgBelbeNor.DirectionShort)
                        {
                            if (Math.Abs(SecondPrice - statistic.PriceExitCurrent) > CfgBelbeNor.MyEpsilon)
                            {
                                if (!IsSellOrder)
                                {
                                    IsSellOrder = true;
                                    BuyOrderTime = DateTime.Now;
                                }
                                if (BuyOrderTime.AddSeconds(WaitForSignalClose) <= DateTime.Now ||
                                    RobotModel.TypeRobot == Adapter.Config.ConfigTermins.TypeRobotDebug)
                                {
                                    // The short exit mirrors the long one with cover orders.
                                    CoverAtProfit(0, instPos.Pos[0], SecondPrice, StringLookup.ResourceStrings.GetString(8490), null);
                                    IsSellOrder = false;
                                }
                            }
                            else
                            {
                                IsSellOrder = false;
                                CoverAtProfit(0, instPos.Pos[0], statistic.PriceExitCurrent, StringLookup.ResourceStrings.GetString(8490), null);
                            }
                        }
                    }
                }

                //Закрытие позиций по рыночным инструментам
                foreach (var instPos in posClose)
                {
                    // A market leg is closed only by the positive amount derived in InitPostions.
                    // The leg needs a position record here, because Pos[0] is passed to the order.
                    if (!(instPos.CurClosePosMarket > 0)) continue;

                    var security = instPos.FinInfo.Security;

                    if (instPos.Dir == CfgBelbeNor.DirectionLong)
                    {
                        // Zero slippage sends a market order. Otherwise a limit order goes that
                        // many steps below the bid, or above the offer for a short.
                        if (instPos.Slippage == 0)
                        {
                            SellAtMarket(0, instPos.Pos[0], StringLookup.ResourceStrings.GetString(8530), instPos.CurClosePosMarket,
                                ClientCodeMarket.ValueString, AccountMarket.ValueString, true);
                        }
                        else
                        {
                            SellAtProfit(0, instPos.Pos[0], security.Bid - instPos.Slippage * security.MinStep,
                                StringLookup.ResourceStrings.GetString(8530), instPos.CurClosePosMarket,
                                ClientCodeMarket.ValueString, AccountMarket.ValueString, true);
                        }
                    }

                    if (instPos.Dir == CfgBelbeNor.DirectionShort)
                    {
                        if (instPos.Slippage == 0)
                        {
                            CoverAtMarket(0, instPos.Pos[0], StringLookup.ResourceStrings.GetString(8530), instPos.CurClosePosMarket,
                                ClientCodeMarket.ValueString, AccountMarket.ValueString, true);
                        }
                        else
                        {
                            CoverAtProfit(0, instPos.Pos[0], security.Offer + instPos.Slippage * security.MinStep,
                                StringLookup.ResourceStrings.GetString(8530), instPos.CurClosePosMarket,
                                ClientCodeMarket.ValueString, AccountMarket.ValueString, true);
                        }
                    }
                }

                // Logs the current bid/offer spread of the robot's own instrument, rounded to its
                // Accuracy, and then the weighted result with its breakdown.
                ParamDebug(StringLookup.ResourceStrings.GetString(8574),
                    Math.Round(FinInfo.Security.Offer - FinInfo.Security.Bid, FinInfo.Security.Accuracy));
                ParamDebug(StringLookup.ResourceStrings.GetString(9224),
                    Math.Round(CurrentSpred, 2) + StringLookup.ResourceStrings.GetString(9250) + Debugstr);

                // Passes the form's risk and timed-close settings on to the base class at the end
                // of each run.
                SendClosePosOnRiskFromForm(0, "");
                SendTimePosCloseFromForm(0, "");
            }
            catch (Exception)
            {
                
            }
            
        }
        /// <summary>
        /// Расчет текущего результата по позициям
        /// </summary>
        private void SetValueVol()
        {
            // Both outputs are rebuilt from scratch on every call, so a flat book of legs gives 0
            // and empty text.
            Debugstr = "";
            CurrentSpred = 0.0;

            foreach (var instPos in pos)
            {
                // Positions are read again here, after InitPostions, and legs that are flat or
                // have no record add nothing.
                instPos.Pos = GetPositon(instPos.FinInfo);
                if (instPos.Pos == null) continue;
                if (instPos.Pos.Count <= 0) continue;
                if (!(instPos.Pos[0].Pos > 0)) continue;

                double result = 0;
                var security = instPos.FinInfo.Security;
                var statistic = instPos.Pos[0].Statistic;

                // Futures are valued in price steps times step cost. A long entered at 100.00,
                // valued at 100.50 with step 0.01 and point cost 0.1, gives 50 × 0.1 = 5.0.
                if (instPos.ClassCode == Adapter.Config.ConfigTermins.ClasscodeSpbfut ||
                    instPos.ClassCode == Adapter.Config.ConfigTermins.SymbolTypeFutures)
                {
                    if (instPos.Pos[0].IsLong)
                        result = Math.Round((SecondPrice - statistic.RealPriceEnter) / security.MinStep * security.PointCost, 2);
                    if (instPos.Pos[0].IsShort)
                        result = Math.Round((statistic.RealPriceEnter - SecondPrice) / security.MinStep * security.PointCost, 2);
                }
                else
                {
                    // Other instruments multiply the price difference by lot size: the same 0.50
                    // move with LotSize 10 also gives 5.0.
                    if (instPos.Pos[0].IsLong)
                        result = Math.Round((SecondPrice - statistic.RealPriceEnter) * security.LotSize, 2);
                    if (instPos.Pos[0].IsShort)
                        result = Math.Round((statistic.RealPriceEnter - SecondPrice) * security.LotSize, 2);
                }

                Debugstr += StringLookup.ResourceStrings.GetString(9258) + Math.Round(result * instPos.KoefvolOpenMarket, 2) +
                            StringLookup.ResourceStrings.GetString(9270);
                // Assigned rather than added, which suits the single limit leg, and weighted by
                // the ratio from InitPostions.
                CurrentSpred = result * instPos.KoefvolOpenMarket;
            }

            if (!string.IsNullOrEmpty(Debugstr))
            {
                Debugstr += StringLookup.ResourceStrings.GetString(9278);
            }

            var count = 0;
            foreach (var instPos in posClose)
            {
                instPos.Pos = GetPositon(instPos.FinInfo);
                if (instPos.Pos == null) continue;
                if (instPos.Pos.Count <= 0) continue;
                if (!(instPos.Pos[0].Pos > 0)) continue;

                double result = 0;
                var security = instPos.FinInfo.Security;
                var statistic = instPos.Pos[0].Statistic;

                if (instPos.ClassCode == Adapter.Config.ConfigTermins.ClasscodeSpbfut ||
                    instPos.ClassCode == Adapter.Config.ConfigTermins.SymbolTypeFutures)
                {
                    if (instPos.Pos[0].IsLong)
                        result = Math.Round((security.Bid - statistic.RealPriceEnter) / security.MinStep * security.PointCost, 2);
                    if (instPos.Pos[0].IsShort)
                        result = Math.Round((statistic.RealPriceEnter - security.Offer) / security.MinStep * security.PointCost, 2);
                }
                else
                {
                    if (instPos.Pos[0].IsLong)
                        result = Math.Round((security.Bid - statistic.RealPriceEnter) * security.LotSize, 2);
                    if (instPos.Pos[0].IsShort)
                        result = Math.Round((statistic.RealPriceEnter - security.Offer) * security.LotSize, 2);
                }

                // The first market leg's value is appended as it is. A later non-negative value
                // also adds a resource-string prefix at the front of the text, while a negative
                // value brings its own sign.
                if (count == 0)
                {
                    Debugstr += Math.Round(result * instPos.KoefvolOpenMarket, 2);
                }
                else if (result >= 0)
                {
                    Debugstr = StringLookup.ResourceStrings.GetString(9286) + Debugstr + Math.Round(result * instPos.KoefvolOpenMarket, 2);
                }
                else
                {
                    Debugstr += Math.Round(result * instPos.KoefvolOpenMarket, 2);
                }

                // The weighted market results add to the limit result, giving the total compared
                // with the profit thresholds in Execute.
                CurrentSpred += result * instPos.KoefvolOpenMarket;
                count++;
            }

            // The closing text is added only when some leg contributed.
            if (!string.IsNullOrEmpty(Debugstr))
            {
                Debugstr += StringLookup.ResourceStrings.GetString(3358);
            }
        }
        #endregion
    }
}
