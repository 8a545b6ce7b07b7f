/*
 * Plain data record for one notice: auto-properties with no change notification, validation or
 * serialization code, so any values, including null strings, are accepted as set.
 */
#region using

using System;

#endregion

namespace BelbeNor.CommonSettings.Notice
{
    public class NoticeModel
    {
        #region Property

        public DateTime Time { get; set; }
        public string Price { get; set; }
        public string Comment { get; set; }
        public string Account { get; set; }
        public string Operation { get; set; }
        public bool IsOpen { get; set; }
        public string Direction { get; set; }
        public string NameStrategy { get; set; }
        public string NameRobot { get; set; }
        public string Symbol { get; set; }
        public string Version { get; set; }
        public string PortfelName { get; set; }
        public bool IsModul { get; set; }
        public bool IsImportantMessage { get; set; }

        /// <summary>
        /// Очередь сообщений или корзина (окно уведомлений)
        /// </summary>
        public StatusType Status { get; set; }

        /// <summary>
        /// Сообщение еще не просмотрено
        /// </summary>
        public bool IsNew { get; set; } = true;

        /// <summary>
        /// Recevive is the first member and so has the value 0, which is the default for Status; a
        /// new NoticeModel is therefore in Recevive until Status is set.
        /// </summary>
        public enum StatusType
        {
            Recevive,
            Trash
        }

        #endregion

    }
}
