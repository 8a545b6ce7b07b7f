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

		/// <summary>
		/// Defaults are set here because Init is not called when deriving from AbstractIndicators;
		/// they fill only an empty list, so existing settings survive.
		/// </summary>
		public IndiAdx2()
		{
			//при наследовании от AbstractIndicators, не вызывается метод Init
			//в конструкторе устанавливаем параметры
			if (SettingParam == null)
				SettingParam = new List<SettingLineParam>();
			if (SettingParam.Count == 0)
			{
				SettingParam.Add(new SettingLineParam("Color", SettingLineParam.TypeSetting.Color, Color.FromArgb(180, 0, 0)));
				SettingParam.Add(new SettingLineParam("PriceSeries", (int)CfgBelbeNor.EnumTypeLine.Candle));
				// Stores Full only when ConvertToEnums returns Full for this type; any other
				// result gives Short.
				SettingParam.Add(new SettingLineParam("MethodCalcultaion", (int)((ParamIndicators.EnumMethodCalcultaion?)((ParamIndicators.ConvertToEnums(typeof(ParamIndicators.EnumMethodCalcultaion),
																typeof(DralaTec.Indicators.Model.IndiAdx2)) == ParamIndicators.EnumMethodCalcultaion.Full) ? ParamIndicators.EnumMethodCalcultaion.Full :
																ParamIndicators.EnumMethodCalcultaion.Short))));
				SettingParam.Add(new SettingLineParam("ShowLine", true));
				SettingParam.Add(new SettingLineParam("Period", 14));
				SettingParam.Add(new SettingLineParam("ColorADX", SettingLineParam.TypeSetting.Color, Color.FromArgb(250, 50, 120)));
				SettingParam.Add(new SettingLineParam("ADXVisible", true));
				SettingParam.Add(new SettingLineParam("ColorPlusDi", SettingLineParam.TypeSetting.Color, Color.FromArgb(60, 250, 110)));
				SettingParam.Add(new SettingLineParam("PlusDIVisible", false));
				SettingParam.Add(new SettingLineParam("ColorMinusDi", SettingLineParam.TypeSetting.Color, Color.FromArgb(80, 45, 250)));
				SettingParam.Add(new SettingLineParam("MinusDIVisible", false));
				SettingParam.Add(new SettingLineParam("WidthLine", SettingLineParam.TypeSetting.TypeInt, 2));
				SettingParam.Add(new SettingLineParam("TimeFrames", (int)TimeFrame.H1));
				SettingParam.Add(new SettingLineParam("AddMVPrice", (ParamIndicators.EnumAddingPriceMaValue?)ParamIndicators.EnumAddingPriceMaValue.Close));
				SettingParam.Add(new SettingLineParam("PeriodMAPrice", 3));
				SettingParam.Add(new SettingLineParam("DChartShift", 0.0));
			}
		}

		/// <summary>
		/// Creates the lock object needed by Calculation; the IndicatorAdx2 calculator is built and
		/// initialised only once, guarded by isInitParam.
		/// </summary>
		public override void Init()
		{
			DoubleParam();
			IntParam();
			BoolParam();
			binning = new object();
			SetUniqID();
			SetDefaultColors();
			if (!isInitParam)
			{
				indi = new IndicatorAdx2();
				indi.Initialize(SettingParam);
				isInitParam = true;
			}
		}

		/// <summary>
		/// Returns early on an empty series or a missing lock object, after setting ds.
		/// </summary>
		public override void Calculation(ICandlesSeries seriesPrice, List<SettingLines> settingIndicators)
		{
			ds = seriesPrice;

			if (seriesPrice.Count == 0 || binning == null)
				return;

			lock (binning)
			{
				IndicatorAdx2 i = (IndicatorAdx2)indi;

				// Settings are re-applied on each call so edits reach the calculator before lines
				// are built.
				i.Initialize(SettingParam);

				if (settingIndicators != null)
				{
					foreach (SettingLines settingLine in settingIndicators)
					{
						if (settingLine.name == BaseSourceLine())
						{
							// First throws without a "PriceSeries" entry; the chart source line's
							// type is stored as the price source.
							SettingLineParam param = SettingParam.First(e => e.name == "PriceSeries");
							param.type = SettingLineParam.TypeSetting.TypeInt;
							param.value = (int)settingLine.type;
						}

						// The ADX, +DI and -DI lines each take their own colour, applied only
						// while lineExist is true.
						if (settingLine.name == ADXLine() && lineExist)
						{
							settingLine.type = CfgBelbeNor.EnumTypeLine.Color;
							settingLine.color = ColorADX;
						}

						if (settingLine.name == PlusDILine() && lineExist)
						{
							settingLine.type = CfgBelbeNor.EnumTypeLine.Color;
							settingLine.color = ColorPlusDi;
						}

						if (settingLine.name == MinusDILine() && lineExist)
						{
							settingLine.type = CfgBelbeNor.EnumTypeLine.Color;
							settingLine.color = ColorMinusDi;
						}
					}
				}

				seriesLine = new List<List<SeriesPoint>>();
				splitLines = new List<List<SourceLine>>();

				for (int i1 = 0; i1 < i.LinesParams.Lines.Count; i1++)
				{
					// A separate candle clone per line keeps each calculation's input independent,
					// and both output lists share the index.
					seriesLine.Add(i.GetDefectLine((ICandlesSeries)seriesPrice.Clone(), i1));
					splitLines.Add(DivideLines(seriesLine[i1]));
				}
			}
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
