/*
 * Turns each data row of the DDE table opened with the "QuikDdeServerReply" and "OrderList" names
 * into a dictionary of named order fields and hands it to EtsContext.OrderList.AddAll.
 * ProcessTable takes column names from row 0, maps the known ones to field keys, casting numeric
 * fields, and drops the rest. A disconnect is passed on to the object given to the constructor.
 */
using System;
using System.Collections.Generic;
using Adapter.Quik.Providers.EtsBase.Entities;
using Adapter.Quik.Providers.XlDde;

namespace Adapter.Quik.Providers.Channels
{
    class DdeChannelOrderList : XlDdeChannel
    {
        /// <summary>
        /// Held as dynamic, so NotifyDdeDisconnection is bound at runtime, not checked against
        /// QuikClass at compile time.
        /// </summary>
        private readonly dynamic _staticQuik;
        public DdeChannelOrderList(QuikClass staticQuik)
            : base("QuikDdeServerReply", "OrderList")
            {
            this._staticQuik = staticQuik;
        }
        /// <summary>
        /// Row 0 supplies the column names, and data rows start at index 1 + HeaderRowsCount. With
        /// HeaderRowsCount of 0, rows 1 through HRows-1 are read. Each row gets its own dictionary
        /// and its own AddAll call.
        /// </summary>
        protected override void ProcessTable(XlTable xt, string topic)
        {
            for (int i = 1 + HeaderRowsCount; i < xt.HRows; ++i)
            {
                IDictionary<string, dynamic> order = new Dictionary<string, dynamic>();
                for (int j = 0; j < xt.WCols; ++j)
                {
                    // Value is indexed column first, then row, and the header for column j is
                    // always read from row 0.
                    dynamic o;
                    lock (xt)
                        o = xt.Value[j, i];
                    string h;
                    lock (xt)
                        h = xt.Value[j, 0] as string;

                    // An empty cell leaves its key out of the dictionary rather than storing null.
                    if (o == null)
                        continue;

                    // Cells from string blocks are converted to .NET strings before the untyped
                    // assignments below, while other blocks keep their raw value.
                    if (xt.GetBlockType(j, i) == XlTable.BlockType.String)
                        o = o.ToString();

                    // Columns are matched by exact header text, and headers not listed fall to
                    // default and are dropped.
                    switch (h)
                    {
                        case "ORDER_ID":
                            order["OrderId"] = o;
                            break;
                        case "TRANS_ID":
                            order["TransId"] = o;
                            break;
                        case "TICKER":
                            order["Ticker"] = o;
                            break;
                        case "STATUS":
                            order["Status"] = o;
                            break;
                        case "PRICE":
                            // Casts on the dynamic cell are runtime conversions, so a value that
                            // cannot convert to decimal or int throws here and ends this
                            // ProcessTable call.
                            order["Price"] = (decimal)o;
                            order["AdapterInfo_OriginalPrice"] = (decimal)o;
                            break;
                        case "QUANTITY":
                            order["Quantity"] = (int)o;
                            order["AdapterInfo_OriginalQty"] = (int)o;
                            break;
                        case "ORDERTYPE":
                            order["OrderType"] = o;
                            break;
                        case "VALUE":
                            order["Value"] = (int)o;
                            break;
                        case "ACQUIRETRUST":
                            order["AcquireTrust"] = (int)o;
                            break;
                        case "STARTSTATUS":
                            order["StartStatus"] = o;
                            break;
                        case "COMMENT":
                            order["Comment"] = o;
                            break;
                        // CLIENTCODE and CLIENT_CODE both fill ClientCode, so if a table has both,
                        // the column further right wins.
                        case "CLIENTCODE":
                            order["ClientCode"] = o;
                            break;
                        case "BROKERREF":
                            order["BrokerRef"] = o;
                            break;
                        case "FIRM_ID":
                            // пропускаем =(
                            break;
                        case "VOLAT":
                            order["Volat"] = (decimal)o;
                            break;
                        case "YIELD":
                            order["Yield"] = o;
                            break;
                        case "ACCRUEDINT":
                            order["AccruedInt"] = (decimal)o;
                            break;
                        case "SETTLECODE":
                            order["SettleCode"] = o;
                            break;
                        case "DATE":
                            order["Date"] = o;
                            break;
                        case "CFIRM_ID":
                            order["CfirmId"] = o;
                            break;
                        case "ACCOUNT":
                            // пропускаем =(
                            break;
                        case "USECREDIT":
                            order["UseCredit"] = (int)o;
                            break;
                        case "BALANCE":
                            order["Balance"] = (int)o;
                            break;
                        case "LEFTQUANTITY":
                            order["LeftQuantity"] = (int)o;
                            break;
                        case "ITERNO":
                            order["Iternal"] = (int)o;
                            break;
                        case "CLIENT_CODE":
                            order["ClientCode"] = o;
                            break;
                        default:
                            break;
                    }

                }

                var thisEts = this.EtsContext;
                lock (thisEts)
                {
                    // The row goes in as a one-element list while holding a lock on the shared
                    // context, and the result is not used.
                    var orders = thisEts.OrderList.AddAll(new List<IDictionary<string, dynamic>> { order });
                }

            }
        }
        /// <summary>
        /// Every disconnect is forwarded to the Quik object, whatever isConnected holds.
        /// </summary>
        public override void Disconnected(bool isConnected)
        {
            this._staticQuik.NotifyDdeDisconnection();
        }
    }
}
