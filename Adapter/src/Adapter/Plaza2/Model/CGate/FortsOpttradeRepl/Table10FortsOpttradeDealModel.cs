using System;
using System.Collections.Generic;
using Micex = ru.micexrts.cgate.message;

namespace Adapter.Plaza2.Model.CGate.FortsOpttradeRepl
{
    /// <summary>
    /// Таблица 10 / Сделки
    /// </summary>
    public class Table10FortsOpttradeDealModel : BelbeNor.ViewModelBase
    {
        private long _replId;
        private long _replRev;
        private long _replAct;
        private int _sessId;
        private int _isinId;
        private long _idDeal;
        private long _idDealMultileg;
        private int _pos;
        private int _amount;
        private long _idOrdBuy;
        private long _idOrdSell;
        private double _price;
        private DateTime _moment;
        private int _nosystem;
        private long _xstatusBuy;
        private long _xstatusSell;
        private int _statusBuy;
        private int _statusSell;
        private int _extIdBuy;
        private int _extIdSell;
        private string _codeBuy;
        private string _codeSell;
        private string _commentBuy;
        private string _commentSell;
        private int _trustBuy;
        private int _trustSell;
        private int _hedgeBuy;
        private int _hedgeSell;
        private double _feeBuy;
        private double _feeSell;
        private string _loginBuy;
        private string _loginSell;
        private string _codeTelsavelBuy;
        private string _codeTelsavelSell;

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
        /// #SESSID
        /// 
        /// #Sequence
        /// SESSID
        /// </summary>
        public int SessId { get; set; }

        /// <summary>
        /// ID финансового инструмента (внутренний, торговой системы).
        /// 
        /// INT NOT NULL
        /// 
        /// #FORTS_ISIN
        /// ISIN_ID
        /// #Sequence
        /// ISIN_ID
        /// </summary>
        public int IsinId { get; set; }

        /// <summary>
        /// ID сделки (внутренний).
        /// LONG NOT NULL
        /// 
        /// #Sequence - inserter sequence
        /// ID_DEAL
        /// </summary>
        public long IdDeal { get; set; }


        /// <summary>
        /// ID сделки мультилега.
        /// 
        /// LONG
        /// 
        /// ID_DEAL_MULTILEG
        /// </summary>
        public long IdDealMultileg { get; set; }

        /// <summary>
        /// Поза покупателя.
        /// 
        /// INT
        /// 
        /// POS_BUY
        /// </summary>
        public int Pos { get; set; }

        /// <summary>
        /// Количество в сделке.
        /// 
        /// INT
        /// 
        /// AMOUNT
        /// </summary>
        public int Amount { get; set; }

        /// <summary>
        /// Номер заявки покупателя.
        /// 
        /// LONG
        /// 
        /// ID_ORD_BUY
        /// </summary>
        public long IdOrdBuy { get; set; }

        /// <summary>
        /// Номер заявки продавца.
        /// 
        /// LONG
        /// 
        /// ID_ORD_SELL
        /// </summary>
        public long IdOrdSell { get; set; }

        /// <summary>
        /// Цена сделки.
        /// 
        /// FLOAT NOT NULL
        /// 
        /// PRICE
        /// </summary>
        public double Price { get; set; }

        /// <summary>
        /// Время заключения сделки.
        /// 
        /// DATETIME NOT NULL
        /// 
        /// MOMENT
        /// </summary>
        public DateTime Moment { get; set; }

        /// <summary>
        /// Признак сделки по плану ликвидности.
        /// 
        /// TINYINT NOT NULL
        /// 
        /// NOSYSTEM
        /// </summary>
        public int Nosystem { get; set; }

        /// <summary>
        /// Индекс в логе обновления состояния заявки покупателя.
        /// 
        /// LONG
        /// 
        /// XSTATUS_BUY
        /// </summary>
        public long XstatusBuy { get; set; }

        /// <summary>
        /// Индекс в логе обновления состояния заявки продавца.
        /// 
        /// LONG
        /// 
        /// XSTATUS_SELL
        /// </summary>
        public long XstatusSell { get; set; }


        /// <summary>
        /// Состояние заявки покупателя в момент заключения
        /// сделки.
        /// 
        /// INT NOT NULL
        /// 
        /// STATUS_BUY
        /// </summary>
        public int StatusBuy { get; set; }

        /// <summary>
        /// Состояние заявки продавца в момент заключения
        /// сделки.
        /// 
        /// INT NOT NULL
        /// 
        /// STATUS_SELL
        /// </summary>
        public int StatusSell { get; set; }

        /// <summary>
        /// Код расчетов в РТС-Торгах покупателя
        /// 
        /// stat
        /// FIRM_ID
        /// 
        /// EXT_ID_BUY
        /// The attribute is deprecated since REPL_REV = 6519660. Use the corresponding stat attribute instead.
        /// </summary>
        public int ExtIdBuy { get; set; }

