/*
 * Groups the commission settings: three flags and an observable list of per-symbol
 * ComissionSettingModel entries. It saves them through ISerializable under four keys whose names
 * match the properties. The deserializing constructor reads back the same four keys. The list is
 * stored as one value, so its elements go through their own GetObjectData.
 */
using System;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using System.Runtime.CompilerServices;

namespace BelbeNor.CommonSettings.Trading
{
    /// <summary>
    /// KnownType declares the generic collection type to data-contract serializers, because the
    /// list is held in a field of that exact type.
    /// </summary>
    [KnownType(typeof(ObservableCollection<ComissionSettingModel>))]
    [Serializable]
    public class ComissionCommonSettingModel : ViewModelBase, ISerializable
    {
        private bool _isUpdateComis;
        /// <summary>
        /// Stays null after the parameterless constructor. Nothing here creates an empty list, so
        /// callers must check for null before adding entries.
        /// </summary>
        private ObservableCollection<ComissionSettingModel> _comisModelList;
        private bool _usePerconalSettingComis;
        private bool _useComisForProfitLoss;

        public bool IsUpdateComis
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _isUpdateComis; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { this.RaiseAndSetIfChanged(ref _isUpdateComis, value); }
        }

        /// <summary>
        /// Setting this replaces the whole list reference through RaiseAndSetIfChanged. Adding or
        /// removing items changes only the collection itself, not this property.
        /// </summary>
        public ObservableCollection<ComissionSettingModel> ComisModelList
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _comisModelList; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { this.RaiseAndSetIfChanged(ref _comisModelList, value); }
        }

        public bool UsePerconalSettingComis
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _usePerconalSettingComis; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { this.RaiseAndSetIfChanged(ref _usePerconalSettingComis, value); }
        }

        public bool UseComisForProfitLoss
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _useComisForProfitLoss; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { this.RaiseAndSetIfChanged(ref _useComisForProfitLoss, value); }
        }

        #region Implementation of ISerializable

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("IsUpdateComis", _isUpdateComis);
            // The collection is added as an object graph, and a null list is stored as null. Each
            // element is ISerializable, so each one writes its own ten keys.
            info.AddValue("ComisModelList", _comisModelList);
            info.AddValue("UsePerconalSettingComis", _usePerconalSettingComis);
            info.AddValue("UseComisForProfitLoss", _useComisForProfitLoss);
        }

        #endregion

        #region Costructor

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ComissionCommonSettingModel()
        {
        }

        #region Implementation of ISerializable

        /// <summary>
        /// Called by the formatter on load, in place of the parameterless constructor, so the
        /// fields are set directly and no setter runs.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ComissionCommonSettingModel(SerializationInfo info, StreamingContext context)
        {
            _isUpdateComis = (bool)info.GetValue("IsUpdateComis", typeof(bool));
            // A stored null comes back as null, and the cast allows it. A missing key instead
            // makes GetValue throw before the cast runs.
            _comisModelList = (ObservableCollection<ComissionSettingModel>)info.GetValue("ComisModelList", typeof(ObservableCollection<ComissionSettingModel>));
            _usePerconalSettingComis = (bool)info.GetValue("UsePerconalSettingComis", typeof(bool));
            _useComisForProfitLoss = (bool)info.GetValue("UseComisForProfitLoss", typeof(bool));
        }

        #endregion
        #endregion
    }
}
