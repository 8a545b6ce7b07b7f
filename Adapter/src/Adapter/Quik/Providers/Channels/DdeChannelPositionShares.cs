/*
 * Parses a position table pushed over the XlDde channel into PositionResult records and hands each
 * one to a static sink of the same name in the model namespace. The table is read as a stream of
 * blocks: a BlankRow block opens a new record, a Row block is followed by cells up to EndRow, and
 * Eod ends the table. All records are collected first and forwarded only after the table is fully
 * read. Disconnect notifications are passed straight to the same sink.
 */
using System.Collections.Generic;
using System.Linq;
using Adapter.Quik.LuaApi;
using Adapter.Quik.Model.Tables.Quik;
using Adapter.Quik.Providers.XlDde;

namespace Adapter.Quik.Providers.Channels;

internal class DdeChannelPositionShares : XlDdeChannel
{
    private QuikClass _staticQuik;

    public DdeChannelPositionShares(QuikClass staticQuik)
    {
        _staticQuik = staticQuik;
    }

    /// <summary>
    /// Example: blocks BlankRow, Row, cell col 1 "A", cell col 4 "B", EndRow, Eod give one record
    /// with FirmId "A" and SecCode "B".
    /// </summary>
    protected override void ProcessTable(XlTable xt, string topic)
    {
        var posList = new List<PositionResult>();
        while (true)
        {
            var b = xt?.Read().Type;
            if (b == XlTable.BlockType.Eod) break;

            if (b == XlTable.BlockType.BlankRow)
            {
                posList.Add(new PositionResult());
                continue;
            }

            // Any block type other than Eod, BlankRow or Row is skipped.
            if (b != XlTable.BlockType.Row) continue;

            while (true)
            {
                var c = xt?.Read();
                if (c.Type == XlTable.BlockType.EndRow) break;

                // Cells always fill the most recently added record, so each row's cells depend on
                // a BlankRow having created a record before them; columns outside 1–10 are read
                // and ignored.
                if (c.Column == 1) posList.Last().FirmId = c.StringValue;

                if (c.Column == 2) posList.Last().ClientCode = c.StringValue;

                if (c.Column == 3) posList.Last().AccountType = (int?)c.NumValue;

                if (c.Column == 4) posList.Last().SecCode = c.StringValue;

                if (c.Column == 5) posList.Last().PosShort = c.NumValue;

                if (c.Column == 6) posList.Last().PosLong = c.NumValue;

                if (c.Column == 7) posList.Last().PosShortMax = c.NumValue;

                if (c.Column == 8) posList.Last().PosLongMax = c.NumValue;

                if (c.Column == 9) posList.Last().PosShortRem = c.NumValue;

                if (c.Column == 10) posList.Last().PosLongRem = c.NumValue;
            }
        }

        foreach (var posResult in posList)
            Adapter.Quik.Model.Tables.Quik.DdeChannelPositionShares.PosSet(posResult);
    }

    public override void Disconnected(bool isConnected)
    {
        Adapter.Quik.Model.Tables.Quik.DdeChannelPositionShares.Disconnected(isConnected);
    }
}
