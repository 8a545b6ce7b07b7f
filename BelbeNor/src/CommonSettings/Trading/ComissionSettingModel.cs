/*
 * Describes one commission entry: a ClassCode and Symbol pair, with string type codes, a numeric
 * commission, its accuracy, minimum and maximum limits, and a repo value. It also implements
 * IComissionSettingModel, and ComissionCommonSettingModel keeps a list of these entries. Each
 * setter goes through RaiseAndSetIfChanged. GetObjectData and the deserializing constructor share
 * the same ten string keys, one for each backing field, and those keys must stay matched.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using System.Runtime.CompilerServices;

namespace BelbeNor.CommonSettings.Trading
{
    [Serializable]
    public class ComissionSettingModel : ViewModelBase, ISerializable, IComissionSettingModel
    {
        /// <summary>
        /// ClassCode and Symbol are plain strings with no check, so null, empty or duplicate pairs
        /// are all accepted.
        /// </summary>
        private string _classCode;
        private string _symbol;
        /// <summary>
        /// TypeComis, AddComission and MaxTypeComis are kept as raw strings. No code here parses or
        /// validates them.
        /// </summary>
        private string _typeComis;
        /// <summary>
        /// The numeric fields start at 0 after the parameterless constructor. No setter enforces
        /// MinComis ≤ MaxComis or limits the range of Accuracy.
        /// </summary>
        private double _comission;
        private int _accuracy;
        private string _addComission;
        private string _maxTypeComis;
        private double _maxComis;
        private double _minComis;
        private double _repo;

        public string ClassCode
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _classCode; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { this.RaiseAndSetIfChanged(ref _classCode, value); }
        }

        public string Symbol
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _symbol; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { this.RaiseAndSetIfChanged(ref _symbol, value); }
        }

        public string TypeComis
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _typeComis; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { this.RaiseAndSetIfChanged(ref _typeComis, value); }
        }

        public int Accuracy
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _accuracy; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { this.RaiseAndSetIfChanged(ref _accuracy, value); }
        }

        public double Comission
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _comission; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { this.RaiseAndSetIfChanged(ref _comission, value); }
        }

        public string AddComission
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _addComission; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { this.RaiseAndSetIfChanged(ref _addComission, value); }
        }

        public string MaxTypeComis
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _maxTypeComis; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { this.RaiseAndSetIfChanged(ref _maxTypeComis, value); }
        }

        public double MaxComis
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _maxComis; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { this.RaiseAndSetIfChanged(ref _maxComis, value); }
        }

        public double MinComis
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _minComis; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { this.RaiseAndSetIfChanged(ref _minComis, value); }
        }

        public double Repo
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _repo; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { this.RaiseAndSetIfChanged(ref _repo, value); }
        }

        #region Implementation of ISerializable

        /// <summary>
        /// Writes the ten keys. A null string field is stored as null, and it comes back as null in
        /// the deserializing constructor.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("ClassCode", _classCode);
            info.AddValue("Symbol", _symbol);
            info.AddValue("TypeComis", _typeComis);
            info.AddValue("Comission", _comission);
            info.AddValue("Accuracy", _accuracy);
            info.AddValue("AddComission", _addComission);
            // MaxTypeComis is a string stored separately from MaxComis, which is a double. Each
            // has its own key.
            info.AddValue("MaxTypeComis", _maxTypeComis);
            info.AddValue("MaxComis", _maxComis);
            info.AddValue("MinComis", _minComis);
            info.AddValue("Repo", _repo);
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Leaves every string null and every number 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ComissionSettingModel()
        {
        }

        #region Implementation of ISerializable

        /// <summary>
        /// Called by the formatter on load, in place of the parameterless constructor. It restores
        /// the fields directly, so no setter runs and no RaiseAndSetIfChanged call is made.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ComissionSettingModel(SerializationInfo info, StreamingContext context)
        {
            // Every key must exist in the stored data, or GetValue throws SerializationException.
            // The string casts accept null, while an absent double or int key cannot be read at
            // all.
            _classCode = (string)info.GetValue("ClassCode", typeof(string));
            _symbol = (string)info.GetValue("Symbol", typeof(string));
            _typeComis = (string)info.GetValue("TypeComis", typeof(string));
            _comission = (double)info.GetValue("Comission", typeof(double));
            _accuracy = (int)info.GetValue("Accuracy", typeof(int));
            // AddComission and MaxTypeComis come back as strings, exactly as they were saved, with
            // no conversion.
            _addComission = (string)info.GetValue("AddComission", typeof(string));
            _maxTypeComis = (string)info.GetValue("MaxTypeComis", typeof(string));
            _maxComis = (double)info.GetValue("MaxComis", typeof(double));
            _minComis = (double)info.GetValue("MinComis", typeof(double));
            _repo = (double)info.GetValue("Repo", typeof(double));
        }

        #endregion
        #endregion
    }
}
