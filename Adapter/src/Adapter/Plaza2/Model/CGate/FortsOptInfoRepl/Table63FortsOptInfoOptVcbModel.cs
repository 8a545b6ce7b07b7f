/*
 * Holds one record of a CGate replication stream table with codes, names, currency, fees, a
 * coefficient, spread settings, a minimum volume, a client code and a rate id, in twenty
 * properties. Parse fills a new instance from a StreamDataMessage, and the list constructor does
 * the same from a message built by FieldMessage.ToMessage. Both rely on SetValue, which reads
 * columns by position: entry i of the field list gives the column index for the i-th property.
 * Setters store a value only when it differs from the current one and do nothing else.
 */
using System.Collections.Generic;
using BelbeNor;

namespace Adapter.Plaza2.Model.CGate.FortsOptInfoRepl
{
    public class Table63FortsOptInfoOptVcbModel : ViewModelBase
    {
        #region Поля

        /// <summary>
        /// Twenty backing fields in SetValue's order. Strings start null and numbers start at 0.
        /// </summary>
        private long _replId;
        private long _replRev;
        private long _replAct;
        private string _codeVcb;
        private string _name;
        private string _execType;
        private string _curr;
        private double _exchPay;
        /// <summary>
        /// _exchPayScalped and _clearPayScalped are ints while the base fees are doubles. SetValue
        /// reads them with GetInt and the base fees with GetDecimal.
        /// </summary>
        private int _exchPayScalped;
        private double _clearPay;
        private int _clearPayScalped;
        private double _sellFee;
        private double _buyFee;
        private string _tradeScheme;
        private double _coeffOut;
        private int _isSpec;
        private double _specSpread;
        private int _minVol;
        private string _clientCode;
        private int _rateId;

        #endregion

        #region Свойства

        /// <summary>
        /// Реплерикационный номер
        /// </summary>
        public long ReplId
        {
            get { return _replId; }
            set
            {
                if (_replId == value) return;

                _replId = value;
            }
        }

        /// <summary>
        /// Номер ревизии записи
        /// </summary>
        public long ReplRev
        {
            get { return _replRev; }
            set
            {
                if (_replRev == value) return;

                _replRev = value;
            }
        }

        /// <summary>
        /// Признак актуальности записи
        /// </summary>
        public long ReplAct
        {
            get { return _replAct; }
            set
            {
                if (_replAct == value) return;

                _replAct = value;
            }
        }

        /// <summary>
        /// Код ВКБ
        /// </summary>
        public string CodeVcb
        {
            get { return _codeVcb; }
            set
            {
                // String == compares contents ordinally, so an equal code from a new message keeps
                // the old instance.
                if (_codeVcb == value) return;

                _codeVcb = value;
            }
        }

        /// <summary>
        /// Наименование
        /// </summary>
        public string Name
        {
            get { return _name; }
            set
            {
                if (_name == value) return;

                _name = value;
            }
        }

        /// <summary>
        /// Способ исполнения
        /// </summary>
        public string ExecType
        {
            get { return _execType; }
            set
            {
                if (_execType == value) return;

                _execType = value;
            }
        }

        /// <summary>
        /// Валюта
        /// </summary>
        public string Curr
        {
            get { return _curr; }
            set
            {
                if (_curr == value) return;

                _curr = value;
            }
        }

        /// <summary>
        /// Биржевой сбор
        /// </summary>
        public double ExchPay
        {
            get { return _exchPay; }
            set
            {
                // Double equality: 0.0 and -0.0 are equal here, and NaN never equals itself, so a
                // NaN fee is always written again.
                if (_exchPay == value) return;

                _exchPay = value;
            }
        }

        /// <summary>
        /// Биржевой сбор по скальперским сделкам
        /// </summary>
        public int ExchPayScalped
        {
            get { return _exchPayScalped; }
            set
            {
                if (_exchPayScalped == value) return;

                _exchPayScalped = value;
            }
        }

        /// <summary>
        /// Клиринговый сбор
        /// </summary>
        public double ClearPay
        {
            get { return _clearPay; }
            set
            {
                if (_clearPay == value) return;

                _clearPay = value;
            }
        }

        /// <summary>
        /// Клиринговый сбор по скальперским сделкам
        /// </summary>
        public int ClearPayScalped
        {
            get { return _clearPayScalped; }
            set
            {
                if (_clearPayScalped == value) return;

                _clearPayScalped = value;
            }
        }

        /// <summary>
        /// Комиссия продавца
        /// </summary>
        public double SellFee
        {
            get { return _sellFee; }
            set
            {
                if (_sellFee == value) return;

                _sellFee = value;
            }
        }

        /// <summary>
        /// Комиссия покупателя
        /// </summary>
        public double BuyFee
        {
            get { return _buyFee; }
            set
            {
                if (_buyFee == value) return;

                _buyFee = value;
            }
        }

        /// <summary>
        /// Схема торгов
        /// </summary>
        public string TradeScheme
        {
            get { return _tradeScheme; }
            set
            {
                if (_tradeScheme == value) return;

                _tradeScheme = value;
            }
        }

