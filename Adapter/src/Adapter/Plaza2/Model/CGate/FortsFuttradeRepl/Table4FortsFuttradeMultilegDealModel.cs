/*
 * Holds one record of a multileg deal table read from a CGate stream message, with a separate buy
 * and sell property for each participant-side attribute. A record is built either by the static
 * Parse, from a received StreamDataMessage plus the schema's field list, or by the list-only
 * constructor, which first turns the field list into a message. Both paths end in SetValue.
 * SetValue walks the field list, matches each schema name to a property, and reads the value at
 * that field's index with the getter for the property's type. Properties not named in the list
 * keep their type defaults, so callers must pass the field list that matches the message layout.
 */
using ru.micexrts.cgate.message;
using BelbeNor;
using System;
using System.Xml.Serialization;

namespace Adapter.Plaza2.Model.CGate.FortsFuttradeRepl
{
    /// <summary>
    /// Code from table 4 (FortsFuttradeMultilegDeal_Model) scheme.ini
    /// </summary>
    public class Table4FortsFuttradeMultilegDealModel: ViewModelBase
    {
        /// <summary>
        /// Like every backing field here, this starts at its type default (0, null or
        /// DateTime.MinValue) and stays there when the schema list has no matching name.
        /// </summary>
        private Int64 _replId;
        /// <summary>
        /// Уникальный идентификатор записи в таблице, управляется репликацией файла решений
        /// </summary>
        public Int64 ReplId
        {
            get => _replId;
            set
            {
                // The setter writes only when the value differs and raises no notification itself,
                // so the comparison just skips a redundant assignment; every property below
                // repeats this pattern.
                if (_replId != value)
                {
                    _replId = value;
                }
            }
        }
        /// <summary>
        /// Filled from the "replRev" field through GetLong, so that schema column must be readable
        /// as a 64-bit integer.
        /// </summary>
        private Int64 _replRev;
        /// <summary>
        /// Номер реплики последней модификации записи, управляется репликацией файла решений
        /// </summary>
        public Int64 ReplRev
        {
            get => _replRev;
            set
            {
                if (_replRev != value)
                {
                    _replRev = value;
                }
            }
        }
        /// <summary>
        /// Filled from "replAct" through GetLong; if the schema list omits the name, the value
        /// stays 0.
        /// </summary>
        private Int64 _replAct;
        /// <summary>
        /// Номер реплики последней операции над записью, управляется репликацией файла решений
        /// </summary>
        public Int64 ReplAct
        {
            get => _replAct;
            set
            {
                if (_replAct != value)
                {
                    _replAct = value;
                }
            }
        }
        /// <summary>
        /// Int32 properties such as this one are read with GetInt, so changing a property's type
        /// here means changing the getter in its SetValue case as well.
        /// </summary>
        private Int32 _sessId;
        /// <summary>
        /// Номер сессии
        /// </summary>
        public Int32 SessId
        {
            get => _sessId;
            set
            {
                if (_sessId != value)
                {
                    _sessId = value;
                }
            }
        }
        /// <summary>
        /// IsinId and its Rd, Rb and Repo variants are four separate columns, each matched by its
        /// own name in SetValue; a message whose list carries only "isin_id" leaves the other three
        /// at 0.
        /// </summary>
        private Int32 _isinId;
        /// <summary>
        /// Ид
        /// </summary>
        public Int32 IsinId
        {
            get => _isinId;
            set
            {
                if (_isinId != value)
                {
                    _isinId = value;
                }
            }
        }
        private Int32 _isinIdRd;
        /// <summary>
        /// Ид
        /// </summary>
        public Int32 IsinIdRd
        {
            get => _isinIdRd;
            set
            {
                if (_isinIdRd != value)
                {
                    _isinIdRd = value;
                }
            }
        }
        private Int32 _isinIdRb;
        /// <summary>
        /// Ид
        /// </summary>
        public Int32 IsinIdRb
        {
            get => _isinIdRb;
            set
            {
                if (_isinIdRb != value)
                {
                    _isinIdRb = value;
                }
            }
        }
        private Int32 _isinIdRepo;
        /// <summary>
        /// Ид
        /// </summary>
        public Int32 IsinIdRepo
        {
            get => _isinIdRepo;
            set
            {
                if (_isinIdRepo != value)
                {
                    _isinIdRepo = value;
                }
            }
        }
        /// <summary>
        /// Read with GetInt from the "duration" field and kept as a raw Int32 with no unit
        /// conversion.
        /// </summary>
        private Int32 _duration;
        /// <summary>
        /// Срок РЕПО
        /// </summary>
        public Int32 Duration
        {
            get => _duration;
            set
            {
                if (_duration != value)
                {
                    _duration = value;
                }
            }
        }
        /// <summary>
        /// IdDeal, IdDealRd and IdDealRb are 64-bit and read with GetLong, unlike the Int32 isin
        /// columns above; keep property type and getter in step.
        /// </summary>
        private Int64 _idDeal;
        /// <summary>
        /// Ид
        /// </summary>
        public Int64 IdDeal
        {
            get => _idDeal;
            set
            {
                if (_idDeal != value)
                {
                    _idDeal = value;
                }
            }
        }
        private Int64 _idDealRd;
        /// <summary>
        /// Ид
        /// </summary>
        public Int64 IdDealRd
        {
            get => _idDealRd;
            set
            {
                if (_idDealRd != value)
                {
                    _idDealRd = value;
                }
            }
        }
        private Int64 _idDealRb;
        /// <summary>
        /// Ид
        /// </summary>
        public Int64 IdDealRb
        {
            get => _idDealRb;
            set
            {
                if (_idDealRb != value)
                {
                    _idDealRb = value;
                }
            }
        }
        /// <summary>
        /// Buy and sell sides are kept apart: "id_ord_buy" fills IdOrdBuy and "id_ord_sell" fills
        /// IdOrdSell, and the same buy/sell split applies to each paired property below.
        /// </summary>
        private Int64 _idOrdBuy;
        /// <summary>
        /// Ид
        /// </summary>
        public Int64 IdOrdBuy
        {
            get => _idOrdBuy;
            set
            {
                if (_idOrdBuy != value)
                {
                    _idOrdBuy = value;
                }
            }
        }
        private Int64 _idOrdSell;
        /// <summary>
        /// Ид
        /// </summary>
        public Int64 IdOrdSell
        {
            get => _idOrdSell;
            set
            {
                if (_idOrdSell != value)
                {
                    _idOrdSell = value;
                }
            }
        }
        /// <summary>
        /// Read with GetInt from "amount", so it holds whatever 32-bit value the message carries,
        /// including 0 when the field is absent.
        /// </summary>
        private Int32 _amount;
        /// <summary>
        /// Кол-во
        /// </summary>
        public Int32 Amount
        {
            get => _amount;
            set
            {
                if (_amount != value)
                {
                    _amount = value;
                }
            }
        }
        /// <summary>
        /// Double properties are read with GetDouble; because NaN != NaN is true, the setter
        /// reassigns a NaN value every time instead of skipping it.
        /// </summary>
        private Double _price;
        /// <summary>
        /// Цена
        /// </summary>
        public Double Price
        {
            get => _price;
            set
            {
                if (_price != value)
                {
                    _price = value;
                }
            }
        }
        /// <summary>
        /// Filled from "rate_price" with GetDouble; it is independent of Price and is not derived
        /// from it.
        /// </summary>
        private Double _ratePrice;
        /// <summary>
        /// Цена 1-й части РЕПО
        /// </summary>
        public Double RatePrice
        {
            get => _ratePrice;
            set
            {
                if (_ratePrice != value)
                {
                    _ratePrice = value;
                }
            }
        }
        private Double _swapPrice;
        /// <summary>
        /// Цена начальной части РЕПО
        /// </summary>
        public Double SwapPrice
        {
            get => _swapPrice;
            set
            {
                if (_swapPrice != value)
                {
                    _swapPrice = value;
                }
            }
        }
        /// <summary>
        /// Despite the Amount in its name, this is a Double read with GetDouble from
        /// "buyback_amount".
        /// </summary>
        private Double _buybackAmount;
        /// <summary>
        /// Цена второй части РЕПО
        /// </summary>
        public Double BuybackAmount
        {
            get => _buybackAmount;
            set
            {
                if (_buybackAmount != value)
                {
                    _buybackAmount = value;
                }
            }
        }
        /// <summary>
        /// Read with GetTime from the "moment" field; if the schema list lacks that name, the value
        /// stays DateTime.MinValue.
        /// </summary>
        private DateTime _moment;
        /// <summary>
        /// Дата, когда совершена первая часть сделки
        /// </summary>
        public DateTime Moment
        {
            get => _moment;
            set
            {
                if (_moment != value)
                {
                    _moment = value;
                }
            }
        }
        /// <summary>
        /// Kept as the raw Int32 from GetInt; no conversion to a boolean is done here.
        /// </summary>
        private Int32 _nosystem;
        /// <summary>
        /// Сделка заключена не в торговой системе
        /// </summary>
        public Int32 Nosystem
        {
            get => _nosystem;
            set
            {
                if (_nosystem != value)
                {
                    _nosystem = value;
                }
            }
        }
        /// <summary>
        /// The xstatus pair is 64-bit and read with GetLong, while the status pair below is 32-bit
        /// and read with GetInt; the two must not be swapped in SetValue.
        /// </summary>
        private Int64 _xstatusBuy;
        /// <summary>
        /// Контроль сверки
        /// </summary>
        public Int64 XstatusBuy
        {
            get => _xstatusBuy;
            set
            {
                if (_xstatusBuy != value)
                {
                    _xstatusBuy = value;
                }
            }
        }
        private Int64 _xstatusSell;
        /// <summary>
        /// Контроль сверки
        /// </summary>
        public Int64 XstatusSell
        {
            get => _xstatusSell;
            set
            {
                if (_xstatusSell != value)
                {
                    _xstatusSell = value;
                }
            }
        }
        private Int32 _statusBuy;
        /// <summary>
        /// Статус участия клиента в сделке
        /// </summary>
        public Int32 StatusBuy
        {
            get => _statusBuy;
            set
            {
                if (_statusBuy != value)
                {
                    _statusBuy = value;
                }
            }
        }
        private Int32 _statusSell;
        /// <summary>
        /// Статус участия клиента в сделке
        /// </summary>
        public Int32 StatusSell
        {
            get => _statusSell;
            set
            {
                if (_statusSell != value)
                {
                    _statusSell = value;
                }
            }
        }
        /// <summary>
        /// Int32 read with GetInt from "ext_id_buy"; the sell side has its own column and property.
        /// </summary>
        private Int32 _extIdBuy;
        /// <summary>
        /// Уникальный номер, присвоенный сделке клиентом
        /// </summary>
        public Int32 ExtIdBuy
        {
            get => _extIdBuy;
            set
            {
                if (_extIdBuy != value)
                {
                    _extIdBuy = value;
                }
            }
        }
        private Int32 _extIdSell;
        /// <summary>
        /// Уникальный номер, присвоенный сделке клиентом
        /// </summary>
        public Int32 ExtIdSell
        {
            get => _extIdSell;
            set
            {
                if (_extIdSell != value)
                {
                    _extIdSell = value;
                }
            }
        }
        /// <summary>
        /// String properties are read with GetString; the setter's != compares string contents, so
        /// an equal string from a new message is not reassigned.
        /// </summary>
        private String _codeBuy;
        /// <summary>
        /// Примечание клиента
        /// </summary>
        public String CodeBuy
        {
            get => _codeBuy;
            set
            {
                if (_codeBuy != value)
                {
                    _codeBuy = value;
                }
            }
        }
        private String _codeSell;
        /// <summary>
        /// Примечание клиента
        /// </summary>
        public String CodeSell
        {
            get => _codeSell;
            set
            {
                if (_codeSell != value)
                {
                    _codeSell = value;
                }
            }
        }
        /// <summary>
        /// Stays null when the schema list has no "comment_buy" entry, since nothing else
        /// initialises it.
        /// </summary>
        private String _commentBuy;
        /// <summary>
        /// Комментарий брокера
        /// </summary>
        public String CommentBuy
        {
            get => _commentBuy;
            set
            {
                if (_commentBuy != value)
                {
                    _commentBuy = value;
                }
            }
        }
        private String _commentSell;
        /// <summary>
        /// Комментарий брокера
        /// </summary>
        public String CommentSell
        {
            get => _commentSell;
            set
            {
                if (_commentSell != value)
                {
                    _commentSell = value;
                }
            }
        }
        /// <summary>
        /// Kept as a raw Int32 from "trust_buy"; TrustSell below is filled from its own column.
        /// </summary>
        private Int32 _trustBuy;
        /// <summary>
        /// По поручению
        /// </summary>
        public Int32 TrustBuy
        {
            get => _trustBuy;
            set
            {
                if (_trustBuy != value)
                {
                    _trustBuy = value;
                }
            }
        }
        private Int32 _trustSell;
        /// <summary>
        /// По поручению
        /// </summary>
        public Int32 TrustSell
        {
            get => _trustSell;
            set
            {
                if (_trustSell != value)
                {
                    _trustSell = value;
                }
            }
        }
        /// <summary>
        /// Raw Int32 from "hedge_buy"; no interpretation of the value is done in this class.
        /// </summary>
        private Int32 _hedgeBuy;
        /// <summary>
        /// Хеджирование
        /// </summary>
        public Int32 HedgeBuy
        {
            get => _hedgeBuy;
            set
            {
                if (_hedgeBuy != value)
                {
                    _hedgeBuy = value;
                }
            }
        }
        private Int32 _hedgeSell;
        /// <summary>
        /// Хеджирование
        /// </summary>
        public Int32 HedgeSell
        {
            get => _hedgeSell;
            set
            {
                if (_hedgeSell != value)
                {
                    _hedgeSell = value;
                }
            }
        }
        /// <summary>
        /// String read from "login_buy"; null until a matching field is processed.
        /// </summary>
        private String _loginBuy;
        /// <summary>
        /// Код пользователя
        /// </summary>
        public String LoginBuy
        {
            get => _loginBuy;
            set
            {
                if (_loginBuy != value)
                {
                    _loginBuy = value;
                }
            }
        }
        private String _loginSell;
        /// <summary>
        /// Код пользователя
        /// </summary>
        public String LoginSell
        {
            get => _loginSell;
            set
            {
                if (_loginSell != value)
                {
                    _loginSell = value;
                }
            }
        }
        /// <summary>
        /// Set from "code_telsavel_buy"; the name must match the schema spelling exactly, since
        /// SetValue's switch compares names case-sensitively.
        /// </summary>
        private String _codeTelsavelBuy;
        /// <summary>
        /// РТС!
        /// </summary>
        public String CodeTelsavelBuy
        {
            get => _codeTelsavelBuy;
            set
            {
                if (_codeTelsavelBuy != value)
                {
                    _codeTelsavelBuy = value;
                }
            }
        }
        private String _codeTelsavelSell;
        /// <summary>
        /// РТС!
        /// </summary>
        public String CodeTelsavelSell
        {
            get => _codeTelsavelSell;
            set
            {
                if (_codeTelsavelSell != value)
                {
                    _codeTelsavelSell = value;
                }
            }
        }

