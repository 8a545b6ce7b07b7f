/*
 * Parses a stop-order table delivered over the XlDde channel into StopOrderModels records and
 * passes each to a static sink of the same name in the model namespace. Reading runs block by
 * block until Eod: a BlankRow block appends an empty record, and the cells after a Row block, up
 * to EndRow, fill that latest record by column number. Forwarding starts only once the whole table
 * has been read. Disconnect notifications go straight to the same sink.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Adapter.Quik.LuaApi;
using Adapter.Quik.Model.Tables.Quik;
using Adapter.Quik.Providers.XlDde;

namespace Adapter.Quik.Providers.Channels;

internal class DdeChannelStopOrderList : XlDdeChannel
{
    private QuikClass _staticQuik;

    public DdeChannelStopOrderList(QuikClass staticQuik)
    {
        _staticQuik = staticQuik;
    }

    /// <summary>
    /// Columns 1–29 map to fixed fields, and every cell is matched against every column test, so a
    /// cell with another column number changes nothing.
    /// </summary>
    protected override void ProcessTable(XlTable xt, string topic)
    {
        var odList = new List<StopOrderModels>();
        while (true)
        {
            var b = xt?.Read().Type;
            if (b == XlTable.BlockType.Eod) break;

            if (b == XlTable.BlockType.BlankRow)
            {
                odList.Add(new StopOrderModels());
                continue;
            }

            // Only Row blocks carry cells; other block types are passed over.
            if (b != XlTable.BlockType.Row) continue;

            while (true)
            {
                var c = xt?.Read();
                if (c.Type == XlTable.BlockType.EndRow) break;

                // Order numbers and flags come from the numeric cell value through a nullable long
                // cast, while account type and publish-yield use a nullable int cast.
                if (c.Column == 1) odList.Last().OrderNum = (long?)c.NumValue;

                if (c.Column == 2) odList.Last().FirmId = c.StringValue;

                // Time fields take the cell's date value, and Active, Suspended and NotifyInQueue
                // take its boolean value; every other field uses the string or numeric value.
                if (c.Column == 3) odList.Last().DateTime_ = c.DateValue;

                if (c.Column == 4) odList.Last().LastChangeTime = c.DateValue;

                if (c.Column == 5) odList.Last().ClientCode = c.StringValue;

                if (c.Column == 6) odList.Last().AccountType = (int?)c.NumValue;

                if (c.Column == 7) odList.Last().OrderQty = c.NumValue;

                if (c.Column == 8) odList.Last().Condition = c.StringValue;

                if (c.Column == 9) odList.Last().ConditionPrice = c.NumValue;

                if (c.Column == 10) odList.Last().ConditionPrice2 = c.NumValue;

                if (c.Column == 11) odList.Last().Active = c.BoolValue;

                if (c.Column == 12) odList.Last().Suspended = c.BoolValue;

                if (c.Column == 13) odList.Last().ActivationTime = c.DateValue;

                if (c.Column == 14) odList.Last().Flags = (long?)c.NumValue;

                if (c.Column == 15) odList.Last().PublishYield = (int?)c.NumValue;

                if (c.Column == 16) odList.Last().ClassCode = c.StringValue;

                if (c.Column == 17) odList.Last().SecCode = c.StringValue;

                if (c.Column == 18) odList.Last().ExecutedOrderNum = (long?)c.NumValue;

                if (c.Column == 19) odList.Last().ExecutedOrderDateTime = c.DateValue;

                if (c.Column == 20) odList.Last().OrderPrice = c.NumValue;

                if (c.Column == 21) odList.Last().OrderVolume = c.NumValue;

                if (c.Column == 22) odList.Last().NotifyInQueue = c.BoolValue;

                if (c.Column == 23) odList.Last().Linked_order_number = (long?)c.NumValue;

                if (c.Column == 24) odList.Last().InternalOrderFlags = (long?)c.NumValue;

                if (c.Column == 25) odList.Last().OrderText = c.StringValue;

                if (c.Column == 26) odList.Last().OrderStartTime = c.DateValue;

                if (c.Column == 27) odList.Last().OrderEndTime = c.DateValue;

                if (c.Column == 28) odList.Last().OrderpricePrev = c.NumValue;

                if (c.Column == 29) odList.Last().ConditionpricePrev = c.NumValue;
            }
        }

        foreach (var od in odList)
            Adapter.Quik.Model.Tables.Quik.DdeChannelStopOrderList.StopOrderCurrentSet(od);
    }

    public override void Disconnected(bool isConnected)
    {
        // The connection flag is passed on unchanged.
        Adapter.Quik.Model.Tables.Quik.DdeChannelStopOrderList.Disconnected(isConnected);
    }
}
