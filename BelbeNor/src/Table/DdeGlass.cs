using System;

namespace BelbeNor.Table
{
    /// <summary>
    /// Канал DDE стакана QUIK.
    /// </summary>
    [Serializable]
    public class DdeGlass
    {
        public string ClassCode { get; set; }
        public string Seccode { get; set; }

        /// <summary>
        /// Тема DDE, в которую QUIK выводит стакан
        /// </summary>
        public string Topic { get; set; }
    }
}
