/*
 * Holds one row of a replicated stream table as a record whose properties each store a backing
 * field and then call the inherited OnPropertyChanged with the property's name. A row is filled in
 * one of two ways. The static Parse takes a StreamDataMessage. The constructor takes a
 * List<FieldMessage> and first turns it into a message with FieldMessage.ToMessage. Both paths end
 * in the private SetValue, which reads every column by its stream key, writes it through the
 * public setters in a fixed order, and turns null values into 0 or an empty string.
 */
using System;
using System.Collections.Generic;
using ru.micexrts.cgate;
using ru.micexrts.cgate.message;
using BelbeNor;

namespace Adapter.Plaza2.Model.CGate.FortsPartRepl
{
    public class Table35FortsPartPartModel: ViewModelBase
    {
        /// <summary>
        /// Backing fields, one per column. In the shown code they are only ever assigned through
        /// the property setters, so every assignment made by SetValue also reaches
        /// OnPropertyChanged.
        /// </summary>
        private long _replId;
        private long _replRev;
        private long _replAct;
        /// <summary>
        /// Stays null on a model built with the parameterless constructor until something sets it;
        /// SetValue never leaves it null.
        /// </summary>
        private string _clientCode;
        private double _coeffGo;
        private double _coeffLiquidity;
        private double _moneyOld;
        private double _moneyAmount;
        private double _moneyFree;
        private double _moneyBlocked;
        private double _pledgeOld;
        private double _pledgeAmount;
        private double _pledgeFree;
        private double _pledgeBlocked;
        private double _vmReserve;
        private double _vmIntercl;
        private double _fee;
        private double _feeReserve;
        private int _isAutoUpdateLimit;
        private int _noFutDiscount;
        private int _limitsSet;
        private double _premium;
        private double _premiumOrderReserve;
        private double _balanceMoney;
        private double _vmOrderReserve;
        private double _moneyPledgeAmount;
        private int _numClr2Delivery;
        private double _expWeight;

