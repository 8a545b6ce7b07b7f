using System;

namespace TerminalZenravo.Model
{
    /// <summary>
    ///Модель журнала ошибок
    /// </summary>
    class LogReportModel
    {
        /// <summary>
        ///Номер записи в ГУИ
        /// </summary>
        public int Number{ get;set; }
        /// <summary>
        ///Дата
        /// </summary>
        public DateTime DateTime { get;set; }
        /// <summary>
        ///Тип записи журнала
        /// </summary>
        public String Type{ get;set; }
        /// <summary>
        ///Номер записи в журнала в бд
        /// </summary>
        public int Id{ get;set; }
        /// <summary>
        ///Номер остановки
        /// </summary>
        public long NumberStop{ get;set; }
        /// <summary>
        ///Номер наряда
        /// </summary>
        public long NumberOrder{ get;set; }
        /// <summary>
        ///Код сделки
        /// </summary>
        public long NumberDeal{ get;set; }
        /// <summary>
        ///Номер записи в общем журнале
        /// </summary>
        public long Log { get; set; }
    }
}
