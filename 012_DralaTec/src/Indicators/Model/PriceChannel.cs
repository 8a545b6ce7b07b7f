using System.Collections.Generic;
using System.Runtime.Serialization;
using BelbeNor.BaseClass;

namespace DralaTec.Indicators.Model
{
    /// <summary>
    /// Marked serializable and also implementing ISerializable, so a formatter rebuilds this type
    /// through the (info, context) constructor below, not the parameterless one.
    /// </summary>
    [System.Serializable]
    public class PriceChannel : AbstractIndicators, ISerializable
    {
        #region Constructors

        /// <summary>
        /// Used for ordinary creation; it sets no state of its own.
        /// </summary>
        public PriceChannel()
        {
        }

        public override void Init()
        {
        }

        /// <summary>
        /// Takes the candle series and the line settings for this indicator, and fills in nothing
        /// yet.
        /// </summary>
        public override void Calculation(ICandlesSeries seriesPrice, List<SettingLines> settingIndicators)
        {
        }

        // Serialization constructor
        public PriceChannel(SerializationInfo info, StreamingContext context)
        {
            // Необходимо вызывать обязательно, иначе будут глюки сераилизации
            GetObjectData(info, context);
        }

        #endregion
    }
}
