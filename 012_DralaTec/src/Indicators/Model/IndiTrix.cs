using System;
using System.Collections.Generic;
using BelbeNor.BaseClass;
using BelbeNor.Config;
using BelbeNor.ExIndicators;
using System.Runtime.Serialization;
using BelbeNor.Lib;
using BelbeNor.Lib.Base;
using BelbeNor.Power;
using Common = BelbeNor.Config.CfgBelbeNor.Common;
using IndicatorValues = BelbeNor.Power.IndicatorValues;

namespace DralaTec.Indicators.Model
{
    /// <summary>
    /// Индикатор тритка (TRIX)
    /// </summary>
    [Serializable]
    public class IndiTrix : AbstractIndicators, ISerializable
    {
        /// <summary>
        /// Fresh instance with base defaults. Saved settings are restored only through the
        /// serialization constructor below.
        /// </summary>
        public IndiTrix()
        {
        }

        /// <summary>
        /// Метод инициализации параметров индикатора
        /// </summary>
        public override void Init()
        {
        }

        /// <summary>
        /// Вычисления индикатора
        /// </summary>
        /// <param name="seriesPrice"></param>
        /// <param name="settingIndicators"></param>
        public override void Calculation(ICandlesSeries seriesPrice, List<SettingLines> settingIndicators)
        {
        }

        #region Serialize

        /// <summary>
        /// The runtime calls this signature when deserializing an ISerializable type. Removing it
        /// makes loading saved TRIX settings throw. All state is restored by the base constructor,
        /// since nothing is added here.
        /// </summary>
        public IndiTrix(SerializationInfo info, StreamingContext context) : base(info, context)
        { }

        #endregion
    }
}