        /// <summary>
        /// Код расчетов в РТС-Торгах продавца
        /// 
        /// stat
        /// FIRM_ID
        /// 
        /// EXT_ID_SELL
        /// </summary>
        public int ExtIdSell { get; set; }

        /// <summary>
        /// Торговый код заявки покупателя.
        /// 
        /// CHAR(20)
        /// 
        /// CODE_BUY
        /// The attribute is deprecated since REPL_REV = 2489867. Use the corresponding stat attribute instead.
        /// </summary>
        public string CodeBuy { get; set; }

        /// <summary>
        /// Торговый код заявки продавца.
        /// 
        /// CHAR(20)
        /// 
        /// CODE_SELL
        /// </summary>
        public string CodeSell { get; set; }

        /// <summary>
        /// Комментарий к заявке покупателя.
        /// 
        /// CHAR(8)
        /// 
        /// COMMENT_BUY
        /// The attribute is deprecated since REPL_REV = 2489867. Use the corresponding stat attribute instead.
        /// </summary>
        public string CommentBuy { get; set; }

        /// <summary>
        /// Комментарий к заявке продавца.
        /// 
        /// CHAR(8)
        /// 
        /// COMMENT_SELL
        /// The attribute is deprecated since REPL_REV = 2489867. Use the corresponding stat attribute instead.
        /// </summary>
        public string CommentSell { get; set; }

        /// <summary>
        /// Признак сделки по поручению покупателя.
        /// 
        /// TINYINT
        /// 
        /// TRUST_BUY
        /// The attribute is deprecated since REPL_REV = 2489867. Use the corresponding stat attribute instead.
        /// </summary>
        public int TrustBuy { get; set; }

        /// <summary>
        /// Признак сделки по поручению продавца.
        /// 
        /// TINYINT
        /// 
        /// TRUST_SELL
        /// The attribute is deprecated since REPL_REV = 2489867. Use the corresponding stat attribute instead.
        /// </summary>
        public int TrustSell { get; set; }

        /// <summary>
        /// Признак сделки с хеджирование покупателя.
        /// 
        /// TINYINT
        /// 
        /// HEDGE_BUY
        /// The attribute is deprecated since REPL_REV = 2489867. Use the corresponding stat attribute instead.
        /// </summary>
        public int HedgeBuy { get; set; }

        /// <summary>
        /// Признак сделки с хеджирование продавца.
        /// 
        /// TINYINT
        /// 
        /// HEDGE_SELL
        /// The attribute is deprecated since REPL_REV = 2489867. Use the corresponding stat attribute instead.
        /// </summary>
        public int HedgeSell { get; set; }

        /// <summary>
        /// Комиссия покупателя.
        /// 
        /// FLOAT
        /// 
        /// FEE_BUY
        /// </summary>
        public double FeeBuy { get; set; }

        /// <summary>
        /// Комиссия продавца.
        /// 
        /// FLOAT
        /// 
        /// FEE_SELL
        /// </summary>
        public double FeeSell { get; set; }

        /// <summary>
        /// Код НКЦ Пользователя-отправителя
        /// заявки покупателя. Данный ID является
        /// уникальным по каждому клиентскому
        /// соединению.
        /// 
        /// CHAR(12)
        /// 
        /// LOGIN_BUY
        /// The attribute is deprecated since REPL_REV = 6519660. Use the corresponding stat attribute instead.
        /// </summary>
        public string LoginBuy { get; set; }

        /// <summary>
        /// Код НКЦ Пользователя-отправителя
        /// заявки продавца. Данный ID является
        /// уникальным по каждому клиентскому соединению.
        /// 
        /// CHAR(12)
        /// 
        /// LOGIN_SELL
        /// The attribute is deprecated since REPL_REV = 6519660. Use the corresponding stat attribute instead.
        /// </summary>
        public string LoginSell { get; set; }

        /// <summary>
        /// Код РТС Пользователя-отправителя
        /// заявки покупателя. Данный ID является
        /// уникальным по каждому клиентскому
        /// соединению.
        /// 
        /// CHAR(12)
        /// 
        /// CODE_TELSAVEL_BUY
        /// The attribute is deprecated since REPL_REV = 6519660. Use the corresponding stat attribute instead.
        /// </summary>
        public string CodeTelsavelBuy { get; set; }

        /// <summary>
        /// Код РТС Пользователя-отправителя
        /// заявки продавца. Данный ID является
        /// уникальным по каждому клиентскому
        /// соединению.
        /// 
        /// CHAR(12)
        /// 
        /// CODE_TELSAVEL_SELL
        /// The attribute is deprecated since REPL_REV = 6519660. Use the corresponding stat attribute instead.
        /// </summary>
        public string CodeTelsavelSell { get; set; }

