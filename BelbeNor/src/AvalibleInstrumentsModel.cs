using System;

namespace BelbeNor
{
    /// <summary>
    /// Инструмент, выбранный в список доступных подключения.
    /// </summary>
    [Serializable]
    public class AvalibleInstrumentsModel : AllInstrForTrwModel
    {
        public string Symbol { get; set; }

        /// <summary>
        /// Under [Serializable], renaming a property such as ShotrName changes its serialized field
        /// name.
        /// </summary>
        public string ShotrName { get; set; }

        public string SecurityCode { get; set; }

        public string NameSecurityCode { get; set; }

        public string DisplaySecurityCode { get; set; }

        public string LongName { get; set; }
    }
}
