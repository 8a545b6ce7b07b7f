using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;
using BelbeNor.BaseClass;
using BelbeNor.Config;

namespace DralaTec.Indicators.Model
{
    /// <summary>
    /// Raw bar volume as a histogram in its own window, with no parameters.
    /// </summary>
    [Serializable]
    public class IndiVolume : AbstractIndicators, ISerializable
    {
        public IndiVolume()
        {
            SetTooltip();
        }

        public override void Init()
        {
            ShortName = "Volume";
            SeparateWindow = true;
            SetLines(new List<SettingLineParam>
            {
                new SettingLineParam("Volume")
                {
                    isShowLine = true,
                    TypeLine = CfgBelbeNor.EnumTypeLine.Histogram,
                    ClrLine = Color.Blue,
                },
            });
        }

        public override void Calculation(ICandlesSeries seriesPrice, List<SettingLines> settingIndicators)
        {
            // Passes the volume series straight through, one value per bar.
            SetSeriesByIndex(0, EtsHelper.GetVolume(seriesPrice));
        }

        public IndiVolume(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
