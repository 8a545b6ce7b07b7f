/*
 * Holds the settings for an optimization run as a bindable, serializable object, using the same
 * pattern as ForvardSettingModel: each private field backs a property whose setter stores the
 * value and calls OnPropertyChanged with the property name. It carries the same score metrics with
 * their Weight pairs, the final-result flag, a script name and a UserParamModel list, plus a
 * thread count. It has none of the strategy, test or additional metric settings. Serialization
 * goes through ViewModelBase in both directions, as in the forward model.
 */
using System;
using System.Runtime.Serialization;
using BelbeNor.CommonSettings.Testing;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace BelbeNor.CommonSettings.Forvard
{
    /// <summary>
    /// KnownType adds List&lt;UserParamModel&gt; to the types DataContractSerializer accepts for
    /// this class, matching the declared type of UserParam.
    /// </summary>
    [Serializable]
    [KnownType(typeof(List<UserParamModel>))]
    public class OptimizationSettingModel : ViewModelBase, ISerializable
    {

        /// <summary>
        /// A plain int with no lower bound, so a count of 0 or a negative count is stored as given.
        /// </summary>
        private int _countThreads;

        //Параметры очков:
        //------------------

        private double _koefSharp;
        /// <summary>
        /// These scoring value/weight pairs use the same names and types as in ForvardSettingModel,
        /// including the int _deals set against a double weight.
        /// </summary>
        private double _koefSharpWeight;
        private double _yearProfitPercents;
        private double _yearProfitPercentsWeight;
        private int _deals;
        private double _dealsWeight;
        private double _profitDealPercents;
        private double _profitDealPercentsWeight;
        private double _drowDawn;
        private double _drowDawnWeight;
        private double _avgProfitLoss;
        private double _avgProfitLossWeight;
        private double _factorRecovery;
        private double _factorRecoveryWeight;
        private double _profitFactor;
        private double _profitFactorWeight;



        //-------------------
        //Надо ли в финальный результат включать нормализованное значение MaxWeight 
        //в том случае если MaxWeight больше еденицы?
        private bool _isFinalResultNormaFromMaxweight;


        /// <summary>
        /// _nameScript starts null. Unlike in ForvardSettingModel, _userParam below has no
        /// initializer, so it is also null until assigned.
        /// </summary>
        private string _nameScript;

        //Параметры из скрипта.
        private List<UserParamModel> _userParam;

        public int CountThreads
        {
            get => _countThreads;
            set
            {
                _countThreads = value;
                // As in every setter here, the name is reported through nameof, and the event
                // fires even when the new count equals the old one.
                OnPropertyChanged(nameof(CountThreads));

            }
        }

        //Параметры очков:
        //---------------------------------------

        public double KoefSharp
        {
            get => _koefSharp;
            set
            {
                // Score setters keep values as given; a weight of 0 or a negative weight is not
                // rejected.
                _koefSharp = value;
                OnPropertyChanged(nameof(KoefSharp));

            }
        }

        public double KoefSharpWeight
        {
            get => _koefSharpWeight;
            set
            {
                _koefSharpWeight = value;
                OnPropertyChanged(nameof(KoefSharpWeight));

            }
        }

        public double YearProfitPercents
        {
            get => _yearProfitPercents;
            set
            {
                _yearProfitPercents = value;
                OnPropertyChanged(nameof(YearProfitPercents));

            }
        }

        public double YearProfitPercentsWeight
        {
            get => _yearProfitPercentsWeight;
            set
            {
                _yearProfitPercentsWeight = value;
                OnPropertyChanged(nameof(YearProfitPercentsWeight));

            }
        }

        public int Deals
        {
            get => _deals;
            set
            {
                // Deals takes an int, so a fractional threshold must be cast first; for example,
                // (int)7.9 stores 7.
                _deals = value;
                OnPropertyChanged(nameof(Deals));

            }
        }

        public double DealsWeight
        {
            get => _dealsWeight;
            set
            {
                _dealsWeight = value;
                OnPropertyChanged(nameof(DealsWeight));

            }
        }

        public double ProfitDealPercents
        {
            get => _profitDealPercents;
            set
            {
                _profitDealPercents = value;
                OnPropertyChanged(nameof(ProfitDealPercents));

            }
        }

        public double ProfitDealPercentsWeight
        {
            get => _profitDealPercentsWeight;
            set
            {
                _profitDealPercentsWeight = value;
                OnPropertyChanged(nameof(ProfitDealPercentsWeight));

            }
        }

        public double DrowDawn
        {
            get => _drowDawn;
            set
            {
                _drowDawn = value;
                OnPropertyChanged(nameof(DrowDawn));

            }
        }

        public double DrowDawnWeight
        {
            get => _drowDawnWeight;
            set
            {
                _drowDawnWeight = value;
                OnPropertyChanged(nameof(DrowDawnWeight));

            }
        }

        public double AvgProfitLoss
        {
            get => _avgProfitLoss;
            set
            {
                _avgProfitLoss = value;
                OnPropertyChanged(nameof(AvgProfitLoss));

            }
        }

        public double AvgProfitLossWeight
        {
            get => _avgProfitLossWeight;
            set
            {
                _avgProfitLossWeight = value;
                OnPropertyChanged(nameof(AvgProfitLossWeight));

            }
        }

        public double FactorRecovery
        {
            get => _factorRecovery;
            set
            {
                _factorRecovery = value;
                OnPropertyChanged(nameof(FactorRecovery));

            }
        }

        public double FactorRecoveryWeight
        {
            get => _factorRecoveryWeight;
            set
            {
                _factorRecoveryWeight = value;
                OnPropertyChanged(nameof(FactorRecoveryWeight));

            }
        }

        public double ProfitFactor
        {
            get => _profitFactor;
            set
            {
                _profitFactor = value;
                OnPropertyChanged(nameof(ProfitFactor));

            }
        }

        public double ProfitFactorWeight
        {
            get => _profitFactorWeight;
            set
            {
                _profitFactorWeight = value;
                OnPropertyChanged(nameof(ProfitFactorWeight));

            }
        }

        public bool IsFinalResultNormaFromMaxweight
        {
            get => _isFinalResultNormaFromMaxweight;
            set
            {
                // This only stores a choice, false by default; nothing in this class reads it.
                _isFinalResultNormaFromMaxweight = value;
                OnPropertyChanged(nameof(IsFinalResultNormaFromMaxweight));
            }
        }

        public string NameScript
        {
            get => _nameScript;
            set
            {
                _nameScript = value;
                OnPropertyChanged(nameof(NameScript));

            }
        }

        public List<UserParamModel> UserParam
        {
            get => _userParam;
            set
            {
                // Callers must assign a list before calling Add through UserParam, because after
                // the parameterless constructor the getter returns null. Assigning a new list
                // raises a notification, but later item edits on that list do not.
                _userParam = value;
                OnPropertyChanged(nameof(UserParam));
            }
        }

        /// <summary>
        /// Leaves every field at its default, which for UserParam means null.
        /// </summary>
        public OptimizationSettingModel()
        {

        }

        /// <summary>
        /// Конструктор десериализации: все свойства, записанные GetObjectData (ViewModelBase)
        /// </summary>
        public OptimizationSettingModel(SerializationInfo info, StreamingContext context)
        {
            // There is no field initializer for _userParam, so whether it is non-null after this
            // call depends on what GetSerializable restores.
            GetSerializable(info, context);
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Writes nothing itself: the base decides what goes into info, and the constructor
            // above reads those values back through GetSerializable.
            base.GetObjectData(info, context);
        }
    }
}
