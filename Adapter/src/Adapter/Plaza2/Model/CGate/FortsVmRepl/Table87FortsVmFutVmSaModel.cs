/*
 * Holds one row of a replicated table keyed by instrument, session and settlement account,
 * carrying two money amounts, and fills it from a CGate stream message. Both Parse and the list
 * constructor make an empty record and hand it to SetValue, which walks the field descriptors with
 * a single reader and routes each value to a property by offset when the descriptor has one and by
 * name when it does not. Money values are divided by 100 as they are read. Setters skip the write
 * when the new value equals the current one.
 */
using System.Collections.Generic;
using ru.micexrts.cgate.message;
using BelbeNor;

namespace Adapter.Plaza2.Model.CGate.FortsVmRepl
{
    /// <summary>
    /// Дополнительные параметры для расчета вариационной маржи для операций со счетами исполнения для вариационной маржи фьючерсные контракыт
    /// </summary>
    public class Table87FortsVmFutVmSaModel : ViewModelBase
    {
        /*<field name="replID"                type="int64"    offset="0"  />*/
        private long _replId;
        /*<field name="replRev"               type="int64"    offset="8"  />*/
        private long _replRev;
        /*<field name="replAct"               type="int64"    offset="16" />*/
        private long _replAct;
        /*<field name="isin_id"               type="int32"    offset="24" />*/
        private int _isinId;
        /*<field name="sess_id"               type="int32"    offset="28" />*/
        private int _sessId;
        /*<field name="settlement_account"    type="string"   offset="32" />*/
        private string _settlementAccount;
        /*<field name="vm"                    type="money"    offset="36" scale="2" />*/
        private double _vm;
        /*<field name="vm_real"               type="money"    offset="52" scale="2" />*/
        private double _vmReal;

        /// <summary>
        /// номер записи
        /// </summary>
        public long ReplId
        {
            get { return _replId; }
            set
            {
                // Stores only a changed value and does nothing else; the other properties repeat
                // this pattern.
                if (_replId == value) return;
                _replId = value;
            }
        }

        /// <summary>
        /// номер ревизии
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
        /// 0/1 - insert/delete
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
        /// Идентификатор финансового инструмента
        /// </summary>
        public int IsinId
        {
            // Instrument id is kept as the raw int32; no lookup or range check happens here.
            get { return _isinId; }
            set
            {
                if (_isinId == value) return;
                _isinId = value;
            }
        }

        /// <summary>
        /// Идентификатор торговой сессии
        /// </summary>
        public int SessId
        {
            get { return _sessId; }
            set
            {
                if (_sessId == value) return;
                _sessId = value;
            }
        }

        /// <summary>
        /// Счет исполнения
        /// </summary>
        public string SettlementAccount
        {
            get { return _settlementAccount; }
            set
            {
                // String equality is by content, so an unchanged account keeps the field as it is;
                // null passes through.
                if (_settlementAccount == value) return;
                _settlementAccount = value;
            }
        }

        /// <summary>
        /// Сумма вариационной маржи риск-неттинга
        /// </summary>
        public double Vm
        {
            get { return _vm; }
            set
            {
                // Gets the scaled amount from SetValue and stores it only when not exactly equal
                // to the current double.
                if (_vm == value) return;
                _vm = value;
            }
        }

        /// <summary>
        /// Реальная сумма вариационной маржи риск-неттинга
        /// </summary>
        public double VmReal
        {
            get { return _vmReal; }
            set
            {
                if (_vmReal == value) return;
                _vmReal = value;
            }
        }

        #region Parse & Copy

        /// <summary>
        /// Produces an empty record, all zeros and nulls, for Parse to fill.
        /// </summary>
        public Table87FortsVmFutVmSaModel()
        {
        }

        /// <summary> Запись из полей со значениями </summary>
        public Table87FortsVmFutVmSaModel(List<FieldMessage> fields)
        {
            // The descriptor list is turned into a message by ToMessage and then reused to choose
            // which properties to read from it.
            SetValue(FieldMessage.ToMessage(fields), fields);
        }

        /// <summary>
        /// Builds a record from a received message; properties not covered by the descriptors stay
        /// at their defaults.
        /// </summary>
        public static Table87FortsVmFutVmSaModel Parse(StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            var rec = new Table87FortsVmFutVmSaModel();
            rec.SetValue(mes, fieldsName);
            return rec;
        }

