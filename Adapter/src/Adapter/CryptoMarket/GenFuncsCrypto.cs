using System.Globalization;

namespace Adapter.CryptoMarket
{
    /// <summary>
    /// Общие функции криптобирж
    /// </summary>
    public static class GenFuncsCrypto
    {
        /// <summary>
        /// Число знаков после запятой цены, например 0.0125 - 4
        /// </summary>
        public static int GetPrecision(double value)
        {
            var text = value.ToString("0.############", CultureInfo.InvariantCulture);
            var point = text.IndexOf('.');
            return point < 0 ? 0 : text.Length - point - 1;
        }
    }

    /// <summary>
    /// Пара фильтра настроек: код и имя
    /// </summary>
    public class SecFilter
    {
        public string Code { get; set; }

        public string Name { get; set; }
    }
}
