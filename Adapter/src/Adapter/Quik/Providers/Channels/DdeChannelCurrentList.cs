using System;
using Adapter.Quik.Model.Tables;
using Adapter.Quik.Providers.XlDde;

namespace Adapter.Quik.Providers.Channels
{
    /// <summary>
    /// Таблица текущих параметров: каждая строка - инструмент в таблице инструментов подключения
    /// </summary>
    class DdeChannelCurrentList : XlDdeChannel
    {
        private readonly QuikClass _staticQuik;

        public DdeChannelCurrentList(QuikClass staticQuik)
            : base("QuikDdeServerReply", "CurrentList")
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
                var security = new CurrentParamQuikModel();
                for (int j = 0; j < xt.WCols; ++j)
                {
                    var o = xt.Value[j, i];
                    var h = xt.Value[j, 0] as string;
                    // Skips empty cells and columns whose header is not a string.
                    if (o == null || h == null)
                        continue;

                    // Every non-empty cell is kept under its header, including columns the switch
                    // ignores.
                    security.DicValue[h] = o;
                    // A cell that is not a boxed double reads as 0. For example, the string "10"
                    // gives 0, not 10.
                    var number = o as double? ?? 0;
                    switch (h)
                    {
                        case "TICKER":
                            security.Seccode = o.ToString();
                            break;
                        case "CLASSCODE":
                            security.ClassCode = o.ToString();
                            break;
                        case "SHORTNAME":
                            security.ShortName = o.ToString();
                            break;
                        case "STATUS":
                            security.Status = o.ToString();
                            break;
                        case "LOTSIZE":
                            security.LotSize = number;
                            break;
                        case "PRICE_STEP":
                            security.MinStep = number;
                            break;
                        case "SCALE":
                            // The cast truncates, so 2.9 becomes 2.
                            security.Accuracy = (int)number;
                            break;
                        case "STEPPRICE":
                            security.PointCost = number;
                            break;
                        case "LAST":
                            security.LastPrice = number;
                            break;
                        case "BID":
                            security.Bid = number;
                            break;
                        case "OFFER":
                            security.Offer = number;
                            break;
                        case "PRICEMAX":
                            security.MaxPrice = number;
                            break;
                        case "PRICEMIN":
                            security.MinPrice = number;
                            break;
                        case "BUYDEPO":
                            security.GoBuy = number;
                            break;
                        case "SELLDEPO":
                            security.GoSell = number;
                            break;
                    }
                }
                // Stamped with local time when the table was processed, not the exchange's time.
                security.TimeLastChange = DateTime.Now;
                // Rows without TICKER are dropped, because the security list is keyed by ticker.
                if (security.Seccode != null)
                    _staticQuik.AddSecurity(_staticQuik.Data.CurrentList, security);
            }
        }

        public override void Disconnected(bool isConnected)
        {
            _staticQuik.NotifyDdeDisconnection();
        }
    }
}
