using System;
using DralaTec;
using DralaTec.Model;
using DralaTec.Model.Chart;
using DralaTec.Model.Statistics;
using DralaTec.Model.Strategy;
using DralaTec.Model.TableModel;
using DralaTec.Protocol;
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
        /// <summary>
        /// Applies a deal to every stored position for the deal's symbol, or creates a new position
        /// when none matches. Returns null when no account condition has yet enabled calculation,
        /// or when the deal is dated after the server's current date.
        /// </summary>
        private PositionsAccount SetPositionAccount(IDeals deal)
        {
            var pos = new PositionsAccount();
            var notFound = true;
            foreach (var o in _positionsAccounts)
            {
                if (o.Symbol != deal.Symbol) continue;
                // _startCalcPos is never reset here, so once any position with an empty or
                // matching account enables it, later positions are updated even if their account
                // differs.
                if (string.IsNullOrEmpty(o.Account) || o.Account == deal.Account) _startCalcPos = true;
                if (!_startCalcPos)
                    return null;
                pos = o;
                double pfb;
                if (deal.Direction == ConfigTermins.Buy)
                    pfb = deal.Qty;
                else
                    pfb = -deal.Qty;
                // For the deal's own account with a nonzero PFB, the stored PFB replaces the deal
                // quantity, signed by direction. For example, a sell with PFB 5 adds -5 whatever
                // the deal's Qty.
                if (deal.Account == o.Account && Math.Abs(pos.PFB) > 1e-8)
                {
                    if (deal.Direction == ConfigTermins.Buy)
                        pfb = pos.PFB;
                    else
                        pfb = -pos.PFB;
                }
                pos.PLFB += pfb;
                notFound = false;
            }

            if (!notFound)
                return pos;

            var date = deal.Date;
            var dt = DataModul.ServerTime.Date;
            if (date.Date > dt)
                return null;

            double qty;
            if (deal.Direction == ConfigTermins.Buy)
                qty = deal.Qty;
            else
                qty = -deal.Qty;
            // The quantity is rounded only for a new position. With RoundTo 2, a buy of 1.005
            // becomes 1.0 or 1.01 depending on binary representation.
            pos.PLFB = Math.Round(pos.PLFB + qty, CfgBelbeNor.RoundTo);

            pos.Symbol = deal.Symbol;
            pos.Securities = GetSecurity(pos.Symbol);
            var instrument = new FinInfoInstrument();
            instrument.SecCode = pos.Symbol;
            instrument.ClassCode = pos.Securities.ClassCode;
            instrument.Security = pos.Securities;
            pos.Instrument = instrument;

            _positionsAccounts.Add(pos);

            SetNewLimit(pos);

            return pos;
        }

        private ISecurity GetSecurity(string symbol)
        {
            // Returns the first match. An unknown symbol yields an empty CurrentParamModel rather
            // than null, so the ClassCode access above does not throw.
            for (var z = 0; z < TableDataModulModel.Securuties.Count; z++)
            {
                if (TableDataModulModel.Securuties[z].Symbol == symbol)
                {
                    return TableDataModulModel.Securuties[z];
                }
            }

            return new CurrentParamModel();
        }

        private PositionsAccount GetPositionAccount(string symbol)
        {
            // Returns a fresh, unstored position when the symbol is absent, never null.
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

            // Scans from the end so the most recently added order with this number wins. If none
            // matches, an empty OrderModel is returned.
            var z = _orders.Count - 1;
            while (z >= 0)
            {
                if (_orders[z].OrderNo == deal.OrderNo)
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
