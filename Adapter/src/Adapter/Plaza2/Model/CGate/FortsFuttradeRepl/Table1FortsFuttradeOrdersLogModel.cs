using System;
using System.Collections.Generic;
using ru.micexrts.cgate.message;

namespace Adapter.Plaza2.Model.CGate.FortsFuttradeRepl
{
    /// <summary>
    /// Table1. Orders log (orders_log)
    /// </summary>
    public class Table1FortsFuttradeOrdersLogModel : BelbeNor.ViewModelBase
    {
        private static readonly NLog.Logger s_Logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Номер записи продвинутости репликации
        /// </summary>
        private long _replId;
        public long ReplId
        {
            get { return _replId; }
            set { _replId = value; }
        }

        /// <summary>
        /// Номер ревизии в репликации, по которому определяется продвинутость записи
        /// </summary>
        private long _replRev;
        public long ReplRev
        {
            get { return _replRev; }
            set { _replRev = value; }
        }

        /// <summary>
        /// Статус записи. 0 - запись действует, 1 - запись удалена. 
        /// </summary>
        private long _replAct;
        public long ReplAct
        {
            get { return _replAct; }
            set { _replAct = value; }
        }

        /// <summary>
        /// Идентификатор заявки. Если заявка создана вне Трейдинга - 0. 
        /// </summary>
        private long _idOrd;
        public long IdOrd
        {
            get { return _idOrd; }
            set { _idOrd = value; }
        }

        /// <summary>
        /// Идентификатор режима торгов
        /// </summary>
        private int _sessId;
        public int SessId
        {
            get { return _sessId; }
            set { _sessId = value; }
        }

        /// <summary>
        /// Идентификатор инструмента
        /// </summary>
        private int _isinId;
        public int IsinId
        {
            get { return _isinId; }
            set { _isinId = value; }
        }

        /// <summary>
        /// Количество контрактов. Для ОРЕПО сделок указывается базовый актив или денежные средства в сделке первой части
        /// </summary>
        private int _amount;
        public int Amount
        {
            get { return _amount; }
            set { _amount = value; }
        }

        /// <summary>
        /// Количество неисполненных контрактов. Для ОРЕПО сделок указывается базовый актив или денежные средства в сделке второй части
        /// </summary>
        private int _amountRest;
        public int AmountRest
        {
            get { return _amountRest; }
            set { _amountRest = value; }
        }

        /// <summary>
        /// Номер сделки
        /// </summary>
        private long _idDeal;
        public long IdDeal
        {
            get { return _idDeal; }
            set { _idDeal = value; }
        }

        /// <summary>
        /// Внутренний код статуса записи заявки
        /// </summary>
        private long _xstatus;
        public long Xstatus
        {
            get { return _xstatus; }
            set { _xstatus = value; }
        }

        /// <summary>
        /// Код статуса записи заявки
        /// </summary>
        private int _status;
        public int Status
        {
            get { return _status; }
            set { _status = value; }
        }

        /// <summary>
        /// Цена за контракт
        /// </summary>
        private double _price;
        public double Price
        {
            get { return _price; }
            set { _price = value; }
        }

        /// <summary>
        /// Время изменения состояния заявки
        /// </summary>
        private DateTime _moment;
        public DateTime Moment
        {
            get { return _moment; }
            set { _moment = value; }
        }

        /// <summary>
        /// Направление заявки
        /// </summary>
        private int _dir;
        public int Dir
        {
            get { return _dir; }
            set { _dir = value; }
        }

        /// <summary>
        /// Вид заявки. 1 - новая заявка, 2 - сделка, 3 - снята заявка
        /// </summary>
        private int _action;
        public int Action
        {
            get { return _action; }
            set { _action = value; }
        }

        /// <summary>
        /// Цена в сделке
        /// </summary>
        private double _dealPrice;
        public double DealPrice
        {
            get { return _dealPrice; }
            set { _dealPrice = value; }
        }

        /// <summary>
        /// Клиентский код трейдера
        /// </summary>
        private string _clientCode;
        public string ClientCode
        {
            get { return _clientCode; }
            set { _clientCode = value; }
        }

