using System;
using System.Collections.Generic;
using Micex = ru.micexrts.cgate.message;

namespace Adapter.Plaza2.Model.CGate.FortsOrdBookRepl
{
    /// <summary>
    /// Таблица 28 / Запись о заявке
    /// </summary>
    public class Table28FortsOrdBookOrdersLogModel : BelbeNor.ViewModelBase
    {
        private long _replId;
        private long _replRev;
        private long _replAct;
        private long _idOrd;
        private int _sessId;
        private DateTime _moment;
        private long _xstatus;
        private int _status;
        private int _action;
        private int _isinId;
        private int _dir;
        private double _price;
        private int _amount;
        private int _amountRest;
        private DateTime _initMoment;
        private int _initAmount;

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
        /// Индекс обновления состояния ID_ORD - #inserter sequence
        /// 
        /// XSTATUS LONG NOT NULL
        /// 
        /// ID_ORD
        /// </summary>
        public long IdOrd { get; set; }

        /// <summary>
        /// #SESSID
        /// 
        /// #Sequence
        /// SESSID
        /// </summary>
        public int SessId { get; set; }


        /// <summary>
        /// Действительно обновить заявку
        /// 
        /// DATETIME NOT NULL
        /// 
        /// MOMENT
        /// </summary>
        public DateTime Moment { get; set; }

        /// <summary>
        /// Индекс обновления состояния ID_ORD -
        ///#inserter sequence
        ///
        ///XSTATUS LONG NOT NULL
        ///
        ///ID_ORD
        /// </summary>
        public long Xstatus { get; set; }

        /// <summary>
        ///Новое состояние заявки. '0' - свежая; '1' - в заявке; '2' -
        ///удалена; '3' - сделка; '4' - удален системой торгов; '5' -
        ///перерегистрирована
        /// </summary>
        public int Status { get; set; }

        /// <summary>
        /// '1' - новая; '2' - исправлена; '3' - сделка; '4' - удалена
        /// 
        /// INT NOT NULL
        /// 
        /// ACTION
        /// </summary>
        public int Action { get; set; }

        /// <summary>
        ///ID финансового инструмента (внутренний, торговой системы).
        ///
        ///INT NOT NULL
        ///
        ///#FORTS_ISIN
        ///ISIN_ID
        ///#Sequence
        ///ISIN_ID
        /// </summary>
        public int IsinId { get; set; }

        /// <summary>
        ///Направление заявки. Возможные значения представлены в Справочнике «Основные
        ///идентификаторы». 'B' - заявка на покупку, 'S' - продажа
        /// </summary>
        public int Dir { get; set; }

        /// <summary>
        ///Цена, указанная в заявке (если не стоит «рыночной цены») или другими словами,
        ///новая цена заявки.
        ///
        ///PRICE FLOAT NOT NULL
        ///
        ///-1
        /// </summary>
        public double Price { get; set; }

        /// <summary>
        ///Новое значение объема сделки. Для первой записи - начальное значение
        ///объема.
        ///
        ///AMOUNT INT NOT NULL
        /// </summary>
        public int Amount { get; set; }

        /// <summary>
        ///Остаток заявки до сделок. Для первой записи - начальное значение остатка
        ///заявки
        ///
        ///AMOUNT_REST INT
        /// </summary>
        public int AmountRest { get; set; }

        /// <summary>
        ///Время регистрации ниже указанной заявки
        ///
        ///INIT_MOMENT DATETIME NOT NULL
        /// </summary>
        public DateTime InitMoment { get; set; }

        /// <summary>
        ///Начальное значение объема ниже указанной заявки
        ///
        ///INIT_AMOUNT INT NOT NULL
        /// </summary>
        public int InitAmount { get; set; }

        public Table28FortsOrdBookOrdersLogModel()
        {
        }

        /// <summary> Запись из полей со значениями </summary>
        public Table28FortsOrdBookOrdersLogModel(List<FieldMessage> fields)
        {
            SetValue(FieldMessage.ToMessage(fields), fields);
        }

        /// <summary>
        /// Создание модели на основе сообщения
        /// </summary>
        /// <param name="mes">Сообщение из Плазы</param>
        /// <param name="fieldsName">Список полей</param>
        static public Table28FortsOrdBookOrdersLogModel Parse(Micex.StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            Table28FortsOrdBookOrdersLogModel rec = new Table28FortsOrdBookOrdersLogModel();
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
            // Field access is positional here too: the order of fieldsName for this table must
            // stay fixed, with the replication service columns at 0, 1 and 2.
            ReplId = mes.getLong(fieldsName[0].Name);
            ReplRev = mes.getLong(fieldsName[1].Name);
            ReplAct = mes.getLong(fieldsName[2].Name);

            // Positions are independent of the Table10 layout even where the numbers coincide.
            // Each table receives its own field list, so an index is only meaningful within that
            // list: the columns follow in the order of the properties above.
            IdOrd = mes.getLong(fieldsName[3].Name);
            SessId = mes.getInt(fieldsName[4].Name);
            Moment = mes.getTime(fieldsName[5].Name);
            // The highest index read here is 15, so the list needs at least 16 entries. Otherwise
            // ArgumentOutOfRangeException is thrown after some properties have already been
            // assigned.
            Xstatus = mes.getLong(fieldsName[6].Name);
            Status = mes.getInt(fieldsName[7].Name);
            Action = mes.getInt(fieldsName[8].Name);
            IsinId = mes.getInt(fieldsName[9].Name);
            // Dir is stored as an int, so the direction comes through as a number, not a
            // character.
            Dir = mes.getInt(fieldsName[10].Name);
            Price = mes.getDecimal(fieldsName[11].Name);
            Amount = mes.getInt(fieldsName[12].Name);
            AmountRest = mes.getInt(fieldsName[13].Name);
            InitMoment = mes.getTime(fieldsName[14].Name);
            InitAmount = mes.getInt(fieldsName[15].Name);
        }
    }
}
