namespace Adapter.IbTws.SettingsIbTws
{
    /// <summary>
    /// Static members hold null until assigned; the order status texts are filled in elsewhere, not
    /// here.
    /// </summary>
    public static class ConfigIbTws
    {
        /// <summary>
        /// Заявка активна
        /// </summary>
        public static string Active;

        /// <summary>
        /// Заявка исполнилась
        /// </summary>
        public static string Performed;

        /// <summary>
        /// Заявка отменена
        /// </summary>
        public static string Cancel;

        /// <summary>
        /// Заявка добавлена в TS
        /// </summary>
        public static string AddToTs;

        /// <summary>
        /// Заявка удалена из TS
        /// </summary>
        public static string RemoveFormTs;

        /// <summary>
        /// Неизвестная заявка
        /// </summary>
        public static string OrderUnknown;

        /// <summary>
        /// Ожидание отмены заявки
        /// </summary>
        public static string OrderWaitCancel;

        /// <summary>
        /// Ожидание, новая заявка
        /// </summary>
        public static string OrderWaitPending;

        /// <summary>
        /// Заявка появилась в системе TWS
        /// </summary>
        public static string OrderPreSubmited;

        /// <summary>
        /// Неизвестная заявка
        /// </summary>
        public static string Unknown;

        /// <summary>
        /// Members take implicit values 0 to 27 in declaration order, so inserting or reordering
        /// shifts the numbers of every later member.
        /// </summary>
        public enum TypeOrderTwsEnum
        {
            LMT, MLT, MKT_PRC, QUOTE, STP,
            STP_LMT, TRAIL_LIT, TRAIL_MIT,
            TRAIL, TRAIL_LIMIT, MKT, MIT,
            MOC, MOO, PEG_MKT, REL, BOX_TOP,
            LOC, LOO, LIT, PEG_MID, VWAP,
            GAT, GTD, GTC, IOC, OCA, VOL
        }

        /// <param name="status">статус заявки</param>
        public static string RenameStatusOrderTws(string status)
        {
            return null;
        }

    }
}
