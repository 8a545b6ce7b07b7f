using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Serialization;
using Adapter.Config;
using BelbeNor.Table;

namespace Adapter.TransaqConnector.Model
{
    // Ответы коннектора: поля называются так же, как элементы XML (DataHandler читает их через xml_cs),
    // строки таблиц отдаются через интерфейсы BelbeNor.Table.

    /// <summary>
    /// Время коннектора (dd.MM.yyyy HH:mm:ss)
    /// </summary>
    internal static class TrConTime
    {
        /// <summary>
        /// Only the exact format parses. Null or any other text gives DateTime.MinValue instead of
        /// throwing, e.g. a time without seconds.
        /// </summary>
        public static DateTime Parse(string time)
        {
            DateTime res;
            return DateTime.TryParseExact(time, "dd.MM.yyyy HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out res)
                ? res
                : DateTime.MinValue;
        }
    }

    /// <summary>
    /// Field names match the XML element names. Secid and active are read from attributes.
    /// </summary>
    [XmlRoot("security")]
    public class SecuritiesTrConModel
    {
        [XmlAttribute] public int secid;
        /// <summary>
        /// Kept as text; the translator treats anything but "false" as active.
        /// </summary>
        [XmlAttribute] public string active;
        public string seccode;
        public string board;
        public int market;
        public string shortname;
        public int decimals;
        public double minstep;
        public int lotsize;
        public double point_cost;
        public OpMaskTrCon opmask;
        public string sectype;
    }

    /// <summary>
    /// Flags are kept as the strings sent. Without the opmask element the whole object is null.
    /// </summary>
    public class OpMaskTrCon
    {
        [XmlAttribute] public string usecredit;
        [XmlAttribute] public string bymarket;
        [XmlAttribute] public string nosplit;
        [XmlAttribute] public string immorcancel;
        [XmlAttribute] public string cancelbalance;
    }

    /// <summary>
    /// Nullable fields tell "not sent" apart from zero, because a quotation carries only changed
    /// fields.
    /// </summary>
    [XmlRoot("quotation")]
    public class QuotationTrCon
    {
        [XmlAttribute] public int secid;
        public string board;
        public string seccode;
        public double? point_cost;
        public double? open;
        public double? bid;
        public double? offer;
        public double? last;
        public double? change;
        public double? closeprice;
        public string status;
        public string tradingstatus;
        public string time;
    }

    /// <summary>
    /// Has no board, so the translator looks it up by secid, or by seccode alone.
    /// </summary>
    [XmlRoot("sec_info_upd")]
    public class SecInfoUpdTransaq
    {
        public int secid;
        public string seccode;
        public int market;
        public double? minprice;
        public double? maxprice;
        public double? buy_deposit;
        public double? sell_deposit;
        public double? bgo_c;
        public double? bgo_nc;
        public double? bgo_buy;
        public double? point_cost;
    }

    [XmlRoot("clientlimits")]
    public class ListClientAccountsTrCon
    {
        [XmlAttribute] public string client;
        public double money_current;
        public double money_free;
        public double money_blocked;
    }

    /// <summary>
    /// Заявка
    /// </summary>
    [XmlRoot("order")]
    public class OrderTrCon : IOrders
    {
        [XmlAttribute] public long transactionid;
        public long orderno;
        public int secid;
        public string board;
        public string seccode;
        public string client;
        public string status;
        public string buysell;
        public string time;
        public string accepttime;
        public string brokerref;
        public double balance;
        public double price;
        public double quantity;
        public double hidden;
        public string withdrawtime;
        public string result;

        /// <summary>
        /// Статус заявки коннектора в статусах программы
        /// </summary>
        public static string GetStatus(string status)
        {
            // Unknown or null statuses fall through to Active.
            switch (status)
            {
                case "matched": return ConfigTermins.Performed;
                case "cancelled":
                case "denied":
                case "removed":
                case "expired":
                case "rejected":
                case "refused":
                case "failed":
                case "disabled":
                    return ConfigTermins.Cancel;
            }
            return ConfigTermins.Active;
        }

