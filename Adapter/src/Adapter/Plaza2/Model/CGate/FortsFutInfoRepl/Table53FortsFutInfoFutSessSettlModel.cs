/*
 * Holds one row of session settlement data as bindable properties and fills it from a CGate stream
 * message. Parse and the list constructor both pass a message and a list of field descriptors to
 * SetValue. SetValue matches each descriptor by tag name and copies the value read at that
 * descriptor's tag index into the matching property. Every setter stores the value and raises
 * OnPropertyChanged with the property's name, so each assignment made while filling produces one
 * change notification. Properties whose tags are not in the list keep their defaults: zero, null
 * for Isin, and default(DateTime) for DateClr.
 */
using System;
using System.Collections.Generic;
using BelbeNor;
using ru.micexrts.cgate.message;
using Message = ru.micexrts.cgate.message.Message;

namespace Adapter.Plaza2.Model.CGate.FortsFutInfoRepl
{
    public class Table53FortsFutInfoFutSessSettlModel : ViewModelBase
    {
        private Int64 _replId;
        public Int64 ReplId
        {
            get
            {
                return _replId;
            }
            set
            {
                _replId = value;

                // The string must equal the property name exactly, because a typo still compiles
                // but notifies listeners of a property that does not exist. There is no equality
                // check, so assigning the same value again still raises a notification.
                OnPropertyChanged("ReplId");
            }
        }

        private Int64 _replRev;
        public Int64 ReplRev
        {
            get
            {
                return _replRev;
            }
            set
            {
                _replRev = value;

                OnPropertyChanged("ReplRev");
            }
        }

        private Int64 _replAct;
        public Int64 ReplAct
        {
            get
            {
                return _replAct;
            }
            set
            {
                _replAct = value;

                OnPropertyChanged("ReplAct");
            }
        }

        private Int32 _sessId;
        public Int32 SessId
        {
            get
            {
                return _sessId;
            }
            set
            {
                _sessId = value;

                OnPropertyChanged("SessId");
            }
        }

        /// <summary>
        /// Filled by calling getAsDate on a SecondsType field, unlike the numeric properties, which
        /// copy a raw Value.
        /// </summary>
        private DateTime _dateClr;
        public DateTime DateClr
        {
            get
            {
                return _dateClr;
            }
            set
            {
                _dateClr = value;

                OnPropertyChanged("DateClr");
            }
        }

        private string _isin;
        public string Isin
        {
            get
            {
                return _isin;
            }
            set
            {
                _isin = value;

                OnPropertyChanged("Isin");
            }
        }

        private Int32 _isinId;
        public Int32 IsinId
        {
            get
            {
                return _isinId;
            }
            set
            {
                _isinId = value;

                OnPropertyChanged("IsinId");
            }
        }

        /// <summary>
        /// Holds the Value of a PriceType field as a double.
        /// </summary>
        private double _settlPrice;
        public double SettlPrice
        {
            get
            {
                return _settlPrice;
            }
            set
            {
                _settlPrice = value;

                OnPropertyChanged("SettlPrice");
            }
        }

        /// <summary>
        /// Leaves every property at its default; Parse starts from this and then fills the row.
        /// </summary>
        public Table53FortsFutInfoFutSessSettlModel()
        {
        }

        /// <summary> Запись из полей со значениями </summary>
        public Table53FortsFutInfoFutSessSettlModel(List<FieldMessage> fields)
        {
            // The same list serves twice: FieldMessage.ToMessage turns it into the message that
            // values are read from, and it is also the descriptor list whose TagName and TagIndex
            // drive each read.
            SetValue(FieldMessage.ToMessage(fields), fields);
        }

        /// <summary>
        /// Builds a fresh row from a live stream message. Values come from mes, while fieldsName
        /// only says which tag name sits at which index; no existing row is changed.
        /// </summary>
        public static Table53FortsFutInfoFutSessSettlModel Parse(StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            var row = new Table53FortsFutInfoFutSessSettlModel();

            row.SetValue(mes, fieldsName);

            return row;
        }

        /// <summary>
        /// Fills properties in the order of the descriptor list, so if a tag name appears twice,
        /// the later entry's value wins. The switch has no default and matches strings
        /// case-sensitively, so names without a case (for example "ReplID") are skipped silently.
        /// An empty list sets nothing.
        /// </summary>
        private void SetValue(StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            foreach (var field in fieldsName)
            {
                switch (field.TagName)
                {
                    case "replID":
                        {
                            // Each case pairs the persist type with the property's CLR type:
                            // BigIntType gives Int64, IntegerType gives Int32, and PriceType gives
                            // double.
                            persist.BigIntType replId = mes.getField<persist.BigIntType>(field.TagIndex);

                            this.ReplId = replId.Value;

                            break;
                        }
                    case "replRev":
                        {
                            persist.BigIntType replRev = mes.getField<persist.BigIntType>(field.TagIndex);

                            this.ReplRev = replRev.Value;

                            break;
                        }
                    case "replAct":
                        {
                            persist.BigIntType replAct = mes.getField<persist.BigIntType>(field.TagIndex);

                            this.ReplAct = replAct.Value;

                            break;
                        }
                    case "sess_id":
                        {
                            persist.IntegerType sessId = mes.getField<persist.IntegerType>(field.TagIndex);

                            this.SessId = sessId.Value;

                            break;
                        }
                    case "isin":
                        {
                            persist.StringType isin = mes.getField<persist.StringType>(field.TagIndex);

                            this.Isin = isin.Value;

                            break;
                        }
                    case "isin_id":
                        {
                            persist.IntegerType isinId = mes.getField<persist.IntegerType>(field.TagIndex);

                            this.IsinId = isinId.Value;

                            break;
                        }
                    case "settl_price":
                        {
                            persist.PriceType settlPrice = mes.getField<persist.PriceType>(field.TagIndex);

                            this.SettlPrice = settlPrice.Value;

                            break;
                        }
                    // Although this is the last case, the order of the list, not the order of the
                    // cases, decides when DateClr is set.
                    case "date_clr":
                        {
                            persist.SecondsType dateClr = mes.getField<persist.SecondsType>(field.TagIndex);

                            this.DateClr = dateClr.getAsDate();

                            break;
                        }
                }
            }
        }
    }
}
