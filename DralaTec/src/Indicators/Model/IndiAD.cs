/*
 * Defines an indicator with no adjustable parameters. It plots the series returned by
 * Ma.AccumulationDistribution for the candles as one blue line in a separate window. Init sets the
 * name, the window and the line, and Calculation fills that line's series.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;

using BelbeNor.BaseClass;
using BelbeNor.Config;

namespace DralaTec.Indicators.Model
{
    [Serializable]
    public class IndiAd : AbstractIndicators, ISerializable
    {
        #region Constructor

        public IndiAd()
        {
            SetTooltip();
        }

        #endregion
        #region Public methods

        public override void Init()
        {
            ShortName = "A/D";
            SeparateWindow = true;
            SetLines(new List<SettingLineParam>
            {
                new SettingLineParam("AD")
                {
                    isShowLine = true,
                    TypeLine = CfgBelbeNor.EnumTypeLine.Line,
                    ClrLine = Color.Blue,
                },
            });
        }

        public override void Calculation(ICandlesSeries seriesPrice, List<SettingLines> settingIndicators)
        {
            // Index 0 is the single line declared in Init, so the whole result goes there
            // unchanged.
            SetSeriesByIndex(0, Ma.AccumulationDistribution(seriesPrice));
        }

        #endregion
        #region Constructors

        // Конструктор вызывается при восстановлении параметров (настроек) индикатора.
        // В конструктор надо включить строку :base(info.context).
        public IndiAd(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #endregion
    }
}
