using System;

namespace BelbeNor
{
    /// <summary>
    /// Инструмент, доступный для подписки у подключения.
    /// </summary>
    [Serializable]
    public class AvalibleInstrumentsModel : ViewModelBase
    {
        public string ClassCode { get; set; }

        public string Symbol { get; set; }

        public string ShortName { get; set; }
    }
}
