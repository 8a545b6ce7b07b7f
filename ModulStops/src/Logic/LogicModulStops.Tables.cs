/*
 * Builds the module's own order and deal lists from the shared order and deal tables, and picks
 * the open trade that stops are placed against. RebuildTables keeps two cursors into the shared
 * tables, so each call copies only the rows added since the last call that match the module's
 * instrument code and client code. It clears its lists and state when pretrade emulation is on or
 * a cursor has run past its table. In emulation it adds order and deal records made from tagged
 * open trades. FindOpenTrade reads the stop-send mode and the module's position volume to choose a
 * trade, and falls back to an empty TradesOpen.
 */
using System.Collections.Generic;
using BelbeNor;
using BelbeNor.Config;
using System.Windows.Controls;
using System.Windows;
using StyleAndControls;
using Adapter.Quik.Model;
using Adapter.Quik;
using Adapter.Config;
using Adapter;
using Adapter.Quik.Model.Tables;
using DralaTec.Model;
using BelbeNor.Table;
using DralaTec;
using DralaTec.Model.OrderAndStopOrderModels;
using System.Xml.Serialization;
namespace ModulStops.Logic {
using System.Runtime;
using System.Runtime.CompilerServices;
/// <summary>
    /// Модуль
    /// </summary>
    public partial class LogicModulStops: ModulScriptModel {
        
        #region Загрузка/Выгрузка/Инициализация/Приём входящей информации/Смена состояния
        
