/*
 * Marks Up and Down fractals on the price series. A bar's high counts when it is strictly above
 * the two highs on each side, and a bar's low counts when it is strictly below the two lows on
 * each side. Both constructors call InitSettings to set up two cross-shaped lines. Calculation
 * builds two lists, each as long as the high series, and puts NaN at every bar that has no mark.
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
	///     Индикатор Fractals
	/// </summary>
	[Serializable]
	public class IndiFractals : AbstractIndicators, ISerializable
	{
		#region Constructors

		/// <summary>
		///     Индикатор Fractals
		/// </summary>
		public IndiFractals()
		{
			Name = "Indi Fractals";
			InitSettings();
		}

		/// <summary>
		///     Описание и линии индикатора; имя задаётся конструктором или восстанавливается из сохранения.
		/// </summary>
		private void InitSettings()
		{
			ShortName = "Fractals";
			Description = "Indicator Fractals";
			SeparateWindow = false;
			IsLog = false;
			// Up is filled as series index 0 and Down as index 1, both drawn as size-7 crosses.
			SetLines(new List<SettingLineParam>
			         	{
			         		new SettingLineParam("Up")
			         			{
			         				isShowLine = true,
			         				TypeLine = CfgBelbeNor.EnumTypeLine.Shape,
			         				ClrLine = Color.Green,
			         				TypeShape = CfgBelbeNor.EnumTypeShape.Cross,
			         				SizeShape = 7,
			         				WidthLine = 1,
			         			},
			         		new SettingLineParam("Down")
			         			{
			         				isShowLine = true,
			         				TypeLine = CfgBelbeNor.EnumTypeLine.Shape,
			         				ClrLine = Color.Red,
			         				TypeShape = CfgBelbeNor.EnumTypeShape.Cross,
			         				SizeShape = 7,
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
		    // Фрактал вверх - максимум выше двух соседних с каждой стороны, вниз - минимум ниже
		    var high = ParamIndicators.GetSeriesFromTypeSeries(seriesPrice, ParamIndicators.EnumPriceSeries.High);
		    var low = ParamIndicators.GetSeriesFromTypeSeries(seriesPrice, ParamIndicators.EnumPriceSeries.Low);
		    var up = new List<double>();
		    var down = new List<double>();
		    for (var i = 0; i < high.Count; i++)
		    {
		        // Only bars with two neighbours on each side are tested, so the first two and last
		        // two bars are always NaN. With fewer than 5 bars, every value is NaN.
		        var inside = i >= 2 && i < high.Count - 2;
		        // The comparisons are strict, so equal highs give no mark. For example, highs 1,
		        // 2, 5, 3, 2 give 5 at index 2, while 1, 5, 5, 3, 2 give none.
		        up.Add(inside && high[i] > high[i - 1] && high[i] > high[i - 2] && high[i] > high[i + 1] && high[i] > high[i + 2] ? high[i] : double.NaN);
		        // The low series is indexed with the bounds of high, so it must have at least as
		        // many entries.
		        down.Add(inside && low[i] < low[i - 1] && low[i] < low[i - 2] && low[i] < low[i + 1] && low[i] < low[i + 2] ? low[i] : double.NaN);
		    }
		    // Both lists hold exactly high.Count entries, one per bar.
		    SetSeriesByIndex(0, up);
		    SetSeriesByIndex(1, down);
		}

		#endregion

		#region Serialization

		/// <summary>
		///     Serialization constructor.
		/// </summary>
		public IndiFractals(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			// The lines are rebuilt after the base restoration in the same way as in the default
			// constructor.
			InitSettings();
		}
		#endregion
	}
}
