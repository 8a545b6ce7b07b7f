/*
 * Turns each data row of a share money limits table into a LimitMoneySharesModel and passes it to
 * QuikClass.AddMoneyShare, along with the LimitMoneySharesList from the shared Data, with one call
 * per row. Row 0 of the table holds the column names, so cells are matched to fields by header
 * text rather than by position, and column order does not matter. A DDE disconnection is forwarded
 * to the same QuikClass instance.
 */
using System.Collections.Generic;
using Adapter.Model.Tables;
using Adapter.Quik.Model.Tables;
using Adapter.Quik.Providers.XlDde;

namespace Adapter.Quik.Providers.Channels
{
    /// <summary>
    /// Channel for the share account money limits table, received as an XlTable over the DDE link.
    /// </summary>
    class DdeChannelLimitMoneyShares : XlDdeChannel
    {
        /// <summary>
        /// Stored as object and cast back to QuikClass at each use; the constructor only accepts a
        /// QuikClass, so the casts see that type.
        /// </summary>
        private object _staticQuik;
        public DdeChannelLimitMoneyShares(QuikClass staticQuik)
        {
            _staticQuik = staticQuik;
        }

        /// <summary>
        /// Receives each incoming share limits table together with the topic it arrived on.
        /// </summary>
        protected override void ProcessTable(XlTable xt, string topic)
        {
            var quik = (QuikClass)_staticQuik;
            // Строка 0 - имена колонок
            for (int i = 1 + HeaderRowsCount; i < xt.HRows; ++i)
            {
                // Rows start after row 0 and HeaderRowsCount further header rows, and each
                // remaining row yields one model. A row whose cells are all null still reaches
                // AddMoneyShare, carrying only defaults.
                var limit = new LimitMoneySharesModel { DicValue = new Dictionary<string, object>() };
                for (int j = 0; j < xt.WCols; ++j)
                {
                    var o = xt.Value[j, i];
                    var h = xt.Value[j, 0] as string;
                    // A cell is skipped when its value or its column header is missing, or when
                    // the header is not a string, so untitled columns never enter DicValue.
                    if (o == null || h == null)
                        continue;

                    // DicValue keeps every titled column, including ones the switch does not map;
                    // if two columns share a header, the later column's value wins.
                    limit.DicValue[h] = o;
                    // Cells that are not doubles become 0, so a text cell under OPENBAL sets
                    // OpenBalance to 0 instead of throwing.
                    var number = o as double? ?? 0;
                    switch (h)
                    {
                        case "FIRM_ID":
                            limit.Firm = o.ToString();
                            break;
                        case "CLIENTCODE":
                            limit.ClientCode = o.ToString();
                            break;
                        case "CURRENCY":
                            limit.Currency = o.ToString();
                            break;
                        case "TAG":
                            limit.Group = o.ToString();
                            break;
                        case "LIMIT_KIND":
                            limit.LimitKind = o.ToString();
                            break;
                        case "OPENBAL":
                            limit.OpenBalance = number;
                            break;
                        case "OPENLIMIT":
                            limit.OpenLimit = number;
                            break;
                        case "CURRENTBAL":
                            limit.CurrentBalance = number;
                            // CURRENTBAL fills both CurrentBalance and Balance with the same
                            // number.
                            limit.Balance = number;
                            break;
                        case "CURRENTLIMIT":
                            limit.CurrentLimit = number;
                            break;
                        case "LOCKED":
                            limit.Locked = number;
                            break;
                    }
                }
                quik.AddMoneyShare(quik.Data.LimitMoneySharesList, limit);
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
