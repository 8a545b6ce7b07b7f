/*
 * Holds one row of currency-pair price-change settings. The list constructor and Parse both hand a
 * message and a field list to SetValue. SetValue takes only names from the list and reads each
 * value from the message by that name. Names outside the switch are skipped, and the two currency
 * strings are assigned only when they are non-empty.
 */
using System;
using System.Collections.Generic;
using BelbeNor;

namespace Adapter.Plaza2.Model.CGate.FortsFutInfoRepl
{
    /// <summary>
    /// Параметры расчета срочного рынка.
    /// </summary>
    public class Table58FortsFutInfoRatesModel : ViewModelBase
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

        private int _rateId;

        /// <summary>
        /// Внутренний идентификатор записи.
        /// </summary>
        public int RateId { get; set; }

        private string _currBase;

        /// <summary>
        /// Базовая валюта.
        /// </summary>
        public string CurrBase { get; set; }

        private string _currCoupled;

        /// <summary>
        /// Сопряженная валюта.
        /// </summary>
        public string CurrCoupled { get; set; }

        private double _radius;

        /// <summary>
        /// Радиус изменения цены.
        /// </summary>
        public double Radius { get; set; }

        /// <summary>
        /// Numbers start at zero and both currency strings start as null.
        /// </summary>
        public Table58FortsFutInfoRatesModel()
        {
        }

        /// <summary> Запись из полей со значениями </summary>
        public Table58FortsFutInfoRatesModel(List<FieldMessage> fields)
        {
            // The message argument is built by FieldMessage.ToMessage from the same list, so
            // values and names come from one source.
            SetValue(FieldMessage.ToMessage(fields), fields);
        }

        /// <summary>
        /// Creates a default instance before filling it, so fields absent from fieldsName keep zero
        /// or null.
        /// </summary>
        public static Table58FortsFutInfoRatesModel Parse(ru.micexrts.cgate.message.StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            var f = new Table58FortsFutInfoRatesModel();
            f.SetValue(mes, fieldsName);
            return f;
        }

        private void SetValue(ru.micexrts.cgate.message.StreamDataMessage mes, List<FieldMessage> fieldsName)
        {

            // Processed in list order, so a repeated name leaves the last value read.
            for (int i = 0; i < fieldsName.Count; i++)
            {
                var field = fieldsName[i];
                // Values are looked up in mes by the field's name; field.Value is not consulted
                // here.
                dynamic value = mes[field.Name];
                switch (field.Name)
                {
                    case "replID":
                        {
                            // The dynamic cast binds on the run-time type, so a boxed int widens
                            // to long, while null throws.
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
                    case "rate_id":
                        {
                            RateId = (int)value;
                            break;
                        }
                    case "currbase":
                        {
                            // A null or empty currency leaves CurrBase unchanged, so a record from
                            // Parse keeps null; the dynamic call also needs value to be a string
                            // at run time.
                            if (!String.IsNullOrEmpty(value))
                                CurrBase = value;
                            break;
                        }
                    case "currcoupled":
                        {
                            if (!String.IsNullOrEmpty(value))
                                CurrCoupled = value;
                            break;
                        }
                    case "radius":
                        {
                            // Assigned without a cast, so the value must convert implicitly to
                            // double; for example, an int 5 becomes 5.0.
                            Radius = value;
                            break;
                        }

                }
            }
        }
    }
}