        /// <summary>
        /// Leaves every property at its default; Parse uses it before filling the record.
        /// </summary>
        public Table4FortsFuttradeMultilegDealModel()
        {
        }

        /// <summary> Запись из полей со значениями </summary>
        public Table4FortsFuttradeMultilegDealModel(System.Collections.Generic.List<FieldMessage> fields)
        {
            // FieldMessage.ToMessage builds the message from the same list, which then also
            // supplies the names and indexes that SetValue reads by.
            SetValue(FieldMessage.ToMessage(fields), fields);
        }

        /// <summary>
        /// Возвращает сообщение c полями из схемы
        /// </summary>
        /// <param name="mes">ответное сообщение с данными</param>
        /// <param name="fieldsName">поля сообщения по схеме</param>
        /// <returns></returns>
        public static Table4FortsFuttradeMultilegDealModel Parse(StreamDataMessage mes, System.Collections.Generic.List<FieldMessage> fieldsName)
        {
            // Parse always returns a new instance and shares no state between calls, so each
            // message yields its own record.
            var a = new Table4FortsFuttradeMultilegDealModel();
            a.SetValue(mes, fieldsName);
            return a;
        }

        /// <summary>
        /// Assigns properties in list order, so if a name occurs twice, the later entry's value
        /// wins. Entries whose names match no case are skipped without error, and an empty list
        /// leaves the record at its defaults.
        /// </summary>
        private void SetValue(StreamDataMessage mes, System.Collections.Generic.List<FieldMessage> fieldsName)
        {
            foreach (var field in fieldsName)
            {
                // Names are matched exactly and case-sensitively: "replID" uses a capital ID,
                // while all other names are lower case with underscores.
                switch (field.Name)
                {
                    case "replID":
                        // Example: an entry with Name "replID" and Index 0 reads mes.GetLong(0)
                        // into ReplId.
                        ReplId = mes.GetLong(field.Index);
                        break;
                    case "replRev":
                        ReplRev = mes.GetLong(field.Index);
                        break;
                    case "replAct":
                        ReplAct = mes.GetLong(field.Index);
                        break;
                    case "sess_id":
                        SessId = mes.GetInt(field.Index);
                        break;
                    case "isin_id":
                        IsinId = mes.GetInt(field.Index);
                        break;
                    case "isin_id_rd":
                        IsinIdRd = mes.GetInt(field.Index);
                        break;
                    case "isin_id_rb":
                        IsinIdRb = mes.GetInt(field.Index);
                        break;
                    case "isin_id_repo":
                        IsinIdRepo = mes.GetInt(field.Index);
                        break;
                    case "duration":
                        Duration = mes.GetInt(field.Index);
                        break;
                    case "id_deal":
                        IdDeal = mes.GetLong(field.Index);
                        break;
                    case "id_deal_rd":
                        IdDealRd = mes.GetLong(field.Index);
                        break;
                    case "id_deal_rb":
                        IdDealRb = mes.GetLong(field.Index);
                        break;
                    case "id_ord_buy":
                        IdOrdBuy = mes.GetLong(field.Index);
                        break;
                    case "id_ord_sell":
                        IdOrdSell = mes.GetLong(field.Index);
                        break;
                    case "amount":
                        Amount = mes.GetInt(field.Index);
                        break;
                    case "price":
                        // Example: an entry with Name "price" and Index 15 sets Price to
                        // mes.GetDouble(15); the index comes from the schema list, not from the
                        // case's position in this switch.
                        Price = mes.GetDouble(field.Index);
                        break;
                    case "rate_price":
                        RatePrice = mes.GetDouble(field.Index);
                        break;
                    case "swap_price":
                        SwapPrice = mes.GetDouble(field.Index);
                        break;
                    case "buyback_amount":
                        BuybackAmount = mes.GetDouble(field.Index);
                        break;
                    case "moment":
                        // GetTime yields the DateTime stored in Moment; only the "moment" column
                        // is read this way in this class.
                        Moment = mes.GetTime(field.Index);
                        break;
                    case "nosystem":
                        Nosystem = mes.GetInt(field.Index);
                        break;
                    case "xstatus_buy":
                        XstatusBuy = mes.GetLong(field.Index);
                        break;
                    case "xstatus_sell":
                        XstatusSell = mes.GetLong(field.Index);
                        break;
                    case "status_buy":
                        StatusBuy = mes.GetInt(field.Index);
                        break;
                    case "status_sell":
                        StatusSell = mes.GetInt(field.Index);
                        break;
                    case "ext_id_buy":
                        ExtIdBuy = mes.GetInt(field.Index);
                        break;
                    case "ext_id_sell":
                        ExtIdSell = mes.GetInt(field.Index);
                        break;
                    case "code_buy":
                        // String columns use GetString; the result is stored as returned, with no
                        // trimming or null substitution.
                        CodeBuy = mes.GetString(field.Index);
                        break;
                    case "code_sell":
                        CodeSell = mes.GetString(field.Index);
                        break;
                    case "comment_buy":
                        CommentBuy = mes.GetString(field.Index);
                        break;
                    case "comment_sell":
                        CommentSell = mes.GetString(field.Index);
                        break;
                    case "trust_buy":
                        TrustBuy = mes.GetInt(field.Index);
                        break;
                    case "trust_sell":
                        TrustSell = mes.GetInt(field.Index);
                        break;
                    case "hedge_buy":
                        HedgeBuy = mes.GetInt(field.Index);
                        break;
                    case "hedge_sell":
                        HedgeSell = mes.GetInt(field.Index);
                        break;
                    case "login_buy":
                        LoginBuy = mes.GetString(field.Index);
                        break;
                    case "login_sell":
                        LoginSell = mes.GetString(field.Index);
                        break;
                    case "code_telsavel_buy":
                        // The telsavel pair is read last in the switch, but order here does not
                        // matter, because assignment follows the order of the field list.
                        CodeTelsavelBuy = mes.GetString(field.Index);
                        break;
                    case "code_telsavel_sell":
                        CodeTelsavelSell = mes.GetString(field.Index);
                        break;
                }
            }
        }
    }
}
