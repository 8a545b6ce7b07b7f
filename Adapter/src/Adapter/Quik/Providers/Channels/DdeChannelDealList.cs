using System;
using Adapter.Quik.Model.Tables;
using Adapter.Quik.Providers.XlDde;

namespace Adapter.Quik.Providers.Channels
{
    /// <summary>
    /// Таблица сделок: каждая строка - сделка в таблице сделок подключения
    /// </summary>
    class DdeChannelDealList : XlDdeChannel
    {
        private readonly QuikClass _staticQuik;

        public DdeChannelDealList(QuikClass staticQuik)
            : base("QuikDdeServerReply", "DealList")
        {
            _staticQuik = staticQuik;
        }

        /// <summary>
        /// Value is indexed [column, row], and row 0 holds the column names.
        /// </summary>
        protected override void ProcessTable(XlTable xt, string topic)
        {
            // Строка 0 - имена колонок
            for (int i = 1 + HeaderRowsCount; i < xt.HRows; ++i)
            {
                var deal = new DealModel();
                for (int j = 0; j < xt.WCols; ++j)
                {
                    var o = xt.Value[j, i];
                    if (o == null)
                        continue;

                    // A non-string header becomes null here and matches no case, so its cell is
                    // ignored.
                    switch (xt.Value[j, 0] as string)
                    {
                        case "TRADE_ID":
                            deal.NumberTrade = o.ToString();
                            break;
                        case "ORDER_ID":
                            deal.Order = o.ToString();
                            break;
                        case "TICKER":
                            deal.Symbol = o.ToString();
                            break;
                        case "CLASSCODE":
                            deal.ClassCode = o.ToString();
                            break;
                        case "OPERATION":
                            deal.Operation = o.ToString();
                            break;
                        case "PRICE":
                            // Unboxing cast: a cell that is not a boxed double throws
                            // InvalidCastException and stops the whole table.
                            deal.Price = (double)o;
                            break;
                        case "QUANTITY":
                            deal.Quantity = (double)o;
                            break;
                        case "VALUE":
                            deal.Volume = (double)o;
                            break;
                        case "ACCOUNT":
                            deal.Account = o.ToString();
                            break;
                        case "CLIENTCODE":
                            deal.ClientCode = o.ToString();
                            break;
                        case "COMMENT":
                            deal.Comment = o.ToString();
                            break;
                        case "DATE":
                            // A numeric cell is an OLE Automation date whose fraction is the time
                            // of day, e.g. .5 is noon. Text goes through DateTime.Parse with the
                            // current culture and throws if unparsable.
                            deal.DateTrade = o is double date ? DateTime.FromOADate(date) : DateTime.Parse(o.ToString());
                            break;
                    }
                }
                // Rows without TRADE_ID are dropped.
                if (deal.NumberTrade != null)
                    _staticQuik.AddDeal(_staticQuik.Data.DealList, deal);
            }
        }

        public override void Disconnected(bool isConnected)
        {
            _staticQuik.NotifyDdeDisconnection();
        }
    }
}
