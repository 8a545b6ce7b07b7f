using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;
using BelbeNor.BaseClass;
using BelbeNor.Config;

namespace DralaTec.Indicators.Model
{
    /// <summary>
    /// Running total of volume, drawn as a histogram in its own window.
    /// </summary>
    [Serializable]
    public class IndiCumulVolume : AbstractIndicators, ISerializable
    {
        public IndiCumulVolume()
        {
            SetTooltip();
        }

        public override void Init()
        {
            ShortName = "CumVol";
            SeparateWindow = true;
            SetLines(new List<SettingLineParam>
            {
                new SettingLineParam("CumulVolume")
                {
                    isShowLine = true,
                    TypeLine = CfgBelbeNor.EnumTypeLine.Histogram,
                    ClrLine = Color.Blue,
                },
            });
        }

        public override void Calculation(ICandlesSeries seriesPrice, List<SettingLines> settingIndicators)
        {
            // Накопленный объем
            var volume = EtsHelper.GetVolume(seriesPrice);
            var res = new List<double>();
            // The sum starts at the first loaded bar, so the level depends on how much history is
            // loaded. Volumes 5, 3, 2 give 5, 8, 10.
            var sum = 0.0;
            foreach (var v in volume)
            {
                sum += v;
                // One output per input bar keeps indices aligned with the candles.
                res.Add(sum);
            }
            SetSeriesByIndex(0, res);
        }

        public IndiCumulVolume(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
