/*
 * Defines the Alligator chart indicator, drawn over the price candles rather than in a separate
 * window. Init sets up the user parameters and three line styles, and it must run before
 * Calculation. Those parameters are the price series, an averaging method per line, and a period
 * and a forward shift per line. Calculation reads the parameters back by name, averages the chosen
 * price series three times and stores each shifted result as one output series.
 */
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
	/// Аллигатор.
	/// </summary>
	[Serializable()]
	public class Alligator : AbstractIndicators, ISerializable
	{
		#region Method

		public Alligator()
		{
		}

		/// <summary>
		/// Three moving averages of the median price, each drawn shifted forward: the jaw (13
		/// candles, shift 8), the teeth (8, shift 5) and the lips (5, shift 3).
		/// </summary>
		public override void Init()
		{
			ShortName = "Alligator";
			SeparateWindow = false;
			Parameters = new List<IndicatorParam>
			{
				new IndicatorParam("Price", IndicatorParam.ValueType.Combobox, ParamIndicators.EnumPriceSeries.Median)
				{
					// The combobox choices come from the price series enum type.
					ListItem = new VectorSystem<ListItemParametrsCombobox>(typeof(ParamIndicators.EnumPriceSeries))
				},
				Method("JawEma", ParamIndicators.EnumMethodCalcultaion.Simple),
				Method("TriggerEma", ParamIndicators.EnumMethodCalcultaion.Exponential),
				Method("LipEma", ParamIndicators.EnumMethodCalcultaion.Exponential),
				Int("Jperiod", 13, 1),
				Int("Jshift", 8, 0),
				Int("Tperiod", 8, 1),
				Int("Tshift", 5, 0),
				Int("Lperiod", 5, 1),
				Int("Lshift", 3, 0),
			};
			// The styles are listed as jaw, teeth and lips, the same order as series indices 0 to
			// 2 in Calculation.
			SetLines(new List<SettingLineParam>
			{
				new SettingLineParam("ColorLineAlligatorJow") { isShowLine = true, TypeLine = CfgBelbeNor.EnumTypeLine.Line, ClrLine = Color.FromArgb(115, 150, 250), WidthLine = 2 },
				new SettingLineParam("ColorLineAlligatorTriggerz") { isShowLine = true, TypeLine = CfgBelbeNor.EnumTypeLine.Line, ClrLine = Color.FromArgb(250, 95, 120), WidthLine = 2 },
				new SettingLineParam("ColorLineAlligatorLip") { isShowLine = true, TypeLine = CfgBelbeNor.EnumTypeLine.Line, ClrLine = Color.FromArgb(125, 220, 100), WidthLine = 2 },
			});
		}

		static IndicatorParam Int(string name, int value, int minimum)
		{
			// Every integer parameter shares a maximum of 300 and a step of 1. Periods pass a
			// minimum of 1 and shifts a minimum of 0, so a zero shift is allowed.
			return new IndicatorParam(name, IndicatorParam.ValueType.Integer, value) { Minimum = minimum, Maximum = 300, Increment = 1 };
		}

		static IndicatorParam Method(string name, ParamIndicators.EnumMethodCalcultaion value)
		{
			// The method choices come from the averaging-method enum type.
			return new IndicatorParam(name, IndicatorParam.ValueType.Combobox, value)
			{
				ListItem = new VectorSystem<ListItemParametrsCombobox>(typeof(ParamIndicators.EnumMethodCalcultaion))
			};
		}

		/// <summary>
		/// Line 0 is the jaw, line 1 the teeth and line 2 the lips; candle i shows the average of
		/// candle i - shift.
		/// </summary>
		public override void Calculation(ICandlesSeries seriesPrice, List<SettingLines> settingIndicators)
		{
			// The price series is read once and shared by all three averages.
			var price = ParamIndicators.GetSeriesFromTypeSeries(seriesPrice, GetParam<ParamIndicators.EnumPriceSeries>("Price"));
			// The string keys must match the names given in Init, since parameters are looked up
			// by name.
			SetSeriesByIndex(0, Ma.Shift(Ma.Average(price, GetIntParam("Jperiod"), GetParam<ParamIndicators.EnumMethodCalcultaion>("JawEma")), GetIntParam("Jshift")));
			SetSeriesByIndex(1, Ma.Shift(Ma.Average(price, GetIntParam("Tperiod"), GetParam<ParamIndicators.EnumMethodCalcultaion>("TriggerEma")), GetIntParam("Tshift")));
			SetSeriesByIndex(2, Ma.Shift(Ma.Average(price, GetIntParam("Lperiod"), GetParam<ParamIndicators.EnumMethodCalcultaion>("LipEma")), GetIntParam("Lshift")));
		}

		#endregion

		#region Serialization

		/// <summary>
		/// Deserialisation is always refused with an exception.
		/// </summary>
		public Alligator(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			// The base constructor runs first, then this exception stops any object from being
			// returned.
			throw new System.Exception("Unable to deserialize as IProducable");
		}

		#endregion
	}
}
