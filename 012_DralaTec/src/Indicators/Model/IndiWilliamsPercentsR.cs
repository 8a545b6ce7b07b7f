using System;
using System.Collections.Generic;
using BelbeNor.BaseClass;
using BelbeNor.Config;
using System.Runtime.Serialization;
using BelbeNor.Lib;
using Common = BelbeNor.Config.CfgBelbeNor.Common;
using BelbeNor.ExIndicators;
using BelbeNor.Power;

namespace DralaTec.Indicators.Model
{
    /// <summary>
    /// Индикатор "Вильяме R"
    /// </summary>
    [Serializable]
    public class IndiWilliamsPercentsR : AbstractIndicators, ISerializable
    {
        /// <summary>
        /// Parameterless constructor for creating a fresh instance. It sets no state, so settings
        /// come from the base class defaults.
        /// </summary>
        public IndiWilliamsPercentsR()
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
        /// The serializer calls this constructor when loading a saved indicator, and
        /// deserialization fails without it. The class declares no fields of its own, so the base
        /// constructor restores all saved state.
        /// </summary>
        public IndiWilliamsPercentsR(SerializationInfo info, StreamingContext context) : base(info, context) { }

        #endregion
    }
}
