/*
 * Stores one indicator output line: its display settings, its parameter list and the price series
 * that calculations fill at run time. GetObjectData and the serialization constructor write and
 * read the same set of keys, covering the display fields, LineParam and the shift. The runtime
 * series, FinInfo, ColorLine, NameLineForControl, IsTypePriceSeries and IsMethodCalculation are
 * left out of that set. XmlIgnore keeps ColorLine and the runtime data out of XML. GetValueForLine
 * creates series on first request, and ClearSeries empties them or drops them.
 */
namespace DralaTec.Indicators;

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using static DralaTec.Indicators.ParamIndicators;
using BelbeNor.Config;
using DralaTec.Model;
using DralaTec.Model.Interfaces;

[Serializable]
[Obfuscation(Feature = "controlflow", Exclude = false)]
public class SettingLines : ISerializable
{
    public int Width { get; set; }
    public string Visible { get; set; }
    public bool IsUseColorForHisogram { get; set; }
    [XmlIgnore]
    public Color ColorLine { get; set; }
    public int ArgbLine { get; set; }
    public CfgBelbeNor.EnumTypeLine TypeLine { get; set; }
    public string NameLine { get; set; }
    public int DeepDraw { get; set; }
    public string NameLineForControl { get; set; }
    public EnumPriceSeries TypePriceSeries { get; set; }
    public bool IsTypePriceSeries { get; set; }
    public EnumMethodCalcultaion MethodCalculation { get; set; }
    public bool IsMethodCalculation { get; set; }
    public List<SettingLineParam> LineParam { get; set; }

    /// <summary>
    /// Параметры линии (те же, что LineParam)
    /// </summary>
    [XmlIgnore]
    public List<SettingLineParam> SettingsLineArray { get => LineParam; set => LineParam = value; }
    public bool IsShift { get; set; }
    public int Shift { get; set; }

    [XmlIgnore]
    internal IFinInfoInstrument FinInfo { get; set; }

    [XmlIgnore]
    public List<double> PriceSeriesSource { get; internal set; }

    [XmlIgnore]
    public int LastIndexDecompressSeries { get; set; }

    [XmlIgnore]
    public List<double> PriceSeriesDecompress { get; set; }

    [XmlIgnore]
    public List<int> PrevCandleDecomperss { get; set; }

    /// <summary>
    /// Walks back to the nearest index whose PrevCandleDecomperss entry is 1, starting at bar minus
    /// (shift times the entry at bar, plus one). For example, bar 10 with entry 3 and shift 1
    /// starts at 6; if entry 6 is not 1, it checks 5, then 4, and so on. PrevCandleDecomperss must
    /// have an entry at bar.
    /// </summary>
    public int GetPrevNumbeCandleDecompress(int bar, int shift)
    {
        var num = bar - ((shift * PrevCandleDecomperss[bar]) + 1);

        if (num < 0)
            num = 0;

        while (PrevCandleDecomperss[num] != 1)
        {
            num--;

            // Falling past index 0 without finding a 1 ends the search, and the result is clamped
            // to 0.
            if (num < 0)
                break;
        }

        return num < 0 ? 0 : num;
    }

    /// <summary>
    /// Uses integer division: bar 10 with shift 1 gives 10/3 - 1 = 2, while bar 4 with shift 2
    /// gives -1, which is clamped to 0.
    /// </summary>
    public int GetNumberCandleBigFrameCompress(int bar, int shift)
    {
        var num = bar/3 - shift;

        if (num < 0)
            num = 0;

        return num;
    }

    [XmlIgnore]
    public List<double> PriceSeries { get; set; }

    [XmlIgnore]
    public List<List<double>> PriceSeriesAdd { get; set; }

    /// <summary>
    /// Ряд значений линии: "Line1" - основной ряд PriceSeries, "Line2", "Line3"... - ряды PriceSeriesAdd
    /// </summary>
    public List<double> GetValueForLine(string nameLine)
    {
        // The text after "Line" must parse as an integer, or Convert.ToInt32 throws. "Line3" gives
        // index 2, while names without the prefix, "Line1" and "Line0" all map to PriceSeries.
        var index = nameLine.StartsWith("Line") ? Convert.ToInt32(nameLine.Substring(4)) - 1 : 0;
        if (index <= 0)
            return PriceSeries ?? (PriceSeries = new List<double>());

        if (PriceSeriesAdd == null)
            PriceSeriesAdd = new List<List<double>>();
        // Pads PriceSeriesAdd with empty lists so that position index-1 exists; for "Line3" it
        // ensures two lists and returns the second.
        while (PriceSeriesAdd.Count < index)
            PriceSeriesAdd.Add(new List<double>());
        return PriceSeriesAdd[index - 1];
    }

