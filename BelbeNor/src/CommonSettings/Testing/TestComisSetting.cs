/*
 * Holds the test-mode settings for commission, slippage and repo as observable properties, and
 * saves and restores them through ISerializable. Every setter passes its backing field by ref to
 * RaiseAndSetIfChanged from ViewModelBase. The setters and the deserializing constructor are the
 * only code that writes the fields. GetObjectData writes each of the eleven fields under a string
 * key. The special constructor reads the same keys back, so the two key lists must stay identical.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.CompilerServices;

namespace BelbeNor.CommonSettings.Testing
{
    /// <summary>
    /// With both [Serializable] and ISerializable, a runtime formatter does not copy fields itself:
    /// it calls GetObjectData when saving and the (SerializationInfo, StreamingContext) constructor
    /// when loading.
    /// </summary>
    [Serializable]
    public class TestComisSetting : ViewModelBase, ISerializable
    {
        #region Fields

        /// <summary>
        /// All eleven fields start as false or 0 after the parameterless constructor. Each one is
        /// saved under a key equal to its property name.
        /// </summary>
        private bool _useTestComiss;
        private double _comissOneContract;
        private int _accuracyComissOneContract;
        private bool _isPercentComis;
        private bool _usePrivateComis;
        private bool _useTestSlippage;
        private int _slippage;
        private bool _usePrivateSliping;
        private bool _isUseRepo;
        private bool _isUseLockSymbol;
        private double _repoRate;

        #endregion Fields

        #region Properties
        /// <summary>
        /// Флаг тестового использования комиссий
        /// </summary>
        public bool UseTestComiss
        {
            // NoInlining keeps each accessor a real method call. The getters only return the
            // backing field.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _useTestComiss; }

            // The field changes only through RaiseAndSetIfChanged, so any code that watches this
            // object sees the new value through that path alone.
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { this.RaiseAndSetIfChanged(ref _useTestComiss, value); }
        }

        /// <summary>
        /// Комиссии за один контракт
        /// </summary>
        public double ComissOneContract
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _comissOneContract; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { this.RaiseAndSetIfChanged(ref _comissOneContract, value); }
        }

        /// <summary>
        /// Точность комиссии за один контракт
        /// </summary>
        public int AccuracyComissOneContract
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _accuracyComissOneContract; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { this.RaiseAndSetIfChanged(ref _accuracyComissOneContract, value); }
        }

        public bool UsePrivateComis
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _usePrivateComis; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { this.RaiseAndSetIfChanged(ref _usePrivateComis, value); }
        }

        public bool UsePrivateSliping
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _usePrivateSliping; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { this.RaiseAndSetIfChanged(ref _usePrivateSliping, value); }
        }

        public bool IsPercentComis
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _isPercentComis; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { this.RaiseAndSetIfChanged(ref _isPercentComis, value); }
        }

        public bool UseTestSlippage
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _useTestSlippage; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { this.RaiseAndSetIfChanged(ref _useTestSlippage, value); }
        }

        public int Slippage
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _slippage; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { this.RaiseAndSetIfChanged(ref _slippage, value); }
        }

        public bool IsUseRepo
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _isUseRepo; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { this.RaiseAndSetIfChanged(ref _isUseRepo, value); }
        }


        public bool IsUseLockSymbol
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _isUseLockSymbol; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { this.RaiseAndSetIfChanged(ref _isUseLockSymbol, value); }
        }

        public double RepoRate
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _repoRate; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { this.RaiseAndSetIfChanged(ref _repoRate, value); }
        }
        #endregion Properties

        #region Constructor
        [MethodImpl(MethodImplOptions.NoInlining)]
        public TestComisSetting()
        {
        }

        /// <summary>
        /// Called by the formatter on load, in place of the parameterless constructor, so no
        /// property setter and no RaiseAndSetIfChanged runs while the fields are restored.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public TestComisSetting(SerializationInfo info, StreamingContext context)
        {
            // GetValue finds each key by name, so reading in a different order from GetObjectData
            // is fine. If a key is absent from the stored data, GetValue throws
            // SerializationException, so data saved before a key existed fails to load here.
            _useTestComiss = (bool)info.GetValue("UseTestComiss", typeof(bool));
            _comissOneContract = (double)info.GetValue("ComissOneContract", typeof(double));
            _accuracyComissOneContract = (int)info.GetValue("AccuracyComissOneContract", typeof(int));

            _usePrivateComis = (bool)info.GetValue("UsePrivateComis", typeof(bool));
            _usePrivateSliping = (bool)info.GetValue("UsePrivateSliping", typeof(bool));
            _isPercentComis = (bool)info.GetValue("IsPercentComis", typeof(bool));
            _useTestSlippage = (bool)info.GetValue("UseTestSlippage", typeof(bool));
            _slippage = (int)info.GetValue("Slippage", typeof(int));

            // RepoRate is read between IsUseRepo and IsUseLockSymbol, while the fields declare it
            // last. Only the key names matter, not this order.
            _isUseRepo = (bool)info.GetValue("IsUseRepo", typeof(bool));
            _repoRate = (double)info.GetValue("RepoRate", typeof(double));
            _isUseLockSymbol = (bool)info.GetValue("IsUseLockSymbol", typeof(bool));
        }
        #endregion Constructor

        #region Implementation of ISerializable

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // These key strings must match the ones read in the deserializing constructor,
            // character for character. If a name changes on one side only, every later load throws
            // for that key.
            info.AddValue("UseTestComiss", _useTestComiss);
            info.AddValue("ComissOneContract", _comissOneContract);
            info.AddValue("AccuracyComissOneContract", _accuracyComissOneContract);

            info.AddValue("UsePrivateComis", _usePrivateComis);
            info.AddValue("UsePrivateSliping", _usePrivateSliping);
            info.AddValue("IsPercentComis", _isPercentComis);
            info.AddValue("UseTestSlippage", _useTestSlippage);
            info.AddValue("Slippage", _slippage);

            // The repo and lock-symbol values are written last. Their position has no effect,
            // because each value is stored by name.
            info.AddValue("IsUseRepo", _isUseRepo);
            info.AddValue("RepoRate", _repoRate);
            info.AddValue("IsUseLockSymbol", _isUseLockSymbol);
        }
        #endregion
    }
}
