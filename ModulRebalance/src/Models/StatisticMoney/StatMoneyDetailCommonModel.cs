/*
 * Holds statistics for one currency as a StatCommon block plus one StatMoneyDetailInfoModel per
 * exchange, sixteen model slots in all. Each model getter creates an empty model on its first
 * read, so a caller reading a slot never gets null. Each setter ignores an unchanged value and
 * otherwise calls RaisePropertyChanged, inherited from ViewModelBase. For ISerializable,
 * GetObjectData writes the currency and every slot under keys equal to the property names, and the
 * serialization constructor reads the same keys back through the setters, so the two key lists
 * must stay identical.
 */
using System;
using System.Runtime.Serialization;
using BelbeNor;

namespace ModulRebalance.Models.StatisticMoney
{
    /// <summary>
    /// Валюта в разных разрезах
    /// </summary>
    [Serializable]
    public class StatMoneyDetailCommonModel : ViewModelBase, ISerializable
    {
        #region private fields

        /// <summary>
        /// The currency this set of statistics belongs to. Unlike the model slots it is never
        /// filled in on demand, so Currency returns null until something assigns it.
        /// </summary>
        private string _currency;
        /// <summary>
        /// Backing fields for the model slots start null and are filled on demand by their getters.
        /// StatCommon's field is kept apart from the fifteen exchange fields that follow.
        /// </summary>
        private StatMoneyDetailInfoModel _statCommon;
        private StatMoneyDetailInfoModel _statBinance;
        private StatMoneyDetailInfoModel _statBitfinex;
        private StatMoneyDetailInfoModel _statBitrex;
        private StatMoneyDetailInfoModel _statCryptopia;
        private StatMoneyDetailInfoModel _statExmo;
        private StatMoneyDetailInfoModel _statHitBtc;
        private StatMoneyDetailInfoModel _statHuobi;
        private StatMoneyDetailInfoModel _statKraken;
        private StatMoneyDetailInfoModel _statKucoin;
        private StatMoneyDetailInfoModel _statLiqui;
        private StatMoneyDetailInfoModel _statLivecoin;
        private StatMoneyDetailInfoModel _statLuno;
        private StatMoneyDetailInfoModel _statOkex;
        private StatMoneyDetailInfoModel _statPoloniex;
        private StatMoneyDetailInfoModel _statYobit;

        #endregion

        #region public properties

        /// <summary>
        /// Валюта
        /// </summary>
        public string Currency
        {
            get { return _currency; }
            set
            {
                // String == compares text by value, so assigning the same currency again causes no
                // notification.
                if (_currency == value) return;
                _currency = value;
                RaisePropertyChanged();
            }
        }

