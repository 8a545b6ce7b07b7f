/*
 * Holds one level's settings as plain settable properties, with no logic or checks. Each double
 * except PositionSize is paired with a string property named with a Type suffix beside it.
 */
namespace ModulStops.Models
{
    public class LevelModel
    {
        public double PositionSize { get; set; }

        // Profit Отступ
        public double ProfitOtstup { get; set; }
        /// <summary>
        /// No property has an initializer, so each Type string starts as null and each double
        /// starts at 0; a value left unset cannot be told apart from an explicit zero.
        /// </summary>
        public string ProfitOtstupType { get; set; }

        // SL Отступ
        public double SlOtstup { get; set; }
        public string SlOtstupType { get; set; }

        // SL Спред
        public double SlSpread { get; set; }
        public string SlSpreadType { get; set; }

        // TP Активация
        public bool TpIsActivation { get; set; }
        public double TpPriceActivation { get; set; }
        public string TpPriceActivationType { get; set; }

        // TP Отступ
        public double TpOtstup { get; set; }
        public string TpOtstupType { get; set; }

        // TP Спред
        public double TpSpread { get; set; }
        public string TpSpreadType { get; set; }
    }
}
