/*
 * Computes the RVI indicator together with an exponential moving average of it. Init replaces
 * LinesOut with three line settings: two drawn lines and a third one, with control name
 * Str.Signal, that carries the single period parameter. Calculation finds that third line in the
 * settings it is given. It uses that line's period for both the RVI and the EMA, and writes the
 * results as output series 0 and 1.
 */
namespace DralaTec.Indicators.Model;

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using BelbeNor.Config;
using BelbeNor.BaseClass;
using System.Runtime.Serialization;
using System.Security.Permissions;
using static DralaTec.Indicators.ParamIndicators;

[Serializable()]
[Obfuscation(Feature = "controlflow", Exclude = false)]
public class IndiRvi : AbstractIndicators, ISerializable
{
    public IndiRvi() { }
    
    public override void Init()
    {
        base.Init();

        ShortName = "RVI";
        NameParams = "RVI";
        Separated = true;
        TypeCalculate = EnumTypeCalculate.OneRunWithAllSeries;

        LinesOut = new List<SettingLines>();

        var line = new SettingLines
        {
            TypeLine = CfgBelbeNor.EnumTypeLine.Line,
	        ColorLine = Color.Orange,
	        Width = 1,
	        Visible = "true",
            Shift = 0,
            IsUseColorForHisogram = false,
	        NameLine = Str.histogram,
	        DeepDraw = 0,
	        NameLineForControl = Str.histogram,
	        TypePriceSeries = EnumPriceSeries.Open,
	        MethodCalculation = EnumMethodCalcultaion.Line,
            IsShift = false, 
            IsTypePriceSeries = false,
            IsMethodCalculation = false
        };
        LinesOut.Add(line);

        line = new SettingLines
        {
	        TypeLine = CfgBelbeNor.EnumTypeLine.Line,
            ColorLine = Color.White,
	        Width = 1,
	        Visible = "true",
            Shift = 0,
            IsUseColorForHisogram = false,
	        NameLine = Str.signalAO,
	        DeepDraw = 0,
	        NameLineForControl = Str.signalAO,
	        TypePriceSeries = EnumPriceSeries.Open,
	        MethodCalculation = EnumMethodCalcultaion.Line,
            IsShift = false, 
            IsTypePriceSeries = false,
            IsMethodCalculation = false
        };
        LinesOut.Add(line);

        // Default period of 10, which Calculation uses both as the RVI period and as the EMA
        // period.
        var settingLineParam = new SettingLineParam
        {
            Period = 10
        };

        // This entry sets no NameLine or color. Calculation finds it only by NameLineForControl
        // and reads the first element of LineParam, so the list must keep at least one parameter.
        line = new SettingLines
        {
	        Width = 1,
	        Visible = "true",
            Shift = 0,
	        DeepDraw = 0,
	        NameLineForControl = Str.Signal,
	        TypePriceSeries = EnumPriceSeries.Open,
	        MethodCalculation = EnumMethodCalcultaion.Line,
            IsShift = false, 
            IsTypePriceSeries = false,
            IsMethodCalculation = false,
            LineParam = new List<SettingLineParam> {
                settingLineParam
            },
        };
        LinesOut.Add(line);
    }
	
    public override void Calculation(ICandlesSeries seriesPrice, List<SettingLines> settingIndicators)
    {
        // Find returns null when no line has the Str.Signal control name, so the settings passed
        // in must include that line with a non-empty LineParam.
        var setting = settingIndicators.Find(a => a.NameLineForControl == Str.Signal);
        
        var rvi = Rvi.Calculate(seriesPrice, setting.LineParam[0].Period);
        // The EMA smooths the RVI series itself; with the default period, both the RVI and its EMA
        // use 10.
        var ind = Ma.Calculate2(rvi, setting.LineParam[0].Period, EnumTypeMa.Ema);
        
        SetSeriesByIndex(0, rvi); 
        SetSeriesByIndex(1, ind);
    }

    public IndiRvi(SerializationInfo info, StreamingContext context) : 
        base(info, context) { }
}
