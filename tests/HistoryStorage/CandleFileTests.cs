using System;
using System.Globalization;
using System.IO;
using System.Linq;
using BelbeNor.Models.FileSettingsModel;
using Xunit;

public class CandleFileTests
{
    [Fact]
    public void AsciiFileRowsBetweenTheSkippedAndLastRowsBecomeCandles()
    {
        var path = Path.GetTempFileName();
        File.WriteAllLines(path, new[]
        {
            "<TICKER>;<PER>;<DATE>;<OPEN>;<HIGH>;<LOW>;<CLOSE>;<VOL>",
            "SBER;1;2016-03-01 10:00;150.5;151.2;150.1;150.8;1000",
            "",
            "SBER;1;2016-03-01 10:01;150.8;151.0;150.7;150.9",
            "SBER;5;2016-03-01 10:05;150.9;151.5;150.9;151.4;700",
            "SBER;1;2016-03-01 10:10;151.4;151.6;151.3;151.5;300",
        });
        // As the wizard sets them: first row 2, last row 4 of the non-empty rows, ";" between fields.
        var settings = new FormatFileSettingsModel { SkipRows = 1, StayRows = 4, SeparatorField = ";", TimeZone = 3, Timeframe = 1 };

        var candles = FileService.ReadFileAscii(path, "", settings);
        File.Delete(path);

        // Of non-empty rows 2–4, only 10:00 and 10:05 become candles. The row lacking a volume
        // field does not, and 10:10 lies past the last row.
        Assert.Equal(2, candles.Count);
        // TimeZone 3 moves 10:00 to 13:00.
        Assert.Equal(new DateTime(2016, 3, 1, 13, 0, 0), candles[0].DateTime);
        Assert.Equal((150.5, 151.2, 150.1, 150.8, 1000.0), (candles[0].OpenBid, candles[0].MaxBid, candles[0].MinBid, candles[0].CloseBid, candles[0].Volume));
        // The period field moves the time to the candle's last minute.
        Assert.Equal(new DateTime(2016, 3, 1, 13, 9, 0), candles[1].DateTime);
        // The 10:05 row gives 10:05 + 3 h + 4 min = 13:09. Timeframe comes from the settings, so
        // it is 1 even for the row whose period field is 5.
        Assert.Equal(new[] { 1, 1 }, candles.Select(c => c.Timeframe));
    }

    [Fact]
    public void OnARussianSystem_PricesWithAPointOrACommaAreRead()
    {
        var path = Path.GetTempFileName();
        File.WriteAllLines(path, new[] { "SBER;1;2016-03-01 10:00;150.5;151.25;150.1;150.8;1000", "SBER;1;2016-03-01 10:01;150,8;151;150,7;150,9;700" });
        var culture = CultureInfo.CurrentCulture;
        // ru-RU uses a comma as decimal separator, so this checks that the point form is still
        // read; "151" has no fraction at all.
        CultureInfo.CurrentCulture = new CultureInfo("ru-RU");
        try
        {
            var candles = FileService.ReadFileAscii(path, "", new FormatFileSettingsModel { StayRows = 2, SeparatorField = ";" });

            Assert.Equal(new[] { (150.5, 151.25, 150.1, 150.8), (150.8, 151.0, 150.7, 150.9) }, candles.Select(c => (c.OpenBid, c.MaxBid, c.MinBid, c.CloseBid)));
        }
        finally
        {
            // The culture is restored so later tests keep their own.
            CultureInfo.CurrentCulture = culture;
            File.Delete(path);
        }
    }
}
