using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using BelbeNor.BaseClass;
using BelbeNor.Config;
using BelbeNor.ExIndicators;
using BelbeNor.Power;
using BelbeNor.Lib;
using Common = BelbeNor.Config.CfgBelbeNor.Common;


namespace DralaTec.Indicators.Model
{
    /// <summary>
    /// Индикатор простой скользящей средней
    /// </summary>
    [Serializable]
    public class MovingAvarage : AbstractIndicators, ISerializable
    {
        /// <summary>
        /// Fresh instance with base defaults. Any new field would also need reading in the
        /// constructor below.
        /// </summary>
        public MovingAvarage()
        {
        }

        /// <summary>
        /// Метод инициализации параметров индикатора
        /// </summary>
        public override void Init()
        {
        }

        /// <summary>
        /// вычисления индикатора
        /// </summary>
        /// <param name="seriesPrice"></param>
        /// <param name="settingIndicators"></param>
        public override void Calculation(ICandlesSeries seriesPrice, List<SettingLines> settingIndicators)
        {
        }

        #region Serialize

        /// <summary>
        /// Required by ISerializable for deserialization. The base constructor restores every saved
        /// value, because this class keeps no fields of its own.
        /// </summary>
        public MovingAvarage(SerializationInfo info, StreamingContext context) : base(info, context)
        { }

        #endregion
    }
}
