using System;
using System.Collections.Generic;
using System.Linq;
using Adapter.TransaqConnector.Model;
using Adapter.TransaqConnector.Model.BaseTransaqCalss;
using BelbeNor.Table;
using Candles = BelbeNor.Models.TimeFrameTransformModel.Candles;
using Security = Adapter.TransaqConnector.Model.Security;

namespace Adapter.TransaqConnector.Logik
{
    /// <summary>
    /// Переносит разобранные DataHandler ответы коннектора в таблицы коннектора (Data)
    /// </summary>
    internal class Translator
    {
        private readonly TransaqConnectorClass _trCon;

        public Translator(TransaqConnectorClass trCon)
        {
            _trCon = trCon;
        }

        /// <summary>
        /// Read through the connector on every access, so a replaced DataProvider is picked up.
        /// </summary>
        private Data Data => _trCon.DataProvider;

        /// <summary>
        /// Заменяет строку таблицы с тем же ключом или добавляет новую
        /// </summary>
        private void Replace<T>(List<T> table, T item, Func<T, bool> same)
        {
            // Only the first row matching the caller's key predicate is replaced.
            var index = table.FindIndex(t => same(t));
            if (index >= 0)
                table[index] = item;
            else
                table.Add(item);
            // Raised once per row, whether it was inserted or replaced.
            _trCon.TablesChanged();
        }

        private Security FindSecurity(int secid, string seccode, string board)
        {
            // A non-zero secid is the key. With secid 0 the lookup uses seccode plus board
            // (ClassCode). For example, 0, "SBER", "TQBR" matches the row with those two codes.
            return Data.CurrentParamModelTrConList.OfType<Security>()
                .FirstOrDefault(s => secid != 0 ? s.Secid == secid : s.Seccode == seccode && s.ClassCode == board);
        }

        public void AddSecuritiesItem(TrConItem item, SecuritiesTrConModel sec, object level2, object level1)
        {
            var security = FindSecurity(sec.secid, sec.seccode, sec.board);
            if (security == null)
            {
                // The new row is added before its fields are filled. Unlike Replace, this method
                // does not raise TablesChanged.
                security = new Security();
                Data.CurrentParamModelTrConList.Add(security);
            }
            security.Secid = sec.secid;
            // Any value other than "false", including a missing attribute, counts as active.
            security.Active = sec.active != "false";
            security.Seccode = sec.seccode;
            security.ClassCode = sec.board;
            security.Market = sec.market;
            security.ShortName = sec.shortname;
            security.Decimals = sec.decimals;
            security.MinStep = sec.minstep;
            security.LotSize = sec.lotsize;
            security.PointCost = sec.point_cost;
            security.SecType = sec.sectype;
            // When opmask is absent, all five flags become null.
            security.Usecredit = sec.opmask?.usecredit;
            security.BuyMarket = sec.opmask?.bymarket;
            security.Nosplit = sec.opmask?.nosplit;
            security.Immocancel = sec.opmask?.immorcancel;
            security.CancelBalance = sec.opmask?.cancelbalance;
        }

        public void AddClientParamItem(TrConItem item, ListClientAccountsTrCon client, object level2, object level1)
        {
            // Each client is added once; repeated clientlimits for the same client add nothing.
            if (Data.ClietnAccountsList.All(c => c.Id_client != client.client))
                Data.ClietnAccountsList.Add(new ClientAccount { Id_client = client.client });
        }

        public void AddBars(TrConItem item, Candles candles)
        {
            // Each batch replaces the previous candles instead of being appended.
            Data.CandlesDd = candles;
        }

        public void UpdateSecurity(TrConItem item, QuotationTrCon quotation)
        {
            var security = FindSecurity(quotation.secid, quotation.seccode, quotation.board);
            // Quotations for a security not yet listed are dropped.
            if (security == null) return;
            // приходят только изменившиеся поля
            if (quotation.bid.HasValue) security.Bid = quotation.bid.Value;
            if (quotation.offer.HasValue) security.Offer = quotation.offer.Value;
            if (quotation.last.HasValue)
            {
                // PrevLastPrice moves only when a new last price arrives, so it holds the price
                // before the latest change.
                security.PrevLastPrice = security.LastPrice;
                security.LastPrice = quotation.last.Value;
            }
            if (quotation.open.HasValue) security.OpenPrice = quotation.open.Value;
            if (quotation.closeprice.HasValue) security.ClosePrice = quotation.closeprice.Value;
            if (quotation.change.HasValue) security.Change = quotation.change.Value;
            if (quotation.point_cost.HasValue) security.PointCost = quotation.point_cost.Value;
            if (quotation.status != null) security.Status = quotation.status;
            if (quotation.tradingstatus != null) security.TradingStatus = quotation.tradingstatus;
            // An unparsable time becomes DateTime.MinValue.
            if (quotation.time != null) security.TimeLastChange = TrConTime.Parse(quotation.time);
            _trCon.TablesChanged();
        }

