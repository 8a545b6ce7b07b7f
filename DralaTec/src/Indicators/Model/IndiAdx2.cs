using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using BelbeNor.BaseClass;
using BelbeNor.Config;

namespace DralaTec.Indicators.Model
{
	/// <summary>
	/// IndiAdx2.
	/// </summary>
	[Serializable()]
	public class IndiAdx2 : AbstractIndicators, ISerializable
	{
		#region Method

		public IndiAdx2()
		{
		}

		/// <summary>
		/// Average Directional Index with Wilder's smoothing: line 0 is ADX, line 1 +DI and line 2
		/// -DI.
		/// </summary>
		public override void Init()
		{
			ShortName = "ADX";
			SeparateWindow = true;
			Parameters = new List<IndicatorParam>
			{
				new IndicatorParam("Period", IndicatorParam.ValueType.Integer, 14) { Minimum = 1, Maximum = 300, Increment = 1 },
			};
			SetLines(new List<SettingLineParam>
			{
				new SettingLineParam("ColorADX") { isShowLine = true, TypeLine = CfgBelbeNor.EnumTypeLine.Line, ClrLine = Color.FromArgb(250, 50, 120), WidthLine = 2 },
				new SettingLineParam("ColorPlusDi") { isShowLine = true, TypeLine = CfgBelbeNor.EnumTypeLine.Line, ClrLine = Color.FromArgb(60, 250, 110), WidthLine = 2 },
				new SettingLineParam("ColorMinusDi") { isShowLine = true, TypeLine = CfgBelbeNor.EnumTypeLine.Line, ClrLine = Color.FromArgb(80, 45, 250), WidthLine = 2 },
			});
		}

		/// <summary>
		/// +DM and -DM are the larger of the two directional moves against the previous candle
		/// (the other one is 0); they and the true range are smoothed over Period, DI = 100 * DM /
		/// TR, DX = 100 * |+DI - -DI| / (+DI + -DI) and ADX is DX smoothed over Period.
		/// </summary>
		public override void Calculation(ICandlesSeries seriesPrice, List<SettingLines> settingIndicators)
		{
			var period = GetIntParam("Period");
			var high = ParamIndicators.GetSeriesFromTypeSeries(seriesPrice, ParamIndicators.EnumPriceSeries.High);
			var low = ParamIndicators.GetSeriesFromTypeSeries(seriesPrice, ParamIndicators.EnumPriceSeries.Low);
			var plusDm = high.Select((h, i) => i == 0 ? double.NaN : h - high[i - 1] > low[i - 1] - low[i] ? Math.Max(h - high[i - 1], 0) : 0).ToList();
			var minusDm = low.Select((l, i) => i == 0 ? double.NaN : low[i - 1] - l > high[i] - high[i - 1] ? Math.Max(low[i - 1] - l, 0) : 0).ToList();
			var tr = Ma.TrueRange(seriesPrice);
			if (tr.Count > 0)
				tr[0] = double.NaN;
			var smoothedTr = Ma.Calculate2(tr, period, EnumTypeMa.Smma);
			var plusDi = Ma.Calculate2(plusDm, period, EnumTypeMa.Smma).Select((v, i) => 100 * v / smoothedTr[i]).ToList();
			var minusDi = Ma.Calculate2(minusDm, period, EnumTypeMa.Smma).Select((v, i) => 100 * v / smoothedTr[i]).ToList();
			// When both DI are 0 the DX is 0 rather than NaN.
			var dx = plusDi.Select((p, i) => p + minusDi[i] == 0 ? 0 : 100 * Math.Abs(p - minusDi[i]) / (p + minusDi[i])).ToList();
			SetSeriesByIndex(0, Ma.Calculate2(dx, period, EnumTypeMa.Smma));
			SetSeriesByIndex(1, plusDi);
			SetSeriesByIndex(2, minusDi);
		}

		/// <summary>
		/// Deserialisation is always refused with an exception.
		/// </summary>
		public IndiAdx2(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			throw new System.Exception("Unable to deserialize as IProducable");
		}

		#endregion
	}
}
