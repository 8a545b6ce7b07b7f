/*
 * Holds the general trading settings: intervals, counts, visibility flags, two timestamps, and a
 * nested ComissionCommonSettingModel. It saves them through ISerializable under string keys equal
 * to the property names. GetObjectData writes ten of the eleven fields, and the deserializing
 * constructor reads the same ten. TimeLastSave is the one field outside that exchange. On load, a
 * null nested commission model is replaced by the result of
 * ComissionCommonSettingModelExtension.GetComissionCommonSetting.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace BelbeNor.CommonSettings.Trading
{
    /// <summary>
    /// KnownType declares the nested commission model type to data-contract serializers, since
    /// ComissionCommon holds an instance of it.
    /// </summary>
    [KnownType(typeof(ComissionCommonSettingModel))]
    [Serializable]
    public class CommonTradingSetting : ViewModelBase, ISerializable
    {
        #region Fields

        private int _preTradeRange;
        private int _intervalSave;
        private int _timeVisibleSignalNoticeRobSov;
        private bool _isOrdersPeformedAfterDelSignal;
        private int _frequencyCheckStratetgy;
        private int _counTransactionOnSecond;
        private bool _isVisibleCompressTimeFrame;
        private bool _isVisibleIndicatorsTimeFrame;
        /// <summary>
        /// TimeLastSave is neither written in GetObjectData nor read in the deserializing
        /// constructor. After loading through ISerializable it therefore holds default(DateTime),
        /// while a freshly built object does too.
        /// </summary>
        private DateTime _timeLastSave;
        /// <summary>
        /// Null after the parameterless constructor. Only the deserializing constructor substitutes
        /// a value when this is null.
        /// </summary>
        private ComissionCommonSettingModel _comissionCommon;
        private DateTime _timeRefreshMinMaxStock;

        #endregion Fields

        #region Properties

        /// <summary>
        /// XmlIgnore keeps this value out of XmlSerializer output only. The ISerializable path
        /// still saves and restores it under its own key.
        /// </summary>
        [XmlIgnore]
        public DateTime TimeRefreshMinMaxStock
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _timeRefreshMinMaxStock; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { this.RaiseAndSetIfChanged(ref _timeRefreshMinMaxStock, value); }
        }

        public int CounTransactionOnSecond
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _counTransactionOnSecond; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { this.RaiseAndSetIfChanged(ref _counTransactionOnSecond, value); }
        }

        public int FrequencyCheckStratetgy
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _frequencyCheckStratetgy; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { this.RaiseAndSetIfChanged(ref _frequencyCheckStratetgy, value); }
        }

        public int TimeVisibleSignalNoticeRobSov
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _timeVisibleSignalNoticeRobSov; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { this.RaiseAndSetIfChanged(ref _timeVisibleSignalNoticeRobSov, value); }
        }

        public bool IsOrdersPeformedAfterDelSignal
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _isOrdersPeformedAfterDelSignal; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { this.RaiseAndSetIfChanged(ref _isOrdersPeformedAfterDelSignal, value); }
        }

        public int PreTradeRange
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _preTradeRange; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { this.RaiseAndSetIfChanged(ref _preTradeRange, value); }
        }

        public int IntervalSave
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _intervalSave; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { this.RaiseAndSetIfChanged(ref _intervalSave, value); }
        }

        public bool IsVisibleCompressTimeFrame
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _isVisibleCompressTimeFrame; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { this.RaiseAndSetIfChanged(ref _isVisibleCompressTimeFrame, value); }
        }
        public bool IsVisibleIndicatorsTimeFrame
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _isVisibleIndicatorsTimeFrame; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { this.RaiseAndSetIfChanged(ref _isVisibleIndicatorsTimeFrame, value); }
        }

        /// <summary>
        /// Время последнего сохранения
        /// </summary>
        [XmlIgnore]
        public DateTime TimeLastSave
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _timeLastSave; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { this.RaiseAndSetIfChanged(ref _timeLastSave, value); }
        }

        public ComissionCommonSettingModel ComissionCommon
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _comissionCommon; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { this.RaiseAndSetIfChanged(ref _comissionCommon, value); }
        }
        #endregion Properties

        #region Constructor
        [MethodImpl(MethodImplOptions.NoInlining)]
        public CommonTradingSetting()
        {
        }

        /// <summary>
        /// Called by the formatter on load, in place of the parameterless constructor, so the
        /// fields are set directly and no setter runs.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public CommonTradingSetting(SerializationInfo info, StreamingContext context)
        {
            // Keys are looked up by name, so this read order need not match GetObjectData. If any
            // of the ten keys is missing from the stored data, GetValue throws
            // SerializationException.
            _timeRefreshMinMaxStock = (DateTime)info.GetValue("TimeRefreshMinMaxStock", typeof(DateTime));
            _frequencyCheckStratetgy = (int)info.GetValue("FrequencyCheckStratetgy", typeof(int));
            _timeVisibleSignalNoticeRobSov = (int)info.GetValue("TimeVisibleSignalNoticeRobSov", typeof(int));
            _preTradeRange = (int)info.GetValue("PreTradeRange", typeof(int));
            _intervalSave = (int)info.GetValue("IntervalSave", typeof(int));
            _isVisibleCompressTimeFrame = (bool)info.GetValue("IsVisibleCompressTimeFrame", typeof(bool));
            _isVisibleIndicatorsTimeFrame = (bool)info.GetValue("IsVisibleIndicatorsTimeFrame", typeof(bool));
            _comissionCommon = (ComissionCommonSettingModel)info.GetValue("ComissionCommon", typeof(ComissionCommonSettingModel));
            // A stored null, for example from an object saved while ComissionCommon was still
            // null, is replaced with whatever GetComissionCommonSetting returns. This check does
            // not cover a missing key, which has already thrown at the line before.
            if (_comissionCommon == null)
            {
                _comissionCommon = ComissionCommonSettingModelExtension.GetComissionCommonSetting();
            }
            // These two values are read after the fallback. Reading them later changes nothing,
            // because each GetValue call is independent of the others.
            _counTransactionOnSecond = (int)info.GetValue("CounTransactionOnSecond", typeof(int));
            _isOrdersPeformedAfterDelSignal = (bool)info.GetValue("IsOrdersPeformedAfterDelSignal", typeof(bool));
        }
        #endregion Constructor

        #region Implementation of ISerializable

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Ten keys are written, and TimeLastSave is not among them. Any key added here needs a
            // matching read in the deserializing constructor, or that value is silently dropped on
            // load.
            info.AddValue("TimeRefreshMinMaxStock", _timeRefreshMinMaxStock);
            info.AddValue("FrequencyCheckStratetgy", _frequencyCheckStratetgy);
            info.AddValue("TimeVisibleSignalNoticeRobSov", _timeVisibleSignalNoticeRobSov);
            info.AddValue("PreTradeRange", _preTradeRange);
            info.AddValue("IntervalSave", _intervalSave);
            info.AddValue("IsVisibleCompressTimeFrame", _isVisibleCompressTimeFrame);
            info.AddValue("IsVisibleIndicatorsTimeFrame", _isVisibleIndicatorsTimeFrame);
            // The nested model is ISerializable, so it writes its own four keys and its commission
            // list. A null value is stored as null and later triggers the fallback on load.
            info.AddValue("ComissionCommon", _comissionCommon);
            info.AddValue("CounTransactionOnSecond", _counTransactionOnSecond);
            info.AddValue("IsOrdersPeformedAfterDelSignal", _isOrdersPeformedAfterDelSignal);
        }
        #endregion
    }
}
