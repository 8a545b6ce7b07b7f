using System;
using System.Collections.Generic;

namespace BelbeNor.Table
{
    /// <summary>
    /// Инструмент из справочника биржи: код, точность, лот и остальные параметры по именам.
    /// </summary>
    public class Security
    {
        public string Code { get; set; }

        public string ClassCode { get; set; }

        public int Decimals { get; set; }

        public double LotSize { get; set; }

        /// <summary>
        /// Параметры инструмента по именам биржи (SETTLEDATE, OPTIONTYPE, STEPPRICEFINAL, ...)
        /// </summary>
        public Dictionary<string, object> Params { get; set; } = new Dictionary<string, object>();

        /// <summary>
        /// Числовой параметр name, 0 если его нет
        /// </summary>
        public long Long(string name)
        {
            object value;
            return Params.TryGetValue(name, out value) && value != null ? Convert.ToInt64(value) : 0;
        }
    }
}
