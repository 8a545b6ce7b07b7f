namespace ModEldaTro.View
{
    /// <summary>
    /// Тексты сообщений окна роботов установки/сброса позиций
    /// </summary>
    public static class ConstantLabels
    {
        /// <summary>
        /// These values are const, so they are compiled into the calling code. Edited texts show up
        /// only after the callers are rebuilt.
        /// </summary>
        public static class SecuritySystemS
        {
            public const string NOTIFICATION_OF_EVENT = "Уведомление";
            /// <summary>
            /// This text and ERROR_ADD_ROBOT end with a colon and a space, so the detail text is
            /// appended directly after them.
            /// </summary>
            public const string FAILT_START_MODUL = "Не удалось запустить модуль: ";
            public const string SUCCES_START_MODUL = "робот запущен";
            public const string SUCCES_STOP_MODUL = "робот остановлен";
            public const string SUCCES_ADD = "Робот добавлен";
            public const string FAILT_ADD = "Робот не добавлен";
            public const string RECORD_OK = "Параметры робота записаны";
            public const string DELETE_ROW = "Удалить робота?";
            public const string SELECT_ROW_DELETE = "Отметьте роботов для удаления";
            public const string DELETE_CHECKED_ROW = "Удалить отмеченных роботов?";
            public const string SELECT_COPY = "Отметьте роботов для копирования";
            public const string COPY_CHECKED_ROW = "Копировать отмеченных роботов?";
            public const string ERROR_ADD_ROBOT = "Ошибка добавления робота: ";
        }
    }
}
