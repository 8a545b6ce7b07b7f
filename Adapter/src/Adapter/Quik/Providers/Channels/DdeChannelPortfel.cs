/*
 * Builds one portfolio dictionary from fixed cell positions of the "Portfolio" DDE table for each
 * non-empty cell range. It merges the dictionary into the PortfelList entry found by Firm_Id and,
 * depending on the merge result or the clock, sends that entry to the "Quik" trader adapter.
 */
using System;
using System.Collections.Generic;
using Adapter.Quik.Providers.EtsBase.Entities;
using Adapter.Quik.Providers.XlDde;
#pragma warning disable 618

namespace Adapter.Quik.Providers.Channels
{
    class DdeChannelPortfel : XlDdeChannel
    {
        private readonly dynamic _staticQuik;
        public DdeChannelPortfel(QuikClass staticQuik)
            : base("QuikDdeServerReply", "Portfolio")
            {
            this._staticQuik = staticQuik;
        }
        protected override void ProcessTable(XlTable xt, string topic)
        {
            foreach (KeyValuePair<string, object[,]> cell_range in xt.ValuesPerCellRange)
            {
                // Skips ranges that are null, have a zero dimension, or whose first cell is null
                // or empty. The string cast throws if that first cell is not a string.
                if (cell_range.Value == null || cell_range.Value.GetLength(0) <= 0 ||
                    cell_range.Value.GetLength(1) <= 0 || string.IsNullOrEmpty((string)cell_range.Value[0, 0]))
                    continue;

                IDictionary<string, dynamic> portfel = new Dictionary<string, dynamic>();
                // The fields below come from fixed (column, row) positions of xt.Value in rows 0
                // and 1.
                portfel["Firm_Id"] = (string)xt.Value[0, 0];

                object netto;
                lock (xt)
                    netto = xt.Value[3, 0];
                if (netto is string)
                {
                    // A text cell is split on single spaces. Token 0 becomes Current_Firm_Id and
                    // token 2 is parsed as Net after a comma is turned into a dot, so "A B 12,5"
                    // gives 12.5. Fewer than three tokens throws.
                    var q = ((string)netto).Split(new[] { ' ' });
                    portfel["Current_Firm_Id"] = q[0];
                    portfel["Net"] = Double.Parse(q[2].Replace(',', '.'), System.Globalization.CultureInfo.InvariantCulture);
                }
                else
                    portfel["Net"] = (double)netto;

                // Open_Balance is written again from row 1 below, so the dictionary keeps the
                // value from column 2 of row 1.
                portfel["Open_Balance"] = (double)xt.Value[7, 0];
                portfel["In_All"] = (double)xt.Value[8, 0];
                portfel["In_Assets"] = (double)xt.Value[9, 0];
                portfel["In_Curr"] = (double)xt.Value[10, 0];
                portfel["Out_Assets"] = (double)xt.Value[17, 0];
                portfel["Out_Curr"] = (double)xt.Value[18, 0];

                portfel["VarMargin"] = (double)xt.Value[13, 0];
                portfel["LowAssets"] = (double)xt.Value[15, 0];
                portfel["ExchangeFee"] = (double)xt.Value[25, 0];

                portfel["Id"] = (double)xt.Value[0, 1];
                portfel["Open_Balance"] = (double)xt.Value[2, 1];
                portfel["PL"] = (double)xt.Value[4, 1];
                portfel["Pos_Income"] = (double)xt.Value[11, 1];
                portfel["Balance"] = (double)xt.Value[14, 1];

                portfel["Updated"] = DateTime.Now;

                var thisEts = this.EtsContext;
                lock (thisEts)
                {
                    var portfels = thisEts.PortfelList;
                    var portfelEntity = portfels.FindBy(firm_Id: portfel["Firm_Id"]);
                    bool isModified = portfelEntity.AddAll(new List<IDictionary<string, dynamic>> { portfel });
                    // Sends when AddAll returns false, or when the current millisecond is a
                    // multiple of 100 (0, 100, … 900).
                    if (DateTime.Now.Millisecond % 100 == 0 || !isModified)
                    {
                        portfelEntity.SendToTrader(this._staticQuik.TraderAdapter.Invoke("Quik"));
                    }
                }
            }
        }
        public override void Disconnected(bool isConnected)
        {
            this._staticQuik.NotifyDdeDisconnection();
        }
    }
}