        public void UpdateSecurity(SecInfoUpdTransaq info, object level1, DateTime serverTime)
        {
            // The board is passed as null, so with secid 0 only a row whose ClassCode is null can
            // match.
            var security = FindSecurity(info.secid, info.seccode, null);
            if (security == null) return;
            if (info.minprice.HasValue) security.MinPrice = info.minprice.Value;
            if (info.maxprice.HasValue) security.MaxPrice = info.maxprice.Value;
            if (info.buy_deposit.HasValue) security.GoBuy = info.buy_deposit.Value;
            if (info.sell_deposit.HasValue) security.GoSell = info.sell_deposit.Value;
            if (info.bgo_c.HasValue) security.GoC = info.bgo_c.Value;
            if (info.bgo_nc.HasValue) security.GoNc = info.bgo_nc.Value;
            if (info.bgo_buy.HasValue) security.BgoBuy = info.bgo_buy.Value;
            if (info.point_cost.HasValue) security.PointCost = info.point_cost.Value;
            // The time is stamped even when no field changed, and no TablesChanged is raised here.
            security.TimeLastChange = serverTime;
        }

        public void AddAllTrades(TrConItem item, AllTradeTrConListModel trades)
        {
            // Ticks are appended as they arrive; repeated trade numbers are not filtered.
            Data.TickList.AddRange(trades.trade);
        }

        public void AddTick(TrConItem item, TickTrCon tick)
        {
            Data.TickList.Add(tick);
        }

        public void AddOrders(TrConItem item, OrderTrCon order)
        {
            // One row per transactionid, and each update replaces the whole row.
            Replace(Data.OrdersList, order, o => ((OrderTrCon)o).transactionid == order.transactionid);
        }

        public void AddStop(TrConItem item, StopOrderTrConModel stop)
        {
            Replace(Data.StopsList, stop, s => ((StopOrderTrConModel)s).transactionid == stop.transactionid);
        }

        public void AddDeal(TrConItem item, DealTrCon deal)
        {
            // Deals are keyed by trade number.
            Replace(Data.DealsList, deal, d => ((DealTrCon)d).tradeno == deal.tradeno);
        }

        public void AddMoneyPosition(TrConItem item, MoneyPositionTrConModel money)
        {
            // The key is client, asset and register together.
            Replace(Data.LimitMoneySharesList, money, m =>
            {
                var old = (MoneyPositionTrConModel)m;
                return old.client == money.client && old.asset == money.asset && old.register == money.register;
            });
        }

        public void AddPositionGridEdp(TrConItem item, MoneyPosition money)
        {
            // ЕДП money goes into the same table, under the same key as money_position.
            AddMoneyPosition(item, money);
        }

        public void AddFortsMoney(TrConItem item, FortsMoneyTransaq money)
        {
            // One row per client.
            Replace(Data.LimitMoneyFuturesList, money, m => ((FortsMoneyTransaq)m).client == money.client);
        }

        public void AddSecPosition(TrConItem item, ListSecPositionTransaq pos)
        {
            var row = new SecPosition
            {
                Secid = pos.secid,
                Market = pos.market,
                Symbol = pos.seccode,
                Register = pos.register,
                ClientCode = pos.client,
                Account = pos.client,
                NameSymbol = pos.shortname,
                EnterOst = pos.saldoin,
                Saldomin = pos.saldomin,
                Bought = pos.bought,
                Sold = pos.sold,
                Balance = pos.saldo,
                Ordbuy = pos.ordbuy,
                Ordsell = pos.ordsell,
                LastTimeUpdate = DateTime.Now
            };
            // The key is client, symbol and register. Secid and market are not part of it.
            Replace(Data.PositionSharesList, row, p =>
            {
                var old = (SecPosition)p;
                return old.ClientCode == row.ClientCode && old.Symbol == row.Symbol && old.Register == row.Register;
            });
        }

        public void AddFortsPosition(TrConItem item, FortsPositionTrCon pos)
        {
            // The key is client and seccode.
            Replace(Data.PositionFuturesList, pos, p =>
            {
                var old = (FortsPositionTrCon)p;
                return old.client == pos.client && old.seccode == pos.seccode;
            });
        }
    }
}