        public StatMoneyDetailInfoModel StatCommon
        {
            // The ?? assignment stores the new empty model in the field, so later reads return
            // that same instance and changes made to it are kept.
            get { return _statCommon ?? (_statCommon = new StatMoneyDetailInfoModel()); }
            set
            {
                // Assigning null is accepted and stored, but the next read of StatCommon replaces
                // it with a new empty model, so the property never reads as null. The same holds
                // for every exchange slot below.
                if (_statCommon == value) return;
                _statCommon = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Same on-demand getter and change check as StatCommon. The property name is also the key
        /// used for this slot in GetObjectData and the serialization constructor.
        /// </summary>
        public StatMoneyDetailInfoModel StatBinance
        {
            get { return _statBinance ?? (_statBinance = new StatMoneyDetailInfoModel()); }
            set
            {
                if (_statBinance == value) return;
                _statBinance = value;
                RaisePropertyChanged();
            }
        }

        public StatMoneyDetailInfoModel StatBitfinex
        {
            get { return _statBitfinex ?? (_statBitfinex = new StatMoneyDetailInfoModel()); }
            set
            {
                if (_statBitfinex == value) return;
                _statBitfinex = value;
                RaisePropertyChanged();
            }
        }

        public StatMoneyDetailInfoModel StatBitrex
        {
            get { return _statBitrex ?? (_statBitrex = new StatMoneyDetailInfoModel()); }
            set
            {
                if (_statBitrex == value) return;
                _statBitrex = value;
                RaisePropertyChanged();
            }
        }

        public StatMoneyDetailInfoModel StatCryptopia
        {
            get { return _statCryptopia ?? (_statCryptopia = new StatMoneyDetailInfoModel()); }
            set
            {
                if (_statCryptopia == value) return;
                _statCryptopia = value;
                RaisePropertyChanged();
            }
        }

        public StatMoneyDetailInfoModel StatExmo
        {
            get { return _statExmo ?? (_statExmo = new StatMoneyDetailInfoModel()); }
            set
            {
                if (_statExmo == value) return;
                _statExmo = value;
                RaisePropertyChanged();
            }
        }

        public StatMoneyDetailInfoModel StatHitBtc
        {
            get { return _statHitBtc ?? (_statHitBtc = new StatMoneyDetailInfoModel()); }
            set
            {
                if (_statHitBtc == value) return;
                _statHitBtc = value;
                RaisePropertyChanged();
            }
        }

        public StatMoneyDetailInfoModel StatHuobi
        {
            get { return _statHuobi ?? (_statHuobi = new StatMoneyDetailInfoModel()); }
            set
            {
                if (_statHuobi == value) return;
                _statHuobi = value;
                RaisePropertyChanged();
            }
        }

        public StatMoneyDetailInfoModel StatKraken
        {
            get { return _statKraken ?? (_statKraken = new StatMoneyDetailInfoModel()); }
            set
            {
                if (_statKraken == value) return;
                _statKraken = value;
                RaisePropertyChanged();
            }
        }

        public StatMoneyDetailInfoModel StatKucoin
        {
            get { return _statKucoin ?? (_statKucoin = new StatMoneyDetailInfoModel()); }
            set
            {
                if (_statKucoin == value) return;
                _statKucoin = value;
                RaisePropertyChanged();
            }
        }

        public StatMoneyDetailInfoModel StatLiqui
        {
            get { return _statLiqui ?? (_statLiqui = new StatMoneyDetailInfoModel()); }
            set
            {
                if (_statLiqui == value) return;
                _statLiqui = value;
                RaisePropertyChanged();
            }
        }

        public StatMoneyDetailInfoModel StatLivecoin
        {
            get { return _statLivecoin ?? (_statLivecoin = new StatMoneyDetailInfoModel()); }
            set
            {
                if (_statLivecoin == value) return;
                _statLivecoin = value;
                RaisePropertyChanged();
            }
        }

        public StatMoneyDetailInfoModel StatLuno
        {
            get { return _statLuno ?? (_statLuno = new StatMoneyDetailInfoModel()); }
            set
            {
                if (_statLuno == value) return;
                _statLuno = value;
                RaisePropertyChanged();
            }
        }

        public StatMoneyDetailInfoModel StatOkex
        {
            get { return _statOkex ?? (_statOkex = new StatMoneyDetailInfoModel()); }
            set
            {
                if (_statOkex == value) return;
                _statOkex = value;
                RaisePropertyChanged();
            }
        }

        public StatMoneyDetailInfoModel StatPoloniex
        {
            get { return _statPoloniex ?? (_statPoloniex = new StatMoneyDetailInfoModel()); }
            set
            {
                if (_statPoloniex == value) return;
                _statPoloniex = value;
                RaisePropertyChanged();
            }
        }

        public StatMoneyDetailInfoModel StatYobit
        {
            get { return _statYobit ?? (_statYobit = new StatMoneyDetailInfoModel()); }
            set
            {
                if (_statYobit == value) return;
                _statYobit = value;
                RaisePropertyChanged();
            }
        }

        #endregion

        #region public and private methods

        /// <summary>
        /// Needs no setup because every model slot is created by its getter when first read. The
        /// serialization constructor chains to this one before reading any values.
        /// </summary>
        public StatMoneyDetailCommonModel()
        {

        }

        /// <summary>
        /// Called by the formatter when an object is loaded. Every value passes through the public
        /// setters, so each value that differs from its still-null field is stored and
        /// RaisePropertyChanged is called for it.
        /// </summary>
        public StatMoneyDetailCommonModel(SerializationInfo info, StreamingContext context)
            : this()
        {
            // SerializationInfo throws SerializationException when a key is absent, so data
            // missing any of the seventeen keys fails to load instead of leaving that slot empty.
            Currency = info.GetString("Currency");
            // The cast requires the stored value to be a StatMoneyDetailInfoModel. A stored null
            // matches the empty field, so the setter returns early and the getter later creates an
            // empty model.
            StatCommon = (StatMoneyDetailInfoModel)info.GetValue("StatCommon", typeof(StatMoneyDetailInfoModel));
            StatBinance = (StatMoneyDetailInfoModel)info.GetValue("StatBinance", typeof(StatMoneyDetailInfoModel));
            StatBitfinex = (StatMoneyDetailInfoModel)info.GetValue("StatBitfinex", typeof(StatMoneyDetailInfoModel));
            StatBitrex = (StatMoneyDetailInfoModel)info.GetValue("StatBitrex", typeof(StatMoneyDetailInfoModel));
            StatCryptopia = (StatMoneyDetailInfoModel)info.GetValue("StatCryptopia", typeof(StatMoneyDetailInfoModel));
            StatExmo = (StatMoneyDetailInfoModel)info.GetValue("StatExmo", typeof(StatMoneyDetailInfoModel));
            StatHitBtc = (StatMoneyDetailInfoModel)info.GetValue("StatHitBtc", typeof(StatMoneyDetailInfoModel));
            StatHuobi = (StatMoneyDetailInfoModel)info.GetValue("StatHuobi", typeof(StatMoneyDetailInfoModel));
            StatKraken = (StatMoneyDetailInfoModel)info.GetValue("StatKraken", typeof(StatMoneyDetailInfoModel));
            StatKucoin = (StatMoneyDetailInfoModel)info.GetValue("StatKucoin", typeof(StatMoneyDetailInfoModel));
            StatLiqui = (StatMoneyDetailInfoModel)info.GetValue("StatLiqui", typeof(StatMoneyDetailInfoModel));
            StatLivecoin = (StatMoneyDetailInfoModel)info.GetValue("StatLivecoin", typeof(StatMoneyDetailInfoModel));
            StatLuno = (StatMoneyDetailInfoModel)info.GetValue("StatLuno", typeof(StatMoneyDetailInfoModel));
            StatOkex = (StatMoneyDetailInfoModel)info.GetValue("StatOkex", typeof(StatMoneyDetailInfoModel));
            StatPoloniex = (StatMoneyDetailInfoModel)info.GetValue("StatPoloniex", typeof(StatMoneyDetailInfoModel));
            StatYobit = (StatMoneyDetailInfoModel)info.GetValue("StatYobit", typeof(StatMoneyDetailInfoModel));
        }

        /// <summary>
        /// Writes the same seventeen keys that the serialization constructor reads. Adding or
        /// renaming a slot means changing the field list, the property, this method and the
        /// constructor together.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Currency is written as stored and may be null. GetString then returns null for it on
            // load.
            info.AddValue("Currency", Currency);
            // Reading through the getter creates an empty model for any slot that was never
            // touched, so every model slot is saved as a model and never as null.
            info.AddValue("StatCommon", StatCommon);
            info.AddValue("StatBinance", StatBinance);
            info.AddValue("StatBitfinex", StatBitfinex);
            info.AddValue("StatBitrex", StatBitrex);
            info.AddValue("StatCryptopia", StatCryptopia);
            info.AddValue("StatExmo", StatExmo);
            info.AddValue("StatHitBtc", StatHitBtc);
            info.AddValue("StatHuobi", StatHuobi);
            info.AddValue("StatKraken", StatKraken);
            info.AddValue("StatKucoin", StatKucoin);
            info.AddValue("StatLiqui", StatLiqui);
            info.AddValue("StatLivecoin", StatLivecoin);
            info.AddValue("StatLuno", StatLuno);
            info.AddValue("StatOkex", StatOkex);
            info.AddValue("StatPoloniex", StatPoloniex);
            info.AddValue("StatYobit", StatYobit);
        }
        #endregion
    }
}
