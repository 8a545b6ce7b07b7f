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
    /// Serializable with ISerializable so saved settings restore through the (SerializationInfo,
    /// StreamingContext) constructor below, which passes everything to the base class.
    /// </summary>
    [Serializable]
    public class IndiAc : AbstractIndicators, ISerializable
    {
        #region Constructor

        public IndiAc()
        {
            // Only the tooltip is set on fresh creation; the restoring constructor does not call
            // this.
            SetTooltip();
        }

        #endregion
        #region Public methods

        /// <summary>
        /// Left empty: this indicator sets up no default lines or parameters of its own.
        /// </summary>
        public override void Init()
        {
        }

        /// <summary>
        /// Left empty, so no values are produced for any candle of the series.
        /// </summary>
        public override void Calculation(ICandlesSeries seriesPrice, List<SettingLines> settingIndicators)
        {

        }

        #endregion
        #region Constructors

        // Конструктор вызывается при восстановлении параметров (настроек) индикатора.
        // В конструктор надо включить строку :base(info.context).
        public IndiAc(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #endregion
    }
}
