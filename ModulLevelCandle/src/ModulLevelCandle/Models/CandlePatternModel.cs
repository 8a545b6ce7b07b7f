using System;
using System.Collections.Generic;

namespace ModulLevelCandle.Models
{
    /// <summary>
    /// Свеча паттерна: номер свечи, тип цены, отклонение от уровня и расстояние до следующей свечи
    /// </summary>
    [Serializable]
    public class CandlePatternModel
    {
        public int NumberCandle { get; set; }
        public string NameCandle { get; set; }
        public string TypePrice { get; set; }
        public object DivationFromLevel { get; set; }
        public int DistanceFromCandle { get; set; }

        /// <summary>
        /// Бар, на котором свеча найдена при последней проверке паттерна (-1 - не найдена)
        /// </summary>
        public int TmpNumberCandle { get; set; }
    }

    public partial class PatternModel
    {
        /// <summary>
        /// Новый паттерн: пустые имя и описания, пустой список свечей
        /// </summary>
        static void InitializeDefaults(PatternModel pattern)
        {
            pattern._namePattern = "";
            pattern._shortDescription = "";
            pattern._fullDescription = "";
            pattern._candlePatternModelsList = new List<CandlePatternModel>();
        }
    }
}
