/*
 * Builds one LimitMoneyFuturesModel per data row of the futures money limits table and hands each
 * to QuikClass.AddMoneyFuture, together with the LimitMoneyFuturesList from the shared Data. Cells
 * are matched to model properties through the column name in row 0 of the same column, so the
 * column order of the incoming table does not matter. Unlike the share limits channel, this one
 * keeps no raw dictionary of values, and columns outside the switch are dropped. Disconnection is
 * reported to the same QuikClass.
 */
using Adapter.Model.Tables;
using Adapter.Quik.Model.Tables;
using Adapter.Quik.Providers.XlDde;

namespace Adapter.Quik.Providers.Channels
{
    /// <summary>
    /// Channel for the futures account money limits table, received as an XlTable over the DDE
    /// link.
    /// </summary>
    class DdeChannelLimiteMoneyFutures : XlDdeChannel
    {
        /// <summary>
        /// Stored as object and cast back to QuikClass where used; the constructor only accepts a
        /// QuikClass.
        /// </summary>
        private object _staticQuik;
        public DdeChannelLimiteMoneyFutures(QuikClass staticQuik)
        {
            _staticQuik = staticQuik;
        }

        /// <summary>
        /// Receives each incoming futures limits table together with the topic it arrived on.
        /// </summary>
        protected override void ProcessTable(XlTable xt, string topic)
        {
            var quik = (QuikClass)_staticQuik;
            // Строка 0 - имена колонок
            for (int i = 1 + HeaderRowsCount; i < xt.HRows; ++i)
            {
                // The loop skips row 0 and HeaderRowsCount more rows. A model is created and
                // passed on for every remaining row, so a row of empty cells still produces an
                // entry with all defaults.
                var limit = new LimitMoneyFuturesModel();
                for (int j = 0; j < xt.WCols; ++j)
                {
                    var o = xt.Value[j, i];
                    // A null cell leaves its property at the default value.
                    if (o == null)
                        continue;

                    // Only boxed doubles carry a value; any other type, such as the string "1500",
                    // yields 0 for the numeric cases.
                    var number = o as double? ?? 0;
                    // A null or non-string header matches no case, so the cell is ignored.
                    switch (xt.Value[j, 0] as string)
                    {
                        case "FIRM_ID":
                            limit.Company = o.ToString();
                            break;
                        case "TRDACCID":
                            limit.Account = o.ToString();
                            break;
                        case "CURRCODE":
                            limit.Currency = o.ToString();
                            break;
                        case "LIMIT_TYPE":
                            limit.TypeLimit = o.ToString();
                            break;
                        case "CBPLIMIT":
                            limit.LimitOpenPosition = number;
                            break;
                        case "CBPLUSED":
                            // The three CBPLUSED columns are copied one by one; no relation
                            // between them is computed or checked here.
                            limit.CurrentEmptyPosition = number;
                            break;
                        case "CBPLUSED_FOR_ORDERS":
                            limit.CurrentEmptyOrder = number;
                            break;
                        case "CBPLUSED_FOR_POSITIONS":
                            limit.CurrentEmptyOpen = number;
                            break;
                        case "CBPLPLANNED":
                            limit.PlanEmptyPosition = number;
                            break;
                        case "VARMARGIN":
                            limit.VariableMarga = number;
                            break;
                        case "ACCRUEDINT":
                            limit.Dohod = number;
                            break;
                        case "TS_COMISSION":
                            limit.ExchangeFee = number;
                            break;
                        case "CBPPREVLIMIT":
                            limit.LastLimitOpenPosition = number;
                            break;
                    }
                }
                // Each row goes through AddMoneyFuture rather than a direct list add, so the
                // decision on how entries are stored or merged is made there.
                quik.AddMoneyFuture(quik.Data.LimitMoneyFuturesList, limit);
            }
        }

        /// <summary>
        /// Forwards the disconnection whatever the value of isConnected.
        /// </summary>
        public override void Disconnected(bool isConnected)
        {
            ((QuikClass)_staticQuik).NotifyDdeDisconnection();
        }
    }
}
