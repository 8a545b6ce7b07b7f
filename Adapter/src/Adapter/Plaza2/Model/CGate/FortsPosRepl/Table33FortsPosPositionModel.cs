/*
 * Holds one replicated position row, with an instrument id, a client code, quantities, a volume,
 * the last deal id and a price, as a record whose setters store the value and then call the
 * inherited OnPropertyChanged with the property name. Static Parse, given a StreamDataMessage, and
 * the constructor, given a List<FieldMessage> turned into a message by FieldMessage.ToMessage,
 * both fill the row through the private SetValue. SetValue reads each column by its stream key and
 * replaces null values with 0 or an empty string. The parameterless constructor leaves ClientCode
 * null and the numbers at 0.
 */
using System;
using System.Collections.Generic;
using ru.micexrts.cgate;
using ru.micexrts.cgate.message;
using BelbeNor;

namespace Adapter.Plaza2.Model.CGate.FortsPosRepl
{
    /// <summary>
    /// Every setter assigns and then passes a string literal name to OnPropertyChanged. That
    /// literal has to be changed by hand if a property is renamed.
    /// </summary>
    public class Table33FortsPosPositionModel : ViewModelBase
    {
        private long _replId;
        private long _replRev;
        private long _replAct;
        private int _isinId;
        private string _clientCode;
        private int _openQty;
        private int _buysQty;
        private int _sellsQty;
        private int _pos;
        private double _netVolumeRur;
        private long _lastDealId;
        private double _waprice;

        /// <summary>
        /// Номер версии в таблице репликации.
        /// </summary>
        public Int64 ReplId
        {
            get { return _replId; }
            set
            {
                _replId = value;
                OnPropertyChanged("ReplId");
            }
        }

        /// <summary>
        /// Серийный номер версии записи в таблице репликации.
        /// </summary>
        public Int64 ReplRev
        {
            get { return _replRev; }
            set
            {
                _replRev = value;
                OnPropertyChanged("ReplRev");
            }
        }

        /// <summary>
        /// Состояние записи в таблице репликации: 
        ///  0 - Вставка строки;
        ///  1 - Удаление строки;
        /// -1 - Вставка технической строки(служебная информация);
        ///  9 - Удаление технической строки(служебная информация).
        /// </summary>
        public Int64 ReplAct
        {
            get { return _replAct; }
            set
            {
                _replAct = value;
                OnPropertyChanged("ReplAct");
            }
        }

        /// <summary>
        /// Внутренний Код Инструмента(ссылка из fut_isin)
        /// </summary>
        public Int32 IsinId
        {
            get { return _isinId; }
            set
            {
                _isinId = value;
                OnPropertyChanged("IsinId");
            }
        }

        /// <summary>
        /// Код клиента
        /// </summary>
        public String ClientCode
        {
            get { return _clientCode; }
            set
            {
                _clientCode = value;
                OnPropertyChanged("ClientCode");
            }
        }

        /// <summary>
        /// Открытая позиция (кол-во)
        /// </summary>
        public Int32 OpenQty
        {
            get { return _openQty; }
            set
            {
                _openQty = value;
                OnPropertyChanged("OpenQty");
            }
        }

        /// <summary>
        /// Кол-во покупок
        /// </summary>
        public Int32 BuysQty
        {
            get { return _buysQty; }
            set
            {
                _buysQty = value;
                OnPropertyChanged("BuysQty");
            }
        }

        /// <summary>
        /// Кол-во продаж
        /// </summary>
        public Int32 SellsQty
        {
            get { return _sellsQty; }
            set
            {
                _sellsQty = value;
                OnPropertyChanged("SellsQty");
            }
        }

        /// <summary>
        /// Текущая позиция (кол-во)
        /// </summary>
        public Int32 Pos
        {
            get { return _pos; }
            set
            {
                _pos = value;
                OnPropertyChanged("Pos");
            }
        }

        /// <summary>
        /// Сумма выручки
        /// </summary>
        public Double NetVolumeRur
        {
            get { return _netVolumeRur; }
            set
            {
                _netVolumeRur = value;
                OnPropertyChanged("NetVolumeRur");
            }
        }

        /// <summary>
        /// Идентификатор последней сделки
        /// </summary>
        public Int64 LastDealId
        {
            get { return _lastDealId; }
            set
            {
                _lastDealId = value;
                OnPropertyChanged("LastDealId");
            }
        }

        /// <summary>
        /// Средневзвешенная цена
        /// </summary>
        public Double Waprice
        {
            get { return _waprice; }
            set
            {
                _waprice = value;
                OnPropertyChanged("Waprice");
            }
        }

        /// <summary>
        /// Used by Parse; ClientCode stays null here until SetValue or a caller sets it.
        /// </summary>
        public Table33FortsPosPositionModel()
        {
        }

        /// <summary> Запись из полей со значениями </summary>
        public Table33FortsPosPositionModel(List<FieldMessage> fields)
        {
            // Uses the same SetValue as Parse, so both construction paths read the same keys and
            // apply the same defaults.
            SetValue(FieldMessage.ToMessage(fields), fields);
        }

        /// <summary>
        /// Builds a fresh instance for each message, so no state carries over between rows. The
        /// fieldsName list is only passed on to SetValue.
        /// </summary>
        public static Table33FortsPosPositionModel Parse(StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            var msgPosPosition = new Table33FortsPosPositionModel();
            msgPosPosition.SetValue(mes, fieldsName);

            return msgPosPosition;
        }

        /// <summary>
        /// Runs the twelve setters in the order written, so OnPropertyChanged is called twelve
        /// times per row, and a listener may see some properties already updated while others still
        /// hold defaults.
        /// </summary>
        private void SetValue(StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            this.ReplId = (long?)mes["replID"] ?? 0L;
            this.ReplRev = (long?)mes["replRev"] ?? 0L;
            this.ReplAct = (long?)mes["replAct"] ?? 0L;
            // A null isin_id becomes 0, which is then stored as though it were an instrument id.
            this.IsinId = (int?)mes["isin_id"] ?? 0;
            // A null client_code becomes "", so ClientCode is never null once SetValue has run.
            this.ClientCode = (string)mes["client_code"] ?? "";
            this.OpenQty = (int?)mes["open_qty"] ?? 0;
            this.BuysQty = (int?)mes["buys_qty"] ?? 0;
            this.SellsQty = (int?)mes["sells_qty"] ?? 0;
            // Pos is read straight from the pos column and is not computed from OpenQty, BuysQty
            // and SellsQty. Like them, it falls back to 0 when null.
            this.Pos = (int?)mes["pos"] ?? 0;
            this.NetVolumeRur = (double?)mes["net_volume_rur"] ?? 0;
            // The deal id goes through a long? cast and the quantities through int? casts. Each
            // falls back to 0 when null, so an absent last deal reads as id 0.
            this.LastDealId = (long?)mes["last_deal_id"] ?? 0L;
            this.Waprice = (double?)mes["waprice"] ?? 0;
        }
    }
}
