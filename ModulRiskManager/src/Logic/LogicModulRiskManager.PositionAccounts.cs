/*
 * Keeps per-symbol position records in _positionsAccounts in step with incoming deals, and looks
 * up securities, positions and orders by key. SetPositionAccount either adds a deal's signed
 * quantity to the existing records for its symbol, or creates, registers and limits a new record,
 * using GetSecurity to fill in its instrument. When nothing matches, the lookups return fresh
 * blank objects instead of null. The _startCalcPos field is state shared across calls.
 */
using System;
using DralaTec;
using DralaTec.Model;
using DralaTec.Model.Statistics;
using BelbeNor;
using BelbeNor.Table;
using Adapter;
using Adapter.Config;
using Adapter.Quik;
using DralaTec.Data;
using Adapter.Quik.Model.Tables;
using BelbeNor.Config;

namespace ModulRiskManager.Logic
{
    public partial class LogicModulRiskManager : ModulScriptModel
    {
        private PositionsAccount SetPositionAccount(IDeals deal)
        {
            var pos = new PositionsAccount();
            var notFound = true;
            foreach (var o in _positionsAccounts)
            {
                if (o.Symbol != deal.Symbol) continue;
                // _startCalcPos is only ever set here, never cleared, so it stays set for later
                // calls. Until it is set, a deal on a symbol whose records all carry other
                // accounts returns null and changes nothing.
                if (string.IsNullOrEmpty(o.FinInfo.Account) || o.FinInfo.Account == deal.Account) _startCalcPos = true;
                if (!_startCalcPos)
                    return null;
                pos = o;
                double signedQty;
                if (deal.Operation == ConfigTermins.Buy)
                    signedQty = deal.Quantity;
                else
                    signedQty = -deal.Quantity;
                // For the deal's own account with a nonzero EnterPos, the stored EnterPos replaces the deal
                // quantity, signed by direction. For example, a sell with EnterPos 5 adds -5 whatever
                // the deal's Qty.
                if (deal.Account == o.FinInfo.Account && Math.Abs(pos.EnterPos) > 1e-8)
                {
                    if (deal.Operation == ConfigTermins.Buy)
                        signedQty = pos.EnterPos;
                    else
                        signedQty = -pos.EnterPos;
                }
                // Every record with the deal's symbol receives the quantity, not just the first,
                // and pos ends up as the last record matched.
                pos.CurPos += signedQty;
                notFound = false;
            }

            if (!notFound)
                return pos;

            var date = deal.DateTrade;
            var dt = Service.ServerTime.Date;
            // A deal dated after the server's current day creates no position.
            if (date.Date > dt)
                return null;

            double qty;
            if (deal.Operation == ConfigTermins.Buy)
                qty = deal.Quantity;
            else
                qty = -deal.Quantity;
            // pos is new here, so CurPos starts at 0. For example, a sell of 3 gives -3, rounded
            // to CfgBelbeNor.RoundTo places.
            pos.CurPos = Math.Round(pos.CurPos + qty, CfgBelbeNor.RoundTo);

            pos.Symbol = deal.Symbol;
            pos.Security = GetSecurity(pos.Symbol);
            var instrument = new FinInfoInstrument();
            instrument.Seccode = pos.Symbol;
            instrument.ClassCode = pos.Security.ClassCode;
            instrument.Security = pos.Security;
            pos.FinInfo = instrument;

            _positionsAccounts.Add(pos);

            // SetNewLimit runs only for newly created records, and only after the record has been
            // added to the list.
            SetNewLimit(pos);

            return pos;
        }

        private ISecurity GetSecurity(string symbol)
        {
            // Returns the first match. An unknown symbol yields an empty CurrentParamQuikModel rather
            // than null, so the ClassCode access above does not throw.
            for (var z = 0; z < AllTables.Securuties.Count; z++)
            {
                if (AllTables.Securuties[z].Seccode == symbol)
                {
                    return AllTables.Securuties[z];
                }
            }

            return new CurrentParamQuikModel();
        }

        private PositionsAccount GetPositionAccount(string symbol)
        {
            // With no match, the caller gets a blank PositionsAccount that is not added to
            // _positionsAccounts.
            var pos = new PositionsAccount();
            foreach (var o in _positionsAccounts)
            {
                if (o.Symbol != symbol) continue;
                pos = o;
                break;
            }

            return pos;
        }

        private IOrders GetOrder(IDeals deal)
        {
            IOrders order = new OrderModel();

            // The scan runs from the end, so with duplicate numbers the last-added order wins. No
            // match yields a blank OrderModel.
            var z = _orders.Count - 1;
            while (z >= 0)
            {
                if (_orders[z].Number == deal.Order)
                {
                    order = _orders[z];
                    break;
                }
                z--;
            }
            return order;
        }
    }
}
