using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

using BelbeNor.BaseClass;
using BelbeNor.Collections;
using BelbeNor.Config;
using BelbeNor.DataProvider.DataObject;
using BelbeNor.ExpertAdvisor.ParamToolWindows;
using BelbeNor.Gui.Editor.DocManager.ChartWindowManager;
using BelbeNor.Indicators;

namespace DralaTec.Indicators.Model
{
    /// <summary>
    /// ISerializable needs the (SerializationInfo, StreamingContext) constructor below; restored
    /// state comes entirely from the base class.
    /// </summary>
    [Serializable]
    public class IndiAd : AbstractIndicators, ISerializable
    {
        #region Constructor

        public IndiAd()
        {
            // Called only on fresh creation; restored instances skip it.
            SetTooltip();
        }

        #endregion
        #region Public methods

        /// <summary>
        /// No default setup is done here.
        /// </summary>
        public override void Init()
        {
        }

        /// <summary>
        /// Empty: no accumulation/distribution values are computed per candle.
        /// </summary>
        public override void Calculation(ICandlesSeries seriesPrice, List<SettingLines> settingIndicators)
        {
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