        /// <summary>
        /// Orders of this connector never belong to another server.
        /// </summary>
        bool IOrders.AnotherServer => false;
        string IOrders.Comment { get => brokerref; set => brokerref = value; }
        string IOrders.Account => client;
        string IOrders.Symbol => seccode;
        string IOrders.ClassCode => board;
        /// <summary>
        /// Number is the transactionid, not the exchange number, which Id returns. The setter
        /// throws on non-numeric text.
        /// </summary>
        string IOrders.Number { get => transactionid.ToString(); set => transactionid = long.Parse(value); }
        /// <summary>
        /// Anything other than "B", including null, reads as sell.
        /// </summary>
        string IOrders.Operation => buysell == "B" ? ConfigTermins.Buy : ConfigTermins.Sell;
        double IOrders.Balance => balance;
        double IOrders.Price => price;
        double IOrders.Quantity => quantity;
        string IOrders.Status { get => GetStatus(status); set => status = value; }
        /// <summary>
        /// Falls back to accepttime when time is absent. The setter writes the same format
        /// TrConTime parses.
        /// </summary>
        DateTime IOrders.Time { get => TrConTime.Parse(time ?? accepttime); set => time = value.ToString("dd.MM.yyyy HH:mm:ss"); }
        string IOrders.ClientCode => client;
        string IOrders.Id => orderno.ToString();
        /// <summary>
        /// Without withdrawtime this is DateTime.MinValue.
        /// </summary>
        DateTime IOrders.DateTimeKill => TrConTime.Parse(withdrawtime);
    }

    /// <summary>
    /// Сделка
    /// </summary>
    [XmlRoot("trade")]
    public class DealTrCon : IDeals
    {
        public int secid;
        public long tradeno;
        public long orderno;
        public string board;
        public string seccode;
        public string client;
        public string buysell;
        public string time;
        public string brokerref;
        public double value;
        public double comission;
        public double price;
        public double quantity;
        public double currentpos;

        DateTime IDeals.DateTrade { get => TrConTime.Parse(time); set => time = value.ToString("dd.MM.yyyy HH:mm:ss"); }
        string IDeals.Order { get => orderno.ToString(); set => orderno = long.Parse(value); }
        string IDeals.NumberTrade { get => tradeno.ToString(); set => tradeno = long.Parse(value); }
        string IDeals.ClassCode { get => board; set => board = value; }
        string IDeals.Symbol { get => seccode; set => seccode = value; }
        string IDeals.Operation { get => buysell == "B" ? ConfigTermins.Buy : ConfigTermins.Sell; set => buysell = value; }
        string IDeals.Account { get => client; set => client = value; }
        double IDeals.Price { get => price; set => price = value; }
        double IDeals.Quantity { get => quantity; set => quantity = value; }
        string IDeals.Comment { get => brokerref; set => brokerref = value; }
        string IDeals.ClientCode { get => client; set => client = value; }
        /// <summary>
        /// this.value is needed because the setter's implicit value parameter hides the field.
        /// </summary>
        double IDeals.Volume { get => value; set => this.value = value; }
    }

    public class StopLossTrCon
    {
        [XmlAttribute] public string usecredit;
        public double activationprice;
        public string guardtime;
        public string brokerref;
        public double quantity;
        public string bymarket;
        public double orderprice;
    }

    public class TakeProfitTrCon
    {
        public double activationprice;
        public string guardtime;
        public string brokerref;
        public double quantity;
        public double extremum;
        public double level;
        public double correction;
        public double guardspread;
    }

    /// <summary>
    /// Стоп-заявка
    /// </summary>
    [XmlRoot("stoporder")]
    public class StopOrderTrConModel : IStop
    {
        [XmlAttribute] public long transactionid;
        public long activeorderno;
        public int secid;
        public string board;
        public string seccode;
        public string client;
        public string buysell;
        public string canceller;
        public long alltradeno;
        public string validbefore;
        public string author;
        public string accepttime;
        public long linkedorderno;
        public string expdate;
        public string withdrawtime;
        public string status;
        public StopLossTrCon stoploss;
        public TakeProfitTrCon takeprofit;

        /// <summary>
        /// Цена заявки стоп-лосса (или уровень тейк-профита)
        /// </summary>
        [XmlIgnore]
        public double price => stoploss != null ? stoploss.orderprice : takeprofit?.activationprice ?? 0;

        /// <summary>
        /// Стоп-заявка сработала и выставила заявку (activeorderno)
        /// </summary>
        private bool IsExecuted => status == "sl_executed" || status == "tp_executed";