        /// <summary>
        /// Пересборка таблиц заявок и сделок модуля
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RebuildTables() {
            // The lists are created on first use so the loops below always have a target to append
            // to.
            if (MyTableOrders == null)
                MyTableOrders = new System.Collections.Generic.List<BelbeNor.Table.IOrders>();
            if (MyTableDeals == null)
                MyTableDeals = new System.Collections.Generic.List<BelbeNor.Table.IDeals>();

            // A direct cast, so a table-data object of any other type throws InvalidCastException
            // here.
            var tableData = (DralaTec.Model.Statistics.TableDataModulModel)GetModulTableData(GetRobotModel(this));

            // With emulation on, this branch runs on every call, so the lists are rebuilt from
            // scratch each time. Otherwise it runs only when a table has fewer rows than the
            // cursor, e.g. a cursor of 50 against a table now holding 20 rows; a cursor equal to
            // the count does not trigger it.
            if (GetPretradeEmulationFlag(GetService(this))
                || OrdersTableIndex > GetOrdersCount(tableData.Orders)
                || DealsTableIndex > GetDealsCount(tableData.Deals)) {
                MyTableOrders = new System.Collections.Generic.List<BelbeNor.Table.IOrders>();
                MyTableDeals = new System.Collections.Generic.List<BelbeNor.Table.IDeals>();
                // Zeroing the cursors makes the loops below rescan both tables from row 0. The
                // stop flag, net volume and delay are cleared together with the lists.
                OrdersTableIndex = 0;
                DealsTableIndex = 0;
                StopRequested = false;
                NetVolume = 0d;
                DelaySeconds = 0;

                // Only debug-type robots log the reset. The message alternates resource strings
                // with the emulation flag, the cursors and the table counts. The cursors are read
                // after they were zeroed, so they show 0.
                if (TextEquals(GetRobotType(GetRobotModel(this)), BelbeNor.Config.CfgBelbeNor.TypeRobotDebug)) {
                    object[] parts = new object[12];
                    parts[0] = StringResources.xhR7vtXlhLwIkFNbsl.iAiMFDGUIv(6532);
                    parts[1] = GetClientCode(GetRobotModel(this));
                    parts[2] = StringResources.xhR7vtXlhLwIkFNbsl.iAiMFDGUIv(330);
                    parts[3] = GetPretradeEmulationFlag(GetService(this)).ToString();
                    parts[4] = StringResources.xhR7vtXlhLwIkFNbsl.iAiMFDGUIv(6602);
                    parts[5] = OrdersTableIndex;
                    parts[6] = StringResources.xhR7vtXlhLwIkFNbsl.iAiMFDGUIv(6612);
                    parts[7] = GetOrdersCount(tableData.Orders);
                    parts[8] = StringResources.xhR7vtXlhLwIkFNbsl.iAiMFDGUIv(6602);
                    parts[9] = DealsTableIndex;
                    parts[10] = StringResources.xhR7vtXlhLwIkFNbsl.iAiMFDGUIv(6612);
                    parts[11] = GetDealsCount(tableData.Deals);
                    LogRobotMessage(this, ConcatParts(parts));
                }
            }

            #region Заявки
            // OrdersTableIndex serves as the cursor into the shared orders table, so each pass
            // scans only the rows added since the last one. It advances on every row, matching or
            // not, so a row is never examined twice.
            for (int o = OrdersTableIndex; o < GetOrdersCount(tableData.Orders); o++) {
                // A row is taken only when both its instrument code and its client code equal the
                // module's own.
                if (StringEquals(GetInstrumentSeccode(GetFinInfo(this)), GetOrderSymbol(tableData.Orders[o]))
                    && StringEquals(GetOrderClientCode(tableData.Orders[o]), GetClientCode(GetRobotModel(this))))
                    MyTableOrders.Add(tableData.Orders[o]);
                OrdersTableIndex = o + 1;
            }
            #endregion

            #region Сделки
            // DealsTableIndex is the cursor into the shared deals table and advances past every row
            // the same way the order cursor does.
            for (int dealIndex = DealsTableIndex; dealIndex < GetDealsCount(tableData.Deals); dealIndex++) {
                if (StringEquals(GetInstrumentSeccode(GetFinInfo(this)), GetDealSymbol(tableData.Deals[dealIndex]))
                    && StringEquals(GetDealClientCode(tableData.Deals[dealIndex]), GetClientCode(GetRobotModel(this))))
                    MyTableDeals.Add(tableData.Deals[dealIndex]);
                DealsTableIndex = dealIndex + 1;
            }
            #endregion

            // The rest of the method runs only in emulation with an open-trade list present.
            // Because emulation forces the reset above, records added here never pile up across
            // calls.
            if (!GetPretradeEmulationFlag(GetService(this)) || OpenTrades == null)
                return;

            foreach (DralaTec.Model.OrderAndStopOrderModels.TradesOpen trade in OpenTrades) {
                // The trade counts as new only if no record already in the list carries its order
                // number. This covers rows copied from the table and orders added earlier in this
                // pass.
                bool isNew = true;
                for (int orderIndex = 0; orderIndex < GetOrderListCount(MyTableOrders); orderIndex++) {
                    if (StringEquals(GetOrderRecordNumber(MyTableOrders[orderIndex]), GetOrderNumber(GetOpenTradeModel(trade)))) {
                        isNew = false;
                        break;
                    }
                }
                if (!isNew)
                    continue;
                // Only trades whose order tag textually equals a tag taken from the string
                // resources are turned into records.
                if (!TextEquals(GetOrderTag(GetOpenTradeModel(trade)), StringResources.xhR7vtXlhLwIkFNbsl.iAiMFDGUIv(6452)))
                    continue;

                // The added order has balance 0, quantity equal to the trade balance and status
                // Performed, so it reads as a fully filled order.
                Adapter.Quik.Model.Tables.OrderModel order = new Adapter.Quik.Model.Tables.OrderModel();
                SetAdapterOrderAccount(order, GetRobotAccount(GetRobotModel(this)));
                SetAdapterOrderClientCode(order, GetClientCode(GetRobotModel(this)));
                SetAdapterOrderBalance(order, 0d);
                SetAdapterOrderQuantity(order, GetOrderTradeBalance(GetOpenTradeModel(trade)));
                SetAdapterOrderId(order, GetOrderId(GetOpenTradeModel(trade)));
                SetAdapterOrderNumber(order, GetOrderNumber(GetOpenTradeModel(trade)));
                SetAdapterOrderOperation(order, GetOrderTradeOperation(GetOpenTradeModel(trade)));
                SetAdapterOrderPrice(order, GetOrderPrice(GetOpenTradeModel(trade)));
                SetAdapterOrderStatus(order, Adapter.Config.ConfigTermins.Performed);
                SetAdapterOrderSymbol(order, GetOrderSeccode(GetOpenTradeModel(trade)));
                SetAdapterOrderTime(order, GetOrderDate(GetOpenTradeModel(trade)));
                // Inserting at the front puts added orders before the table rows, and each later
                // trade ends up ahead of earlier ones: trades A then B give [B, A, table rows…].
                MyTableOrders.Insert(0, order);

                // The trade's deals are walked from last to first and appended at the end, so
                // deals d0, d1, d2 end up in the list as d2, d1, d0.
                for (int dealIndex = GetDealsOpenCloseCount(trade.Deals) - 1; dealIndex >= 0; dealIndex--) {
                    if (TextEquals(GetRobotType(GetRobotModel(this)), BelbeNor.Config.CfgBelbeNor.TypeRobotDebug))
                        LogRobotMessage(this, ConcatStrings(StringResources.xhR7vtXlhLwIkFNbsl.iAiMFDGUIv(6618), GetClientCode(GetRobotModel(this))));

                    Adapter.Quik.Model.Tables.DealModel deal = new Adapter.Quik.Model.Tables.DealModel();
                    SetAdapterDealAccount(deal, GetRobotAccount(GetRobotModel(this)));
                    SetAdapterDealClientCode(deal, GetClientCode(GetRobotModel(this)));
                    SetAdapterDealSymbol(deal, GetDealOpenCloseSeccode(trade.Deals[dealIndex]));
                    SetAdapterDealTradeDate(deal, GetDealOpenCloseDate(trade.Deals[dealIndex]));
                    SetAdapterDealNumber(deal, GetDealOpenCloseNumber(trade.Deals[dealIndex]));
                    // Operation and order number come from the open trade rather than the deal,
                    // which ties each added deal to the order added above.
                    SetAdapterDealOperation(deal, GetOrderTradeOperation(GetOpenTradeModel(trade)));
                    SetAdapterDealOrder(deal, GetOrderNumber(GetOpenTradeModel(trade)));
                    SetAdapterDealPrice(deal, GetOpenClosePriceDeal(trade.Deals[dealIndex]));
                    SetAdapterDealQuantity(deal, GetDealOpenCloseQuantity(trade.Deals[dealIndex]));
                    SetAdapterDealVolume(deal, GetDealOpenCloseVolume(trade.Deals[dealIndex]));
                    MyTableDeals.Add(deal);
                }
            }
        }

