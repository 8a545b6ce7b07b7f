/*
 * Holds a list of indicator objects behind an auto-property. The constructor assigns nothing, so
 * Indikators stays null until a caller sets it.
 */
namespace DralaTec.Data
{
    using System.Collections.Generic;

    using Indicators;

    /// <summary>
    /// Коллекция индикаторов
    /// </summary>
    public class IndicatorsCollection
    {
        #region Свойства

        private List<AbstractIndicators> pl;

        public List<AbstractIndicators> Indikators { get; set; }

        #endregion

        #region Конструкторы

        public IndicatorsCollection()
        {
        }

        #endregion
    }
}
