/*
 * Computes an Awesome Oscillator style series as the difference of a fast and a slow moving
 * average of a selectable price series, and shows it in a separate window. The default constructor
 * and the serialization constructor both call InitSettings. InitSettings builds the side
 * descriptors, the five parameters with their GUIparam hooks, and the two output lines.
 * Calculation reads the parameters back by name, averages the price twice with Ma.Average, and
 * gives the one difference series to both lines.
 */
#region

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;
using BelbeNor.BaseClass;
using BelbeNor.Config;

#endregion

namespace DralaTec.Indicators.Model
{
	/// <summary>
	///     Индикатор Awesome Oscilator
	/// </summary>
	[Serializable]
	public class IndiAo : AbstractIndicators, ISerializable
	{
		/// <summary>
		///     Индикатор Awesome Oscilator
		/// </summary>
		public IndiAo()
		{
			// Only the default constructor assigns Name; the serialization constructor leaves it
			// to the base restoration.
			Name = "Indi Awesome Oscilator";
			InitSettings();
		}

		/// <summary>
		///     Параметры и линии индикатора; имя задаётся конструктором или восстанавливается из сохранения.
		/// </summary>
		private void InitSettings()
		{
			ShortName = "AO";
			Description = "Indi Awesome Oscilator";
			SeparateWindow = true;
			IsLog = false;

			// Each descriptor key matches the name of one IndicatorParam built below, and the list
			// keeps the same order as Parameters.
			var descriptorFastMA = new DescriptorParamSideGUI("FastMa", "Fast: MA Method", "MA Method");
			var descriptorFastLen = new DescriptorParamSideGUI("FastLen", "Fast MA Length.", "Len value");
			var descriptorSlowMA = new DescriptorParamSideGUI("SlowMa", "Slow: MA Method", "MA Method");
			var descriptorSlowLen = new DescriptorParamSideGUI("SlowLen", "Slow MA Length", "Len value");
			var descriptorPrice = new DescriptorParamSideGUI("Price", "Price", "Price");

			ParametersSide = new List<DescriptorParamSideGUI>
			                 	{
			                 		descriptorFastMA,
			                 		descriptorFastLen,
			                 		descriptorSlowMA,
			                 		descriptorSlowLen,
			                 		descriptorPrice
			                 	};
			// The method combobox takes its items from the EnumMethodCalcultaion type and starts
			// at Simple; the Slow and Price comboboxes follow the same pattern.
			var paramFastMA = new IndicatorParam("FastMa", IndicatorParam.ValueType.Combobox, ParamIndicators.EnumMethodCalcultaion.Simple)
			                  	{
			                  		EnabledChangeValue = false,
			                  		EditorParam = "",
			                  		ListItem =
			                  			new VectorSystem<ListItemParametrsCombobox>(
			                  			typeof (ParamIndicators.EnumMethodCalcultaion)),
			                  	};
			var guifml = new GUIparam("FastMA", GUIparam.TypeValue.Default);
			guifml.Invoke(paramFastMA);

			// The fast length defaults to 5 within 1..30, while the slow length below defaults to
			// 34 within 1..300; nothing here requires fast to be shorter than slow.
			var paramFastLen = new IndicatorParam("FastLen", IndicatorParam.ValueType.Integer, 5) { Minimum = 1, Maximum = 30, Increment = 1 };
			var guifl = new GUIparam("FastLen", GUIparam.TypeValue.Default);
			guifl.Invoke(paramFastLen);

			var paramSlowMA = new IndicatorParam("SlowMa", IndicatorParam.ValueType.Combobox, ParamIndicators.EnumMethodCalcultaion.Simple)
			                  	{
			                  		EnabledChangeValue = false,
			                  		EditorParam = "",
			                  		ListItem =
			                  			new VectorSystem<ListItemParametrsCombobox>(
			                  			typeof (ParamIndicators.EnumMethodCalcultaion))
			                  	};
			var guisml = new GUIparam("SlowMA", GUIparam.TypeValue.Default);
			guisml.Invoke(paramSlowMA);

			var paramSlowLen = new IndicatorParam("SlowLen", IndicatorParam.ValueType.Integer, 34) { Minimum = 1, Maximum = 300, Increment = 1 };
			var guisl = new GUIparam("SlowLen", GUIparam.TypeValue.Default);
			guisl.Invoke(paramSlowLen);

			var paramPrice = new IndicatorParam("Price", IndicatorParam.ValueType.Combobox, ParamIndicators.EnumPriceSeries.CandlesMedian)
			                 	{
			                 		EnabledChangeValue = false,
			                 		EditorParam = "",
			                 		ListItem =
			                 			new VectorSystem<ListItemParametrsCombobox>(typeof (ParamIndicators.EnumPriceSeries))
			                 	};
			var guisP = new GUIparam("Price", GUIparam.TypeValue.Default);
			guisP.Invoke(paramPrice);
			// One OnParamChange hook receives the four moving-average parameters together; Price
			// is registered only with its own Default hook.
			var guipmchng = new GUIparam("MAParamChange", GUIparam.TypeValue.OnParamChange);
			guipmchng.Invoke(paramFastMA, paramFastLen, paramSlowMA, paramSlowLen);

			// Calculation looks these up by the strings "Price", "FastLen", "FastMa", "SlowLen"
			// and "SlowMa", so renaming a parameter means changing that lookup as well.
			Parameters = new List<IndicatorParam> { paramFastMA, paramFastLen, paramSlowMA, paramSlowLen, paramPrice };

			// Calculation fills series indices 0 and 1, one for each entry in this list, so the
			// same series is shown both as a blue line and as a width-5 green histogram.
			SetLines(new List<SettingLineParam>
			         	{
			         		new SettingLineParam("Fast")
			         			{
			         				isShowLine = true,
			         				TypeLine = CfgBelbeNor.EnumTypeLine.Line,
			         				ClrLine = Color.Blue
			         			},
			         		new SettingLineParam("Slow")
			         			{
			         				isShowLine = true,
			         				TypeLine = CfgBelbeNor.EnumTypeLine.Histogram,
			         				ClrLine = Color.Green,
			         				WidthLine = 5
			         			}
			         	});
		}

		#region Methods

		/// <summary>
		/// Does nothing; all setup happens in InitSettings, which both constructors call.
		/// </summary>
		public override void Init()
		{
		}

		public override void Calculation(ICandlesSeries seriesPrice, List<SettingLines> settingIndicators)
		{
		    // AO - разность быстрой и медленной средних цены, выводится линией и гистограммой
		    var price = ParamIndicators.GetSeriesFromTypeSeries(seriesPrice, GetParam<ParamIndicators.EnumPriceSeries>("Price"));
		    // With the defaults, this is a 5-bar Simple average and the slow one a 34-bar Simple
		    // average, both over the CandlesMedian price series.
		    var fast = Ma.Average(price, GetIntParam("FastLen"), GetParam<ParamIndicators.EnumMethodCalcultaion>("FastMa"));
		    var slow = Ma.Average(price, GetIntParam("SlowLen"), GetParam<ParamIndicators.EnumMethodCalcultaion>("SlowMa"));
		    var ao = Ma.Minus(fast, slow);
		    // Indices 0 and 1 receive the same list object, so both lines plot identical values.
		    SetSeriesByIndex(0, ao);
		    SetSeriesByIndex(1, ao);
		}

		#endregion

		#region Serialization

		/// <summary>
		///     Serialization constructor.
		/// </summary>
		public IndiAo(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			// InitSettings runs after the base constructor, so the properties it assigns replace
			// any values the base restoration gave them.
			InitSettings();
		}

		#endregion
	}
}