        /// <summary>
        /// Поиск открытой сделки для выставления стопов
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private DralaTec.Model.OrderAndStopOrderModels.TradesOpen FindOpenTrade(string tag) {
            // In each-order mode the first trade whose order tag equals the given tag wins. If
            // none matches, control falls past the standard-mode check to the empty fallback.
            if (StringEquals(GetParamString(TypeStopSend), ModulStops.Config.CfgModulAutoStop.TypeStopSendEachOrder)) {
                foreach (DralaTec.Model.OrderAndStopOrderModels.TradesOpen trade in OpenTrades) {
                    if (StringEquals(GetOrderTag(GetOpenTradeModel(trade)), tag))
                        return trade;
                }
            }

            // In standard mode the tag is ignored and the first trade in the list is always
            // returned. An empty list falls through to the fallback.
            if (StringEquals(GetParamString(TypeStopSend), ModulStops.Config.CfgModulAutoStop.TypeStopSendStandart)) {
                foreach (DralaTec.Model.OrderAndStopOrderModels.TradesOpen trade in OpenTrades) {
                    bool isBuy = StringEquals(GetOrderTradeOperation(GetOpenTradeModel(trade)), Adapter.Config.ConfigTermins.Buy);
                    bool isSell = StringEquals(GetOrderTradeOperation(GetOpenTradeModel(trade)), Adapter.Config.ConfigTermins.Sell);

                    // The close operations are rewritten only when the trade's direction disagrees
                    // with the module's position volume. That means a buy trade while the position
                    // is below minus epsilon, or a sell trade while it is above plus epsilon.
                    if ((isBuy && positionVolume < -BelbeNor.Config.CfgBelbeNor.MyEpsilon)
                        || (isSell && positionVolume > BelbeNor.Config.CfgBelbeNor.MyEpsilon)) {
                        // A short position is closed by Buy and a long one by Sell. For example, a
                        // volume of −3 on a buy trade gives Buy, and +2 on a sell trade gives
                        // Sell.
                        var closeOperation = positionVolume < -BelbeNor.Config.CfgBelbeNor.MyEpsilon
                            ? Adapter.Config.ConfigTermins.Buy
                            : Adapter.Config.ConfigTermins.Sell;

                        // Only operations that are already set are overwritten. An empty close
                        // order, stop order or trailing-profit operation is left empty.
                        if (!IsEmptyString(GetOrderTradeOperation(GetCloseTradeModel(trade))))
                            SetOrderOperation(GetCloseTradeModel(trade), closeOperation);
                        if (!IsEmptyString(GetStopOrderOperation(GetCloseStopOrderTrade(trade))))
                            SetStopTradeOperation(GetCloseStopOrderTrade(trade), closeOperation);
                        if (!IsEmptyString(GetTrailingProfitOperation(GetCloseTrailingProfitTrade(trade))))
                            SetTrailingProfitOperation(GetCloseTrailingProfitTrade(trade), closeOperation);
                    }

                    return trade;
                }
            }

            // Callers get a fresh, empty TradesOpen instead of null when no trade was chosen.
            return new DralaTec.Model.OrderAndStopOrderModels.TradesOpen();
        }
        #endregion
    }
}
