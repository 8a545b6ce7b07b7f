/*
 * Holds one replicated bond-registry row as a bindable object, and every property setter except
 * ServerTime raises a change notification named after its property. Rows arrive in two ways. Parse
 * fills a fresh instance from a live StreamDataMessage. The list constructor first turns the field
 * list into a message with FieldMessage.ToMessage and then reads it the same way. Both paths end
 * in SetValue, which reads eleven columns by position and then stamps ServerTime.
 */
using ru.micexrts.cgate.message;
using System;
using System.Collections.Generic;
using System.Text;

namespace Adapter.Plaza2.Model.CGate.FortsFutInfoRepl
{
    /// <summary>
    /// Реестр облигаций
    /// </summary>
    public class Table41FortsFutInfoFutBondRegistryModel : BelbeNor.ViewModelBase
    {
        #region Поля
        private Int64 _replId;
        private Int64 _replRev;
        private Int64 _replAct;
        private Int32 _bondId;
        private String _smallName;
        private String _shortIsin;
        private String _name;
        private DateTime _dateRedempt;
        private Double _nominal;
        private Int32 _bondType;
        private Int32 _yearBase;
        #endregion
        /// <summary>
        /// Each name string passed to OnPropertyChanged is typed by hand, so renaming a property
        /// without editing its string leaves the notification under the old name.
        /// </summary>
        public Int64 ReplId { get { return _replId; } set { _replId = value; OnPropertyChanged("ReplId"); } }
        public Int64 ReplRev { get { return _replRev; } set { _replRev = value; OnPropertyChanged("ReplRev"); } }
        public Int64 ReplAct { get { return _replAct; } set { _replAct = value; OnPropertyChanged("ReplAct"); } }
        public Int32 BondId { get { return _bondId; } set { _bondId = value; OnPropertyChanged("BondId"); } }
        public String SmallName { get { return _smallName; } set { _smallName = value; OnPropertyChanged("SmallName"); } }
        public String ShortIsin { get { return _shortIsin; } set { _shortIsin = value; OnPropertyChanged("ShortIsin"); } }
        public String Name { get { return _name; } set { _name = value; OnPropertyChanged("Name"); } }
        public DateTime DateRedempt { get { return _dateRedempt; } set { _dateRedempt = value; OnPropertyChanged("DateRedempt"); } }
        public Double Nominal { get { return _nominal; } set { _nominal = value; OnPropertyChanged("Nominal"); } }
        public Int32 BondType { get { return _bondType; } set { _bondType = value; OnPropertyChanged("BondType"); } }
        public Int32 YearBase { get { return _yearBase; } set { _yearBase = value; OnPropertyChanged("YearBase"); } }

        /// <summary> Время сервера, когда пришла запись </summary>
        public DateTime ServerTime { get; set; }

        /// <summary>
        /// Leaves every field at its default, with null strings and DateTime.MinValue, until Parse
        /// overwrites them through SetValue.
        /// </summary>
        public Table41FortsFutInfoFutBondRegistryModel()
        {
        }

        /// <summary> Запись из полей со значениями </summary>
        public Table41FortsFutInfoFutBondRegistryModel(List<FieldMessage> fields)
        {
            // The one list supplies both the values and the names, so its order must match the
            // order SetValue reads.
            SetValue(FieldMessage.ToMessage(fields), fields);
        }

        public static Table41FortsFutInfoFutBondRegistryModel Parse(StreamDataMessage mes,
            List<FieldMessage> fieldsName)
        {
            var item = new Table41FortsFutInfoFutBondRegistryModel();
            item.SetValue(mes, fieldsName);
            return item;
        }

        private void SetValue(StreamDataMessage mes,
            List<FieldMessage> fieldsName)
        {
            // Columns are taken by index, not looked up by name, so fieldsName needs at least
            // eleven entries in schema order. With a shorter list the indexer throws partway
            // through, after earlier properties are already set. For example, index 10 feeds
            // YearBase.
            ReplId = mes.GetI64(fieldsName[0]._name);
            ReplRev = mes.GetI64(fieldsName[1]._name);
            ReplAct = mes.GetI64(fieldsName[2]._name);
            BondId = mes.GetInt(fieldsName[3]._name);
            SmallName = mes.GetString(fieldsName[4]._name);
            ShortIsin = mes.GetString(fieldsName[5]._name);
            Name = mes.GetString(fieldsName[6]._name);
            DateRedempt = mes.GetTime(fieldsName[7]._name);
            Nominal = mes.GetDouble(fieldsName[8]._name);
            BondType = mes.GetInt(fieldsName[9]._name);
            YearBase = mes.GetInt(fieldsName[10]._name);

            // This runs last because GetCurrentTime receives the ReplId just read; above that
            // assignment it would get zero on a fresh instance.
            ServerTime = Adapter.GetCurrentTime(this.ReplId, this.GetType());
        }
    }
}
