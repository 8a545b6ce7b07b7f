/*
 * Holds one row of an aggregated order-book table and fills it from named fields. The list
 * constructor and Parse both route into SetValue. SetValue walks the field list and copies each
 * recognised value into the property whose case-sensitive name it matches. Values come from each
 * field's own Value. Names not in the switch are ignored, so an absent field leaves its property
 * at its default.
 */
using System;
using System.Collections.Generic;
using BelbeNor;
namespace Adapter.Plaza2.Model.CGate.FortsFutAgrGlass
{
    /// <summary>
    /// Сводная таблица заявок.
    /// </summary>
    public class Table32FortsFutAgrGlassModel : ViewModelBase
    {
        private long _replId;

        /// <summary>
        /// Номер записи в таблице.
        /// </summary>
        public long ReplId { get; set; }

        private long _replRev;

        /// <summary>
        /// Номер ревизии записи.
        /// </summary>
        public long ReplRev { get; set; }

        private long _replAct;

        /// <summary>
        /// Признак активности записи.
        /// </summary>
        public long ReplAct { get; set; }

        private int _isinId;

        /// <summary>
        /// Internal FUTTRADE instrument identifier.
        /// </summary>
        public int IsinId { get; set; }

        private double _price;

        /// <summary>
        /// Sum of orders price.
        /// </summary>
        public double Price { get; set; }

        private long _volume;

        /// <summary>
        /// Sum of quantity of contracts in corresponding direction order book.
        /// </summary>
        public long Volume { get; set; }

        private DateTime _moment;

        /// <summary>
        /// Moment of record creation.
        /// </summary>
        public DateTime Moment { get; set; }

        private int _dir;

        /// <summary>
        /// Direction in lot tables: (1 buy, 2 sell).
        /// </summary>
        public int Dir { get; set; }

        /// <summary>
        /// Leaves every number at zero and Moment at DateTime.MinValue; Parse starts from this
        /// state.
        /// </summary>
        public Table32FortsFutAgrGlassModel()
        {
        }

        /// <summary> Запись из полей со значениями </summary>
        public Table32FortsFutAgrGlassModel(List<FieldMessage> fields)
        {
            // The list drives which properties are set; the result of FieldMessage.ToMessage is
            // passed along as the message argument.
            SetValue(FieldMessage.ToMessage(fields), fields);
        }

        /// <summary>
        /// Builds an empty instance and lets SetValue fill it, so names missing from fieldsName
        /// keep their defaults.
        /// </summary>
        public static Table32FortsFutAgrGlassModel Parse(ru.micexrts.cgate.message.StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            var f = new Table32FortsFutAgrGlassModel();
            f.SetValue(mes, fieldsName);
            return f;
        }

        private void SetValue(ru.micexrts.cgate.message.StreamDataMessage mes, List<FieldMessage> fieldsName)
        {

            // Fields are applied in list order, so a name given twice ends with the later value.
            for (int i = 0; i < fieldsName.Count; i++)
            {
                var field = fieldsName[i];
                // Held as dynamic, so each case converts at run time, and a null or
                // non-convertible value throws at that case's conversion.
                dynamic value = field.Value;
                switch (field.Name)
                {
                    case "replID":
                        {
                            // The cast binds on the run-time type, so a boxed int widens to long;
                            // for example, 7 stored as int gives ReplId 7.
                            ReplId = (long)value;
                            break;
                        }
                    case "replRev":
                        {
                            ReplRev = (long)value;
                            break;
                        }
                    case "replAct":
                        {
                            ReplAct = (long)value;
                            break;
                        }
                    case "isin_id":
                        {
                            IsinId = (int)value;
                            break;
                        }
                    case "price":
                        {
                            // Without a cast only implicit conversions to double apply; for
                            // example, a long 125 becomes 125.0.
                            Price = value;
                            break;
                        }
                    case "volume":
                        {
                            Volume = (long)value;
                            break;
                        }
                    case "moment":
                        {
                            // The value must already be a DateTime at run time, since no
                            // conversion is written.
                            Moment = value;
                            break;
                        }
                    case "dir":
                        {
                            // Stored as given, with no check that it is 1 or 2.
                            Dir = (int)value;
                            break;
                        }

                }
            }
        }

    }
}
