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
	/// Индикатор Ama
	/// </summary>
	[Serializable()]
	public class IndiAma : AbstractIndicators, ISerializable
	{
		#region Method

		public IndiAma()
		{
		}

		/// <summary>
		/// Kaufman's adaptive moving average: Period candles give the efficiency ratio, EMALen is
		/// the fast and SMomLen the slow EMA length between which the smoothing adapts.
		/// </summary>
		public override void Init()
		{
			ShortName = "AMA";
			SeparateWindow = false;
			Parameters = new List<IndicatorParam>
			{
				new IndicatorParam("Period", IndicatorParam.ValueType.Integer, 10) { Minimum = 1, Maximum = 300, Increment = 1 },
				new IndicatorParam("EMALen", IndicatorParam.ValueType.Integer, 2) { Minimum = 1, Maximum = 300, Increment = 1 },
				new IndicatorParam("SMomLen", IndicatorParam.ValueType.Integer, 13) { Minimum = 1, Maximum = 300, Increment = 1 },
				new IndicatorParam("Price", IndicatorParam.ValueType.Combobox, ParamIndicators.EnumPriceSeries.Close)
				{
					ListItem = new VectorSystem<ListItemParametrsCombobox>(typeof(ParamIndicators.EnumPriceSeries))
				},
			};
			SetLines(new List<SettingLineParam>
			{
				new SettingLineParam("YS") { isShowLine = true, TypeLine = CfgBelbeNor.EnumTypeLine.Line, ClrLine = Color.FromArgb(245, 40, 15), WidthLine = 2 },
			});
		}

		/// <summary>
		/// The efficiency ratio is the net price change over Period candles divided by the sum of
		/// the candle-to-candle changes; the smoothing constant is (ER * (fast - slow) + slow)^2
		/// with fast = 2 / (EMALen + 1) and slow = 2 / (SMomLen + 1). The average starts at the
		/// price of candle Period - 1.
		/// </summary>
		public override void Calculation(ICandlesSeries seriesPrice, List<SettingLines> settingIndicators)
		{
			var period = GetIntParam("Period");
			var price = ParamIndicators.GetSeriesFromTypeSeries(seriesPrice, GetParam<ParamIndicators.EnumPriceSeries>("Price"));
			double fast = 2.0 / (GetIntParam("EMALen") + 1), slow = 2.0 / (GetIntParam("SMomLen") + 1);
			var ama = Enumerable.Repeat(double.NaN, price.Count).ToList();
			if (price.Count >= period)
				ama[period - 1] = price[period - 1];
			for (var i = period; i < price.Count; i++)
			{
				var volatility = 0.0;
				for (var j = i - period + 1; j <= i; j++)
					volatility += Math.Abs(price[j] - price[j - 1]);
				var er = volatility == 0 ? 0 : Math.Abs(price[i] - price[i - period]) / volatility;
				var sc = Math.Pow(er * (fast - slow) + slow, 2);
				ama[i] = ama[i - 1] + sc * (price[i] - ama[i - 1]);
			}
			SetSeriesByIndex(0, ama);
		}

		/// <summary>
		/// Deserialisation is always refused with an exception.
		/// </summary>
		public IndiAma(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			throw new System.Exception("Unable to deserialize as IProducable");
		}

		#endregion
	}
}