        private void SetValue(StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            // Disposed at the end of the using block, so reads are confined to the loop inside.
            using (var reader = mes.Reader())
            {
                // List order is kept; for two descriptors mapping to one property the later one
                // wins, and unmatched ones are ignored.
                foreach (var field in fieldsName)
                {
                    // Name matching applies only when the descriptor has no offset; otherwise the
                    // name is not consulted.
                    if (field.Offset == null)
                        switch (field.Name)
                        {
                            /*<field name="replID"                type="int64"    offset="0"  />*/
                            case "replID":
                                // The reader is always asked by name, through a new descriptor
                                // that carries nothing else.
                                ReplId = reader.Get(new FieldMessage("replID"));
                                break;
                            /*<field name="replRev"               type="int64"    offset="8"  />*/
                            case "replRev":
                                ReplRev = reader.Get(new FieldMessage("replRev"));
                                break;
                            /*<field name="replAct"               type="int64"    offset="16" />*/
                            case "replAct":
                                ReplAct = reader.Get(new FieldMessage("replAct"));
                                break;
                            /*<field name="isin_id"               type="int32"    offset="24" />*/
                            case "isin_id":
                                IsinId = reader.Get(new FieldMessage("isin_id"));
                                break;
                            /*<field name="sess_id"               type="int32"    offset="28" />*/
                            case "sess_id":
                                SessId = reader.Get(new FieldMessage("sess_id"));
                                break;
                            /*<field name="settlement_account"    type="string"   offset="32" />*/
                            case "settlement_account":
                                // The settlement account is a string field at offset 32 in the
                                // layout and is stored as returned, without trimming.
                                SettlementAccount = reader.Get(new FieldMessage("settlement_account"));
                                break;
                            /*<field name="vm"                    type="money"    offset="36" scale="2" />*/
                            case "vm":
                                // Two-decimal money: a raw 2500 becomes 25.0; the decimal division
                                // is exact before the conversion to double.
                                Vm = (double) ((decimal) reader.Get(new FieldMessage("vm"))/(decimal) 100.0);
                                break;
                            /*<field name="vm_real"               type="money"    offset="52" scale="2" />*/
                            case "vm_real":
                                // Same scaling as vm, done separately, so the two amounts do not
                                // depend on each other.
                                VmReal = (double) ((decimal) reader.Get(new FieldMessage("vm_real"))/(decimal) 100.0);
                                break;
                        }

                    else
                        switch ((int)field.Offset)
                        {
                            /*<field name="replID"                type="int64"    offset="0"  />*/
                            case 0:
                                // Layout offsets are 0, 8 and 16 for the 64-bit replication
                                // fields, 24 and 28 for the ids, 32 for the account, 36 for vm and
                                // 52 for vm_real; the read still goes by name.
                                ReplId = reader.Get(new FieldMessage("replID"));
                                break;
                            /*<field name="replRev"               type="int64"    offset="8"  />*/
                            case 8: 
                                ReplRev = reader.Get(new FieldMessage("replRev"));
                                break;
                            /*<field name="replAct"               type="int64"    offset="16" />*/
                            case 16:
                                ReplAct = reader.Get(new FieldMessage("replAct"));
                                break;
                            /*<field name="isin_id"               type="int32"    offset="24" />*/
                            case 24:
                                IsinId = reader.Get(new FieldMessage("isin_id"));
                                break;
                            /*<field name="sess_id"               type="int32"    offset="28" />*/
                            case 28:
                                SessId = reader.Get(new FieldMessage("sess_id"));
                                break;
                            /*<field name="settlement_account"    type="string"   offset="32" />*/
                            case 32:
                                SettlementAccount = reader.Get(new FieldMessage("settlement_account"));
                                break;
                            /*<field name="vm"                    type="money"    offset="36" scale="2" />*/
                            case 36:
                                // Same conversion as the name branch: a raw -99 gives -0.99.
                                Vm = (double) ((decimal) reader.Get(new FieldMessage("vm"))/(decimal) 100.0);
                                break;
                            /*<field name="vm_real"               type="money"    offset="52" scale="2" />*/
                            case 52:
                                // Offset 52 is the last case; any other offset falls through the
                                // switch without setting anything.
                                VmReal = (double) ((decimal) reader.Get(new FieldMessage("vm_real"))/(decimal) 100.0);
                                break;
                        }
                }
            }
        }

        #endregion
    }
}
