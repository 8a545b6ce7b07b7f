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

		/// <summary>
		/// Defaults are set here because Init is not called when deriving from AbstractIndicators;
		/// entries are added only to an empty list, keeping existing settings.
		/// </summary>
		public IndiAma()
		{
			//при наследовании от AbstractIndicators, не вызывается метод Init
			//в конструкторе устанавливаем параметры
			if (SettingParam == null)
				SettingParam = new List<SettingLineParam>();
			if (SettingParam.Count == 0)
			{
				SettingParam.Add(new SettingLineParam("Color", SettingLineParam.TypeSetting.Color, Color.Red));
				SettingParam.Add(new SettingLineParam("PriceSeries", (int)CfgBelbeNor.EnumTypeLine.Candle));
				// Stores Full only when ConvertToEnums returns Full for this type; otherwise
				// Short.
				SettingParam.Add(new SettingLineParam("MethodCalcultaion", (int)((ParamIndicators.EnumMethodCalcultaion?)((ParamIndicators.ConvertToEnums(typeof(ParamIndicators.EnumMethodCalcultaion),
																typeof(DralaTec.Indicators.Model.IndiAma)) == ParamIndicators.EnumMethodCalcultaion.Full) ? ParamIndicators.EnumMethodCalcultaion.Full :
																ParamIndicators.EnumMethodCalcultaion.Short))));
				SettingParam.Add(new SettingLineParam("ShowLine", true));
				SettingParam.Add(new SettingLineParam("Period", 10));
				SettingParam.Add(new SettingLineParam("EMALen", 2));
				SettingParam.Add(new SettingLineParam("SMomLen", 13));
				SettingParam.Add(new SettingLineParam("ColorLineYS", SettingLineParam.TypeSetting.Color, Color.FromArgb(245, 40, 15)));
				SettingParam.Add(new SettingLineParam("YSVisible", true));
				SettingParam.Add(new SettingLineParam("WidthLine", SettingLineParam.TypeSetting.TypeInt, 2));
				SettingParam.Add(new SettingLineParam("TimeFrames", (int)TimeFrame.H1));
				SettingParam.Add(new SettingLineParam("AddMVPrice", (ParamIndicators.EnumAddingPriceMaValue?)ParamIndicators.EnumAddingPriceMaValue.Close));
				SettingParam.Add(new SettingLineParam("PeriodMAPrice", 3));
				SettingParam.Add(new SettingLineParam("DChartShift", 0.0));
			}
		}

		/// <summary>
		/// Creates the lock object Calculation depends on; the IndiAMA calculator is created once,
		/// guarded by isInitParam.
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
				indi = new IndiAMA();
				indi.Initialize(SettingParam);
				isInitParam = true;
			}
		}

		/// <summary>
		/// Empty input, or a call before Init, returns without computing; ds is assigned first
		/// regardless.
		/// </summary>
		public override void Calculation(ICandlesSeries seriesPrice, List<SettingLines> settingIndicators)
		{
			ds = seriesPrice;

			if (seriesPrice.Count == 0 || binning == null)
				return;

			lock (binning)
			{
				IndiAMA i = (IndiAMA)indi;

				// Settings are re-applied each time so changes are picked up.
				i.Initialize(SettingParam);

				if (settingIndicators != null)
				{
					foreach (SettingLines settingLine in settingIndicators)
					{
						if (settingLine.name == BaseSourceLine())
						{
							// Throws if "PriceSeries" is missing; the source line's type becomes
							// the price source.
							SettingLineParam param = SettingParam.First(e => e.name == "PriceSeries");
							param.type = SettingLineParam.TypeSetting.TypeInt;
							param.value = (int)settingLine.type;
						}

						// Only the YS line is recoloured, using Color, and only while lineExist is
						// true.
						if (settingLine.name == YSLine() && lineExist)
						{
							settingLine.type = CfgBelbeNor.EnumTypeLine.Color;
							settingLine.color = Color;
						}
					}
				}

				seriesLine = new List<List<SeriesPoint>>();
				splitLines = new List<List<SourceLine>>();

				for (int i1 = 0; i1 < i.LinesParams.Lines.Count; i1++)
				{
					// Each line index works on a fresh clone of the candles, and seriesLine and
					// splitLines stay aligned by index.
					seriesLine.Add(i.GetDefectLine((ICandlesSeries)seriesPrice.Clone(), i1));
					splitLines.Add(DivideLines(seriesLine[i1]));
				}
			}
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