        /// <summary>
        /// Идентификатор трейдера системы QUIK
        /// </summary>
        private string _loginFrom;
        public string LoginFrom
        {
            get { return _loginFrom; }
            set { _loginFrom = value; }
        }

        /// <summary>
        /// Комментарий трейдера, передаваемый в систему QUIK
        /// </summary>
        private string _comment;
        public string Comment
        {
            get { return _comment; }
            set { _comment = value; }
        }

        /// <summary>
        /// Признак, определяющий является ли заявка хеджирующей
        /// </summary>
        private int _hedge;
        public int Hedge
        {
            get { return _hedge; }
            set { _hedge = value; }
        }

        /// <summary>
        /// Определяет, кем заявка создана (клиент, брокер, биржа).
        /// </summary>
        private int _trust;
        public int Trust
        {
            get { return _trust; }
            set { _trust = value; }
        }

        /// <summary>
        /// Номер заявки во внешней системе
        /// </summary>
        private int _extId;
        public int ExtId
        {
            get { return _extId; }
            set { _extId = value; }
        }

        /// <summary>
        /// Участник торгов третьей стороны, указанный при подаче заявки, для заявки с признаком автоклиринга
        /// </summary>
        private string _brokerTo;
        public string BrokerTo
        {
            get { return _brokerTo; }
            set { _brokerTo = value; }
        }

        /// <summary>
        /// Код участника-корреспондента с рынка Спот. НКЦ. Идентифицируется с ID_DEALER EXTERNAL TABLE 
        /// </summary>
        private string _brokerToTelsavel;
        public string BrokerToTelsavel
        {
            get { return _brokerToTelsavel; }
            set { _brokerToTelsavel = value; }
        }

        /// <summary>
        /// Код участника-корреспондента с рынка Спот. Идентифицируется с ID_DEALER EXTERNAL TABLE
        /// </summary>
        private string _brokerFromTelsavel;
        public string BrokerFromTelsavel
        {
            get { return _brokerFromTelsavel; }
            set { _brokerFromTelsavel = value; }
        }

        /// <summary>
        /// Срок действия заявки
        /// </summary>
        private DateTime _dateExp;
        public DateTime DateExp
        {
            get { return _dateExp; }
            set { _dateExp = value; }
        }

        /// <summary>
        /// Код на стороне контрагента (для сделок из внешней системы)
        /// </summary>
        private long _idOrd1;
        public long IdOrd1
        {
            get { return _idOrd1; }
            set { _idOrd1 = value; }
        }

        /// <summary>
        /// Системная дата и время записи (здесь - время хранения записи, исп.только в инкрем. режиме)
        /// </summary>
        private DateTime _localStamp;
        public DateTime LocalStamp
        {
            get { return _localStamp; }
            set { _localStamp = value; }
        }

        public Table1FortsFuttradeOrdersLogModel()
        {
        }

        /// <summary> Запись из полей со значениями </summary>
        public Table1FortsFuttradeOrdersLogModel(List<FieldMessage> fields)
        {
            SetValue(FieldMessage.ToMessage(fields), fields);
        }

        /// <summary>
        /// Получить запись
        /// </summary>
        public static Table1FortsFuttradeOrdersLogModel Parse(StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            // The instance is created before the try so that a failed parse leaves nothing
            // half-filled visible to the caller; only a fully parsed record is returned.
            var v = new Table1FortsFuttradeOrdersLogModel();
            try
            {
                v.SetValue(mes, fieldsName);
                return v;
            }
            catch (Exception ex)
            {
                // Any parse failure is logged and turned into a null return, so callers must check
                // for null and skip the record rather than expect an exception.
                s_Logger.Error(ex);
                return null;
            }
        }