        /// <summary>
        /// Held only in this object. Replace swaps in the new row on each update, so the count
        /// starts again at 0.
        /// </summary>
        private int _killCount;

        bool IStop.AnotherServer => false;
        DateTime IStop.DateTimeKill => TrConTime.Parse(withdrawtime);
        int IStop.KillCount { get => _killCount; set => _killCount = value; }
        string IStop.Number => transactionid.ToString();
        DateTime IStop.Time { get => TrConTime.Parse(accepttime); set => accepttime = value.ToString("dd.MM.yyyy HH:mm:ss"); }
        /// <summary>
        /// Any stop without a stoploss element is reported as take-profit, even when takeprofit is
        /// also absent.
        /// </summary>
        string IStop.TypeStop => stoploss != null ? "stoploss" : "takeprofit";
        string IStop.Symbol => seccode;
        string IStop.ClassCode => board;
        string IStop.Operation => buysell == "B" ? ConfigTermins.Buy : ConfigTermins.Sell;
        string IStop.Account => client;
        string IStop.ClientCode => client;
        /// <summary>
        /// Stoploss is checked first, then takeprofit; with neither, the result is 0.
        /// </summary>
        double IStop.StopPrice => stoploss?.activationprice ?? takeprofit?.activationprice ?? 0;
        double IStop.Price => price;
        double IStop.Quantity => stoploss?.quantity ?? takeprofit?.quantity ?? 0;
        /// <summary>
        /// Partial fills are not tracked. With quantity 10, an executed stop has balance 0 and
        /// filled 10; otherwise balance 10 and filled 0.
        /// </summary>
        double IStop.Balance => IsExecuted ? 0 : ((IStop)this).Quantity;
        double IStop.FilledQuantity => IsExecuted ? ((IStop)this).Quantity : 0;
        string IStop.Comment => stoploss?.brokerref ?? takeprofit?.brokerref;
        string IStop.NumberOrder => activeorderno.ToString();
        /// <summary>
        /// Executed statuses are mapped before GetStatus, which would report them as active.
        /// </summary>
        string IStop.Status => IsExecuted ? ConfigTermins.Performed : OrderTrCon.GetStatus(status);
        string IStop.Result => status;
        string IStop.Id => transactionid.ToString();
        double IStop.Spread => takeprofit?.guardspread ?? 0;
        double IStop.OtstupMaxMin => takeprofit?.correction ?? 0;
        double IStop.TpActivationPrice => takeprofit?.activationprice ?? 0;
        /// <summary>
        /// Correction and guard spread are absolute values, never percentages.
        /// </summary>
        bool IStop.IsPercentOtstupMaxMin => false;
        bool IStop.IsPercentSpread => false;
    }

    /// <summary>
    /// Тик (сделка рынка)
    /// </summary>
    [XmlRoot("tick")]
    public class TickTrCon : ITick
    {
        public int secid;
        public long tradeno;
        public string tradetime;
        public string time;
        public double price;
        public double quantity;
        public string period;
        public string buysell;
        public int openinterest;
        public string board;
        public string seccode;

        long ITick.TradeNum => tradeno;
        /// <summary>
        /// Tradetime is preferred, with time as the fallback.
        /// </summary>
        DateTime ITick.TradeDateTime => TrConTime.Parse(tradetime ?? time);
        string ITick.Seccode => seccode;
        string ITick.ClassCode => board;
        double ITick.Price => price;
        double ITick.Qty => quantity;
        int ITick.Oi => openinterest;
        /// <summary>
        /// Lot size and point cost are not applied. Price 250.5 and quantity 10 give 2505.
        /// </summary>
        double ITick.Volume => price * quantity;
        /// <summary>
        /// The first letter of buysell, or a blank when it is absent.
        /// </summary>
        char ITick.BuySell => string.IsNullOrEmpty(buysell) ? ' ' : buysell[0];
    }

    [XmlRoot("alltrades")]
    public class AllTradeTrConListModel
    {
        /// <summary>
        /// Each trade child element becomes one item, with no wrapping element.
        /// </summary>
        [XmlElement("trade")] public List<TickTrCon> trade = new List<TickTrCon>();
    }

    [XmlRoot("money_position")]
    public class MoneyPositionTrConModel : IMoneyShares
    {
        public string client;
        public string market;
        public string register;
        public string asset;
        public string shortname;
        public double saldoin;
        public double bought;
        public double sold;
        public double saldo;
        public double ordbuy;
        public double ordbuycond;
        public double comission;

