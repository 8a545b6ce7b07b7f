/*
 * Computes an OsMA series from a selectable price series. It subtracts a slow average from a fast
 * average to get a MACD series, averages that into a signal series, and subtracts the signal from
 * the MACD. Both constructors call InitSettings, which defines seven parameters and eight output
 * lines. Calculation derives the series with Ma.Average and GetMinusSeriesFromSeries, then splits
 * the OsMA values into four histogram lists by sign and by direction against the previous bar. It
 * fills line indices 0 to 7 in the order that InitSettings lists the lines.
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
	///     Индикатор Osma
	/// </summary>
	[Serializable]
	public class IndiOsma : AbstractIndicators, ISerializable
	{
		#region Constructors

		/// <summary>
		///     Индикатор Osma
		/// </summary>
		public IndiOsma()
		{
			Name = "Indi OSMA";
			InitSettings();
		}

		/// <summary>
		///     Параметры и линии индикатора; имя задаётся конструктором или восстанавливается из сохранения.
		/// </summary>
		private void InitSettings()
		{
			ShortName = "OSMA";
			Description = "Индикатор Osma";
			SeparateWindow = true;
			IsLog = false;

			var descriptorFastMA = new DescriptorParamSideGUI("FastMa", "Fast: MA Method", "MA Method");
			var descriptorFastLen = new DescriptorParamSideGUI("FastLen", "Fast MA Length.", "Len value");
			var descriptorSlowMA = new DescriptorParamSideGUI("SlowMa", "Slow: MA Method", "MA Method");
			var descriptorSlowLen = new DescriptorParamSideGUI("SlowLen", "Slow MA Length", "Len value");
			var descriptorSignalMA = new DescriptorParamSideGUI("SignalMa", "Signal: MA Method", "MA Method");
			var descriptorSignalLen = new DescriptorParamSideGUI("SignalLen", "Signal MA Length.", "Len value");
			var descriptorPrice = new DescriptorParamSideGUI("Price", "Price", "Price");

			ParametersSide = new List<DescriptorParamSideGUI>
			                 	{
			                 		descriptorFastMA,
			                 		descriptorFastLen,
			                 		descriptorSlowMA,
			                 		descriptorSlowLen,
			                 		descriptorSignalMA,
			                 		descriptorSignalLen,
			                 		descriptorPrice
			                 	};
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

			// Defaults are fast 12 (range 1..30), slow 26 (range 1..300) and signal 9 (range
			// 1..300).
			var paramFastLen = new IndicatorParam("FastLen", IndicatorParam.ValueType.Integer, 12) { Minimum = 1, Maximum = 30, Increment = 1 };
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

			var paramSlowLen = new IndicatorParam("SlowLen", IndicatorParam.ValueType.Integer, 26) { Minimum = 1, Maximum = 300, Increment = 1 };
			var guisl = new GUIparam("SlowLen", GUIparam.TypeValue.Default);
			guisl.Invoke(paramSlowLen);

			var paramSignalMA = new IndicatorParam("SignalMa", IndicatorParam.ValueType.Combobox, ParamIndicators.EnumMethodCalcultaion.Simple)
			                    	{
			                    		EnabledChangeValue = false,
			                    		EditorParam = "",
			                    		ListItem =
			                    			new VectorSystem<ListItemParametrsCombobox>(
			                    			typeof (ParamIndicators.EnumMethodCalcultaion))
			                    	};
			var guisgml = new GUIparam("SignalMA", GUIparam.TypeValue.Default);
			guisgml.Invoke(paramSignalMA);

			var paramSignalLen = new IndicatorParam("SignalLen", IndicatorParam.ValueType.Integer, 9)
			                     	{ Minimum = 1, Maximum = 300, Increment = 1 };
			var guisgl = new GUIparam("SignalLen", GUIparam.TypeValue.Default);
			guisgl.Invoke(paramSignalLen);

			// Unlike the Awesome Oscillator indicator, the price defaults to CandlesClose.
			var paramPrice = new IndicatorParam("Price", IndicatorParam.ValueType.Combobox, ParamIndicators.EnumPriceSeries.CandlesClose)
			                 	{
			                 		EnabledChangeValue = false,
			                 		EditorParam = "",
			                 		ListItem =
			                 			new VectorSystem<ListItemParametrsCombobox>(typeof (ParamIndicators.EnumPriceSeries))
			                 	};
			var guisP = new GUIparam("Price", GUIparam.TypeValue.Default);
			guisP.Invoke(paramPrice);
			var guipmchng = new GUIparam("MAParamChange", GUIparam.TypeValue.OnParamChange);
			// One OnParamChange hook receives all six moving-average parameters; Price has only
			// its Default hook.
			guipmchng.Invoke(paramFastMA, paramFastLen, paramSlowMA, paramSlowLen, paramSignalMA, paramSignalLen);

			Parameters = new List<IndicatorParam>
			             	{
			             		paramFastMA,
			             		paramFastLen,
			             		paramSlowMA,
			             		paramSlowLen,
			             		paramSignalMA,
			             		paramSignalLen,
			             		paramPrice
			             	};

			// Positions map to Calculation's indices as follows: 0 "Learn" gets the OsMA line; 1
			// to 4 get the four coloured histogram parts; 5 "Slow" gets the MACD; 6 "Signal" gets
			// the signal; 7 "Zero" gets a series of zeros. Unlike the other seven lines, "Zero"
			// sets no isShowLine here.
			SetLines(new List<SettingLineParam>
			         	{
			         		new SettingLineParam("Learn")
			         			{
			         				isShowLine = true,
			         				TypeLine = CfgBelbeNor.EnumTypeLine.Line,
			         				ClrLine = Color.Violet
			         			},
			         		new SettingLineParam("Light++")
			         			{
			         				isShowLine = true,
			         				TypeLine = CfgBelbeNor.EnumTypeLine.Histogram,
			         				ClrLine = Color.LightGreen,
			         				WidthLine = 5
			         			},
			         		new SettingLineParam("Green")
			         			{
			         				isShowLine = true,
			         				TypeLine = CfgBelbeNor.EnumTypeLine.Histogram,
			         				ClrLine = Color.Green,
			         				WidthLine = 5
			         			},
			         		new SettingLineParam("Dark")
			         			{
			         				isShowLine = true,
			         				TypeLine = CfgBelbeNor.EnumTypeLine.Histogram,
			         				ClrLine = Color.Red,
			         				WidthLine = 5
			         			},
			         		new SettingLineParam("Light--")
			         			{
			         				isShowLine = true,
			         				TypeLine = CfgBelbeNor.EnumTypeLine.Histogram,
			         				ClrLine = Color.Violet,
			         				WidthLine = 5
			         			},
			         		new SettingLineParam("Slow")
			         			{
			         				isShowLine = true,
			         				TypeLine = CfgBelbeNor.EnumTypeLine.Line,
			         				ClrLine = Color.Salmon,
			         				WidthLine = 1
			         			},
			         		new SettingLineParam("Signal")
			         			{
			         				isShowLine = true,
			         				TypeLine = CfgBelbeNor.EnumTypeLine.Line,
			         				ClrLine = Color.SkyBlue,
			         				WidthLine = 1
			         			},
			         		new SettingLineParam("Zero")
			         			{
			         				TypeLine = CfgBelbeNor.EnumTypeLine.Line,
			         				ClrLine = Color.Black,
			         				WidthLine = 1
			         			}
			         	});
		}

		#endregion

		#region Methods

		public override void Init()
		{
		}

		public override void Calculation(ICandlesSeries seriesPrice, List<SettingLines> settingIndicators)
		{
		    // OsMA - разность MACD и его сигнальной линии; гистограмма раскрашивается по знаку и наклону
		    var price = ParamIndicators.GetSeriesFromTypeSeries(seriesPrice, GetParam<ParamIndicators.EnumPriceSeries>("Price"));
		    var fast = Ma.Average(price, GetIntParam("FastLen"), GetParam<ParamIndicators.EnumMethodCalcultaion>("FastMa"));
		    var slow = Ma.Average(price, GetIntParam("SlowLen"), GetParam<ParamIndicators.EnumMethodCalcultaion>("SlowMa"));
		    // The list is pre-filled with price.Count zeros because GetMinusSeriesFromSeries
		    // writes through the indexer, which needs existing elements.
		    var macd = new List<double>(new double[price.Count]);
		    GetMinusSeriesFromSeries(fast, slow, macd, 0);
		    // The signal is an average of the MACD series, not of the price, using the signal
		    // length and method.
		    var signal = Ma.Average(macd, GetIntParam("SignalLen"), GetParam<ParamIndicators.EnumMethodCalcultaion>("SignalMa"));
		    var osma = new List<double>(new double[price.Count]);
		    // The OsMA is the MACD minus the signal, bar by bar, over price.Count entries.
		    GetMinusSeriesFromSeries(macd, signal, osma, 0);
		    var lightUp = new List<double>();
		    var green = new List<double>();
		    var dark = new List<double>();
		    var lightDown = new List<double>();
		    for (var i = 0; i < osma.Count; i++)
		    {
		        // Bar 0 has no previous value, so it is never treated as rising and falls into
		        // green or dark.
		        var rising = i > 0 && osma[i] > osma[i - 1];
		        // Each bar goes to exactly one of the four lists, and the other three get NaN. For
		        // example, OsMA 0.5, 0.8, 0.6, -0.2, -0.1 goes to green, lightUp, green, dark,
		        // lightDown.
		        lightUp.Add(osma[i] > 0 && rising ? osma[i] : double.NaN);
		        green.Add(osma[i] > 0 && !rising ? osma[i] : double.NaN);
		        // Zero counts with the non-positive side. A NaN OsMA value fails both sign tests
		        // and comes out NaN in all four lists.
		        dark.Add(osma[i] <= 0 && !rising ? osma[i] : double.NaN);
		        lightDown.Add(osma[i] <= 0 && rising ? osma[i] : double.NaN);
		    }
		    SetSeriesByIndex(0, osma);
		    SetSeriesByIndex(1, lightUp);
		    SetSeriesByIndex(2, green);
		    SetSeriesByIndex(3, dark);
		    SetSeriesByIndex(4, lightDown);
		    SetSeriesByIndex(5, macd);
		    SetSeriesByIndex(6, signal);
		    // A fresh list of price.Count zeros feeds the "Zero" line.
		    SetSeriesByIndex(7, new List<double>(new double[price.Count]));
		}

		/// <summary>
		/// Writes first minus second into currentSeries at each index from firstValue to
		/// currentSeries.Count - 1. Both sources must have at least that many entries, or the List
		/// indexer throws.
		/// </summary>
		private void GetMinusSeriesFromSeries(
			List<double> firstSource, List<double> secondSource, List<double> currentSeries, int firstValue)
		{
		    // Entries before firstValue keep whatever they held. Calculation passes 0, so every
		    // entry is overwritten.
		    for (var i = firstValue; i < currentSeries.Count; i++)
		        currentSeries[i] = firstSource[i] - secondSource[i];
		}

		#endregion

		#region Serialization

		/// <summary>
		///     Serialization constructor.
		/// </summary>
		public IndiOsma(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			// Parameters and lines are rebuilt after the base restoration, just as in the default
			// constructor.
			InitSettings();
		}

		#endregion
	}
}
