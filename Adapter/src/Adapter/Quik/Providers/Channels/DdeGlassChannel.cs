/*
 * Parses an order-book table delivered over the XlDde channel into GlassChannelItem records, each
 * with class code, security code and buy and sell price and quantity, and hands them to the static
 * DdeChannelGlass sink. A BlankRow block starts a new record, cells following a Row block fill
 * that record up to EndRow, and Eod stops reading. Records are forwarded one by one only after the
 * full table is read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Adapter.Quik.LuaApi;
using Adapter.Quik.Model.Tables.Quik;
using Adapter.Quik.Providers.XlDde;

namespace Adapter.Quik.Providers.Channels;

internal class DdeGlassChannel : XlDdeChannel
{
    private QuikClass _staticQuik;

    public DdeGlassChannel(QuikClass staticQuik)
    {
        _staticQuik = staticQuik;
    }

    private int count = 0;

    protected override void ProcessTable(XlTable xt, string topic)
    {
        var odList = new List<GlassChannelItem>();
        while (true)
        {
            // Unlike the other channels, the table is read without a null-conditional, so xt must
            // not be null.
            var b = xt.Read().Type;
            if (b == XlTable.BlockType.Eod) break;

            if (b == XlTable.BlockType.BlankRow)
            {
                odList.Add(new GlassChannelItem());
                continue;
            }

            if (b != XlTable.BlockType.Row) continue;

            while (true)
            {
                var c = xt.Read();
                if (c.Type == XlTable.BlockType.EndRow) break;

                // Only columns 1–6 are mapped; cells in other columns are read and discarded.
                if (c.Column == 1) odList.Last().ClassCode = c.StringValue;

                if (c.Column == 2) odList.Last().SecCode = c.StringValue;

                if (c.Column == 3) odList.Last().BuyPrice = c.NumValue;

                if (c.Column == 4) odList.Last().BuyQuantity = c.NumValue;

                if (c.Column == 5) odList.Last().SellPrice = c.NumValue;

                if (c.Column == 6) odList.Last().SellQuantity = c.NumValue;
            }
        }

        foreach (var od in odList)
            DdeChannelGlass.GlassCurrentSet(od);
    }

    public override void Disconnected(bool isConnected)
    {
        DdeChannelGlass.Disconnected(isConnected);
    }
}
