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

		/// <summary>
		/// Defaults are set here because Init is not called when deriving from AbstractIndicators;
		/// they are added only while the list is empty, so settings already present are kept.
		/// </summary>
		public Alligator()
		{
			//при наследовании от AbstractIndicators, не вызывается метод Init
			//в конструкторе устанавливаем параметры
			if (SettingParam == null)
				SettingParam = new List<SettingLineParam>();
			if (SettingParam.Count == 0)
			{
				SettingParam.Add(new SettingLineParam("ColorLineAlligatorJow", SettingLineParam.TypeSetting.Color, Color.FromArgb(115, 150, 250)));
				SettingParam.Add(new SettingLineParam("ColorLineAlligatorTriggerz", SettingLineParam.TypeSetting.Color, Color.FromArgb(250, 95, 120)));
				SettingParam.Add(new SettingLineParam("ColorLineAlligatorLip", SettingLineParam.TypeSetting.Color, Color.FromArgb(125, 220, 100)));
				SettingParam.Add(new SettingLineParam("PriceSeries", (int)CfgBelbeNor.EnumTypeLine.Candle));
				SettingParam.Add(new SettingLineParam("LipEma", ParamIndicators.EnumPriceSeries.EMA));
				SettingParam.Add(new SettingLineParam("JawEma", ParamIndicators.EnumPriceSeries.SMA));
				SettingParam.Add(new SettingLineParam("TriggerEma", ParamIndicators.EnumPriceSeries.EMA));
				// Stores Full only when ConvertToEnums returns Full for this type; any other
				// result stores Short, as an int.
				SettingParam.Add(new SettingLineParam("MethodCalcultaion", (int)((ParamIndicators.EnumMethodCalcultaion?)((ParamIndicators.ConvertToEnums(typeof(ParamIndicators.EnumMethodCalcultaion),
																typeof(DralaTec.Indicators.Model.Alligator)) == ParamIndicators.EnumMethodCalcultaion.Full) ? ParamIndicators.EnumMethodCalcultaion.Full :
																ParamIndicators.EnumMethodCalcultaion.Short))));
				SettingParam.Add(new SettingLineParam("ShowLine", 5));
				SettingParam.Add(new SettingLineParam("Jperiod", 13));
				SettingParam.Add(new SettingLineParam("Jshift", 8));
				SettingParam.Add(new SettingLineParam("Tperiod", 8));
				SettingParam.Add(new SettingLineParam("Tshift", 5));
				SettingParam.Add(new SettingLineParam("Lperiod", 5));
				SettingParam.Add(new SettingLineParam("Lshift", 3));
				SettingParam.Add(new SettingLineParam("ColorLineTrend", SettingLineParam.TypeSetting.Color, Color.FromArgb(50, 250, 88)));
				SettingParam.Add(new SettingLineParam("TrendVisible", false));
				SettingParam.Add(new SettingLineParam("WidthLine", SettingLineParam.TypeSetting.TypeInt, 2));
				SettingParam.Add(new SettingLineParam("TimeFrames", (int)TimeFrame.H1));
				SettingParam.Add(new SettingLineParam("AddMVPrice", (ParamIndicators.EnumAddingPriceMaValue?)ParamIndicators.EnumAddingPriceMaValue.Close));
				SettingParam.Add(new SettingLineParam("PeriodMAPrice", 3));
				SettingParam.Add(new SettingLineParam("DChartShift", 0.0));
			}
		}

		/// <summary>
		/// Reads the typed parameters, then creates the lock object that Calculation needs. The
		/// calculator is created and initialised once, guarded by isInitParam.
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
				indi = new IndicatorAlligator();
				indi.Initialize(SettingParam);
				isInitParam = true;
			}
		}

		/// <summary>
		/// Returns at once on an empty series or before Init has created the lock object; ds is
		/// still set first. The lock keeps line rebuilding from interleaving.
		/// </summary>
		public override void Calculation(ICandlesSeries seriesPrice, List<SettingLines> settingIndicators)
		{
			ds = seriesPrice;

			if (seriesPrice.Count == 0 || binning == null)
				return;

			lock (binning)
			{
				IndicatorAlligator i = (IndicatorAlligator)indi;

				// Re-applies SettingParam on every call so edited settings take effect before the
				// lines are computed.
				i.Initialize(SettingParam);

				if (settingIndicators != null)
				{
					foreach (SettingLines settingLine in settingIndicators)
					{
						if (settingLine.name == BaseSourceLine())
						{
							// First throws if no "PriceSeries" entry exists; the constructor
							// always adds one when it fills an empty list. The chart line's type
							// becomes the price source.
							SettingLineParam param = SettingParam.First(e => e.name == "PriceSeries");
							param.type = SettingLineParam.TypeSetting.TypeInt;
							param.value = (int)settingLine.type;
						}

						// Chart line settings are overwritten with this indicator's colours only
						// while lineExist is true.
						if (settingLine.name == LipLine() && lineExist)
						{
							settingLine.type = CfgBelbeNor.EnumTypeLine.Color;
							settingLine.color = ColorLip;
						}

						if (settingLine.name == teethLine() && lineExist)
						{
							settingLine.type = CfgBelbeNor.EnumTypeLine.Color;
							settingLine.color = ColorTeeth;
						}

						if (settingLine.name == jawLine() && lineExist)
						{
							settingLine.type = CfgBelbeNor.EnumTypeLine.Color;
							settingLine.color = ColorJaw;
						}
					}
				}

				// Both lists are rebuilt from scratch, so index i1 in seriesLine and splitLines
				// refers to the same line.
				seriesLine = new List<List<SeriesPoint>>();
				splitLines = new List<List<SourceLine>>();

				for (int i1 = 0; i1 < i.LinesParams.Lines.Count; i1++)
				{
					// Each line gets its own clone of the candle series, so no line's calculation
					// sees another's changes to the input.
					seriesLine.Add(i.GetDefectLine((ICandlesSeries)seriesPrice.Clone(), i1));
					splitLines.Add(DivideLines(seriesLine[i1]));
				}
			}
		}

		#endregion

		#region Serialization

		/// <summary>
		/// Deserialisation is always refused with an exception.
		/// </summary>
		public Alligator(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			throw new System.Exception("Unable to deserialize as IProducable");
		}

		#endregion
	}
}
