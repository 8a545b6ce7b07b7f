/*
 * Holds one row of a replicated stream table keyed by a settlement account, as a record whose
 * setters store the value and then call the inherited OnPropertyChanged with the property name.
 * Static Parse, taking a StreamDataMessage, and the constructor, taking a List<FieldMessage>
 * converted by FieldMessage.ToMessage, both fill the row through the private SetValue. SetValue
 * maps each column key to its property and replaces null values with 0 or an empty string.
 */
using System;
using System.Collections.Generic;
using ru.micexrts.cgate;
using ru.micexrts.cgate.message;
using BelbeNor;

namespace Adapter.Plaza2.Model.CGate.FortsPartRepl
{
    public class Table36FortsPartPartSaModel:ViewModelBase
    {
        private long _replId;
        private long _replRev;
        private long _replAct;
        private string _settlementAccount;
        private double _moneyAmount;
        private double _moneyFree;
        private double _pledgeAmount;
        private double _moneyPledgeAmount;
        private double _liquidityRatio;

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
        /// Расчетный счет.
        /// </summary>
        public String SettlementAccount
        {
            get { return _settlementAccount; }
            set
            {
                _settlementAccount = value;
                OnPropertyChanged("SettlementAccount");
            }
        }

        /// <summary>
        /// Сумма денежных средств на текущий клиринг.
        /// </summary>
        public Double MoneyAmount
        {
            get { return _moneyAmount; }
            set
            {
                _moneyAmount = value;
                OnPropertyChanged("MoneyAmount");
            }
        }

        /// <summary>
        /// Свободные денежные средства.
        /// </summary>
        public Double MoneyFree
        {
            get { return _moneyFree; }
            set
            {
                _moneyFree = value;
                OnPropertyChanged("MoneyFree");
            }
        }

        /// <summary>
        /// Сумма залога на текущий клиринг.
        /// </summary>
        public Double PledgeAmount
        {
            get { return _pledgeAmount; }
            set
            {
                _pledgeAmount = value;
                OnPropertyChanged("PledgeAmount");
            }
        }

        /// <summary>
        /// Filled by SetValue from money_pledge_amount; 0 when that value is null.
        /// </summary>
        public Double MoneyPledgeAmount
        {
            get { return _moneyPledgeAmount; }
            set
            {
                _moneyPledgeAmount = value;
                OnPropertyChanged("MoneyPledgeAmount");
            }
        }

        /// <summary>
        /// Filled by SetValue from liquidity_ratio; 0 when that value is null, which cannot be told
        /// apart from a real zero ratio.
        /// </summary>
        public Double LiquidityRatio
        {
            get { return _liquidityRatio; }
            set
            {
                _liquidityRatio = value;
                OnPropertyChanged("LiquidityRatio");
            }
        }

        public Table36FortsPartPartSaModel()
        {
        }

        /// <summary> Запись из полей со значениями </summary>
        public Table36FortsPartPartSaModel(List<FieldMessage> fields)
        {
            // Shares SetValue with Parse, so a row built from a field list and one built from a
            // message get identical keys and defaults.
            SetValue(FieldMessage.ToMessage(fields), fields);
        }

        /// <summary>
        /// Returns a new instance per call; the fieldsName list is passed on to SetValue unchanged.
        /// </summary>
        public static Table36FortsPartPartSaModel Parse(StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            var msgSpareAcount = new Table36FortsPartPartSaModel();
            msgSpareAcount.SetValue(mes, fieldsName);

            return msgSpareAcount;
        }

        /// <summary>
        /// Writes the nine properties in order through their setters, so OnPropertyChanged is
        /// called nine times per row.
        /// </summary>
        private void SetValue(StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            this.ReplId = (long?)mes["replID"] ?? 0L;
            this.ReplRev = (long?)mes["replRev"] ?? 0L;
            this.ReplAct = (long?)mes["replAct"] ?? 0L;
            // The stream key is settl_account, spelled differently from the property name. A null
            // value becomes "", so SettlementAccount is never null after SetValue, though it is
            // null on a model that was never filled.
            this.SettlementAccount = (string)mes["settl_account"] ?? "";
            this.MoneyAmount = (double?)mes["money_amount"] ?? 0;
            this.MoneyFree = (double?) mes["money_free"] ?? 0;
            this.PledgeAmount = (double?) mes["pledge_amount"] ?? 0;
            this.MoneyPledgeAmount = (double?) mes["money_pledge_amount"] ?? 0;
            this.LiquidityRatio = (double?) mes["liquidity_ratio"] ?? 0;
        }
    }
}
