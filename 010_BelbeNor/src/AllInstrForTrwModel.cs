using System;

namespace BelbeNor
{
    /// <summary>
    /// Инструмент из общего списка инструментов подключения.
    /// </summary>
    [Serializable]
    public class AllInstrForTrwModel : ViewModelBase
    {
        public string ClassCode { get; set; }

        public string SecCode { get; set; }
    }
}
