namespace BelbeNor.Adapter
{
    /// <summary>
    /// Инструмент терминала для выбора в портфель хранилища: код класса, код бумаги и их сцепка
    /// </summary>
    public class Security
    {
        public string ClassCode { get; set; }

        public string SecureCode { get; set; }

        /// <summary>
        /// Код класса и код бумаги подряд ("TQBRSBER")
        /// </summary>
        public string ShareCode { get; set; }
    }
}