        string IMoneyShares.Currency => asset;
        /// <summary>
        /// There are no extra values.
        /// </summary>
        Dictionary<string, object> IMoneyShares.DicValue => null;
        /// <summary>
        /// Register serves as both Firm and LimitKind.
        /// </summary>
        string IMoneyShares.Firm => register;
        string IMoneyShares.ClientCode => client;
        string IMoneyShares.Account => client;
        double IMoneyShares.OpenBalance => saldoin;
        double IMoneyShares.Balance => saldo;
        string IMoneyShares.LimitKind => register;
        string IMoneyShares.Group => shortname;
    }

    /// <summary>
    /// Деньги по позиции ЕДП
    /// </summary>
    public class MoneyPosition : MoneyPositionTrConModel
    {
    }

    [XmlRoot("forts_money")]
    public class FortsMoneyTransaq : IMoneyFutures
    {
        public string client;
        public string market;
        public string shortname;
        public double current;
        public double blocked;
        public double free;
        public double varmargin;

        string IMoneyFutures.Company => shortname;
        string IMoneyFutures.Account => client;
        /// <summary>
        /// The currency is fixed, whatever the market.
        /// </summary>
        string IMoneyFutures.Currency => "RUB";
        string IMoneyFutures.TypeLimit => market;
        double IMoneyFutures.LimitOpenPosition => current;
        /// <summary>
        /// Blocked counts as used by positions. Free feeds both CurrentEmptyOpen and
        /// PlanEmptyPosition.
        /// </summary>
        double IMoneyFutures.CurrentEmptyPosition => blocked;
        double IMoneyFutures.CurrentEmptyOrder => 0;
        double IMoneyFutures.CurrentEmptyOpen => free;
        double IMoneyFutures.PlanEmptyPosition => free;
        double IMoneyFutures.VariableMarga => varmargin;
        double IMoneyFutures.Dohod => 0;
        double IMoneyFutures.ExchangeFee => 0;
        double IMoneyFutures.LastLimitOpenPosition => current;
    }

    [XmlRoot("sec_position")]
    public class ListSecPositionTransaq
    {
        public int secid;
        public int market;
        public string seccode;
        public string register;
        public string client;
        public string shortname;
        public double saldoin;
        public double saldomin;
        public double bought;
        public double sold;
        public double saldo;
        public double ordbuy;
        public double ordsell;
    }

    [XmlRoot("forts_position")]
    public class FortsPositionTrCon : IPositionFutures
    {
        public int secid;
        public string market;
        public string seccode;
        public string client;
        public double startnet;
        public double openbuys;
        public double opensells;
        public double totalnet;
        public double todaybuy;
        public double todaysell;
        public double optmargin;
        public double varmargin;
        public double expirationpos;
        public double usedsellspotlimit;
        public double sellspotlimit;
        public double netto;
        public double kgo;

        string IPositionFutures.ClientCode => client;
        string IPositionFutures.Symbol => seccode;
        double IPositionFutures.EnterEmptyPos => startnet;
        /// <summary>
        /// The net position is split by sign: totalnet -3 gives long 0 and short 3.
        /// </summary>
        double IPositionFutures.CurrentLongPos => totalnet > 0 ? totalnet : 0;
        double IPositionFutures.CurrentShortPos => totalnet < 0 ? -totalnet : 0;
        double IPositionFutures.Balance => totalnet;
        /// <summary>
        /// IPos has its own explicit members, returning the same values as the IPositionFutures
        /// ones.
        /// </summary>
        string IPos.ClientCode => client;
        string IPos.Symbol => seccode;
        double IPos.Balance => totalnet;
        double IPositionFutures.ActiveBuy => openbuys;
        double IPositionFutures.ActiveSell => opensells;
        double IPositionFutures.VariableMarga => varmargin;
    }

    /// <summary>
    /// Клиентский счет
    /// </summary>
    public class ClientAccount
    {
        public string Id_client { get; set; }
    }

    /// <summary>
    /// Сделка рынка по инструменту
    /// </summary>
    public class AllTrades
    {
        public ISecurity Security { get; set; }

        public TickTrCon Trade { get; set; }
    }
}
