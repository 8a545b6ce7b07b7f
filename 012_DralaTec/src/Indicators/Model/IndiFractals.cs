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
			ShortName = "Fractals";
			Description = "Indicator Fractals";
			// False puts the crosses on the price chart itself instead of in a separate pane below
			// it.
			SeparateWindow = false;
			IsLog = false;
			// There are two shape series, Up and Down, both drawn as 7-size green and red crosses.
			// Their names identify the lines, so renaming one changes how saved line settings
			// match.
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
		}

		#endregion

		#region Serialization

		/// <summary>
		///     Serialization constructor.
		/// </summary>
		public IndiFractals(SerializationInfo info, StreamingContext context)
		{
		}
		#endregion
	}
}
