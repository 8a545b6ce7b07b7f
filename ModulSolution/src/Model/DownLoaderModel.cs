using System;

namespace ModulSolution.Model
{
    /// <summary>
    /// Задание загрузки истории с терминала-сервера в локальный терминал (строка списка загрузок)
    /// </summary>
    [Serializable]
    public class DownLoaderModel
    {
        /// <summary>
        /// Every member is a public auto-property of a simple type, so the whole row serializes.
        /// Renaming a property changes the stored form.
        /// </summary>
        public string Symbol { get; set; }
        public string Period { get; set; }
        public int TimeFrame { get; set; }
        public int IntervalMinute { get; set; }
        public DateTime DateFrom { get; set; }
        public DateTime DateBefore { get; set; }
        public string ServerDirectory { get; set; }
        public string LocalDirectory { get; set; }
        public string IdTerminalServer { get; set; }
        public string IdTerminalLocal { get; set; }
        public bool Subscribe { get; set; }
        public bool IsRepeat { get; set; }
        public int Repeat { get; set; }
        public string Message { get; set; }
    }
}