        /// <summary>
        /// Коэффициент
        /// </summary>
        public double CoeffOut
        {
            get { return _coeffOut; }
            set
            {
                if (_coeffOut == value) return;

                _coeffOut = value;
            }
        }

        /// <summary>
        /// Признак спреда
        /// </summary>
        public int IsSpec
        {
            get { return _isSpec; }
            set
            {
                // IsSpec is stored independently of SpecSpread. No code here links the two.
                if (_isSpec == value) return;

                _isSpec = value;
            }
        }

        /// <summary>
        /// Спред
        /// </summary>
        public double SpecSpread
        {
            get { return _specSpread; }
            set
            {
                if (_specSpread == value) return;

                _specSpread = value;
            }
        }

        /// <summary>
        /// Минимальный объём
        /// </summary>
        public int MinVol
        {
            get { return _minVol; }
            set
            {
                if (_minVol == value) return;

                _minVol = value;
            }
        }

        /// <summary>
        /// Торговый код клиента
        /// </summary>
        public string ClientCode
        {
            get { return _clientCode; }
            set
            {
                if (_clientCode == value) return;

                _clientCode = value;
            }
        }

        /// <summary>
        /// Код тарифа
        /// </summary>
        public int RateId
        {
            get { return _rateId; }
            set
            {
                if (_rateId == value) return;

                _rateId = value;
            }
        }

        #endregion

        #region Загрузка данных о ВКБ

        /// <summary>
        /// Leaves every field at its default, and Parse depends on it before SetValue runs.
        /// </summary>
        public Table63FortsOptInfoOptVcbModel()
        {
        }

        /// <summary> Запись из полей со значениями </summary>
        public Table63FortsOptInfoOptVcbModel(List<FieldMessage> fields)
        {
            // The same list is both turned into the message and used as the index map, so every
            // Index is read against that built message.
            SetValue(FieldMessage.ToMessage(fields), fields);
        }

        /// <summary>
        /// Разбор потокового сообщения
        /// </summary>
        /// <param name="mes">Сообщение</param>
        /// <param name="fieldsName">Перечень полей сообщения</param>
        /// <returns>Модель записи</returns>
        public static Table63FortsOptInfoOptVcbModel Parse(ru.micexrts.cgate.message.StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            // Each call yields a new record, with no caching or reuse between calls.
            var result = new Table63FortsOptInfoOptVcbModel();

            // If SetValue throws partway through, Parse does not return the partly filled object.
            result.SetValue(mes, fieldsName);

            return result;
        }

        /// <summary>
        /// Установка значения поля
        /// </summary>
        /// <param name="mes">Сообщения</param>
        /// <param name="fieldsName">Перечень полей сообщения</param>
        private void SetValue(ru.micexrts.cgate.message.StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            // Positional read: if fieldsName[3].Index is 9, CodeVcb takes column 9 of mes. The
            // list needs at least 20 entries (0 to 19). A shorter list throws
            // ArgumentOutOfRangeException at the first missing position, after the earlier
            // properties are already set. Extra entries are ignored.
            ReplId = mes.GetLong(fieldsName[0].Index);
            ReplRev = mes.GetLong(fieldsName[1].Index);
            ReplAct = mes.GetLong(fieldsName[2].Index);
            CodeVcb = mes.GetString(fieldsName[3].Index);
            Name = mes.GetString(fieldsName[4].Index);
            ExecType = mes.GetString(fieldsName[5].Index);
            Curr = mes.GetString(fieldsName[6].Index);
            // The fractional columns ExchPay, ClearPay, SellFee, BuyFee, CoeffOut and SpecSpread
            // go through GetDecimal, and the int columns sit between them. Swapping two adjacent
            // list entries would therefore pair a column with a different getter than the one
            // written here.
            ExchPay = mes.GetDecimal(fieldsName[7].Index);
            ExchPayScalped = mes.GetInt(fieldsName[8].Index);
            ClearPay = mes.GetDecimal(fieldsName[9].Index);
            ClearPayScalped = mes.GetInt(fieldsName[10].Index);
            SellFee = mes.GetDecimal(fieldsName[11].Index);
            BuyFee = mes.GetDecimal(fieldsName[12].Index);
            TradeScheme = mes.GetString(fieldsName[13].Index);
            CoeffOut = mes.GetDecimal(fieldsName[14].Index);
            // IsSpec at entry 15 and SpecSpread at entry 16 are both always read. The value of
            // IsSpec does not decide whether SpecSpread is taken from the message.
            IsSpec = mes.GetInt(fieldsName[15].Index);
            SpecSpread = mes.GetDecimal(fieldsName[16].Index);
            MinVol = mes.GetInt(fieldsName[17].Index);
            // ClientCode sits at entry 18 in this table, later than in the other record types,
            // because each table's list position is its own.
            ClientCode = mes.GetString(fieldsName[18].Index);
            // RateId closes the record, so position 19 must describe the rate column.
            RateId = mes.GetInt(fieldsName[19].Index);
        }

        #endregion
    }
}
