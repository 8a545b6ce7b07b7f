using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using HistoryStorage.Qsh.Reader;
using Xunit;

public class QshReaderTests
{
    static readonly DateTime Start = new DateTime(2016, 3, 1, 10, 0, 0);

    /// <summary>
    /// Unsigned LEB128: 7 bits per byte, low bits first, with the high bit set while more bytes
    /// follow. For example, 300 is written as 0xAC 0x02.
    /// </summary>
    static void ULeb(BinaryWriter w, ulong v)
    {
        do { var b = (byte)(v & 127); v >>= 7; if (v != 0) b |= 128; w.Write(b); } while (v != 0);
    }

    /// <summary>
    /// Signed LEB128. It stops once the remaining value is all sign bits and bit 6 of the last byte
    /// agrees with that sign. For example, -20 is the single byte 0x6C.
    /// </summary>
    static void Leb(BinaryWriter w, long v)
    {
        while (true)
        {
            var b = (byte)(v & 127); v >>= 7;
            if ((v == 0 && (b & 64) == 0) || (v == -1 && (b & 64) != 0)) { w.Write(b); return; }
            w.Write((byte)(b | 128));
        }
    }

    /// <summary>
    /// Writes the change from the previous value and then advances last, so each call is relative
    /// to the one before. Changes from 0 up to 268435454 are written as one unsigned number.
    /// Anything else, including a negative change, is the marker 268435455 followed by the signed
    /// change.
    /// </summary>
    static void Growing(BinaryWriter w, long value, ref long last)
    {
        long offset = value - last;
        if (offset >= 0 && offset < 268435455) ULeb(w, (ulong)offset);
        else { ULeb(w, 268435455); Leb(w, offset); }
        last = value;
    }

    // A version 4 file with one deals and one order-log stream of the same instrument.
    static byte[] MakeFile()
    {
        var ms = new MemoryStream();
        var w = new BinaryWriter(ms);
        // The signature is 19 ASCII bytes, so the version byte written next sits at offset 19,
        // which is the byte the version test overwrites.
        w.Write(Encoding.ASCII.GetBytes("QScalp History Data"));
        w.Write((byte)4);
        // BinaryWriter.Write(string) writes a length prefix before the characters.
        w.Write("test");
        w.Write("deals and order log");
        w.Write(Start.Ticks);
        // The stream count comes first, then a type byte and an instrument string for each stream.
        // The byte written after each frame time picks a stream by its position, with 0 for deals
        // and 1 for the order log.
        w.Write((byte)2);
        w.Write((byte)32); w.Write("MICEX:SBER::100:0.01");
        w.Write((byte)112); w.Write("MICEX:SBER::100:0.01");
        // Frame times are milliseconds, since Ticks / 10000 = ms. Every "last" value starts at 0,
        // so the first Growing call on each field writes the whole value.
        long frame = Start.Ticks / 10000, dealTime = 0, dealId = 0, ordTime = 0, orderId = 0, ordDealId = 0;

        // Deal: buy 10 at 15000, one second after the start.
        Growing(w, frame + 1000, ref frame); w.Write((byte)0);
        // The deal time is measured from 0, not from the frame, so its change of about 6.4e13 ms
        // is past the short range and takes the marker form.
        w.Write((byte)(1 | 4 | 8 | 32 | 64)); Growing(w, frame, ref dealTime); Growing(w, 501, ref dealId); Leb(w, 15000); Leb(w, 10);
        // New sell order of 3 at 15010.
        Growing(w, frame + 5, ref frame); w.Write((byte)1);
        w.Write((byte)(1 | 2 | 4 | 8)); w.Write((ushort)(4 | 32)); Growing(w, frame, ref ordTime); Growing(w, 7000, ref orderId); Leb(w, 15010); Leb(w, 3);
        // Fill of 1 from that order: deal 502 at 15010, 2 left.
        Growing(w, frame, ref frame); w.Write((byte)1);
        w.Write((byte)(2 | 8 | 16 | 32 | 64)); w.Write((ushort)(8 | 32)); Leb(w, 0); Leb(w, 1); Leb(w, 2); Growing(w, 502, ref ordDealId); Leb(w, 15010);
        // Deal: sell at 20 steps lower, same volume; its id jumps past the short growing offset.
        Growing(w, frame + 1, ref frame); w.Write((byte)0);
        // The id change 300000600 - 501 = 300000099 is not below 268435455, so it takes the marker
        // form. The price -20 is read as a change from the previous 15000, giving 14980. The
        // volume is left out, and the test expects the previous 10.
        w.Write((byte)(2 | 8 | 32)); Growing(w, 300000600, ref dealId); Leb(w, -20);
        w.Flush();
        return ms.ToArray();
    }

    [Fact]
    public void DealsAndOrderLogOfAFileAreReadBackPerInstrument()
    {
        DataFile data;
        using (var file = new FileStreamSecurity(new MemoryStream(MakeFile())))
            data = file.ReadToEnd();

        Assert.Equal("test", data.AppName);
        var security = Assert.Single(data.SecData.Keys);
        Assert.Equal("SBER", security.Ticker);
        Assert.Equal(0.01, security.Step);

        var deals = data.SecData[security].Deals;
        Assert.Equal(2, deals.Count);
        // The deal time is the frame, 1000 ms after Start.
        Assert.Equal((DealType.Buy, 15000, 10, 501L, Start.AddSeconds(1)), (deals[0].Type, deals[0].Price, deals[0].Volume, deals[0].Id, deals[0].DateTime));
        Assert.Equal((DealType.Sell, 14980, 10, 300000600L, Start.AddSeconds(1)), (deals[1].Type, deals[1].Price, deals[1].Volume, deals[1].Id, deals[1].DateTime));

        var orders = data.SecData[security].Orders;
        Assert.Equal(2, orders.Count);
        // The order time is 1000 + 5 ms after Start.
        Assert.Equal((7000L, 15010, 3, 3, Start.AddMilliseconds(1005)), (orders[0].OrderId, orders[0].Price, orders[0].Amount, orders[0].AmountRest, orders[0].DateTime));
        Assert.True((orders[1].Flags & OrdLogFlags.Fill) != 0);
        Assert.Equal((7000L, 15010, 1, 2, 502L, 15010), (orders[1].OrderId, orders[1].Price, orders[1].Amount, orders[1].AmountRest, orders[1].DealId, orders[1].DealPrice));
    }

    [Fact]
    public void AGzipPackedFileIsUnpackedAndAnotherVersionRefused()
    {
        var packed = new MemoryStream();
        // leaveOpen keeps packed usable after the GZipStream is disposed, and disposing it is what
        // writes the gzip trailer.
        using (var gzip = new GZipStream(packed, CompressionMode.Compress, true))
            gzip.Write(MakeFile(), 0, MakeFile().Length);
        packed.Position = 0;
        using (var file = new FileStreamSecurity(packed))
            Assert.Equal(2, file.ReadToEnd().SecData.Values.Single().Deals.Count);

        var version3 = MakeFile();
        // Only the version byte differs, so the signature still matches and the refusal comes from
        // the version alone.
        version3[19] = 3;
        // The version is checked in the constructor, before ReadToEnd.
        Assert.Throws<NotSupportedException>(() => new FileStreamSecurity(new MemoryStream(version3)));
    }
}
