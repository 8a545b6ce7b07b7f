using System;
using System.Collections.Generic;
using Micex = ru.micexrts.cgate.message;

namespace Adapter.Plaza2.Model.CGate.FortsOrdBookRepl
{
    /// <summary>
    /// Таблица 29 / Информация стакана
    /// </summary>
    public class Table29FortsOrdBookInfoModel : BelbeNor.ViewModelBase
    {
        private long _replId;
        private long _replRev;
        private long _replAct;
        private long _infoId;
        private long _logRev;
        private int _lifeNum;
        private DateTime _moment;

        /// <summary>
        /// #REPLID
        ///         ID записи в таблице репликации
        /// REPLID
        /// </summary>
        public long ReplId { get; set; }

        /// <summary>
        /// #REPLREV
        ///         Revision записи
        ///         
        ///         REPLREV
        /// </summary>
        public long ReplRev { get; set; }

        /// <summary>
        /// #REPLACT
        ///         Исходное состояние записи
        ///         
        ///         REPLACT
        /// </summary>
        public long ReplAct { get; set; }

        /// <summary>
        /// ID записи о переходе между сессиями или промежуточного клиринга
        /// 
        /// LONG NOT NULL #inserter sequence
        /// 
        /// USE_ID
        /// </summary>
        public long infoID { get; set; }

        /// <summary>
        /// Номер (REVISION номер) записи в логе исполнений
        /// 
        /// LONG NOT NULL
        ///
        ///USE_LOG_REV
        /// </summary>
        public long logRev { get; set; }

        /// <summary>
        /// Номер жизни инструмента. Может быть:
        ///'0' - номер жизни не задействован в данном событии
        ///'1' - Планируемая сессия, открытие сессии
        ///'2' - Закрытие фактической сессии
        ///'3' - Начало промежуточного клиринга
        ///'4' - Окончание промежуточного клиринга
        /// </summary>
        public int lifeNum { get; set; }

        /// <summary>
        /// Время события
        /// 
        /// DATETIME NOT NULL
        /// 
        /// MOMENT
        /// </summary>
        public DateTime moment { get; set; }

        public Table29FortsOrdBookInfoModel()
        {
        }

        /// <summary> Запись из полей со значениями </summary>
        public Table29FortsOrdBookInfoModel(List<FieldMessage> fields)
        {
            SetValue(FieldMessage.ToMessage(fields), fields);
        }

        /// <summary>
        /// Создание модели на основе сообщения
        /// </summary>
        /// <param name="mes">Сообщение из Плазы</param>
        /// <param name="fieldsName">Список полей</param>
        static public Table29FortsOrdBookInfoModel Parse(Micex.StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            Table29FortsOrdBookInfoModel rec = new Table29FortsOrdBookInfoModel();
            rec.SetValue(mes, fieldsName);

            return rec;
        }

        /// <summary>
        /// Присвоение значений из сообщения
        /// </summary>
        /// <param name="mes">Сообщение из Плазы</param>
        /// <param name="fieldsName">Список полей</param>
        private void SetValue(Micex.StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            // The same positional layout as the other models applies: replication columns at 0, 1
            // and 2, in this order.
            ReplId = mes.getLong(fieldsName[0].Name);
            ReplRev = mes.getLong(fieldsName[1].Name);
            ReplAct = mes.getLong(fieldsName[2].Name);

            // The highest index read is 69, so fieldsName must have at least 70 entries or the
            // read throws ArgumentOutOfRangeException.
            infoID = mes.getLong(fieldsName[32].Name);
            logRev = mes.getLong(fieldsName[45].Name);
            // lifeNum is an int taken directly from the stream; the values 0 to 4 listed on the
            // property are not checked here.
            lifeNum = mes.getInt(fieldsName[51].Name);
            // Moment shares position 69 with the other two models' Moment reads, but only because
            // each table's own list places it there.
            moment = mes.getTime(fieldsName[69].Name);
        }
    }
}