        public Table10FortsOpttradeDealModel()
        {
        }

        /// <summary> Запись из полей со значениями </summary>
        public Table10FortsOpttradeDealModel(List<FieldMessage> fields)
        {
            SetValue(FieldMessage.ToMessage(fields), fields);
        }

        /// <summary>
        /// Создание модели на основе сообщения
        /// </summary>
        /// <param name="mes">Сообщение из Плазы</param>
        /// <param name="fieldsName">Список полей</param>
        static public Table10FortsOpttradeDealModel Parse(Micex.StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            // A new instance is built for every stream message, so a parsed record is never shared
            // with or overwritten by a later message from the same stream.
            Table10FortsOpttradeDealModel rec = new Table10FortsOpttradeDealModel();
            // Everything is filled in before the object is returned, so callers never see a partly
            // filled record from this method.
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
            // Every value is read by position in fieldsName, not by its own column name. The list
            // must therefore keep the same order for every message of this table. Inserting or
            // removing an entry shifts every index below it and silently changes which column each
            // property reads.
            ReplId = mes.getLong(fieldsName[0].Name);
            // Positions 0, 1 and 2 hold the replication service columns in every table model here.
            // Keep these three reads first so they line up with the other models.
            ReplRev = mes.getLong(fieldsName[1].Name);
            ReplAct = mes.getLong(fieldsName[2].Name);

            // From here on the indices jump around (65, 14, 40, …) instead of following property
            // order. The numbers must match positions in the supplied field list, not the
            // declaration order of the properties above.
            SessId = mes.getInt(fieldsName[65].Name);
            IsinId = mes.getInt(fieldsName[14].Name);
            IdDeal = mes.getLong(fieldsName[40].Name);
            IdDealMultileg = mes.getLong(fieldsName[5].Name);
            // The highest index read in this method is 95, so fieldsName needs at least 96
            // entries. A shorter list throws ArgumentOutOfRangeException partway through, and the
            // properties before that point keep their new values.
            Pos = mes.getInt(fieldsName[77].Name);
            Amount = mes.getInt(fieldsName[67].Name);
            IdOrdBuy = mes.getLong(fieldsName[19].Name);
            IdOrdSell = mes.getLong(fieldsName[74].Name);
            // Price is declared as double, so any fractional precision carried by the decimal
            // value is limited to what a double can hold. For example, a price of 0.1 is stored as
            // the nearest double, not exactly 0.1.
            Price = mes.getDecimal(fieldsName[5].Name);
            // The getter must match the column's declared type; Moment is a DATETIME column, so it
            // goes through getTime rather than a numeric getter.
            Moment = mes.getTime(fieldsName[69].Name);
            Nosystem = mes.getInt(fieldsName[25].Name);
            // The two xstatus columns sit at adjacent positions 94 and 95. Reordering the field
            // list must keep this buy/sell pairing intact.
            XstatusBuy = mes.getLong(fieldsName[94].Name);
            XstatusSell = mes.getLong(fieldsName[95].Name);
            // Order states at the moment of the deal, also read as a buy/sell pair from adjacent
            // positions 88 and 89.
            StatusBuy = mes.getInt(fieldsName[88].Name);
            StatusSell = mes.getInt(fieldsName[89].Name);
            ExtIdBuy = mes.getInt(fieldsName[57].Name);
            ExtIdSell = mes.getInt(fieldsName[61].Name);
            // The buy and sell variants of several columns here read the same position. After this
            // method runs, each such pair holds identical values.
            CodeBuy = mes.getString(fieldsName[18].Name);
            CodeSell = mes.getString(fieldsName[18].Name);
            CommentBuy = mes.getString(fieldsName[21].Name);
            CommentSell = mes.getString(fieldsName[21].Name);
            TrustBuy = mes.getInt(fieldsName[81].Name);
            TrustSell = mes.getInt(fieldsName[85].Name);
            HedgeBuy = mes.getInt(fieldsName[24].Name);
            HedgeSell = mes.getInt(fieldsName[26].Name);
            // Fees are stored as double, like Price, so the same precision rule applies.
            FeeBuy = mes.getDecimal(fieldsName[17].Name);
            FeeSell = mes.getDecimal(fieldsName[17].Name);
            // The login and code strings are read with getString, so their contents are whatever
            // the stream delivers for these positions, up to the CHAR widths noted on the
            // properties.
            LoginBuy = mes.getString(fieldsName[45].Name);
            LoginSell = mes.getString(fieldsName[48].Name);
            CodeTelsavelBuy = mes.getString(fieldsName[12].Name);
            CodeTelsavelSell = mes.getString(fieldsName[12].Name);
        }
    }
}
