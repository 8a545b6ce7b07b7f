/*
 * Runs a two-group arbitrage script over instruments set up in parallel list parameters. On each
 * Execute call, Initialization first builds the two lists of ModelPos rows when Restart is set,
 * then refreshes their positions; group-two quantities come from the first group-one row's
 * position times a fixed ratio. Execute then works, in order, group-one entries, group-two
 * entries, group-one exits and group-two exits. Group-one orders are limits priced off the bid or
 * offer with a per-row deviation in steps; group-two orders use SlippageMarketOrder or go at
 * market. It ends by writing the script instrument's spread and up to ten quotation levels per
 * side to debug parameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using ModulArbitrage.Models;
using DralaTec;
using DralaTec.Data;
using DralaTec.Model;
using DralaTec.Model.Interfaces;
using BelbeNor.BaseClass;
using BelbeNor.Table;
using ModulArbitrage.Config;
using System.Diagnostics;

namespace ModulArbitrage.Logic
{
    /// <summary>
    /// Арбитражные связки (Пары)
    /// </summary>
    public class LogicArbi : ModulScriptModel
    {
        /// <summary>
        /// Client code passed with every group-two order, together with AccountMarket.
        /// </summary>
        public ParamOptimization ClientCodeMarket;
        public ParamOptimization AccountMarket;
        /// <summary>
        /// One group name per row; its count sets how many rows Initialization reads from every
        /// other list parameter, so each of them needs at least that many entries.
        /// </summary>
        public ParamOptimization GroupList;
        /// <summary>
        /// Класс тикер рыночной заявки (рыночная ликвидная бумага)
        /// </summary>
        public ParamOptimization MarketList;

        /// <summary>
        /// код класса простейшего инструмента
        /// </summary>
        public ParamOptimization ClassCodeList;
        /// <summary>
        /// Security codes looked up through FindFinInfo, one per row.
        /// </summary>
        public ParamOptimization SymbolList;

        /// <summary>
        /// куда открывать позицию по инструменту
        /// </summary>
        public ParamOptimization DirectionList;

        /// <summary>
        /// требуемый объем позиции каждого  инструмента
        /// </summary>
        public ParamOptimization QtyList;

        /// <summary>
        /// отклонение в шагах цены для подачи заявок по инструменту
        /// </summary>
        public ParamOptimization DevationList;

        /// <summary>
        /// таймфрейм проверки оптим цены в секундах
        /// </summary>
        public ParamOptimization TimeCheckList;

        /// <summary>
        /// Copied into ModelPos.Tag; nothing in this class reads it afterwards.
        /// </summary>
        public ParamOptimization TagList;

        /// <summary>
        /// если True, то перезапустить скрипт. После перезапуска  значение переходит в False
        /// </summary>
        public ParamOptimization Restart;

        /// <summary>
        /// приращение цены от цены на рынке для подачи рыночной заявки
        /// </summary>
        public ParamOptimization SlippageMarketOrder;

        /// <summary>
        /// первый раз вывод в лог
        /// </summary>
        bool FirstOut = false;

        /// <summary>
        /// пары (последний быстрый)
        /// </summary>
        List<ModelPos> PosForOptim1;

        /// <summary>
        /// пары (первый медленный)
        /// </summary>
        List<ModelPos> PosForOptim2;

        /// <summary>
        /// Every list parameter starts empty and Restart starts true, so the first Execute call
        /// builds the row lists from whatever values have been loaded by then.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public LogicArbi()
        {
            ClientCodeMarket = new ParamOptimization("", "", "ClientCodeMarket", "", "");
            AccountMarket = new ParamOptimization("", "", "AccountMarket", "", "");
            GroupList = new ParamOptimization("", "", "GroupList", "", "");
            MarketList = new ParamOptimization("", "", "MarketList", "", "");
            ClassCodeList = new ParamOptimization("", "", "ClassCodeList", "", "");
            SymbolList = new ParamOptimization("", "", "SymbolList", "", "");
            DirectionList = new ParamOptimization("", "", "DirectionList", "", "");
            QtyList = new ParamOptimization("", "", "QtyList", "", "");
            DevationList = new ParamOptimization("", "", "DevationList", "", "");
            TimeCheckList = new ParamOptimization("", "", "TimeCheckList", "", "");
            TagList = new ParamOptimization("", "", "TagList", "", "");
            Restart = new ParamOptimization(true, "", "Restart", "");
            // Read as an integer count of price steps; zero switches group-two orders from slipped
            // limit orders to market orders.
            SlippageMarketOrder = new ParamOptimization(0.0, 1.0, 20.0, 1.0, "SlippageMarketOrder", "SlippageMarketOrder", "");
            PosForOptim1 = new List<ModelPos>();
            PosForOptim2 = new List<ModelPos>();
        }

        /// <summary>
        /// Выполнить при запуске скрипта
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Execute()
        {
            // Any exception thrown below is swallowed, so every later step of the same call,
            // including the debug output, is skipped until the next call.
            try
            {
                // инициализация Лонг и Шорт
                Initialization();

                // PosForOptim1 это массив обьектов ModelPos
                foreach (var el in PosForOptim1)
                {
                    // A row counts as flat when it has no position record or its first record's
                    // size is within MyEpsilon of zero.
                    if (el.Pos.Count == 0 || Math.Abs(el.Pos[0].Pos) <= BelbeNor.Config.CfgBelbeNor.MyEpsilon)
                    {
                        // New group-one entries are sent only while AllIsLiquided is false, that
                        // is while no group-two row holds any position record.
                        if (!AllIsLiquided())
                        {
                            // входим
                            if (el.Dir == BelbeNor.Config.CfgBelbeNor.DirectionLong && el.FinInfo.Security.Bid > 0 && el.Pos.Count == 0)
                                BuyAtLimit(el.FinInfo, 0, el.FinInfo.Security.Bid + el.Slippage * el.FinInfo.Security.MinStep, el.Qty, "ArbiEnter1", null);

                            // The entry orders fire only for a row with no position record; a row
                            // that has a record of zero size falls through to the top-up check
                            // below.
                            if (el.Dir == BelbeNor.Config.CfgBelbeNor.DirectionShort && el.FinInfo.Security.Offer > 0 && el.Pos.Count == 0)
                                ShortAtLimit(el.FinInfo, 0, el.FinInfo.Security.Offer - el.Slippage * el.FinInfo.Security.MinStep, el.Qty, "ArbiEnter1", null);

                            // A flat row with no record is done for this call, whether or not an
                            // order was just sent.
                            if (el.Pos.Count == 0)
                                continue;
                        }
                    }

                    // позицию Лонг возможно надо добирать
                    if (el.Dir == BelbeNor.Config.CfgBelbeNor.DirectionLong && el.FinInfo.Security.Bid > 0 && el.Pos.Count > 0)
                    {
                        // Only long rows are topped up: a new limit for Qty minus the held size is
                        // sent when the bid has moved off the current entry price, for example Qty
                        // 10 with 4 held buys 6 at bid plus Slippage steps.
                        if (Math.Abs(el.FinInfo.Security.Bid - el.Pos[0].Statistic.PriceEnterCurrent) > BelbeNor.Config.CfgBelbeNor.MyEpsilon)
                            BuyAtLimit(el.FinInfo, 0, el.FinInfo.Security.Bid + el.Slippage * el.FinInfo.Security.MinStep, el.Qty - el.Pos[0].Pos, "ArbiEnter1", null);
                    }
                }// for

                // 
                // PosForOptim2 это массив обьектов ModelPos
                //
                foreach (var el in PosForOptim2)
                {
                    // CurOpenPosMarket was set by Initialization on this call, and the whole
                    // derived amount is sent each time it is positive.
                    if (el.CurOpenPosMarket > 0)
                    {
                        //DirectionLong
                        if (el.Dir == BelbeNor.Config.CfgBelbeNor.DirectionLong)
                        {
                            // With SlippageMarketOrder 2 and step 0.01, a long is bought at the
                            // offer plus 0.02.
                            if (SlippageMarketOrder.ValueInt != 0)
                                BuyAtLimit(0, el.FinInfo.Security.Offer + SlippageMarketOrder.ValueInt * el.FinInfo.Security.MinStep, el.CurOpenPosMarket, "ArbiEnter2", ClientCodeMarket.ValueString, AccountMarket.ValueString, el.FinInfo, true);
                            else
                                BuyAtMarket(0, el.CurOpenPosMarket, "ArbiEnter2", ClientCodeMarket.ValueString, AccountMarket.ValueString, el.FinInfo, true);
                        }
                        // DirectionShort
                        if (el.Dir == BelbeNor.Config.CfgBelbeNor.DirectionShort)
                        {
                            // The short entry limit is priced below the bid, the mirror of the
                            // long entry.
                            if (SlippageMarketOrder.ValueInt != 0)
                                ShortAtLimit(0, el.FinInfo.Security.Bid - SlippageMarketOrder.ValueInt * el.FinInfo.Security.MinStep, el.CurOpenPosMarket, "ArbiEnter2", ClientCodeMarket.ValueString, AccountMarket.ValueString, el.FinInfo, true);
                            else
                                ShortAtMarket(0, el.CurOpenPosMarket, "ArbiEnter2", ClientCodeMarket.ValueString, AccountMarket.ValueString, el.FinInfo, true);
                        }
                    }
                } // for

                // выход из позиций первой группы
                foreach (var el in PosForOptim1)
                {
                    // Rows with no record or an exactly zero size have nothing to close.
                    if (el.Pos.Count <= 0 || el.Pos[0].Pos == 0)
                        continue;

                    if (el.Dir == BelbeNor.Config.CfgBelbeNor.DirectionLong)
                    {
                        // If the offer has moved off the current exit price, the exit is repriced
                        // to the offer less Slippage steps; otherwise the existing exit price is
                        // sent again.
                        if (Math.Abs(el.FinInfo.Security.Offer - el.Pos[0].Statistic.PriceExitCurrent) > BelbeNor.Config.CfgBelbeNor.MyEpsilon)
                            SellAtProfit(0, el.Pos[0], el.FinInfo.Security.Offer - el.Slippage * el.FinInfo.Security.MinStep, "ArbiExit1", null);
                        else
                            SellAtProfit(0, el.Pos[0], el.Pos[0].Statistic.PriceExitCurrent, "ArbiExit1", null);
                    }

                    if (el.Dir == BelbeNor.Config.CfgBelbeNor.DirectionShort)
                    {
                        // Mirror of the long exit: the cover is repriced to the bid plus Slippage
                        // steps when the bid has moved off the current exit price.
                        if (Math.Abs(el.FinInfo.Security.Bid - el.Pos[0].Statistic.PriceExitCurrent) > BelbeNor.Config.CfgBelbeNor.MyEpsilon)
                            CoverAtProfit(0, el.Pos[0], el.FinInfo.Security.Bid + el.Slippage * el.FinInfo.Security.MinStep, "ArbiExit1", null);
                        else
                            CoverAtProfit(0, el.Pos[0], el.Pos[0].Statistic.PriceExitCurrent, "ArbiExit1", null);
                    }
                } // for

                // выход из позиций второй группы
                foreach (var el in PosForOptim2)
                {
                    // Pos[0] is only reached here because Initialization zeroes CurClosePosMarket
                    // for any row with no position record.
                    if (el.CurClosePosMarket > 0)
                    {
                        if (el.Dir == BelbeNor.Config.CfgBelbeNor.DirectionLong)
                        {
                            // The long exit is priced below the bid by SlippageMarketOrder steps
                            // and closes only CurClosePosMarket, not the whole position.
                            if (SlippageMarketOrder.ValueInt != 0)
                                SellAtProfit(0, el.Pos[0], el.FinInfo.Security.Bid - SlippageMarketOrder.ValueInt * el.FinInfo.Security.MinStep, "ArbiExit2", el.CurClosePosMarket, true);
                            else
                                SellAtMarket(0, el.Pos[0], "ArbiExit2", el.CurClosePosMarket, true);
                        }

                        if (el.Dir == BelbeNor.Config.CfgBelbeNor.DirectionShort)
                        {
                            // The cover limit is priced above the offer, the mirror of the
                            // long exit.
                            if (SlippageMarketOrder.ValueInt != 0)
                                CoverAtProfit(0, el.Pos[0], el.FinInfo.Security.Offer + SlippageMarketOrder.ValueInt * el.FinInfo.Security.MinStep, "ArbiExit2", el.CurClosePosMarket, true);
                            else
                                CoverAtMarket(0, el.Pos[0], "ArbiExit2", el.CurClosePosMarket, true);
                        }
                    }
                } // for


                // для отслеживания параметров выводим в лог
                //
                ParamDebug("Kob", FinInfo.Security.Offer - FinInfo.Security.Bid);
                
                // Fixed keys written before the quotation rows so they appear ahead of them in the
                // debug output.
                ParamDebug("str", "");
                ParamDebug("RecQuotBuy", "");
                // The first call only registers the twenty quotation keys with empty values, buy
                // keys from 9 down to 0 then sell keys from 0 up; later calls fill them in.
                if (!FirstOut)
                {
                    for (int i = 9; i >= 0; i--)
                    {
                        ParamDebug("RecQuotBuy" + i, "");
                    }

                    for (int i = 0; i < 10; i++)
                    {
                        ParamDebug("RecQuotSell" + i, "");
                    }

                    FirstOut = true;
                }
                else
                {
                    // Ten levels are shown when available; with fewer, cn becomes Count minus one,
                    // so 4 quotes fill 3 keys, and an empty book gives -1 and skips the loop.
                    int cn = 10;

                    if ( FinInfo.QuotationsSell.Count < cn )
                        cn = FinInfo.QuotationsSell.Count - 1;


                    for (int i = 0; i < cn; i++)
                    {
                        try
                        {
                            // Sell-side quotations are written under the RecQuotBuy keys in
                            // reverse, so with cn 10 the first quote lands on RecQuotBuy9 and the
                            // tenth on RecQuotBuy0.
                            ParamDebug("RecQuotBuy" + (cn - 1 - i), FinInfo.QuotationsSell[i].Price + " Qty " + FinInfo.QuotationsSell[i].SellQty);
                        }
                        catch (Exception) { }
                    }

                    cn = 10;

                    if (FinInfo.QuotationsBuy.Count < cn)
                        cn = FinInfo.QuotationsBuy.Count - 1;


                    for (int i = 0; i < cn; i++)
                    {
                        // Buy-side quotations go under RecQuotSell keys in index order; unlike the
                        // sell loop, an exception here leaves the per-entry loop and reaches the
                        // outer catch.
                        ParamDebug("RecQuotSell" + i, FinInfo.QuotationsBuy[i].Price + " Qty " + FinInfo.QuotationsBuy[i].BuyQty);
                    }

                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// инициализация Лонг и Шорт
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Initialization()
        {
            ModelPos el = null;
            FinInfoInstrument fininfo = null;
            IList<IPosition> posList = null;

            // Restart is cleared before the rebuild, so the lists are rebuilt once per true
            // setting even if the loop throws partway.
            if (Restart.ValueBool)
            {
                Restart.ValueBool = false;
                PosForOptim1 = new List<ModelPos>();
                PosForOptim2 = new List<ModelPos>();

                for (int i = 0; i < GroupList.ListString.Count; i++)
                {
                    // Each row's instrument and current positions are resolved once here; rows
                    // whose group matches neither constant are built and then dropped.
                    fininfo = this.FindFinInfo(SymbolList.ListString[i]) as FinInfoInstrument;
                    posList = this.GetPositon(fininfo);

                    // сформируем обьект параметров модели
                    ModelPos md = new ModelPos();
                    md.Group = GroupList.ListString[i];
                    md.ClassCode = this.ClassCodeList.ListString[i];
                    md.Symbol = this.SymbolList.ListString[i];
                    md.Dir = this.DirectionList.ListString[i];
                    md.Qty = this.QtyList.ListInt[i];
                    // The deviation list supplies the per-row Slippage used by group-one order
                    // prices.
                    md.Slippage = this.DevationList.ListInt[i];
                    md.TimeCheckPrice = this.TimeCheckList.ListDouble[i];
                    md.Tag = this.TagList.ListString[i];
                    md.Pos = posList;
                    md.FinInfo = fininfo;
                    el = md;

                    if ( GroupList.ListString[i] == CfgModulArbitrage.GroupArbi1 )
                    {
                        PosForOptim1.Add(el);
                    }

                    if ( GroupList.ListString[i] == CfgModulArbitrage.GroupArbi2 )
                    {
                        PosForOptim2.Add(el);
                    }
                }

                foreach (var item in PosForOptim2)
                {
                    // Multiplying by 1d keeps the ratio fractional: Qty 30 against a first
                    // group-one Qty of 20 gives 1.5 rather than 1. It throws if group two has rows
                    // but group one has none.
                    item.KoefvolOpenMarket = item.Qty * 1d / PosForOptim1[0].Qty;
                }
            }

            // Positions are re-read on every call so the entry and exit checks in Execute see
            // current sizes.
            foreach (var item in PosForOptim1)
            {
                item.Pos = GetPositon(item.FinInfo);
            }

            // With group one empty, group-two rows keep the positions and quantities from the
            // previous call.
            if (PosForOptim1.Count == 0)
                return;

            ModelPos first = PosForOptim1[0];

            foreach (var item in PosForOptim2)
            {
                item.Pos = GetPositon(item.FinInfo);

                // While the first group-one row holds a positive size, the group-two target is
                // that size times the ratio rounded up, e.g. 3 times 1.5 is 4.5 and becomes 5.
                // Otherwise the row's own held size is used.
                if (first.Pos.Count > 0 && first.Pos[0].Pos > 0)
                    item.CurOpenPosMarket = (int)Math.Ceiling(first.Pos[0].Pos * item.KoefvolOpenMarket);
                else if (item.Pos.Count > 0)
                    item.CurOpenPosMarket = item.Pos[0].Pos;
                else
                    item.CurOpenPosMarket = 0;

                // When CurOpenPosMarket is not positive and the row has a record,
                // CurClosePosMarket keeps its value from the previous call.
                if (item.CurOpenPosMarket > 0)
                {
                    double closePos = item.Qty;
                    // With a positive group-one size, the difference is zero, so nothing closes.
                    // With a group-one record of zero size, the full own size closes. Without any
                    // group-one record, Qty is used.
                    if (first.Pos.Count > 0)
                        closePos = item.CurOpenPosMarket - (int)Math.Ceiling(first.Pos[0].Pos * item.KoefvolOpenMarket);
                    item.CurClosePosMarket = closePos;
                }

                // A row with no position record can never reach the Pos[0] exit calls in Execute.
                if (item.Pos.Count == 0)
                    item.CurClosePosMarket = 0;
            }
        }

        /// <summary>
        /// получить финансовые данные инструмента
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private IFinInfoInstrument FindFinInfo(string seccode)
        {
            FinInfoInstrument fininfo = new FinInfoInstrument();

            ISecurity fSec = null;

            // Securities are scanned from the end, so when a code appears more than once the last
            // entry wins.
            for (int i = AllTables.Securuties.Count - 1; i >= 0; i--)
            {
                if (AllTables.Securuties[i].Seccode == seccode)
                {
                    fSec = AllTables.Securuties[i];
                    break;
                }
            }

            // If no security matches, a fresh object is returned with Security, Seccode and
            // ClassCode left unset.
            if (fSec != null)
            {
                fininfo.Security = fSec;
                fininfo.Seccode = fSec.Seccode;
                fininfo.ClassCode = fSec.ClassCode;
            }

            return fininfo;
        }


        /// <summary>
        /// проверка завершения ликвидации
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool AllIsLiquided()
        {
            // True as soon as any group-two row has at least one position record, regardless of
            // its size.
            return PosForOptim2.Any(item => item.Pos.Count > 0);
        }
    }
}
