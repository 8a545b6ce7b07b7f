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
    /// Restored from saved settings via the serialization constructor below; removing it would
    /// break loading of saved charts.
    /// </summary>
    [Serializable]
    public class IndiChaikinOscillator : AbstractIndicators, ISerializable
    {
        #region Constructor

        public IndiChaikinOscillator()
        {
            // The tooltip is set only for a new instance, not when settings are restored.
            SetTooltip();
        }

        #endregion
        #region Public methods

        /// <summary>
        /// Empty: no default lines or parameters are created here.
        /// </summary>
        public override void Init()
        {
        }

        /// <summary>
        /// Empty body, so the series and line settings are ignored and nothing is drawn.
        /// </summary>
        public override void Calculation(ICandlesSeries seriesPrice, List<SettingLines> settingIndicators)
        {
        }

        #endregion
        #region Constructors

        // Конструктор вызывается при восстановлении параметров (настроек) индикатора.
        // В конструктор надо включить строку :base(info.context).
        public IndiChaikinOscillator(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #endregion
    }
}