        /// <summary>
        /// Номер версии в таблице репликации.
        /// </summary>
        public Int64 ReplId
        {
            get { return _replId; }
            // Assigns first and then calls OnPropertyChanged, so anything reacting to the call
            // reads the new value. There is no equality check, so the call happens even when the
            // value is unchanged.
            set
            {
                _replId = value;
                // The name is a string literal the compiler does not check. Renaming the property
                // leaves this string stale unless it is changed too, and the same holds for every
                // setter below.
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
        /// Код клиента.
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
        /// Коэффициент обеспечения рисков.
        /// </summary>
        public Double CoeffGo
        {
            get { return _coeffGo; }
            set
            {
                _coeffGo = value;
                OnPropertyChanged("CoeffGo");
            }
        }

        /// <summary>
        /// Ликвидность.
        /// </summary>
        public Double CoeffLiquidity
        {
            get { return _coeffLiquidity; }
            set
            {
                _coeffLiquidity = value;
                OnPropertyChanged("CoeffLiquidity");
            }
        }

        /// <summary>
        /// Сумма денежных средств на начало дня.
        /// </summary>
        public Double MoneyOld
        {
            get { return _moneyOld; }
            set
            {
                _moneyOld = value;
                OnPropertyChanged("MoneyOld");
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
        /// Заблокированные денежные средства на ВМ/Клиринг.
        /// </summary>
        public Double MoneyBlocked
        {
            get { return _moneyBlocked; }
            set
            {
                _moneyBlocked = value;
                OnPropertyChanged("MoneyBlocked");
            }
        }

        /// <summary>
        /// Сумма залога на начало дня.
        /// </summary>
        public Double PledgeOld
        {
            get { return _pledgeOld; }
            set
            {
                _pledgeOld = value;
                OnPropertyChanged("PledgeOld");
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
        /// Свободный залог.
        /// </summary>
        public Double PledgeFree
        {
            get { return _pledgeFree; }
            set
            {
                _pledgeFree = value;
                OnPropertyChanged("PledgeFree");
            }
        }

        /// <summary>
        /// Заблокированный залог на ВМ/Клиринг.
        /// </summary>
        public Double PledgeBlocked
        {
            get { return _pledgeBlocked; }
            set
            {
                _pledgeBlocked = value;
                OnPropertyChanged("PledgeBlocked");
            }
        }

        /// <summary>
        /// Резерв на уплату вариационной маржи.
        /// </summary>
        public Double VmReserve
        {
            get { return _vmReserve; }
            set
            {
                _vmReserve = value;
                OnPropertyChanged("VmReserve");
            }
        }

        /// <summary>
        /// Вариационная маржа на промклиринге.
        /// </summary>
        public Double VmIntercl
        {
            get { return _vmIntercl; }
            set
            {
                _vmIntercl = value;
                OnPropertyChanged("VmIntercl");
            }
        }

        /// <summary>
        /// Комиссия по сделкам за расчетный период.
        /// </summary>
        public Double Fee
        {
            get { return _fee; }
            set
            {
                _fee = value;
                OnPropertyChanged("Fee");
            }
        }

        /// <summary>
        /// Резерв комиссии.
        /// </summary>
        public Double FeeReserve
        {
            get { return _feeReserve; }
            set
            {
                _feeReserve = value;
                OnPropertyChanged("FeeReserve");
            }
        }

        /// <summary>
        /// Признак автоматического обновления лимитов. 0 - выкл, 1 - вкл
        /// </summary>
        public Int32 IsAutoUpdateLimit
        {
            get { return _isAutoUpdateLimit; }
            set
            {
                _isAutoUpdateLimit = value;
                OnPropertyChanged("IsAutoUpdateLimit");
            }
        }

        /// <summary>
        /// Признак запрета обработки режима "без скидок".
        /// </summary>
        public Int32 NoFutDiscount
        {
            get { return _noFutDiscount; }
            set
            {
                _noFutDiscount = value;
                OnPropertyChanged("NoFutDiscount");
            }
        }

        /// <summary>
        /// Установили лимиты.
        /// </summary>
        public Int32 LimitsSet
        {
            get { return _limitsSet; }
            set
            {
                _limitsSet = value;
                OnPropertyChanged("LimitsSet");
            }
        }

        /// <summary>
        /// Свободные терминальные деньги.
        /// </summary>
        public Double Premium
        {
            get { return _premium; }
            set
            {
                _premium = value;
                OnPropertyChanged("Premium");
            }
        }

        /// <summary>
        /// Резерв необходимых терминальных денег.
        /// </summary>
        public Double PremiumOrderReserve
        {
            get { return _premiumOrderReserve; }
            set
            {
                _premiumOrderReserve = value;
                OnPropertyChanged("PremiumOrderReserve");
            }
        }

        /// <summary>
        /// Расширенный лимит по деньгам (МБК).
        /// </summary>
        public Double BalanceMoney
        {
            get { return _balanceMoney; }
            set
            {
                _balanceMoney = value;
                OnPropertyChanged("BalanceMoney");
            }
        }

        /// <summary>
        /// Резерв начисленной ВМ, не списанной с счета.
        /// </summary>
        public Double VmOrderReserve
        {
            get { return _vmOrderReserve; }
            set
            {
                _vmOrderReserve = value;
                OnPropertyChanged("VmOrderReserve");
            }
        }

        /// <summary>
        /// Filled by SetValue from the money_pledge_amount key; 0 when that value is null.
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
        /// Filled by SetValue from num_clr2_delivery through an int? cast; 0 when that value is
        /// null.
        /// </summary>
        public Int32 NumClr2Delivery
        {
            get { return _numClr2Delivery; }
            set
            {
                _numClr2Delivery = value;
                OnPropertyChanged("NumClr2Delivery");
            }
        }

        /// <summary>
        /// Filled by SetValue from exp_weight; 0 when that value is null.
        /// </summary>
        public Double ExpWeight
        {
            get { return _expWeight; }
            set
            {
                _expWeight = value;
                OnPropertyChanged("ExpWeight");
            }
        }

        /// <summary>
        /// Leaves every numeric field at 0 and ClientCode at null; Parse uses it and then fills the
        /// fields through SetValue.
        /// </summary>
        public Table35FortsPartPartModel()
        {
        }

        /// <summary> Запись из полей со значениями </summary>
        public Table35FortsPartPartModel(List<FieldMessage> fields)
        {
            // Goes through the same SetValue as Parse, so both ways of building a row read the
            // same keys and apply the same defaults.
            SetValue(FieldMessage.ToMessage(fields), fields);
        }

        /// <summary>
        /// Each call creates a new instance, so rows parsed from successive messages share no
        /// state. The fieldsName list is handed on unchanged to SetValue.
        /// </summary>
        public static Table35FortsPartPartModel Parse(StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            var msgPart = new Table35FortsPartPartModel();
            msgPart.SetValue(mes, fieldsName);

            return msgPart;
        }

        /// <summary>
        /// Assignments run top to bottom through the setters, so OnPropertyChanged is called 28
        /// times per row, once per property, in the order written here. The keys are the stream's
        /// column names, not the property names. For example, the three replication keys are
        /// written replID, replRev and replAct, while the rest are lower case with underscores.
        /// </summary>
        private void SetValue(StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            this.ReplId = (long?)mes["replID"] ?? 0L;
            this.ReplRev = (long?)mes["replRev"] ?? 0L;
            // A null replAct becomes 0. By the ReplAct comment, 0 is the code for an inserted row,
            // so an absent value reads the same as a real insert.
            this.ReplAct = (long?)mes["replAct"] ?? 0L;
            // A null client_code becomes "" here, so ClientCode is never null after SetValue,
            // unlike on an unfilled model.
            this.ClientCode = (string)mes["client_code"] ?? "";
            // The double columns fall back to the int literal 0, which converts to 0.0. A zero in
            // any of these properties can mean either a real zero or a missing value.
            this.CoeffGo = (double?)mes["coeff_go"] ?? 0;
            this.CoeffLiquidity = (double?)mes["coeff_liquidity"] ?? 0;
            this.MoneyOld = (double?)mes["money_old"] ?? 0;
            this.MoneyAmount = (double?) mes["money_amount"] ?? 0;
            this.MoneyFree = (double?) mes["money_free"] ?? 0;
            this.MoneyBlocked = (double?) mes["money_blocked"] ?? 0;
            this.PledgeOld = (double?) mes["pledge_old"] ?? 0;
            this.PledgeAmount = (double?) mes["pledge_amount"] ?? 0;
            this.PledgeFree = (double?) mes["pledge_free"] ?? 0;
            this.PledgeBlocked = (double?) mes["pledge_blocked"] ?? 0;
            this.VmReserve = (double?) mes["vm_reserve"] ?? 0;
            this.VmIntercl = (double?) mes["vm_intercl"] ?? 0;
            this.Fee = (double?) mes["fee"] ?? 0;
            this.FeeReserve = (double?) mes["fee_reserve"] ?? 0;
            // These three flags are read through int? casts, unlike the money columns. A null
            // is_auto_update_limit gives 0, which by the property's comment means automatic limit
            // update is off.
            this.IsAutoUpdateLimit = (int?) mes["is_auto_update_limit"] ?? 0;
            this.NoFutDiscount = (int?) mes["no_fut_discount"] ?? 0;
            this.LimitsSet = (int?) mes["limits_set"] ?? 0;
            this.Premium = (double?) mes["premium"] ?? 0;
            this.PremiumOrderReserve = (double?) mes["premium_order_reserve"] ?? 0;
            this.BalanceMoney = (double?) mes["balance_money"] ?? 0;
            this.VmOrderReserve = (double?) mes["vm_order_reserve"] ?? 0;
            this.MoneyPledgeAmount = (double?)mes["money_pledge_amount"] ?? 0;
            this.NumClr2Delivery = (int?)mes["num_clr2_delivery"] ?? 0;
            this.ExpWeight = (double?)mes["exp_weight"] ?? 0;
        }
    }
}
