/*
 * Holds one category's history-keeping settings: a list of time-frame instrument entries, a
 * category type string, a maximum number of days to keep history and a boolean flag. It implements
 * ISerializable, so the keys written in GetObjectData must match the keys read by the protected
 * constructor exactly, or stored data will no longer load. StorageParams exposes the two
 * keep-history settings by string name through a small indexer that reads and writes this same
 * instance.
 */
using System;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using BelbeNor.Models.TimeFrameTransformModel;

namespace BelbeNor.Models.Model
{
    [Serializable]
    public class CategoryHistoryModel : ISerializable
    {
        /// <summary>
        /// The public constructor starts this as an empty collection, but the deserializing
        /// constructor assigns whatever was stored, which can be null.
        /// </summary>
        private ObservableCollection<TimeFrameInstruments> _timeFrameInstrumentsList;

        private string _typeCategory;

        private int _maxDaysKeepHisotry;

        private bool _notDelhistory;

        public bool NotDelhistory
        {
            get => _notDelhistory;
            set => _notDelhistory = value;
        }

        public int MaxDaysKeepHisotry
        {
            get => _maxDaysKeepHisotry;
            set => _maxDaysKeepHisotry = value;
        }

        public ObservableCollection<TimeFrameInstruments> TimeFrameInstrumentsList
        {
            get => _timeFrameInstrumentsList;
            set => _timeFrameInstrumentsList = value;
        }

        public string TypeCategory
        {
            get => _typeCategory;
            set => _typeCategory = value;
        }

        /// <summary>
        /// Keep-history rules by name: "GlubinaLoad" is MaxDaysKeepHisotry, "NotWriteHistory" is
        /// NotDelhistory.
        /// </summary>
        public StorageParamsIndexer StorageParams
        {
            // A new wrapper is returned on every access; it holds only a reference back to this
            // model, so writes through it land directly in these fields.
            get { return new StorageParamsIndexer(this); }
        }

        public class StorageParamsIndexer
        {
            private readonly CategoryHistoryModel _category;

            internal StorageParamsIndexer(CategoryHistoryModel category)
            {
                _category = category;
            }

            public object this[string name]
            {
                // Any name other than "GlubinaLoad" falls through to NotDelhistory, so
                // ["GlubinaLoad"] returns a boxed int and a misspelled key returns the bool
                // instead of failing.
                get { return name == "GlubinaLoad" ? (object)_category.MaxDaysKeepHisotry : _category.NotDelhistory; }
                set
                {
                    // The casts require a boxed int for "GlubinaLoad" and a boxed bool for any
                    // other name; a value of the wrong type throws InvalidCastException.
                    if (name == "GlubinaLoad")
                        _category.MaxDaysKeepHisotry = (int)value;
                    else
                        _category.NotDelhistory = (bool)value;
                }
            }
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // These four key names are the ones the deserializing constructor reads back.
            info.AddValue("TimeFrameInstrumentsList", _timeFrameInstrumentsList);
            info.AddValue("TypeCategory", _typeCategory);
            info.AddValue("MaxDaysKeepHisotry", _maxDaysKeepHisotry);
            info.AddValue("NotDelhistory", _notDelhistory);
        }

        public CategoryHistoryModel()
        {
            _timeFrameInstrumentsList = new ObservableCollection<TimeFrameInstruments>();
        }

        protected CategoryHistoryModel(SerializationInfo info, StreamingContext context)
        {
            // Each GetValue/GetString/GetInt32/GetBoolean throws SerializationException if its key
            // is absent from the stored data.
            _timeFrameInstrumentsList = (ObservableCollection<TimeFrameInstruments>)info.GetValue("TimeFrameInstrumentsList", typeof(ObservableCollection<TimeFrameInstruments>));
            _typeCategory = info.GetString("TypeCategory");
            _maxDaysKeepHisotry = info.GetInt32("MaxDaysKeepHisotry");
            _notDelhistory = info.GetBoolean("NotDelhistory");
        }
    }
}