        /// <summary>
        /// Fills fields by matching each field name against a fixed set; names not listed are
        /// ignored, and a field absent from the list leaves its default (0, null or
        /// DateTime.MinValue).
        /// </summary>
        private void SetValue(StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            // Fields are applied in list order, so if a name appears twice the later value wins.
            foreach (var f in fieldsName)
            {
                switch (f.Name.ToUpper())
                {
                    case "REPLID":
                        // Every numeric case goes through ToString and then Parse, so the text
                        // form must suit the current culture; a null value throws here and fails
                        // the whole record.
                        _replId =  long.Parse(mes.GetValue(f.Index).ToString());
                        break;
                    case "REPLREV":
                        _replRev =  long.Parse(mes.GetValue(f.Index).ToString());
                        break;
                    case "REPLACT":
                        _replAct =  long.Parse(mes.GetValue(f.Index).ToString());
                        break;
                    case "ID_ORD":
                        _idOrd =  long.Parse(mes.GetValue(f.Index).ToString());
                        break;
                    case "SESS_ID":
                        // Parsed as int, so a value beyond the int range throws OverflowException
                        // and the record is dropped.
                        _sessId =  int.Parse(mes.GetValue(f.Index).ToString());
                        break;
                    case "ISIN_ID":
                        _isinId =  int.Parse(mes.GetValue(f.Index).ToString());
                        break;
                    case "AMOUNT":
                        // Amount and AmountRest are int; a value that does not fit the int range
                        // fails the whole record rather than being truncated.
                        _amount =  int.Parse(mes.GetValue(f.Index).ToString());
                        break;
                    case "AMOUNT_REST":
                        _amountRest =  int.Parse(mes.GetValue(f.Index).ToString());
                        break;
                    case "ID_DEAL":
                        _idDeal =  long.Parse(mes.GetValue(f.Index).ToString());
                        break;
                    case "XSTATUS":
                        _xstatus =  long.Parse(mes.GetValue(f.Index).ToString());
                        break;
                    case "STATUS":
                        _status =  int.Parse(mes.GetValue(f.Index).ToString());
                        break;
                    case "PRICE":
                        // double.Parse uses the current culture, so a decimal separator that
                        // differs from it either throws or yields a wrong magnitude.
                        _price =  double.Parse(mes.GetValue(f.Index).ToString());
                        break;
                    case "MOMENT":
                        // DateTime.Parse also follows the current culture, so day and month order
                        // in the text must match it.
                        _moment =   DateTime.Parse(mes.GetValue(f.Index).ToString());
                        break;
                    case "DIR":
                        _dir =  int.Parse(mes.GetValue(f.Index).ToString());
                        break;
                    case "ACTION":
                        _action =  int.Parse(mes.GetValue(f.Index).ToString());
                        break;
                    case "DEAL_PRICE":
                        _dealPrice =  double.Parse(mes.GetValue(f.Index).ToString());
                        break;
                    case "CLIENT_CODE":
                        // String fields keep the text as given, with no trimming; a null value
                        // throws on ToString and drops the record.
                        _clientCode =  mes.GetValue(f.Index).ToString();
                        break;
                    case "LOGIN_FROM":
                        _loginFrom =  mes.GetValue(f.Index).ToString();
                        break;
                    case "COMMENT":
                        _comment =  mes.GetValue(f.Index).ToString();
                        break;
                    case "HEDGE":
                        _hedge =  int.Parse(mes.GetValue(f.Index).ToString());
                        break;
                    case "TRUST":
                        _trust =  int.Parse(mes.GetValue(f.Index).ToString());
                        break;
                    case "EXT_ID":
                        // ExtId is an int while the other identifiers are long, so a large
                        // external number fails the record here.
                        _extId =  int.Parse(mes.GetValue(f.Index).ToString());
                        break;
                    case "BROKER_TO":
                        _brokerTo =  mes.GetValue(f.Index).ToString();
                        break;
                    case "BROKER_TO_TELSAVEL":
                        _brokerToTelsavel =  mes.GetValue(f.Index).ToString();
                        break;
                    case "BROKER_FROM_TELSAVEL":
                        _brokerFromTelsavel =  mes.GetValue(f.Index).ToString();
                        break;
                    case "DATE_EXP":
                        _dateExp =   DateTime.Parse(mes.GetValue(f.Index).ToString());
                        break;
                    case "ID_ORD1":
                        _idOrd1 =  long.Parse(mes.GetValue(f.Index).ToString());
                        break;
                    case "LOCAL_STAMP":
                        // Convert.ToDateTime on a string behaves like DateTime.Parse with the
                        // current culture, so the same format rules apply as for MOMENT and
                        // DATE_EXP.
                        _localStamp =  Convert.ToDateTime(mes.GetValue(f.Index).ToString());
                        break;
                }
            }
        }
    }
}
