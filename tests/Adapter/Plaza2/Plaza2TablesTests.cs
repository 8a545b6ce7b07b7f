/*
 * Checks how CGate data reaches the table models, in two ways. Whole records are routed by stream
 * name into the per-table lists of Data. Single table models are built either from a positioned
 * field list or by parsing a StreamDataMessage against table field names. Names, Values, Message
 * and Routed build these inputs, and every test asserts which list or property each value ends up
 * in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Adapter.Plaza2;
using Adapter.Plaza2.Model;
using Adapter.Plaza2.Model.CGate;
using Adapter.Plaza2.Model.CGate.FortsFutCommonRepl;
using Adapter.Plaza2.Model.CGate.FortsFutInfoRepl;
using Adapter.Plaza2.Model.CGate.FortsOrdBookRepl;
using ru.micexrts.cgate.message;
using Xunit;

namespace Tests.AdapterTests
{
    /// <summary>
    /// Таблицы потоков CGate: записи попадают в таблицу своего потока, модели берут значения из своих полей
    /// </summary>
    public class Plaza2TablesTests
    {
        /// <summary>
        /// A fixed timestamp used both as an input value and as the expected result, so date
        /// columns can be compared exactly.
        /// </summary>
        static readonly DateTime Moment = new DateTime(2024, 3, 5, 11, 0, 0);

        // описание полей таблицы: имя и номер поля в сообщении
        static List<FieldMessage> Names(params string[] names) =>
            names.Select((name, i) => new FieldMessage(name) { Index = i }).ToList();

        // поля записи со значениями (номер поля - его место в записи)
        static List<FieldMessage> Values(params (string Name, object Value)[] fields) =>
            fields.Select((f, i) => new FieldMessage(f.Name) { Index = i, Value = f.Value }).ToList();

        static StreamDataMessage Message(string table, params (string Name, object Value)[] fields)
        {
            var mes = new StreamDataMessage(0, table);
            // Values are set by field name, so Parse can find them only by looking them up through
            // the names in the field list.
            foreach (var field in fields) mes.Set(field.Name, field.Value);
            return mes;
        }

        // запись потока stream, разобранная по таблицам
        static Data Routed(string stream, List<FieldMessage> fields)
        {
            var data = new Data();
            // TableName is the same placeholder in every routed test; only the stream name in Info
            // differs, so the assertions show routing by stream name.
            data.CgateItems.Add(new CgateItem { TableName = "Section[T]", Stream = new StreamCGateModel { Info = stream }, Fields = fields });
            // The per-table lists are checked only after CreateStreamCGate has run over the item
            // added above.
            data.CreateStreamCGate();
            return data;
        }

        [Fact]
        public void OptionUserDealRecord_GoesToTheUserDeals_NotToTheSysEvents()
        {
            // Stream 825 of the option trade order book: the record must land in the user-deal
            // list and leave the sys-events list empty.
            var data = Routed("FORTS/OPTTRADE/ORDERBOOK/REPL/825", Values(("replID", 11L), ("isin_id", 7), ("id_deal", 5001L)));

            var deal = Assert.Single(data.ListTable13FortsOpttradeUserDealModel);
            Assert.Equal((11L, 7, 5001L), (deal.ReplId, deal.IsinId, deal.IdDeal));
            Assert.Empty(data.ListTable12FortsOpttradeSysEventsModel);
        }

        [Fact]
        public void OrderBookInfoRecord_GoesToTheInfoList_NotToTheOrdersLog()
        {
            // Seventy fields f0 to f69: each holds its own index as a long, except position 69,
            // which holds Moment.
            var data = Routed("FORTS/ORDBOOK/ORDERS_LOG/REPL/59",
                Values(Enumerable.Range(0, 70).Select(i => ("f" + i, i == 69 ? Moment : (object)(long)i)).ToArray()));

            var info = Assert.Single(data.ListTable29FortsOrdBookInfoModel);
            // The expected numbers equal field positions, so infoID is read at 32, logRev at 45,
            // lifeNum at 51 and moment at 69; the long stored at 51 is compared as an int.
            Assert.Equal((32L, 45L, 51, Moment), (info.infoID, info.logRev, info.lifeNum, info.moment));
            Assert.Empty(data.ListTable28FortsOrdBookOrdersLogModel);
        }

        [Fact]
        public void FutCommonRecord_KeepsTheOrderCountsAndAmounts()
        {
            // Built straight from a positioned list without any message; 12, 40, 9 and 31 are
            // distinct, so reading a swapped column would change the tuple.
            var row = new Table30FortsFutCommonModel(Values(("isin_id", 7), ("orderssellqty", 12), ("orderssellamount", 40),
                ("ordersbuyqty", 9), ("ordersbuyamount", 31)));

            Assert.Equal((12, 40, 9, 31), (row.OrdersSellQty, row.OrdersSellAmount, row.OrdersBuyQty, row.OrdersBuyAmount));
        }

        [Fact]
        public void FutCommonMessage_IsReadFromTheMessage_ByTheTableFieldNames()
        {
            var fields = Names("replID", "isin_id", "bestsell", "amountsell", "price");
            var mes = Message("common", ("replID", 3L), ("isin_id", 7), ("bestsell", 92510.0), ("amountsell", 4), ("price", 92500.0));

            // Parse looks up each value in the message through the field names given in the list.
            var row = Table30FortsFutCommonModel.Parse(mes, fields);

            // Each value differs in number or type (long, int, double), so reading the wrong
            // column would change the tuple.
            Assert.Equal((3L, 7, 92510.0, 4, 92500.0), (row.ReplId, row.IsinId, row.BestSell, row.AmountSell, row.Price));
        }

        [Fact]
        public void RatesMessage_IsReadFromTheMessage_ByTheTableFieldNames()
        {
            var fields = Names("replID", "rate_id", "currbase", "currcoupled", "radius");
            // Currency codes are strings and radius is a double, so both text and floating values
            // are read back by name.
            var mes = Message("rates", ("replID", 4L), ("rate_id", 2), ("currbase", "USD"), ("currcoupled", "RUB"), ("radius", 1.5));

            var row = Table58FortsFutInfoRatesModel.Parse(mes, fields);

            Assert.Equal((4L, 2, "USD", "RUB", 1.5), (row.ReplId, row.RateId, row.CurrBase, row.CurrCoupled, row.Radius));
        }

        [Fact]
        public void MultilegDictMessage_KeepsTheInstrumentLegAndRatio()
        {
            // These names are camel case (replId, isinId), unlike the snake-case names of the
            // other tables.
            var fields = Names("replId", "isinId", "isinIdLeg", "qtyRatio");
            var mes = Message("fut_multileg_dict", ("replId", 5L), ("isinId", 900), ("isinIdLeg", 7), ("qtyRatio", -1));

            var row = Table48FortsFutInfoMultilegDictModel.Parse(mes, fields);

            // The ratio is negative and must come back with its sign.
            Assert.Equal((5L, 900, 7, -1), (row.ReplId, row.IsinId, row.IsinIdLeg, row.QtyRatio));
        }

        [Fact]
        public void OrderBookOrdersLogMessage_TakesEachValueFromItsOwnColumn()
        {
            // Sixteen columns; replRev and replAct are set in the message but are not asserted.
            var fields = Names("replID", "replRev", "replAct", "id_ord", "sess_id", "moment", "xstatus", "status", "action",
                "isin_id", "dir", "price", "amount", "amount_rest", "init_moment", "init_amount");
            // Neighbouring values differ so that each property shows it read its own column;
            // init_moment is one minute before moment.
            var mes = Message("orders", ("replID", 21L), ("replRev", 22L), ("replAct", 0L), ("id_ord", 777L), ("sess_id", 5100),
                ("moment", Moment), ("xstatus", 3L), ("status", 1), ("action", 2), ("isin_id", 7), ("dir", 1), ("price", 92500.0),
                ("amount", 4), ("amount_rest", 1), ("init_moment", Moment.AddMinutes(-1)), ("init_amount", 5));

            var row = Table28FortsOrdBookOrdersLogModel.Parse(mes, fields);

            Assert.Equal((21L, 777L, 5100, Moment, 3L, 1), (row.ReplId, row.IdOrd, row.SessId, row.Moment, row.Xstatus, row.Status));
            Assert.Equal((2, 7, 1, 92500.0, 4, 1), (row.Action, row.IsinId, row.Dir, row.Price, row.Amount, row.AmountRest));
            Assert.Equal((Moment.AddMinutes(-1), 5), (row.InitMoment, row.InitAmount));
        }
    }
}
