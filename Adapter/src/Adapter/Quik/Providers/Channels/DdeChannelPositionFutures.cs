/*
 * Reads each data row of the "PositionFutures" DDE table into a dictionary keyed by field name and
 * merges it into the PositionFuturesList entry for that row's ticker. Column names come from row
 * 0, and known columns are cast to string or double, some feeding two keys. Rows without a ticker
 * are skipped. A disconnect is passed on to the constructor's object.
 */
using System;
using System.Collections.Generic;
using Adapter.Quik.Providers.EtsBase.Entities;
using Adapter.Quik.Providers.XlDde;

namespace Adapter.Quik.Providers.Channels
{
    class DdeChannelPositionFutures : XlDdeChannel
    {
        private readonly dynamic _staticQuik;
        public DdeChannelPositionFutures(QuikClass staticQuik)
            : base("QuikDdeServerReply", "PositionFutures")
        {
            this._staticQuik = staticQuik;
        }
        protected override void ProcessTable(XlTable xt, string topic)
        {
            // Data rows run from 1 + HeaderRowsCount up to HRows-1, with column names always taken
            // from row 0.
            for (int i = 1 + HeaderRowsCount; i < xt.HRows; ++i)
            {
                IDictionary<string, dynamic> position = new Dictionary<string, dynamic>();
                for (int j = 0; j < xt.WCols; ++j)
                {
                    dynamic o;
                    lock (xt)
                        o = xt.Value[j, i];
                    string h;
                    lock (xt)
                        h = xt.Value[j, 0] as string;

                    // A null cell is skipped, so its key is absent rather than null.
                    if (o == null)
                        continue;

                    if (xt.GetBlockType(j, i) == XlTable.BlockType.String)
                        o = o.ToString();

                    // TIME fills both Time and Updated, and REAL_VARMARGIN fills both
                    // Real_VarMargin and VarMargin.
                    switch (h)
                    {
                        case "TIME":
                            position["Time"] = o;
                            position["Updated"] = o;
                            break;
                        case "FIRM_ID":
                            // The string and double casts are runtime conversions on the dynamic
                            // value, so a cell of the wrong type throws and ends this call.
                            position["Firm_Id"] = (string)o;
                            break;
                        case "TICKER":
                            position["Ticker"] = (string)o;
                            break;
                        case "POSITION":
                            position["Position"] = (double)o;
                            break;
                        // TOTAL_NET and NET both write Net, so when a row has both, the column
                        // further right sets Net.
                        case "TOTAL_NET":
                            position["Total_Net"] = (double)o;
                            position["Net"] = (double)o;
                            break;
                        case "OPTIONS_PREMIUM":
                            position["Options_Premium"] = (double)o;
                            break;
                        case "REAL_VARMARGIN":
                            position["Real_VarMargin"] = (double)o;
                            position["VarMargin"] = (double)o;
                            break;
                        case "CBPLANNED":
                            position["CBPlanned"] = (double)o;
                            break;
                        case "ACCRUED_INT":
                            position["Accrued_Int"] = (double)o;
                            break;
                        case "AVR_POSN_PRICE":
                            position["Avr_Posn_Price"] = (double)o;
                            break;
                        case "PLANNED_PL":
                            position["Planned_PL"] = (double)o;
                            break;
                        case "TOTAL_VARMARGIN":
                            position["Total_VarMargin"] = (double)o;
                            break;
                        case "T2_COMISSION":
                            position["T2_Comission"] = (double)o;
                            break;
                        case "NET":
                            position["Net"] = (double)o;
                            break;
                        case "EXT_REG_FORTS_COM":
                            position["Ext_Reg_Forts_Com"] = (double)o;
                            break;
                        case "USDRUR":
                            position["USDRUR"] = (double)o;
                            break;
                        default:
                            break;
                    }

                }
                // A row with no TICKER cell, such as a blank row, has no entry to merge into.
                if (!position.ContainsKey("Ticker"))
                    continue;
                var thisEts = this.EtsContext;
                lock (thisEts)
                {
                    // The lookup indexes position["Ticker"], which rows reaching here always have.
                    var positionFutures = thisEts.PositionFuturesList.FindBy(
                        Ticker: position["Ticker"]
                        );
                    positionFutures.AddAll(new List<IDictionary<string, dynamic>> { position });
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
