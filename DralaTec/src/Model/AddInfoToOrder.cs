namespace DralaTec.Model
{
    /// <summary>
    /// Extra details carried alongside an order. Every member is an auto-property with default
    /// values: null strings and false flags.
    /// </summary>
    public class AddInfoToOrder
    {
        /// <summary>
        ///     Информация , которая должна быть добавлена к заявке
        /// </summary>
        public string Info { get; set; }

        /// <summary>
        ///     Historical, заявка , на исторической информации
        /// </summary>
        public bool IsHistorical { get; set; }

        /// <summary>
        ///     флаг IsAlwaysClose
        /// </summary>
        public bool IsAlwaysClose { get; set; }

        /// <summary>
        ///     флаг IgnoreGapForOpenLimit
        /// </summary>
        public bool IgnoreGapForOpenLimit { get; set; }

        /// <summary>
        ///     флаг IsAlwaysOpen
        /// </summary>
        public bool IsAlwaysOpen { get; set; }

        /// <summary>
        /// Account and ClientCode have no default, so they stay null unless the caller sets them.
        /// </summary>
        public string Account { get; set; }

        public string ClientCode { get; set; }
    }
}