    public long LastIndex { get; set; }

    /// <summary>
    /// Enums are stored as bytes, and the keys here must match those read back by the serialization
    /// constructor below.
    /// </summary>
    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue("Width", Width);
        info.AddValue("ArgbLine", ArgbLine);
        info.AddValue("IsUseColorForHisogram", IsUseColorForHisogram);
        info.AddValue("Visible", Visible);
        info.AddValue("TypeLine", (byte)TypeLine);
        info.AddValue("NameLine", NameLine);
        info.AddValue("DeepDraw", DeepDraw);
        info.AddValue("TypePriceSeries", (byte)TypePriceSeries);
        info.AddValue("MethodCalculation", (byte)MethodCalculation);
        info.AddValue("LineParam", LineParam);
        info.AddValue("IsShift", IsShift);
        info.AddValue("Shift", Shift);
    }

    public SettingLines() { }

    public SettingLines(SettingLines lines)
    {
        Width = lines.Width;
        Visible = lines.Visible;
        IsUseColorForHisogram = lines.IsUseColorForHisogram;
        ColorLine = lines.ColorLine;
        ArgbLine = lines.ArgbLine;
        TypeLine = lines.TypeLine;
        NameLine = lines.NameLine;
        DeepDraw = lines.DeepDraw;
        NameLineForControl = lines.NameLine;
        TypePriceSeries = lines.TypePriceSeries;
        IsTypePriceSeries = lines.IsTypePriceSeries;
        MethodCalculation = lines.MethodCalculation;
        IsMethodCalculation = lines.IsMethodCalculation;
        // LineParam is passed through Utils.CloneUsingSerializate instead of being assigned from
        // the source list directly.
        LineParam = Utils.CloneUsingSerializate(lines.LineParam);
        IsShift = lines.IsShift;
        Shift = lines.Shift;
    }

    public SettingLines(SerializationInfo info, StreamingContext context)
    {
        Width = info.GetInt32("Width");
        ArgbLine = info.GetInt32("ArgbLine");
        IsUseColorForHisogram = info.GetBoolean("IsUseColorForHisogram");
        Visible = info.GetString("Visible");
        TypeLine = (CfgBelbeNor.EnumTypeLine)info.GetByte("TypeLine");
        NameLine = info.GetString("NameLine");
        DeepDraw = info.GetInt32("DeepDraw");
        TypePriceSeries = (EnumPriceSeries)info.GetByte("TypePriceSeries");
        MethodCalculation = (EnumMethodCalcultaion)info.GetByte("MethodCalculation");
        LineParam = (List<SettingLineParam>)info.GetValue("LineParam", typeof(List<SettingLineParam>));
        IsShift = info.GetBoolean("IsShift");
        Shift = info.GetInt32("Shift");
    }

    /// <summary>
    /// PriceSeries and PriceSeriesAdd are emptied but kept as objects. The source and decompression
    /// lists are emptied and set to null, and FinInfo is set to null. Any exception is logged and
    /// not rethrown.
    /// </summary>
    public void ClearSeries()
    {
        try
        {
            PriceSeries?.Clear();
            PriceSeriesAdd?.Clear();

            if (PriceSeriesSource != null)
            {
                PriceSeriesSource.Clear();
                PriceSeriesSource = null;
            }
            
            if (PrevCandleDecomperss != null)
            {
                PrevCandleDecomperss.Clear();
                PrevCandleDecomperss = null;
            }

            if (PriceSeriesDecompress != null)
            {
                PriceSeriesDecompress.Clear();
                PriceSeriesDecompress = null;
            }
            FinInfo = null;
        }
        catch (Exception ex)
        {
            Log.WriteLine("Ошибка очистки рядов в DralaTec.Indicators.SettingLines.ClearSeries(), ошибка: " + ex);
        }
    }
}
